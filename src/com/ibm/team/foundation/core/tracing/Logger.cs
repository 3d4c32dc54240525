/*
 * The client's shared logger settings: the timestamp pattern of log lines and the trace switch
 * last set for the client, which RTCTrace tests beside its own assembly switch.
 */
using System;
using System.Diagnostics;

namespace com.ibm.team.foundation.core.tracing
{
    public class Logger
    {
        private static object lockInstance = new Object();

        private static Logger instance = null;

        private Logger()
        {
            Timestamp = "MM/dd/yyyy HH:mm:ss";
            LastKnownTraceSwitch = new TraceSwitch("LastKnownTraceSwitch", "The trace level last set for the client");
        }

        public static Logger DefaultInstance
        {
            get
            {
                lock (lockInstance)
                {
                    if (instance == null)
                    {
                        instance = new Logger();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Timestamp pattern used in the log messages.
        /// </summary>
        public string Timestamp { get; set; }

        /// <summary>
        /// Starts at Off, or at the level the configuration file gives the switch of this name.
        /// </summary>
        public TraceSwitch LastKnownTraceSwitch { get; set; }
    }
}
