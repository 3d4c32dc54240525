/*
 * Whether the startup dialog stays hidden.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    public class RTCHelpAboutDialogPreferences
    {
        public bool DontShowAgain { get; set; }
    }
}
