/*
 * Relays two admin console notices to subscribed handlers through one lazily created shared
 * instance: a server connection has completed, and preferences should be saved. Each On method
 * calls every handler separately, with this mediator as sender and empty event args. Any exception
 * from a handler is caught and traced at Warning level, so one failing handler does not stop the
 * rest. The two On methods share this pattern and differ only in the event they read and the trace
 * text.
 */
namespace com.ibm.team.foundation.core.explorer.events
{
    using System;
    using System.Diagnostics;
using com.ibm.team.foundation.core.explorer;
    using com.ibm.team.RTC.NET.diagnostic;
    /// <summary>
    /// The Admin COnsole events mediator.  Used to indicate things that are
    /// happening within the RTC Admin console.
    /// </summary>
    public class AdminConsoleEventsMediator
    {
        /// <summary>
        /// Private, so DefaultInstance is the only way to obtain an instance.
        /// </summary>
        private AdminConsoleEventsMediator()
        {
        }

        /// <summary>
        /// Used to lock member field instance while it is created.
        /// </summary>
        private static object lockInstance = new Object();

        /// <summary>
        /// Only available instance of this class.
        /// </summary>
        private static AdminConsoleEventsMediator instance = null;

        /// <summary>
        /// Accessor for the only available instance of this class, Only
        /// the first call to this will construct the instance.
        /// </summary>
        public static AdminConsoleEventsMediator DefaultInstance
        {
            get
            {
                lock (lockInstance)
                {
                    if (instance == null)
                    {
                        instance = new AdminConsoleEventsMediator();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Event for when the explorer has completed conencting to a Jazz server.
        /// </summary>
        public event EventHandler<EventArgs> ConnectedToJazz;

        /// <summary>
        /// Event for when it's time to save it's preferences;
        /// </summary>
        public event EventHandler<EventArgs> SavePreferences;

        /// <summary>
        /// Connected to the Jazz
        /// </summary>
        public void OnConnectedToJazz()
        {

            // One EventArgs object is shared by all handlers of this call.
            EventArgs ea = new EventArgs();

            if (ConnectedToJazz != null)
            {
                // Taking the invocation list lets each handler run inside its own try block
                // instead of the whole chain failing together.
                Delegate[] del = ConnectedToJazz.GetInvocationList();
                foreach (Delegate d in del)
                {
                    try
                    {
                        // DynamicInvoke wraps an exception thrown by the handler in a
                        // TargetInvocationException. The message traced below is therefore that
                        // wrapper's message.
                        d.DynamicInvoke(new object[] { this, ea });
                    }
                    catch (Exception exp)
                    {
                        // Written only when a trace switch is at Warning or above, per
                        // RTCTrace.Msg.
                        RTCTrace.Msg(TraceLevel.Warning, "CoreEventsMediator::OnConnectedToJazz:Error responding conencted to Jazz : " + exp.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Save your preferences.
        /// </summary>
        public void OnSavePreferences()
        {

            EventArgs ea = new EventArgs();

            if (SavePreferences != null)
            {
                // Same per-handler isolation as OnConnectedToJazz, so a handler that fails to save
                // does not prevent the others from saving.
                Delegate[] del = SavePreferences.GetInvocationList();
                foreach (Delegate d in del)
                {
                    try
                    {
                        d.DynamicInvoke(new object[] { this, ea });
                    }
                    catch (Exception exp)
                    {
                        RTCTrace.Msg(TraceLevel.Warning, "AdminConsoleEventsMediator::OnSavePreferences:Error saving preferences : " + exp.Message);
                    }
                }
            }
        }
    }
}
