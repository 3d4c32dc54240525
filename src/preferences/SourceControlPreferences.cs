/*
 * The shell's source-control choices: prompts, sandbox tracking, and how accept and deliver run.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    public class SourceControlPreferences
    {
        public bool PromptCheckinComment { get; set; }

        public bool TrackSandbox { get; set; }

        public bool CheckInBeforeAccept { get; set; }

        public bool DeliverWithShare { get; set; }

        public bool WarnForMoreDeliverOrAccept { get; set; }
    }
}
