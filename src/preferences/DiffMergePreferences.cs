/*
 * Holds default settings for DiffMerge as an external compare tool: fixed executable paths under
 * Program Files, and argument templates with placeholders for file paths and titles. The
 * constructor applies SetDefault, GetDefault returns a fresh instance, and Copy and Clone defer to
 * CompareToolsUtils. The IsDefault checks for executables and arguments compare the current string
 * with its constant. The two support checks return the current flag instead.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    using com.ibm.team.foundation.core.explorer;
    using com.ibm.team.foundation.core.explorer.client;
    using System;

    /// <summary>
    /// Represents a preferences for DiffMerge: http://www.sourcegear.com/diffmerge/index.html
    /// </summary>
    public class DiffMergePreferences : IComparetoolPreferences
    {
        private const bool DEFAULT_SUPPORTS_COMPARE = true;
        private const string DEFAULT_TWO_WAY_COMPARE_EXECUTABLE = "C:\\Program Files\\SourceGear\\DiffMerge\\DiffMerge.exe";
        /// <summary>
        /// Here options come before the paths and both sides are read-only through /ro1 and /ro2.
        /// The remote template below uses the same text as the Beyond Compare remote template.
        /// </summary>
        private const string DEFAULT_TWO_WAY_LOCAL_ARGS = "/ro1 /ro2 /title1=\"${file1Title}\" /title2=\"${file2Title}\" \"${file1Path}\" \"${file2Path}\"";
        private const string DEFAULT_TWO_WAY_REMOTE_ARGS = "\"${file1Path}\" \"${file2Path}\" /title1=\"${file1Title}\" /title2=\"${file2Title}\" /leftreadonly /rightreadonly";

        private const bool DEFAULT_SUPPORTS_THREE_WAY_COMPARE = true;
        private const string DEFAULT_THREE_WAY_COMPARE_EXECUTABLE = "C:\\Program Files\\SourceGear\\DiffMerge\\DiffMerge.exe";
        /// <summary>
        /// The merge output goes through /result and only the second pane is read-only. Paths
        /// follow in this order: file1, ancestor, file2, so the ancestor sits in the middle.
        /// </summary>
        private const string DEFAULT_THREE_WAY_COMPARE_ARGS = "/result=\"${mergeFilePath}\" /ro2 /title1=\"${file1Title}\" /title2=\"${ancestorFileTitle}\" /title3=\"${file2Title}\" \"${file1Path}\" \"${ancestorFilePath}\" \"${file2Path}\"";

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
        /// Runs SetDefault, so a new instance starts with every default in place.
        /// </summary>
        public DiffMergePreferences()
        {
            SetDefault();
        }

        public void SetDefault()
        {
            // Tools are matched by this Name in GetDefaultTool, GetList and GetDisplayName, so
            // changing it changes which entries match.
            Name = "DiffMerge";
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
            return new DiffMergePreferences();
        }

        public void Copy(IComparetoolPreferences fromTool)
        {
            CompareToolsUtils.Copy(fromTool, this);
        }
        
        public IComparetoolPreferences Clone()
        {
            return CompareToolsUtils.Clone(this);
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
            // The comparison is ordinal and case-sensitive, and a null value never equals the
            // constant.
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
            // Returns the three-way flag itself: false once three-way compare is turned off.
            return SupportsThreeWayCompare;
        }

        public bool IsDefaultThreeWayCompareExecutable()
        {
            return System.String.Equals(ThreeWayCompareExecutable, DEFAULT_THREE_WAY_COMPARE_EXECUTABLE);
        }

        public bool IsDefaultThreeWayCompareArgs()
        {
            // Any edit to the three-way arguments, even a single added space, makes this false.
            return System.String.Equals(ThreeWayCompareArgs, DEFAULT_THREE_WAY_COMPARE_ARGS);
        }
    }
}
