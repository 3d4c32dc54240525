/*
 * Installs the shell's install-registry and preference-store providers into the shared
 * ClientEnvironment whenever a subclass is constructed, after marking the context as a standalone
 * application. Each provider is replaced only when it is missing or of another type. The whole
 * step runs under one static lock, so concurrent constructions do not interleave.
 */
using System;
using com.ibm.team.foundation.core.client;

namespace com.ibm.team.foundation.core.explorer.client
{
    /// <summary>
    /// Initializer of the client environment.  Provides the implementations of the
    /// client environment providers.
    /// </summary>
    public class CoreEnvironmentInitializer
    {
        private static Object LockInstance;

        static CoreEnvironmentInitializer()
        {
            LockInstance = new Object();
        }


        protected CoreEnvironmentInitializer()
        {
             lock(LockInstance)
             {
                ClientEnvironment.ClientContext = ClientContext.STANDALONE_APPLICATION; 
            
               // An existing provider of this type or a subclass is kept, so repeated construction
               // does not replace it.
               if ( ClientEnvironment.CurrentApplicationInstallRegistry == null || !(ClientEnvironment.CurrentApplicationInstallRegistry is WinExplorerInstallRegistryProvider) )
               {
                   ClientEnvironment.CurrentApplicationInstallRegistry = new WinExplorerInstallRegistryProvider();
               }

               if (ClientEnvironment.CurrentApplicationPreferencesStore == null || !(ClientEnvironment.CurrentApplicationPreferencesStore is WinExplorerApplicationPreferenceStore) )
               {
                   ClientEnvironment.CurrentApplicationPreferencesStore = new WinExplorerApplicationPreferenceStore();
               }
           }
        }
    }
}
