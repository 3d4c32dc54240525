using System;
using System.IO;
using com.ibm.team.foundation.core.explorer.client;
using com.ibm.team.foundation.core.explorer.preferences;
using com.ibm.team.foundation.core.preferences;
using Xunit;

// The library keeps its environment, mediators and logger in statics, so the tests run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShellClientCore.Tests
{
    /// <summary>
    /// A caller's environment, made the way the program makes its own.
    /// </summary>
    public class TestEnvironment : CoreEnvironmentInitializer
    {
    }

    /// <summary>
    /// A preferences file of the test's own, in the preferences folder, removed afterwards.
    /// </summary>
    public sealed class PreferencesFile : IDisposable
    {
        public readonly string Name = "test-" + Guid.NewGuid().ToString("N") + ".prefs";

        public PreferencesFile()
        {
            new TestEnvironment();
        }

        public RTCShellPreferencesManager Open()
        {
            return new RTCShellPreferencesManager(Name);
        }

        public string PathInFolder(string name)
        {
            return Path.Combine(UserPreferences.GetCurrentPreferences(Name).GetPreferencesFolder(), name);
        }

        public void Dispose()
        {
            File.Delete(PathInFolder(Name));
        }
    }
}
