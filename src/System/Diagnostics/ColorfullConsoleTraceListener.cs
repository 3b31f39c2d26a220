using System;

namespace System.Diagnostics
{
    internal class ColorfullConsoleTraceListener : ConsoleTraceListener
    {
        // Set by TraceWrapper.Log to the level of the message it is about to write. Each thread has
        // its own, as Trace calls the listeners on the thread that logs.
        [ThreadStatic]
        public static TraceLevel level;

        public ColorfullConsoleTraceListener()
        {
        }

        public override void WriteLine(string message)
        {
            ConsoleColor previous = Console.ForegroundColor;

            switch (level)
            {
                case TraceLevel.Error:
                    Console.ForegroundColor = ConsoleColor.Red;
                    break;
                case TraceLevel.Warning:
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    break;
                case TraceLevel.Info:
                    Console.ForegroundColor = ConsoleColor.Green;
                    break;
                case TraceLevel.Verbose:
                    Console.ForegroundColor = ConsoleColor.DarkGray;
                    break;
            }

            base.WriteLine(message);
            Console.ForegroundColor = previous;
        }
    }
}
