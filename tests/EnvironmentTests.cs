/*
 * Tests the process-wide client environment that a CoreEnvironmentInitializer sets up, the
 * registry-backed install provider it installs, and two event mediators reached through
 * DefaultInstance. These live in statics, so each test undoes what it changes in a finally block:
 * the registry key and folder, the trace level and listener, and the event handlers. The mediator
 * tests subscribe plain lambdas and then call the On method that raises the event, checking both
 * that the handlers ran and what they received.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using com.ibm.team.foundation.core.client;
using com.ibm.team.foundation.core.explorer.client;
using com.ibm.team.foundation.core.explorer.events;
using com.ibm.team.foundation.core.explorer.preferences;
using com.ibm.team.foundation.core.tracing;
using Microsoft.Win32;
using Xunit;

namespace ShellClientCore.Tests
{
    public class EnvironmentTests
    {
        [Fact]
        public void InitializerInstallsStandaloneContextAndKeepsItsProviders()
        {
            // The first initializer installs the providers, and their references are kept to
            // compare after a second initializer runs.
            new TestEnvironment();
            IInstallRegistryProvider install = ClientEnvironment.CurrentApplicationInstallRegistry;
            IApplicationPreferencesStore store = ClientEnvironment.CurrentApplicationPreferencesStore;

            // A second initializer must not replace the providers, because the Same checks below
            // need the very same objects.
            new TestEnvironment();

            Assert.Equal(ClientContext.STANDALONE_APPLICATION, ClientEnvironment.ClientContext);
            Assert.NotNull(install);
            Assert.IsType<WinExplorerApplicationPreferenceStore>(store);
            Assert.Same(install, ClientEnvironment.CurrentApplicationInstallRegistry);
            Assert.Same(store, ClientEnvironment.CurrentApplicationPreferencesStore);
        }

        [Fact]
        public void InstallLocationsComeFromTheRegistry()
        {
            new TestEnvironment();
            IInstallRegistryProvider install = ClientEnvironment.CurrentApplicationInstallRegistry;
            string installFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The folder is created so that the full path returned by CreateDirectory can be
            // compared with ThirdPartyFolderPath later.
            string thirdParty = Directory.CreateDirectory(Path.Combine(installFolder, "3rd Party")).FullName;
            try
            {
                // Before the key exists, the install path is empty and ThirdPartyFolderPath
                // throws. Assert.Throws matches the exact type, so it must be a plain Exception
                // and not a subclass.
                Assert.Equal(string.Empty, install.InstallPath);
                Assert.Throws<Exception>(() => install.ThirdPartyFolderPath);

                // The location is written under the provider's own key in the current user's hive.
                // The changed results below show that the provider reads it when a property is
                // accessed.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(install.InstallRegKey))
                {
                    key.SetValue("InstallLocation", installFolder);
                }

                Assert.Equal(installFolder, install.InstallPath);
                // Each path is derived from InstallLocation: a folder X gives X\bin, X\help and
                // X\3rd Party\jre\bin.
                Assert.Equal(Path.Combine(installFolder, "bin"), install.InstallBinPath);
                Assert.Equal(Path.Combine(installFolder, "help"), install.HelpPath);
                Assert.Equal(Path.Combine(installFolder, @"3rd Party\jre\bin"), install.JREBinPath);
                Assert.Equal(thirdParty, install.ThirdPartyFolderPath);
            }
            finally
            {
                // Passing false lets the cleanup succeed even when the key was never created.
                Registry.CurrentUser.DeleteSubKeyTree(install.InstallRegKey, false);
                Directory.Delete(installFolder, true);
            }
        }

        /// <summary>
        /// Collects everything written to Trace, so the test can search it for the handler's method
        /// name.
        /// </summary>
        private class CapturingListener : TraceListener
        {
            public readonly StringBuilder Text = new StringBuilder();

            public override void Write(string message)
            {
                Text.Append(message);
            }

            public override void WriteLine(string message)
            {
                Text.AppendLine(message);
            }
        }

        [Fact]
        public void FailingAdminConsoleHandlerIsTracedAtWarningAndDoesNotStopTheNext()
        {
            AdminConsoleEventsMediator mediator = AdminConsoleEventsMediator.DefaultInstance;
            // The logger's switch decides whether a failing handler is traced. The test sets the
            // switch directly and puts it back to Off afterwards.
            TraceSwitch loggerSwitch = Logger.DefaultInstance.LastKnownTraceSwitch;
            CapturingListener listener = new CapturingListener();
            int calls = 0;
            EventHandler<EventArgs> failing = (sender, e) => { throw new InvalidOperationException(); };
            EventHandler<EventArgs> counting = (sender, e) => calls++;
            // The failing handler is added first, so the counting handler still running shows that
            // an exception does not stop the remaining handlers.
            mediator.ConnectedToJazz += failing;
            mediator.ConnectedToJazz += counting;
            Trace.Listeners.Add(listener);
            try
            {
                // With tracing off the failure is swallowed silently: the count rises, but nothing
                // naming OnConnectedToJazz is written.
                loggerSwitch.Level = TraceLevel.Off;
                mediator.OnConnectedToJazz();
                Assert.Equal(1, calls);
                Assert.DoesNotContain("OnConnectedToJazz", listener.Text.ToString());

                // Once the switch admits warnings, the same failure is traced and the text names
                // OnConnectedToJazz.
                loggerSwitch.Level = TraceLevel.Warning;
                mediator.OnConnectedToJazz();
                Assert.Equal(2, calls);
                Assert.Contains("OnConnectedToJazz", listener.Text.ToString());
            }
            finally
            {
                loggerSwitch.Level = TraceLevel.Off;
                Trace.Listeners.Remove(listener);
                mediator.ConnectedToJazz -= failing;
                mediator.ConnectedToJazz -= counting;
            }
        }

        [Fact]
        public void CompareEditorSetHandlerReceivesWhatWasGiven()
        {
            CoreWinExplorerEventsMediator mediator = CoreWinExplorerEventsMediator.DefaultInstance;
            IComparetoolPreferences tool = new WinMergePreferences();
            CompareEditorSetEventArgs received = null;
            EventHandler<CompareEditorSetEventArgs> handler = (sender, e) => received = e;
            mediator.CompareEditorSet += handler;
            try
            {
                // The handler must receive the same tool instance, the same flag and the same
                // action in its event args.
                mediator.OnCompareEditorSet(this, tool, true, ExternalCompareToolPreferences.DONT_OPEN_DEFAULT_TOOL);
            }
            finally
            {
                // The handler is removed before the asserts, so a failing assert cannot leave it
                // attached to the shared mediator.
                mediator.CompareEditorSet -= handler;
            }

            Assert.Same(tool, received.currentCompareEditor);
            Assert.True(received.useExternalEditor);
            Assert.Equal(ExternalCompareToolPreferences.DONT_OPEN_DEFAULT_TOOL, received.compareAction);
        }
    }
}
