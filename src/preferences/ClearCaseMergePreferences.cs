/*
 * Holds default settings for the ClearCase diff and merge tool as an external compare tool: fixed
 * executable paths, and argument templates with placeholders for file paths and titles. The tool
 * has no read-only option, so the local and remote two-way templates are the same. The
 * constructor applies SetDefault, GetDefault returns a fresh instance, and Copy and Clone defer to
 * CompareToolsUtils. Each IsDefault check compares the current value with its constant.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    /// <summary>
    /// Represents a preferences for the ClearCase diff and merge tool, cleardiffmrg.
    /// </summary>
    public class ClearCaseMergePreferences : IComparetoolPreferences
    {
        private const bool DEFAULT_SUPPORTS_COMPARE = true;
        private const string DEFAULT_TWO_WAY_COMPARE_EXECUTABLE = "C:\\Program Files\\Rational\\ClearCase\\bin\\cleardiffmrg.exe";
        private const string DEFAULT_TWO_WAY_LOCAL_ARGS = "-fname \"${file1Title}\" -fname \"${file2Title}\" \"${file1Path}\" \"${file2Path}\"";
        private const string DEFAULT_TWO_WAY_REMOTE_ARGS = "-fname \"${file1Title}\" -fname \"${file2Title}\" \"${file1Path}\" \"${file2Path}\"";

        private const bool DEFAULT_SUPPORTS_THREE_WAY_COMPARE = true;
        private const string DEFAULT_THREE_WAY_COMPARE_EXECUTABLE = "C:\\Program Files\\Rational\\ClearCase\\bin\\cleardiffmrg.exe";
        private const string DEFAULT_THREE_WAY_COMPARE_ARGS = "-out \"${mergeFilePath}\" -base \"${ancestorFilePath}\" -fname \"${ancestorFileTitle}\" -fname \"${file1Title}\" -fname \"${file2Title}\" \"${file1Path}\" \"${file2Path}\"";

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public bool SupportsCompare { get; set; }
        public string TwoWayCompareExecutable { get; set; }
        public string TwoWayLocalArgs { get; set; }
        public string TwoWayRemoteArgs { get; set; }

        public bool SupportsThreeWayCompare { get; set; }
        public string ThreeWayCompareExecutable { get; set; }
        public string ThreeWayCompareArgs { get; set; }

        public ClearCaseMergePreferences()
        {
            SetDefault();
        }

        public void SetDefault()
        {
            // Tools are matched by this Name in GetDefaultTool, GetList and GetDisplayName.
            Name = "ClearCaseMerge";
            DisplayName = "ClearCase Diff Merge";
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
            return new ClearCaseMergePreferences();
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
