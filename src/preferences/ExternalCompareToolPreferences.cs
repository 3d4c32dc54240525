/*
 * Holds the user's external compare tool settings: the compare action, whether an external editor
 * is used, one preferences object per supported tool, and the chosen tool's name.
 * FillWithDefaultValues creates a fresh object for each tool and puts them all in place of what
 * CurrentComparePreferences held, the list every name lookup searches. Setting CurrentToolName looks
 * the name up there and stores the match, or null, in CurrentTool. GetList returns a copy of the
 * list with a selected tool swapped in by name. GetDisplayName maps a name through a separate
 * static list of fresh defaults.
 */
namespace com.ibm.team.foundation.core.explorer.preferences
{
    using com.ibm.team.foundation.core.client;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Preferences for the External Compare tools.  This class is the 
    /// factory for all the external compare tool preferences.
    /// </summary>
    public class ExternalCompareToolPreferences
    {
        /// <summary>
        /// Values for CompareAction; both ResetEditorPreferences and FillWithDefaultValues set
        /// OPEN_DEFAULT_COMPARE_TOOL.
        /// </summary>
        public const int PROMPT_USER_FOR_EDITOR = -1;
        public const int OPEN_DEFAULT_COMPARE_TOOL = 0;
        public const int DONT_OPEN_DEFAULT_TOOL = 1;

        private string toolToUse = null;

        public int CompareAction;

        public bool UseExternalEditor
        {
            get;
            set;
        }

        public string CurrentToolName
        {
            get
            {
                return toolToUse;
            }
            set
            {
                toolToUse = value;
                // The name must not be null, since the lookup calls Equals on it. The first entry
                // whose Name matches exactly becomes CurrentTool, and no match stores null.
                // EmptyToolPreferences has an empty Name, so it can match an empty value.
                this.CurrentTool = GetDefaultTool(value);
            }
        }

        public IComparetoolPreferences CurrentTool
        {
            get;
            private set;
        }

        public BeyondComparePreferences BCPreferences
        {
            get;
            set;
        }

        public P4MergeComparePreferences P4MPreferences
        {
            get;
            set;
        }

        public WinMergePreferences WMPreferences
        {
            get;
            set;
        }

        public ClearCaseMergePreferences CCMPreferences
        {
            get;
            set;
        }
        public DiffMergePreferences DMPreferences
        {
            get;
            set;
        }

        public CustomToolPreferences CustomPreferences
        {
            get;
            set;
        }

        public EmptyToolPreferences EmptyToolPreferences
        {
            get;
            set;
        }


        /// <summary>
        /// Used to reset the data in the Comparepreferences active at runtime.
        /// This method will not change set BCPreferences, P4MPreferences, WMPreferences etc
        /// </summary>
        public void ResetEditorPreferences()
        {
            // Leaves the per-tool objects and the list untouched; CurrentTool is looked up again
            // from an empty name.
            CompareAction = OPEN_DEFAULT_COMPARE_TOOL;
            UseExternalEditor = false;
            CurrentToolName = string.Empty;
        }

        public void FillWithDefaultValues()
        {
            CompareAction = OPEN_DEFAULT_COMPARE_TOOL;
            UseExternalEditor = false;
            BCPreferences = new BeyondComparePreferences();
            P4MPreferences = new P4MergeComparePreferences();
            DMPreferences = new DiffMergePreferences();
            WMPreferences = new WinMergePreferences();
            CCMPreferences = new ClearCaseMergePreferences();
            CustomPreferences = new CustomToolPreferences();
            EmptyToolPreferences = new EmptyToolPreferences();

            // Cleared first, so a second call leaves only the fresh objects for name lookups.
            CurrentComparePreferences.Clear();
            CurrentComparePreferences.Add(BCPreferences);
            CurrentComparePreferences.Add(P4MPreferences);
            CurrentComparePreferences.Add(DMPreferences);
            CurrentComparePreferences.Add(WMPreferences);
            CurrentComparePreferences.Add(CCMPreferences);
            CurrentComparePreferences.Add(CustomPreferences);
            CurrentComparePreferences.Add(EmptyToolPreferences);

            // Set last, so the lookup runs against the filled list.
            CurrentToolName = string.Empty;
        }


        /// <summary>
        /// This order is the order GetList returns and the order GetDefaultTool searches.
        /// </summary>
        public List<IComparetoolPreferences> CurrentComparePreferences = new List<IComparetoolPreferences>();


        /// <summary>
        /// Example: if the list holds Beyond Compare and DiffMerge and selectedTool is named
        /// DiffMerge, the result is Beyond Compare followed by selectedTool. A selectedTool whose
        /// name matches nothing is appended at the end, giving three entries. Every entry with a
        /// matching name is replaced, and the stored list is not changed.
        /// </summary>
        public IList<IComparetoolPreferences> GetList(IComparetoolPreferences selectedTool)
        {
            List<IComparetoolPreferences> list = new List<IComparetoolPreferences>();

            bool hasSelectedTool = false;
            foreach (IComparetoolPreferences p in CurrentComparePreferences)
            {
                if (p.Name == selectedTool.Name)
                {
                    list.Add(selectedTool);
                    hasSelectedTool = true;
                }
                else
                {
                    list.Add(p);
                }
            }

            if  (! hasSelectedTool)
            {
                list.Add(selectedTool);
            }

            return list;
        }

        /// <summary>
        /// The default compare tools return display names that differ from
        /// Enum, this method returns the proper display string provide the enum
        /// for a compare tool.  If the string does not match it returns what
        /// was given.
        /// </summary>
        public static string GetDisplayName(IComparetoolPreferences selectedTool)
        {
            // defaultList holds fresh default objects and has no EmptyToolPreferences, so display
            // names set on CurrentComparePreferences entries are not consulted.
            foreach (IComparetoolPreferences p in defaultList)
            {
                if (p.Name == selectedTool.Name)
                {
                    return p.DisplayName;
                }
            }

            return selectedTool.Name;
        }

        /// <summary>
        /// Falls back to the argument itself when no listed tool has its name, so a non-null
        /// argument never yields null.
        /// </summary>
        public IComparetoolPreferences GetDefaultTool(IComparetoolPreferences selectedTool)
        {

            IComparetoolPreferences p = GetDefaultTool(selectedTool.Name);

            if (p == null)
            {
                p = selectedTool;
            }

            return p;
        }

        /// <summary>
        /// string.Equals compares ordinally and case-sensitively. "diffmerge" does not match
        /// "DiffMerge", so it returns null.
        /// </summary>
        public IComparetoolPreferences GetDefaultTool(string toolName)
        {
            foreach (IComparetoolPreferences p in CurrentComparePreferences)
            {
                if (toolName.Equals(p.Name))
                    return p;
            }

            return null;
        }

        /// <summary>
        /// Built once when the class is first used. If two entries shared a Name, the earlier one
        /// would decide the display name.
        /// </summary>
        private static IComparetoolPreferences[] defaultList = { new CustomToolPreferences(), new BeyondComparePreferences(), 
                                                                  new DiffMergePreferences(),new P4MergeComparePreferences(), new WinMergePreferences(), 
                                                                  new ClearCaseMergePreferences() };
    }
}
