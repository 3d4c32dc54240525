/*
 * Tells where the client is installed: its registry key and the folders found from it.
 */
namespace com.ibm.team.foundation.core.client
{
    public interface IInstallRegistryProvider
    {
        string InstallRegKey { get; }

        string InstallPath { get; }

        string ThirdPartyFolderPath { get; }

        string InstallBinPath { get; }

        string JREBinPath { get; }

        string HelpPath { get; }
    }
}
