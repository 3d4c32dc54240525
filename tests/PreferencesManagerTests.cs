/*
 * Tests RTCShellPreferencesManager against a real preferences file: storing, reloading into a new
 * manager, export, import, clearing, deleting and restoring the defaults of a group. Each test
 * gets a file name of its own from PreferencesFile, which installs the test environment and
 * deletes the file on dispose. ChangeEveryGroup moves values of every group away from their
 * defaults. AssertEveryGroupChanged checks a shared subset of them for either the changed values
 * or the defaults, so one pair of helpers covers both directions. Raw entries are read back
 * through UserPreferences to check which ids were written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using com.ibm.team.foundation.core.explorer.events;
using com.ibm.team.foundation.core.explorer.preferences;
using com.ibm.team.foundation.core.preferences;
using Xunit;

namespace ShellClientCore.Tests
{
    public class PreferencesManagerTests
    {
        /// <summary>
        /// The ids read back in these tests are looked up under this group, in both the preferences
        /// file and the exported file.
        /// </summary>
        private const string GROUP = "shellpref";

        /// <summary>
        /// Changes one value of every group, compare tools included.
        /// </summary>
        private static void ChangeEveryGroup(RTCShellPreferencesManager manager)
        {
            // Changes go only to the objects returned by GetShellPreferences. Nothing is stored
            // here, so each caller chooses which Store method writes them.
            ShellPreferences shell = manager.GetShellPreferences();
            shell.CheckInPoliciesPreferences.AutoCheckIn = true;
            shell.CheckInPoliciesPreferences.NumberOfFilesExceeds = 42;
            shell.SourceControlPreferences.DeliverWithShare = true;
            shell.SourceControlPreferences.TrackSandbox = false;
            shell.GeneralPreferences.TracingLevel = TraceLevel.Verbose;
            shell.GeneralPreferences.ShowIconOverlays = false;
            shell.GeneralPreferences.BuildId = "build-7";
            shell.ExternalCompareToolPreferences.UseExternalEditor = true;
            shell.ExternalCompareToolPreferences.CompareAction = ExternalCompareToolPreferences.PROMPT_USER_FOR_EDITOR;
            // Choosing the current tool by name lets a reload be checked for restoring CurrentTool
            // as the WMPreferences object.
            shell.ExternalCompareToolPreferences.CurrentToolName = "WinMerge";
            shell.ExternalCompareToolPreferences.WMPreferences.TwoWayCompareExecutable = "/opt/winmerge/WinMergeU.exe";
            // This value is stored by its own StoreRTCHelpAboutDialogPrefs call in the first test,
            // next to StoreShellPreferences.
            shell.RTCHelpAboutDialogPrefs.DontShowAgain = true;
        }

        /// <summary>
        /// When changed is false, the defaults expected are a threshold of 10, Error tracing, no
        /// share on deliver, no external editor, and the executable of a fresh WinMergePreferences.
        /// </summary>
        private static void AssertEveryGroupChanged(RTCShellPreferencesManager manager, bool changed)
        {
            ShellPreferences shell = manager.GetShellPreferences();
            Assert.Equal(changed ? 42 : 10, shell.CheckInPoliciesPreferences.NumberOfFilesExceeds);
            Assert.Equal(changed, shell.SourceControlPreferences.DeliverWithShare);
            Assert.Equal(changed ? TraceLevel.Verbose : TraceLevel.Error, shell.GeneralPreferences.TracingLevel);
            Assert.Equal(changed, shell.ExternalCompareToolPreferences.UseExternalEditor);
            // Taking the default from a new instance keeps this check in step with the class's
            // constant.
            Assert.Equal(changed ? "/opt/winmerge/WinMergeU.exe" : new WinMergePreferences().TwoWayCompareExecutable,
                shell.ExternalCompareToolPreferences.WMPreferences.TwoWayCompareExecutable);
        }

        [Fact]
        public void StoredValuesOfEveryGroupAreLoadedByANewManager()
        {
            using (PreferencesFile file = new PreferencesFile())
            {
                RTCShellPreferencesManager manager = file.Open();
                ChangeEveryGroup(manager);
                manager.StoreShellPreferences();
                manager.StoreRTCHelpAboutDialogPrefs();

                // A second manager on the same file name shares no objects with the first, so it
                // has to read every value from disk.
                RTCShellPreferencesManager reopened = file.Open();
                AssertEveryGroupChanged(reopened, true);
                ShellPreferences shell = reopened.GetShellPreferences();
                Assert.True(shell.CheckInPoliciesPreferences.AutoCheckIn);
                Assert.False(shell.SourceControlPreferences.TrackSandbox);
                Assert.False(shell.GeneralPreferences.ShowIconOverlays);
                Assert.Equal("build-7", shell.GeneralPreferences.BuildId);
                Assert.Equal(ExternalCompareToolPreferences.PROMPT_USER_FOR_EDITOR, shell.ExternalCompareToolPreferences.CompareAction);
                // After loading, CurrentTool must be the WMPreferences object itself, not a
                // separate copy built from the stored name.
                Assert.Same(shell.ExternalCompareToolPreferences.WMPreferences, shell.ExternalCompareToolPreferences.CurrentTool);
                Assert.True(shell.RTCHelpAboutDialogPrefs.DontShowAgain);

                // For the tool, only the changed executable is written. Its unchanged local args
                // and three-way flag are absent, and so is the _bc entry, so values left at their
                // defaults are not stored.
                string[] ids = UserPreferences.GetCurrentPreferences(file.Name).GetPreferences(GROUP).Select(p => p.Id).ToArray();
                Assert.Contains("twowaycompareexec_wm", ids);
                Assert.DoesNotContain("twowaylocalargs_wm", ids);
                Assert.DoesNotContain("supportthreeway_wm", ids);
                Assert.DoesNotContain("twowaycompareexec_bc", ids);
            }
        }

        [Fact]
        public void StoredValueThatDoesNotParseKeepsItsDefault()
        {
            using (PreferencesFile file = new PreferencesFile())
            {
                UserPreferences store = UserPreferences.GetCurrentPreferences(file.Name);
                // Entries are written by hand under their "value" key, and one of them cannot be
                // parsed as a number.
                UserPreference threshold = new UserPreference(GROUP, "numfilesexceeds");
                threshold.Put("value", "abc");
                store.UpdatePreference(threshold);
                UserPreference autoCheckIn = new UserPreference(GROUP, "autocheckin");
                autoCheckIn.Put("value", "True");
                store.UpdatePreference(autoCheckIn);
                store.Save();

                CheckInPolicies policies = file.Open().GetCheckInPolicies();
                // The unparseable threshold falls back to its default of 10, while the valid
                // autocheckin entry is still read, so one bad value does not discard the others.
                Assert.Equal(10, policies.NumberOfFilesExceeds);
                Assert.True(policies.AutoCheckIn);
            }
        }

        [Fact]
        public void ImportReplacesTheValuesAndAsksListenersToSave()
        {
            string exported = Path.GetTempFileName();
            int saves = 0;
            EventHandler<EventArgs> counting = (sender, e) => saves++;
            using (PreferencesFile source = new PreferencesFile())
            using (PreferencesFile target = new PreferencesFile())
            {
                RTCShellPreferencesManager sourceManager = source.Open();
                ChangeEveryGroup(sourceManager);
                sourceManager.StoreShellPreferences();
                sourceManager.ExportPreferences(exported);

                RTCShellPreferencesManager manager = target.Open();
                // A value stored only in the target must be overwritten by the source's build-7,
                // which shows that import replaces stored values.
                manager.GetGeneralPreferences().BuildId = "only-here";
                manager.StoreGeneralPreferences();
                AdminConsoleEventsMediator.DefaultInstance.SavePreferences += counting;
                try
                {
                    // Importing a missing file must throw an IOException or a subtype, leave the
                    // stored value as it was, and raise no save request.
                    Assert.ThrowsAny<IOException>(() => manager.ImportPreferences(exported + ".missing"));
                    Assert.Equal("only-here", manager.GetGeneralPreferences().BuildId);
                    Assert.Equal(0, saves);

                    manager.ImportPreferences(exported);
                }
                finally
                {
                    AdminConsoleEventsMediator.DefaultInstance.SavePreferences -= counting;
                    File.Delete(exported);
                    // The file named import-rtc-shell.prefs in the preferences folder is removed
                    // too, and File.Delete does nothing if that file is absent.
                    File.Delete(target.PathInFolder("import-rtc-shell.prefs"));
                }

                // One successful import raises SavePreferences exactly once. Both this manager in
                // memory and a new manager opened on the file then see the imported values.
                Assert.Equal(1, saves);
                AssertEveryGroupChanged(manager, true);
                Assert.Equal("build-7", manager.GetGeneralPreferences().BuildId);
                AssertEveryGroupChanged(target.Open(), true);
            }
        }

        [Fact]
        public void ExportCopiesTheStoredEntries()
        {
            string exported = Path.GetTempFileName();
            try
            {
                using (PreferencesFile file = new PreferencesFile())
                {
                    RTCShellPreferencesManager manager = file.Open();
                    manager.GetCheckInPolicies().NumberOfFilesExceeds = 3;
                    manager.StoreCheckInPolicies();
                    manager.ExportPreferences(exported);
                }

                // The exported file is opened directly as a UserPreferences for the group. The
                // stored value is text, so the threshold of 3 is read back as "3".
                UserPreference[] copy = new UserPreferences(exported, GROUP, true).GetPreferences(GROUP);
                Assert.Equal("3", copy.Single(p => p.Id == "numfilesexceeds").Get("value"));
            }
            finally
            {
                File.Delete(exported);
            }
        }

        [Fact]
        public void ClearedOrDeletedPreferencesReloadAsDefaults()
        {
            using (PreferencesFile file = new PreferencesFile())
            {
                RTCShellPreferencesManager manager = file.Open();
                ChangeEveryGroup(manager);
                manager.StoreShellPreferences();

                // ClearPreferences followed by LoadShellPreferences must bring back every default
                // within the same manager.
                manager.ClearPreferences();
                manager.LoadShellPreferences();
                AssertEveryGroupChanged(manager, false);

                ChangeEveryGroup(manager);
                manager.StoreShellPreferences();
                // DeletePreferences removes the file itself. Reloading then gives the defaults,
                // both in this manager and in a new one.
                manager.DeletePreferences();
                Assert.False(File.Exists(file.PathInFolder(file.Name)));
                manager.LoadShellPreferences();
                AssertEveryGroupChanged(manager, false);
                AssertEveryGroupChanged(file.Open(), false);
            }
        }

        [Fact]
        public void RestoringAGroupPutsBackItsDefaultsAndLeavesTheOthers()
        {
            using (PreferencesFile file = new PreferencesFile())
            {
                // Nothing is stored in this test, so each restore acts on the in-memory objects
                // that shell refers to.
                RTCShellPreferencesManager manager = file.Open();
                ChangeEveryGroup(manager);
                ShellPreferences shell = manager.GetShellPreferences();

                // Each restore is checked against the out values of its matching GetDefault
                // method. A group that has not been restored yet is then checked for its changed
                // value, which shows that a restore touches only its own group.
                manager.RestoreDefaultCheckInPolicies();
                bool allowPartial, autoCheckIn;
                int threshold;
                manager.GetDefaultCheckInPolicies(out allowPartial, out autoCheckIn, out threshold);
                CheckInPolicies cip = shell.CheckInPoliciesPreferences;
                Assert.Equal(new object[] { allowPartial, autoCheckIn, threshold },
                    new object[] { cip.AllowPartialCheckIn, cip.AutoCheckIn, cip.NumberOfFilesExceeds });
                Assert.True(shell.SourceControlPreferences.DeliverWithShare);

                manager.RestoreDefaultSourceControlPreferences();
                bool prompt, track, checkInFirst, deliver, warn;
                manager.GetDefaultSourceControlPreferences(out prompt, out track, out checkInFirst, out deliver, out warn);
                SourceControlPreferences scp = shell.SourceControlPreferences;
                Assert.Equal(new object[] { prompt, track, checkInFirst, deliver, warn },
                    new object[] { scp.PromptCheckinComment, scp.TrackSandbox, scp.CheckInBeforeAccept, scp.DeliverWithShare, scp.WarnForMoreDeliverOrAccept });
                Assert.Equal(TraceLevel.Verbose, shell.GeneralPreferences.TracingLevel);

                manager.RestoreDefaultGeneralPreferences();
                bool overlays, promptWorkItem;
                TraceLevel level;
                manager.GetDefaultGeneralPreferences(out overlays, out promptWorkItem, out level);
                GeneralPreferences gp = shell.GeneralPreferences;
                Assert.Equal(new object[] { overlays, promptWorkItem, level }, new object[] { gp.ShowIconOverlays, gp.PromptWorkItem, gp.TracingLevel });
                Assert.True(shell.ExternalCompareToolPreferences.UseExternalEditor);

                // Restoring the compare options resets only the action and the external flag. The
                // tool's changed executable and the help dialog setting both keep their changed
                // values.
                manager.RestoreDefaultExternalCompareOptions();
                int action;
                bool external;
                manager.GetDefaultExternalCompareOptions(out action, out external);
                ExternalCompareToolPreferences ect = shell.ExternalCompareToolPreferences;
                Assert.Equal(new object[] { action, external }, new object[] { ect.CompareAction, ect.UseExternalEditor });
                Assert.Equal("/opt/winmerge/WinMergeU.exe", ect.WMPreferences.TwoWayCompareExecutable);
                Assert.True(shell.RTCHelpAboutDialogPrefs.DontShowAgain);
            }
        }
    }
}
