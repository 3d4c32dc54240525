/*
 * Copy and Clone shared by the compare tool classes.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    public static class CompareToolsUtils
    {
        /// <summary>
        /// Copies every setting of fromTool, its names included, onto toTool.
        /// </summary>
        public static void Copy(IComparetoolPreferences fromTool, IComparetoolPreferences toTool)
        {
            toTool.Name = fromTool.Name;
            toTool.DisplayName = fromTool.DisplayName;
            toTool.SupportsCompare = fromTool.SupportsCompare;
            toTool.TwoWayCompareExecutable = fromTool.TwoWayCompareExecutable;
            toTool.TwoWayLocalArgs = fromTool.TwoWayLocalArgs;
            toTool.TwoWayRemoteArgs = fromTool.TwoWayRemoteArgs;

            toTool.SupportsThreeWayCompare = fromTool.SupportsThreeWayCompare;
            toTool.ThreeWayCompareExecutable = fromTool.ThreeWayCompareExecutable;
            toTool.ThreeWayCompareArgs = fromTool.ThreeWayCompareArgs;
        }

        /// <summary>
        /// A new object of the tool's own class holding the same settings.
        /// </summary>
        public static IComparetoolPreferences Clone(IComparetoolPreferences tool)
        {
            IComparetoolPreferences clone = tool.GetDefault();
            Copy(tool, clone);
            return clone;
        }
    }
}
