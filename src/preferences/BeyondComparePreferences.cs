/*
 * Holds default settings for Beyond Compare as an external compare tool: fixed executable paths
 * under Program Files, and argument templates with placeholders such as ${file1Path} and
 * ${file1Title}. The constructor applies SetDefault, GetDefault returns a fresh instance, and Copy
 * and Clone defer to CompareToolsUtils. The IsDefault checks for executables and arguments compare
 * the current string with its constant. The two support checks return the current flag instead.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    using com.ibm.team.foundation.core.explorer;
    using com.ibm.team.foundation.core.explorer.client;
    using System;

    /// <summary>
    /// Represents a preferences for BeyondCompare: http://www.scootersoftware.com/index.php
    /// </summary>
    public class BeyondComparePreferences : IComparetoolPreferences
    {
        private const bool DEFAULT_SUPPORTS_COMPARE = true;
        private const string DEFAULT_TWO_WAY_COMPARE_EXECUTABLE = "C:\\Program Files\\Beyond Compare 3\\BComp.exe";
        /// <summary>
        /// The local two-way template marks only the right pane read-only; the remote template
        /// below marks both panes read-only.
        /// </summary>
        private const string DEFAULT_TWO_WAY_LOCAL_ARGS = "\"${file1Path}\" \"${file2Path}\" /title1=\"${file1Title}\" /title2=\"${file2Title}\" /rightreadonly";
        private const string DEFAULT_TWO_WAY_REMOTE_ARGS = "\"${file1Path}\" \"${file2Path}\" /title1=\"${file1Title}\" /title2=\"${file2Title}\" /leftreadonly /rightreadonly";

        private const bool DEFAULT_SUPPORTS_THREE_WAY_COMPARE = true;
        private const string DEFAULT_THREE_WAY_COMPARE_EXECUTABLE = "C:\\Program Files\\Beyond Compare 3\\BComp.exe";
        /// <summary>
        /// Passes four paths in this order, each with its own title: file1, file2, the ancestor,
        /// then the merge file.
        /// </summary>
        private const string DEFAULT_THREE_WAY_COMPARE_ARGS = "\"${file1Path}\" \"${file2Path}\" \"${ancestorFilePath}\" \"${mergeFilePath}\" /title1=\"${file1Title}\" /title2=\"${file2Title}\" /title3=\"${ancestorFileTitle}\" /title4=\"${mergeFileTitle}\"";

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public bool SupportsCompare { get; set; }
        public string TwoWayCompareExecutable { get; set; }
        public string TwoWayLocalArgs { get; set; }
        public string TwoWayRemoteArgs { get; set; }

        public bool SupportsThreeWayCompare { get; set; }
        public string ThreeWayCompareExecutable { get; set; }
        public string ThreeWayCompareArgs { get; set; }


        public void SetDefault()
        {
            // GetDefaultTool, GetList and GetDisplayName match tools on this Name, so changing the
            // literal changes which entries match.
            Name = "Beyond Compare";
            DisplayName = Name;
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
            return new BeyondComparePreferences();
        }

        public void Copy(IComparetoolPreferences fromTool)
        {
            CompareToolsUtils.Copy(fromTool, this);
        }
        
        public IComparetoolPreferences Clone()
        {
            return CompareToolsUtils.Clone(this);
        }

        public BeyondComparePreferences()
        {
            SetDefault();
        }

        /// <summary>
        /// Returns the current flag rather than comparing it with DEFAULT_SUPPORTS_COMPARE, so it
        /// is true whenever compare is enabled.
        /// </summary>
        public bool IsDefaultSupportsCompare()
        {
            return SupportsCompare;
        }

        public bool IsDefaultTwoWayCompareExecutable()
        {
            // String.Equals(string, string) is ordinal and case-sensitive, and null never equals
            // the constant. A path that differs only in letter case therefore counts as changed.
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
            // Like IsDefaultSupportsCompare, returns the flag itself: false once three-way compare
            // is turned off.
            return SupportsThreeWayCompare;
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
