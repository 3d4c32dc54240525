/*
 * A caller of the library: sets up the client environment, prints where the client is installed,
 * chooses a compare tool in a preferences file, stores the preferences and exports them.
 * Usage: ShellClientExample.exe <preferences file name> <compare tool name> <export path>
 */
using System;
using com.ibm.team.foundation.core.client;
using com.ibm.team.foundation.core.explorer.client;
using com.ibm.team.foundation.core.explorer.preferences;

namespace ShellClientExample
{
    class ExampleEnvironment : CoreEnvironmentInitializer
    {
    }

    class Program
    {
        static void Main(string[] args)
        {
            new ExampleEnvironment();

            IInstallRegistryProvider install = ClientEnvironment.CurrentApplicationInstallRegistry;
            Console.WriteLine("Install path:   " + install.InstallPath);
            Console.WriteLine("Bin path:       " + install.InstallBinPath);
            Console.WriteLine("JRE bin path:   " + install.JREBinPath);
            Console.WriteLine("Help path:      " + install.HelpPath);

            RTCShellPreferencesManager manager = new RTCShellPreferencesManager(args[0]);
            ExternalCompareToolPreferences compare = manager.GetExternalEditorPreferences();
            compare.CurrentToolName = args[1];
            compare.UseExternalEditor = true;
            Console.WriteLine("Compare tool:   " + (compare.CurrentTool == null ? "(none of that name)" : compare.CurrentTool.DisplayName));

            manager.StoreShellPreferences();
            manager.ExportPreferences(args[2]);
            Console.WriteLine("Exported to:    " + args[2]);
        }
    }
}
