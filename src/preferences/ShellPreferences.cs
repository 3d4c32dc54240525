/*
 * The shell's settings in memory, one object per group. FillWithDefaultValues starts every group
 * afresh at its defaults. Each group's defaults are written once, in its GetDefault method, which
 * the matching RestoreDefault method and FillWithDefaultValues use. The compare tools take their
 * defaults from ExternalCompareToolPreferences itself.
 */
using System.Diagnostics;
using System.Text;

namespace com.ibm.team.foundation.core.explorer.preferences
{
    /// <summary>
    /// Holds the shell's settings as five group objects that can each be replaced through its
    /// setter. Check-in, source control and general each have a GetDefault method that hands its
    /// defaults back through out parameters and changes nothing, plus a RestoreDefault method that
    /// writes those values onto the group object already held. A new instance has every group null,
    /// so FillWithDefaultValues, or the setters, must run before any RestoreDefault method or
    /// PrettyPrint, which would otherwise throw a NullReferenceException.
    /// </summary>
    public class ShellPreferences
    {
        public CheckInPolicies CheckInPoliciesPreferences { get; set; }

        public ExternalCompareToolPreferences ExternalCompareToolPreferences { get; set; }

        public SourceControlPreferences SourceControlPreferences { get; set; }

        public GeneralPreferences GeneralPreferences { get; set; }

        public RTCHelpAboutDialogPreferences RTCHelpAboutDialogPrefs { get; set; }

        public void FillWithDefaultValues()
        {
            // New objects replace any held before, so values set on the old ones are dropped, and
            // callers still holding the old objects keep copies that no longer belong to these
            // preferences.
            CheckInPoliciesPreferences = new CheckInPolicies();
            SourceControlPreferences = new SourceControlPreferences();
            GeneralPreferences = new GeneralPreferences();
            // No restore call follows for this group, so DontShowAgain starts at false, the bool
            // default.
            RTCHelpAboutDialogPrefs = new RTCHelpAboutDialogPreferences();
            ExternalCompareToolPreferences = new ExternalCompareToolPreferences();
            // This group's defaults come from its own FillWithDefaultValues, not from
            // GetDefaultExternalCompareOptions.
            ExternalCompareToolPreferences.FillWithDefaultValues();

            // These calls must come after the assignments above, because each writes through the
            // group object it finds.
            RestoreDefaultCheckInPolicies();
            RestoreDefaultSourceControlPreferences();
            RestoreDefaultGeneralPreferences();
        }

        public void RestoreDefaultSourceControlPreferences()
        {
            bool promptCheckinComment, trackSandbox, checkInBeforeAccept, deliverWithShare, warnForMoreDeliverOrAccept;
            GetDefaultSourceControlPreferences(out promptCheckinComment, out trackSandbox, out checkInBeforeAccept,
                out deliverWithShare, out warnForMoreDeliverOrAccept);
            // Values go onto the existing object rather than a new one, so anyone holding this
            // SourceControlPreferences sees the reset.
            SourceControlPreferences.PromptCheckinComment = promptCheckinComment;
            SourceControlPreferences.TrackSandbox = trackSandbox;
            SourceControlPreferences.CheckInBeforeAccept = checkInBeforeAccept;
            SourceControlPreferences.DeliverWithShare = deliverWithShare;
            SourceControlPreferences.WarnForMoreDeliverOrAccept = warnForMoreDeliverOrAccept;
        }

        public void GetDefaultSourceControlPreferences(out bool promptCheckinComment,
            out bool trackSandbox, out bool checkInBeforeAccept,
            out bool deliverWithShare, out bool warnForMoreDeliverOrAccept)
        {
            promptCheckinComment = true;
            trackSandbox = true;
            checkInBeforeAccept = true;
            // Of the five source control defaults, only this one is off.
            deliverWithShare = false;
            warnForMoreDeliverOrAccept = true;
        }

        public void RestoreDefaultCheckInPolicies()
        {
            bool allowPartialCheckIn, autoCheckIn;
            int numberOfFilesExceeds;
            GetDefaultCheckInPolicies(out allowPartialCheckIn, out autoCheckIn, out numberOfFilesExceeds);
            CheckInPoliciesPreferences.AllowPartialCheckIn = allowPartialCheckIn;
            CheckInPoliciesPreferences.AutoCheckIn = autoCheckIn;
            CheckInPoliciesPreferences.NumberOfFilesExceeds = numberOfFilesExceeds;
        }

