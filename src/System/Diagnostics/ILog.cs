/*
 * Declares the logging contract: each of four levels takes plain text, a format with arguments,
 * raw bytes or an exception, alongside a level-chosen Log, a line Prefix, Close and per-level
 * enabled flags.
 */
using System;

namespace System.Diagnostics
{
    internal interface ILog
    {
        string Prefix { get; set; }

        void Debug(string message);
        void Debug(string format, params object[] args);
        void Debug(byte[] data);
        void Debug(Exception exception);

        void Info(string message);
        void Info(string format, params object[] args);
        void Info(byte[] data);
        void Info(Exception exception);

        void Warn(string message);
        void Warn(string format, params object[] args);
        void Warn(byte[] data);
        void Warn(Exception exception);

        void Error(string message);
        void Error(string format, params object[] args);
        void Error(byte[] data);
        void Error(Exception exception);

        void Log(TraceLevel traceLevel, string message);
        void Log(TraceLevel traceLevel, string format, params object[] args);

        void Close();

        /// <summary>
        /// These flags report whether the switch lets that level through.
        /// </summary>
        bool LogDebug { get; }
        bool LogInfo { get; }
        bool LogWarn { get; }
        bool LogError { get; }
    }
}
