/*
 * Tells the folder, relative to the user's local application data folder, that holds the
 * client's preferences.
 */
namespace com.ibm.team.foundation.core.client
{
    public interface IApplicationPreferencesStore
    {
        string ApplicationDataFolder { get; }
    }
}
