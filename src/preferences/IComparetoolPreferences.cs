/*
 * The settings of one external compare tool: its name, whether and how it runs a two-way compare
 * and a three-way merge, and checks that tell whether each setting is still the tool's default.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    public interface IComparetoolPreferences
    {
        string Name { get; set; }

        string DisplayName { get; set; }

        bool SupportsCompare { get; set; }
        string TwoWayCompareExecutable { get; set; }
        string TwoWayLocalArgs { get; set; }
        string TwoWayRemoteArgs { get; set; }

        bool SupportsThreeWayCompare { get; set; }
        string ThreeWayCompareExecutable { get; set; }
        string ThreeWayCompareArgs { get; set; }

        void SetDefault();

        /// <summary>
        /// A new object of the same tool, holding its defaults.
        /// </summary>
        IComparetoolPreferences GetDefault();

        void Copy(IComparetoolPreferences fromTool);

        IComparetoolPreferences Clone();

        bool IsDefaultSupportsCompare();
        bool IsDefaultTwoWayCompareExecutable();
        bool IsDefaultTwoWayLocalArgs();
        bool IsDefaultTwoWayRemoteArgs();
        bool IsDefaultSupportsThreeWayCompare();
        bool IsDefaultThreeWayCompareExecutable();
        bool IsDefaultThreeWayCompareArgs();
    }
}
