/*
 * Holds the settings of a compare tool of the user's own choosing. By default it has no executable
 * or arguments, and both two-way and three-way compare are marked supported, for the user to fill
 * in. The constructor applies SetDefault, GetDefault returns a fresh instance, and Copy and Clone
 * defer to CompareToolsUtils. Each IsDefault check compares the current value with its constant.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    /// <summary>
    /// Represents a preferences for a compare tool the user sets up.
    /// </summary>
    public class CustomToolPreferences : IComparetoolPreferences
    {
        private const bool DEFAULT_SUPPORTS_COMPARE = true;
        private const string DEFAULT_TWO_WAY_COMPARE_EXECUTABLE = "";
        private const string DEFAULT_TWO_WAY_LOCAL_ARGS = "";
        private const string DEFAULT_TWO_WAY_REMOTE_ARGS = "";

        private const bool DEFAULT_SUPPORTS_THREE_WAY_COMPARE = true;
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

        public CustomToolPreferences()
        {
            SetDefault();
        }

        public void SetDefault()
        {
            // Tools are matched by this Name in GetDefaultTool, GetList and GetDisplayName.
            Name = "Custom";
            DisplayName = "Custom Tool";
            SupportsCompare = DEFAULT_SUPPORTS_COMPARE;
            TwoWayCompareExecutable = DEFAULT_TWO_WAY_COMPARE_EXECUTABLE;
            TwoWayLocalArgs = DEFAULT_TWO_WAY_LOCAL_ARGS;
            TwoWayRemoteArgs = DEFAULT_TWO_WAY_REMOTE_ARGS;

            SupportsThreeWayCompare = DEFAULT_SUPPORTS_THREE_WAY_COMPARE;
            ThreeWayCompareExecutable = DEFAULT_THREE_WAY_COMPARE_EXECUTABLE;
            ThreeWayCompareArgs = DEFAULT_THREE_WAY_COMPARE_ARGS;
        }

        public IComparetoolPreferences GetDefault()
        {
            return new CustomToolPreferences();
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
            return SupportsCompare == DEFAULT_SUPPORTS_COMPARE;
        }

        public bool IsDefaultTwoWayCompareExecutable()
        {
            return System.String.Equals(TwoWayCompareExecutable, DEFAULT_TWO_WAY_COMPARE_EXECUTABLE);
        }

        public bool IsDefaultTwoWayLocalArgs()
        {
            return System.String.Equals(TwoWayLocalArgs, DEFAULT_TWO_WAY_LOCAL_ARGS);
        }

        public bool IsDefaultTwoWayRemoteArgs()
        {
            return System.String.Equals(TwoWayRemoteArgs, DEFAULT_TWO_WAY_REMOTE_ARGS);
        }

        public bool IsDefaultSupportsThreeWayCompare()
        {
            return SupportsThreeWayCompare == DEFAULT_SUPPORTS_THREE_WAY_COMPARE;
        }

        public bool IsDefaultThreeWayCompareExecutable()
        {
            return System.String.Equals(ThreeWayCompareExecutable, DEFAULT_THREE_WAY_COMPARE_EXECUTABLE);
        }

        public bool IsDefaultThreeWayCompareArgs()
        {
            return System.String.Equals(ThreeWayCompareArgs, DEFAULT_THREE_WAY_COMPARE_ARGS);
        }
    }
}
