/*
 * Describes a compare tool entry with an empty name and no executable or arguments; two-way
 * compare is marked supported and three-way is not. The constructor applies SetDefault, and Copy
 * and Clone hand off to CompareToolsUtils. All seven IsDefault checks return true whatever the
 * properties currently hold.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    /// <summary>
    /// Represents a preferences for a compare tool.  The base preferences
    /// are used for each compare tool handled.  If a tool does not support three-way
    /// the three way settings will be ignored if SupportsThreeWayCompare is false.
    /// </summary>
    public class EmptyToolPreferences : IComparetoolPreferences
    {
        private const bool DEFAULT_SUPPORTS_COMPARE = true;
        private const string DEFAULT_TWO_WAY_COMPARE_EXECUTABLE = "";
        private const string DEFAULT_TWO_WAY_LOCAL_ARGS = "";
        private const string DEFAULT_TWO_WAY_REMOTE_ARGS = "";

        private const bool DEFAULT_SUPPORTS_THREE_WAY_COMPARE = false;
        private const string DEFAULT_THREE_WAY_COMPARE_EXECUTABLE = "";
        private const string DEFAULT_THREE_WAY_COMPARE_ARGS = "";

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public bool SupportsCompare { get; set; }
        public string TwoWayCompareExecutable { get; set; }
        public string TwoWayLocalArgs { get; set; }
        public string TwoWayRemoteArgs { get; set; }

        public bool SupportsThreeWayCompare { get; set; }
        public string ThreeWayCompareExecutable { get; set; }
        public string ThreeWayCompareArgs { get; set; }


        /// <summary>
        /// Resets every property, Name and DisplayName included, so any values set earlier are
        /// replaced.
        /// </summary>
        public void SetDefault()
        {
            Name = string.Empty;
            // DisplayName is copied from Name and is therefore empty too.
            DisplayName = Name;
            SupportsCompare = DEFAULT_SUPPORTS_COMPARE;
            TwoWayCompareExecutable = DEFAULT_TWO_WAY_COMPARE_EXECUTABLE;
            TwoWayLocalArgs = DEFAULT_TWO_WAY_LOCAL_ARGS;
            TwoWayRemoteArgs = DEFAULT_TWO_WAY_REMOTE_ARGS;

            SupportsThreeWayCompare = DEFAULT_SUPPORTS_THREE_WAY_COMPARE;
            ThreeWayCompareExecutable = DEFAULT_THREE_WAY_COMPARE_EXECUTABLE;
            ThreeWayCompareArgs = DEFAULT_THREE_WAY_COMPARE_ARGS;
        }

        public EmptyToolPreferences()
        {
            SetDefault();
        }

        /// <summary>
        /// Returns a new instance rather than resetting this one.
        /// </summary>
        public IComparetoolPreferences GetDefault()
        {
            return new EmptyToolPreferences();
        }

        public void Copy(IComparetoolPreferences fromTool)
        {
            CompareToolsUtils.Copy(fromTool, this);
        }

        public IComparetoolPreferences Clone()
        {
            return CompareToolsUtils.Clone(this);
        }

        public bool IsDefaultSupportsCompare()
        {
            return DEFAULT_SUPPORTS_COMPARE;
        }

        /// <summary>
        /// The answer is fixed: the current executable is not compared with its default, and the
        /// same holds for the checks below.
        /// </summary>
        public bool IsDefaultTwoWayCompareExecutable()
        {
            return true;
        }

        public bool IsDefaultTwoWayLocalArgs()
        {
            return true;
        }

        public bool IsDefaultTwoWayRemoteArgs()
        {
            return true;
        }

        public bool IsDefaultSupportsThreeWayCompare()
        {
            return true;
        }

        public bool IsDefaultThreeWayCompareExecutable()
        {
            return true;
        }

        public bool IsDefaultThreeWayCompareArgs()
        {
            return true;
        }
    }
}
