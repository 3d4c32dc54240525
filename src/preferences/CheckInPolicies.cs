/*
 * The check-in rules of the shell: partial and automatic check-in, and the number of files above
 * which a check-in counts as large.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    public class CheckInPolicies
    {
        public bool AllowPartialCheckIn { get; set; }

        public bool AutoCheckIn { get; set; }

        public int NumberOfFilesExceeds { get; set; }
    }
}
