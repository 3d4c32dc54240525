/*
 * Writes diagnostic lines to System.Diagnostics.Trace. Each line is tagged with a category made of
 * the local time and the executing assembly's name. A static constructor builds a TraceSwitch
 * named after that assembly and copies the shared logger's timestamp pattern. The Msg overloads
 * filter by level against that switch or the shared logger's last known switch, while Exception
 * writes without any filter. All members are static, so every caller in the assembly shares the
 * one switch, and AssemblyTraceLevel can change it at runtime.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Reflection;
using System.Security.Principal;
using com.ibm.team.foundation.core.tracing;

namespace com.ibm.team.RTC.NET.diagnostic
{
    /// <summary>
    /// Class on diagnostic messages
    /// </summary>
    internal class RTCTrace
    {
        /// <summary>
        /// The name of the trace switch object to control trace information.
        /// </summary>
        private static readonly string switchName;

        /// <summary>
        /// The name of the currently executing assembly.
        /// </summary>
        private static readonly AssemblyName assemblyName;

        /// <summary>
        /// The trace switch object on which to control trace information.
        /// </summary>
        private static readonly TraceSwitch traceSwitch;

        /// <summary>
        /// Property indicating the timestamp pattern used in the log messages.
        /// </summary>
        public static string Timestamp { get; set; }

        static RTCTrace()
        {
            // Initialize diagnostic members.
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // assemblyName must be set first, because the switch name and the switch are both
            // built from it.
            assemblyName = executingAssembly.GetName();
            // For an assembly named Foo the switch is FooTraceLevel. The configuration file's
            // switches section can set it by that name; with no entry it starts at Off.
            switchName = assemblyName.Name + "TraceLevel";

            traceSwitch = new TraceSwitch(switchName, "The Switch for assemly" + assemblyName.FullName);



            // Copied once here, so later changes to the logger's pattern are not seen through this
            // property.
            Timestamp = Logger.DefaultInstance.Timestamp;
        }

        /// <summary>
        /// Reads and writes the same switch the Msg overloads test, so a change takes effect on the
        /// next call.
        /// </summary>
        internal static TraceLevel AssemblyTraceLevel
        {
            get
            {
                return traceSwitch.Level;
            }
            set
            {
                traceSwitch.Level = value;
            }

        }

        /// <summary>
        /// Writes the exception type, message and stack trace as one line, whatever the switch
        /// levels are.
        /// </summary>
        internal static void Exception(Exception ex)
        {
            string when = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            string componentAssembly = when + " " + assemblyName.Name;
            string msg = string.Format("Exception {0} occurred; Message: {1}; Stack Trace: {2}", ex.GetType().ToString(), ex.Message, ex.StackTrace);
            System.Diagnostics.Trace.WriteLine(msg,componentAssembly);
        }

        /// <summary>
        /// Function writes to the output based on switch value.
        /// </summary>
        /// <param name="level">Trace level</param>
        /// <param name="s">message to log</param>
        internal static void Msg(TraceLevel level,string s)
        {
            string when = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            // A line is written when this assembly's switch or the logger's last known switch is
            // at or above the level; Error always passes. TraceLevel runs from Off (0) to Verbose
            // (4). With this switch at Warning (2) and the logger's at Off, a Verbose message is
            // dropped and a Warning one is written. An Error message is written even with both
            // switches Off.
            string componentAssembly = when + " " + assemblyName.Name;

            // Note: Using WriteLineIf instead of an "if" with "WriteLine" 
            //       allows being able to set a breakpoint on the WriteLineIf,
            //       which we could not do with a breakpoint of the "WriteLine" because
            //       the if was in the conditional compilation context, not in the 
            //       debug configuration of this class.
            Trace.WriteLineIf(traceSwitch.Level >= level || Logger.DefaultInstance.LastKnownTraceSwitch.Level >= level || level == TraceLevel.Error, s, componentAssembly);
        }

        /// <summary>
        /// Function writes to the output based on switch value.
        /// </summary>
        /// <param name="level">Trace level</param>
        /// <param name="o">object to log</param>
        internal static void Msg(TraceLevel level,object o)
        {
            string when = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            // Same filter as the string overload; Trace writes the object's ToString text.
            string componentAssembly = when + " " + assemblyName.Name;

            // Note: Using WriteLineIf instead of an "if" with "WriteLine" 
            //       allows being able to set a breakpoint on the WriteLineIf,
            //       which we could not do with a breakpoint of the "WriteLine" because
            //       the if was in the conditional compilation context, not in the 
            //       debug configuration of this class.
            Trace.WriteLineIf(traceSwitch.Level >= level || Logger.DefaultInstance.LastKnownTraceSwitch.Level >= level || level == TraceLevel.Error, o, componentAssembly);
        }
    }
}