        public void GetDefaultCheckInPolicies(out bool allowPartialCheckIn,
            out bool autoCheckIn, out int numberOfFilesExceeds)
        {
            allowPartialCheckIn = true;
            autoCheckIn = false;
            // With this default of 10, a check-in of 11 files counts as large and one of exactly
            // 10 does not.
            numberOfFilesExceeds = 10;
        }

        /// <summary>
        /// Resets the compare action and the external-editor flag; the tools' settings stay.
        /// </summary>
        public void RestoreDefaultExternalCompareOptions()
        {
            ExternalCompareToolPreferences.ResetEditorPreferences();
        }

        public void GetDefaultExternalCompareOptions(out int compareAction,
            out bool useExternalEditor)
        {
            // The values are only reported here; the held compare preferences are left as they
            // are.
            compareAction = ExternalCompareToolPreferences.OPEN_DEFAULT_COMPARE_TOOL;
            useExternalEditor = false;
        }

        /// <summary>
        /// The build id is not a choice of the user and keeps its value.
        /// </summary>
        public void RestoreDefaultGeneralPreferences()
        {
            bool showIconOverlays, promptWorkItem;
            TraceLevel traceLevel;
            GetDefaultGeneralPreferences(out showIconOverlays, out promptWorkItem, out traceLevel);
            GeneralPreferences.ShowIconOverlays = showIconOverlays;
            GeneralPreferences.PromptWorkItem = promptWorkItem;
            // BuildId is not touched here, so after FillWithDefaultValues, which builds a fresh
            // GeneralPreferences, it stays null until a caller sets it.
            GeneralPreferences.TracingLevel = traceLevel;
        }

        public void GetDefaultGeneralPreferences(out bool showIconOverlays,
            out bool promptWorkItem, out TraceLevel traceLevel)
        {
            showIconOverlays = true;
            promptWorkItem = true;
            // TraceLevel.Error lets error messages through and leaves out warnings, informational
            // and verbose output.
            traceLevel = TraceLevel.Error;
        }

        public string PrettyPrint()
        {
            CheckInPolicies cip = CheckInPoliciesPreferences;
            ExternalCompareToolPreferences ect = ExternalCompareToolPreferences;
            SourceControlPreferences scp = SourceControlPreferences;
            GeneralPreferences gp = GeneralPreferences;
            StringBuilder sb = new StringBuilder();
            // Every group is read without a null check, so one unset group makes PrettyPrint
            // throw.
            sb.AppendLine("Check-in policies: AllowPartialCheckIn=" + cip.AllowPartialCheckIn + ", AutoCheckIn=" + cip.AutoCheckIn
                + ", NumberOfFilesExceeds=" + cip.NumberOfFilesExceeds);
            sb.AppendLine("External compare: UseExternalEditor=" + ect.UseExternalEditor + ", CurrentToolName=" + ect.CurrentToolName
                + ", CompareAction=" + ect.CompareAction);
            // Prints one line per tool, indented two spaces, in the order
            // CurrentComparePreferences yields them.
            foreach (IComparetoolPreferences tool in ect.CurrentComparePreferences)
            {
                sb.AppendLine("  Tool " + tool.Name + ": SupportsCompare=" + tool.SupportsCompare
                    + ", TwoWayCompareExecutable=" + tool.TwoWayCompareExecutable + ", TwoWayLocalArgs=" + tool.TwoWayLocalArgs
                    + ", TwoWayRemoteArgs=" + tool.TwoWayRemoteArgs + ", SupportsThreeWayCompare=" + tool.SupportsThreeWayCompare
                    + ", ThreeWayCompareExecutable=" + tool.ThreeWayCompareExecutable + ", ThreeWayCompareArgs=" + tool.ThreeWayCompareArgs);
            }
            sb.AppendLine("Source control: PromptCheckinComment=" + scp.PromptCheckinComment + ", TrackSandbox=" + scp.TrackSandbox
                + ", CheckInBeforeAccept=" + scp.CheckInBeforeAccept + ", DeliverWithShare=" + scp.DeliverWithShare
                + ", WarnForMoreDeliverOrAccept=" + scp.WarnForMoreDeliverOrAccept);
            sb.AppendLine("General: PromptWorkItem=" + gp.PromptWorkItem + ", ShowIconOverlays=" + gp.ShowIconOverlays
                + ", TracingLevel=" + gp.TracingLevel + ", BuildId=" + gp.BuildId);
            // Append is used here rather than AppendLine, so the text ends without a trailing line
            // break.
            sb.Append("Startup dialog: DontShowAgain=" + RTCHelpAboutDialogPrefs.DontShowAgain);
            return sb.ToString();
        }
    }
}
