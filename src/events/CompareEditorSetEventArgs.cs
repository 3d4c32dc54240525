/*
 * Carries three values to CompareEditorSet handlers, all set in the constructor: the chosen
 * compare tool, whether an external editor is used, and the compare action code.
 */
namespace com.ibm.team.foundation.core.explorer.events
{
    using System;
    using com.ibm.team.foundation.core.explorer.preferences;

    public class CompareEditorSetEventArgs : EventArgs
    {
        public readonly IComparetoolPreferences currentCompareEditor;

        public CompareEditorSetEventArgs(IComparetoolPreferences compareTool,bool useExternal, int action)
        {
            currentCompareEditor = compareTool;

            useExternalEditor = useExternal;

            compareAction = action;
        }


        public bool useExternalEditor
        {
            get; set;
        }


        public int compareAction;
    }
}
