/*
 * The shell's general settings: the work item prompt, icon overlays, the tracing level, and the
 * build id.
 */
using System.Diagnostics;

namespace com.ibm.team.foundation.core.explorer.preferences
{
    public class GeneralPreferences
    {
        public bool PromptWorkItem { get; set; }

        public bool ShowIconOverlays { get; set; }

        public TraceLevel TracingLevel { get; set; }

        public string BuildId { get; set; }
    }
}
