/*
 * Supplies the fixed relative folder under which the client keeps application preferences. The
 * value ends with a separator.
 */
using com.ibm.team.foundation.core.client;

namespace com.ibm.team.foundation.core.explorer.client
{
    /// <summary>
    /// Application Preference store provider, this class defines where the Jazz client will store
    /// perferences.
    /// </summary>
    public class WinExplorerApplicationPreferenceStore : IApplicationPreferencesStore
    {
        /// <summary>
        /// Path where Jazz client will store application preferences and related configuration in an
        /// within the users local document and settings folder.
        /// </summary>
        public string ApplicationDataFolder
        {
            get { return "IBM\\Rational\\Team Concert Shell\\"; }
        }
    }
}
