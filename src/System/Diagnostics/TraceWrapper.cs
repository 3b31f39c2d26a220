/*
 * Writes log messages through System.Diagnostics.Trace, filtered by a TraceSwitch. Each Debug,
 * Info, Warn and Error overload checks the matching switch level before calling Log. Log builds a
 * line from the UTC time, the numeric level, the prefix and the message, and sets the listener's
 * level field. It then writes the line with Trace.WriteLine and passes the level and raw message
 * on to LogEvent. Close acts on the process-wide Trace listeners, so it affects every logger that
 * shares them.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace System.Diagnostics
{
    internal class TraceWrapper : ILog
    {
        TraceSwitch _switch;
        string _prefix;

        public TraceWrapper(string name, TraceLevel defaultLevel)
        {
            // Both the switch name and its description are the given name. The default level is
            // passed as its numeric string, so TraceLevel.Warning becomes "2". A configured switch
            // with the same name can override it.
            _switch = new TraceSwitch(name, name, ((int) defaultLevel).ToString());
            Prefix = null;
        }

        public string Prefix
        {
            get { return _prefix; }
            // Null is stored as an empty string, so the getter never returns null.
            set { _prefix = (value == null ? string.Empty : value); }
        }

        public void Debug(string message)
        {
            if (_switch.TraceVerbose)
            {
                Log(TraceLevel.Verbose, message);
            }
        }

        public void Debug(string format, params object[] args)
        {
            if (_switch.TraceVerbose)
            {
                Log(TraceLevel.Verbose, format, args);
            }
        }

        /// <summary>
        /// BitConverter.ToString renders bytes as hyphen-separated hex pairs, so {0x0A, 0xFF} logs
        /// as "0A-FF".
        /// </summary>
        public void Debug(byte[] data)
        {
            if (_switch.TraceVerbose)
            {
                Log(TraceLevel.Verbose, BitConverter.ToString(data));
            }
        }

        /// <summary>
        /// The walk to the innermost exception runs even when verbose tracing is off. Only that
        /// exception's Message is logged, with no type or stack trace. A null argument fails at the
        /// first InnerException access.
        /// </summary>
        public void Debug(Exception exception)
        {
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }

            if (_switch.TraceVerbose)
            {
                Log(TraceLevel.Verbose, exception.Message);
            }
        }

        public void Info(string message)
        {
            if (_switch.TraceInfo)
            {
                Log(TraceLevel.Info, message);
            }
        }

        public void Info(string format, params object[] args)
        {
            if (_switch.TraceInfo)
            {
                Log(TraceLevel.Info, format, args);
            }
        }

        public void Info(byte[] data)
        {
            if (_switch.TraceInfo)
            {
                Log(TraceLevel.Info, BitConverter.ToString(data));
            }
        }

        public void Info(Exception exception)
        {
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }

            if (_switch.TraceInfo)
            {
                Log(TraceLevel.Info, exception.Message);
            }
        }

        public void Warn(string message)
        {
            if (_switch.TraceWarning)
            {
                Log(TraceLevel.Warning, message);
            }
        }

        public void Warn(string format, params object[] args)
        {
            if (_switch.TraceWarning)
            {
                Log(TraceLevel.Warning, format, args);
            }
        }

        public void Warn(byte[] data)
        {
            if (_switch.TraceWarning)
            {
                Log(TraceLevel.Warning, BitConverter.ToString(data));
            }
        }

        public void Warn(Exception exception)
        {
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }

            if (_switch.TraceWarning)
            {
                Log(TraceLevel.Warning, exception.Message);
            }
        }

        public void Error(string message)
        {
            if (_switch.TraceError)
            {
                Log(TraceLevel.Error, message);
            }
        }

        public void Error(string format, params object[] args)
        {
            if (_switch.TraceError)
            {
                Log(TraceLevel.Error, format, args);
            }
        }

        public void Error(byte[] data)
        {
            if (_switch.TraceError)
            {
                Log(TraceLevel.Error, BitConverter.ToString(data));
            }
        }

        public void Error(Exception exception)
        {
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }

            if (_switch.TraceError)
            {
                Log(TraceLevel.Error, exception.Message);
            }
        }

        /// <summary>
        /// Trace.Flush and Trace.Close act on the shared listener collection, not on this instance.
        /// </summary>
        public void Close()
        {
            Trace.Flush();
            Trace.Close();
        }

        /// <summary>
        /// Callers check the switch first, so string.Format runs only for enabled levels.
        /// </summary>
        public void Log(TraceLevel traceLevel, string format, params object[] args)
        {
            Log(traceLevel, string.Format(format, args));
        }

        /// <summary>
        /// Unlike the public exception overloads, this logs the full ToString text, which includes
        /// the stack trace and inner exceptions.
        /// </summary>
        void Log(TraceLevel traceLevel, Exception exception)
        {
            Log(traceLevel, exception.ToString());
        }

        public void Log(TraceLevel traceLevel, string message)
        {
            StringBuilder builder = new StringBuilder();

            // The "s" specifier gives the sortable yyyy-MM-ddTHH:mm:ss form, and the level is
            // written as its integer, so Error appears as "<1>". The prefix is followed directly
            // by the message, with no separator added.
            builder.AppendFormat("{0:s} <{1}> {2}{3}", DateTime.UtcNow, (int) traceLevel, _prefix, message);
            // This thread-static field is assigned before Trace.WriteLine, so it holds this message's
            // level during the write. It is shared by every instance on this thread.
            ColorfullConsoleTraceListener.level = traceLevel;
            Trace.WriteLine(builder.ToString());

            // LogEvent receives the message without the timestamp or prefix.
            LogEvent(traceLevel, message);
        }

        void LogEvent(TraceLevel traceLevel, string message)
        {
        }

        /// <summary>
        /// TraceSwitch levels are cumulative, so when LogDebug is true every lower-level property
        /// is also true. Callers can test these properties before building costly messages.
        /// </summary>
        public bool LogDebug
        {
            get { return _switch.TraceVerbose; }
        }

        public bool LogInfo
        {
            get { return _switch.TraceInfo; }
        }

        public bool LogWarn
        {
            get { return _switch.TraceWarning; }
        }

        public bool LogError
        {
            get { return _switch.TraceError; }
        }
    }
}
