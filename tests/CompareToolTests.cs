/*
 * Tests the compare-tool preference classes through IComparetoolPreferences and the
 * ExternalCompareToolPreferences model that holds them. The theory runs one body for each of four
 * tool classes. A fresh instance must report its defaults, and must lose them only for the values
 * that were changed. Copy and Clone must then carry every value. The fact builds the model from
 * ShellPreferences defaults and checks that tools are selected, listed and named by their Name.
 */
using System;
using com.ibm.team.foundation.core.explorer.preferences;
using Xunit;

namespace ShellClientCore.Tests
{
    public class CompareToolTests
    {
        [Theory]
        [InlineData(typeof(P4MergeComparePreferences))]
        [InlineData(typeof(WinMergePreferences))]
        [InlineData(typeof(ClearCaseMergePreferences))]
        [InlineData(typeof(CustomToolPreferences))]
        public void ToolKnowsItsDefaultsAndCopiesAndClonesEveryValue(Type toolClass)
        {
            // Activator needs a public parameterless constructor, and that constructor is expected
            // to leave every value at its default, as WinMergePreferences does by calling
            // SetDefault.
            IComparetoolPreferences tool = (IComparetoolPreferences)Activator.CreateInstance(toolClass);
            Assert.True(tool.IsDefaultSupportsCompare() && tool.IsDefaultSupportsThreeWayCompare()
                && tool.IsDefaultTwoWayCompareExecutable() && tool.IsDefaultThreeWayCompareExecutable());

            tool.TwoWayCompareExecutable = "/usr/bin/meld";
            // Appending instead of assigning makes the value differ from the default, whatever
            // text the default holds.
            tool.ThreeWayCompareArgs += " --merge";
            // Negating flips the flag whatever each class's default is, so the three-way default
            // check must fail for every tool.
            tool.SupportsThreeWayCompare = !tool.SupportsThreeWayCompare;

            Assert.False(tool.IsDefaultTwoWayCompareExecutable());
            Assert.False(tool.IsDefaultThreeWayCompareArgs());
            Assert.False(tool.IsDefaultSupportsThreeWayCompare());
            // The untouched values must still count as default, which shows that each IsDefault
            // check looks only at its own value.
            Assert.True(tool.IsDefaultSupportsCompare());
            Assert.True(tool.IsDefaultTwoWayLocalArgs());
            Assert.True(tool.IsDefaultTwoWayRemoteArgs());
            Assert.True(tool.IsDefaultThreeWayCompareExecutable());

            // DisplayName has no IsDefault check, so it is set to a non-default name here to show
            // that Copy and Clone carry it too.
            tool.DisplayName = "Mine";
            // Copy is applied onto a fresh default instance, so any value it skipped would stay at
            // its default and differ from tool's changed value.
            IComparetoolPreferences copy = tool.GetDefault();
            copy.Copy(tool);
            IComparetoolPreferences clone = tool.Clone();
            // Clone must keep the concrete type and return a new object, not the same reference.
            Assert.IsType(toolClass, clone);
            Assert.NotSame(tool, clone);
            foreach (IComparetoolPreferences other in new[] { copy, clone })
            {
                // Comparing two arrays checks all nine values at once, in the same order on both
                // sides.
                Assert.Equal(
                    new object[] { tool.Name, tool.DisplayName, tool.SupportsCompare, tool.TwoWayCompareExecutable, tool.TwoWayLocalArgs,
                        tool.TwoWayRemoteArgs, tool.SupportsThreeWayCompare, tool.ThreeWayCompareExecutable, tool.ThreeWayCompareArgs },
                    new object[] { other.Name, other.DisplayName, other.SupportsCompare, other.TwoWayCompareExecutable, other.TwoWayLocalArgs,
                        other.TwoWayRemoteArgs, other.SupportsThreeWayCompare, other.ThreeWayCompareExecutable, other.ThreeWayCompareArgs });
            }
        }

        [Fact]
        public void ShellModelPicksListsAndNamesToolsByName()
        {
            ShellPreferences shell = new ShellPreferences();
            shell.FillWithDefaultValues();
            ExternalCompareToolPreferences compare = shell.ExternalCompareToolPreferences;
            compare.FillWithDefaultValues();
            foreach (IComparetoolPreferences tool in compare.CurrentComparePreferences)
            {
                // For every default tool the three-way arguments name either both ancestor
                // placeholders or neither, so a template never gets the path without the title.
                Assert.Equal(tool.ThreeWayCompareArgs.Contains("${ancestorFilePath}"), tool.ThreeWayCompareArgs.Contains("${ancestorFileTitle}"));
            }

            // Taking the name from a fresh instance ties the lookup to SetDefault's Name.
            // CurrentTool must then be the model's own WMPreferences object, not an equal copy.
            compare.CurrentToolName = new WinMergePreferences().Name;
            Assert.Same(compare.WMPreferences, compare.CurrentTool);
            // An unknown name leaves no current tool rather than falling back to a default one.
            compare.CurrentToolName = "No Such Tool";
            Assert.Null(compare.CurrentTool);

            P4MergeComparePreferences selected = new P4MergeComparePreferences();
            // GetList must keep the count, hold the given instance and drop the model's own
            // P4MPreferences object, so it swaps the selected tool in by Name.
            var list = compare.GetList(selected);
            Assert.Equal(compare.CurrentComparePreferences.Count, list.Count);
            Assert.Contains(selected, list);
            Assert.DoesNotContain(compare.P4MPreferences, list);

            foreach (IComparetoolPreferences tool in new IComparetoolPreferences[] { new P4MergeComparePreferences(),
                new WinMergePreferences(), new ClearCaseMergePreferences(), new CustomToolPreferences() })
            {
                IComparetoolPreferences renamed = tool.Clone();
                renamed.DisplayName = "Other";
                // Name must differ from DisplayName, or the next check could pass by just
                // returning Name.
                Assert.NotEqual(tool.Name, tool.DisplayName);
                // The clone carries a different DisplayName, yet the default one comes back, so
                // the lookup goes by Name and ignores the instance's own DisplayName.
                Assert.Equal(tool.DisplayName, ExternalCompareToolPreferences.GetDisplayName(renamed));
            }
            // A Name that matches no tool comes back unchanged.
            Assert.Equal("No Such Tool", ExternalCompareToolPreferences.GetDisplayName(new EmptyToolPreferences { Name = "No Such Tool" }));
        }
    }
}
