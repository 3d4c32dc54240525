/*
 * Provides one shared object through which code raises, and subscribes to, the notice that a
 * compare tool has been chosen. DefaultInstance creates the object lazily under a lock.
 * OnCompareEditorSet wraps its arguments in a CompareEditorSetEventArgs and calls the handlers in
 * subscription order.
 */
namespace com.ibm.team.foundation.core.explorer.events
{
    using System;
    using com.ibm.team.foundation.core.explorer.preferences;

    /// <summary>
    /// Class CoreWinExplorerEventsMediator
    /// Serves as an event mediator between core UI update events and updates 
    /// registered to handle them.
    /// </summary>
    public class CoreWinExplorerEventsMediator
    {

        /// <summary>
        /// Private, so DefaultInstance is the only way to obtain an instance.
        /// </summary>
        private CoreWinExplorerEventsMediator()
        {
        }

        /// <summary>
        /// Only available instance of this class.
        /// </summary>
        private static CoreWinExplorerEventsMediator instance = null;

        /// <summary>
        /// Used to lock member field instance while it is created.
        /// </summary>
        private static object lockInstance = new Object();



        /// <summary>
        /// Accessor for the only available instance of this class.
        /// </summary>
        /// <returns>CoreWinExplorerEventsMediator</returns>
        public static CoreWinExplorerEventsMediator DefaultInstance
        {
            get
            {
                lock (lockInstance)
                {
                    // The check and the creation both sit inside the lock, so two threads cannot
                    // each create an instance.
                    if (instance == null)
                    {
                        instance = new CoreWinExplorerEventsMediator();
                    }
                }

                return instance;
            }
        }


        /// <summary>
        /// Event for registering to know when the compare editor has been set.
        /// </summary>
        public event EventHandler<CompareEditorSetEventArgs> CompareEditorSet;



        public void OnCompareEditorSet(object sender, IComparetoolPreferences compareTool, bool useExternal, int action)
        {
            // With no handlers the call does nothing. An exception from a handler stops the
            // remaining handlers and reaches the caller; the admin console mediator handles this
            // differently.
            if (CompareEditorSet != null)
            {
                CompareEditorSet(sender, new CompareEditorSetEventArgs(compareTool, useExternal, action));
            }
        }
    }


}
