/*
 * The shared, static place where the running client keeps its context and the providers that say
 * where it is installed and where it stores preferences. CoreEnvironmentInitializer fills it.
 */
namespace com.ibm.team.foundation.core.client
{
    public static class ClientEnvironment
    {
        public static ClientContext ClientContext { get; set; }

        public static IInstallRegistryProvider CurrentApplicationInstallRegistry { get; set; }

        public static IApplicationPreferencesStore CurrentApplicationPreferencesStore { get; set; }
    }
}
