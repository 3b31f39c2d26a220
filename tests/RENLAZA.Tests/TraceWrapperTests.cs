/*
 * Tests TraceWrapper by attaching a StringWriter-backed listener per test and reading back what it
 * captured as lines. They check the line format, filtering by switch level and by configuration,
 * the hex and innermost-exception forms, that Close flushes and closes listeners, the console
 * listener's output, and that the thread-static level matches each line when two threads log at
 * once.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using RENLAZA.Properties;
using Xunit;

namespace RENLAZA.Tests
{
    // Trace.Listeners is process-wide, so every test stays in this one class, which xunit runs
    // one test at a time.
    public class TraceWrapperTests : IDisposable
    {
        /// <summary>
        /// Collects everything Trace sends to _listener; the level loop test clears it between
        /// iterations.
        /// </summary>
        StringWriter _output = new StringWriter();
        TextWriterTraceListener _listener;

        /// <summary>
        /// xunit builds a new instance for each test, so each test adds its own listener, and
        /// Dispose removes it from the process-wide collection.
        /// </summary>
        public TraceWrapperTests()
        {
            _listener = new TextWriterTraceListener(_output);
            Trace.Listeners.Add(_listener);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(_listener);
        }

        /// <summary>
        /// Empty entries are dropped so the trailing newline adds no blank element: "a\nb\n" gives
        /// two lines.
        /// </summary>
        string[] Lines()
        {
            return _output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void WritesTimestampLevelPrefixAndMessage()
        {
            TraceWrapper log = new TraceWrapper("Format", TraceLevel.Verbose);
            log.Prefix = "Setup: ";

            log.Warn("disk low");

            // The number in angle brackets is the TraceLevel value, so Warning shows as 2.
            Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d <2> Setup: disk low$", Assert.Single(Lines()));
        }

        [Fact]
        public void ConfiguredSwitchOverridesDefaultLevel()
        {
            // Verbose is passed, yet only Error is expected, so the test expects configuration for
            // the Configured switch to override the argument.
            TraceWrapper log = new TraceWrapper("Configured", TraceLevel.Verbose);

            log.Warn("not written");
            log.Error("written");

            Assert.True(log.LogError);
            Assert.False(log.LogWarn || log.LogInfo || log.LogDebug);
            Assert.EndsWith("<1> written", Assert.Single(Lines()));
        }

        [Fact]
        public void ConsoleListenerWritesLinesToConsole()
        {
            // Console.Out is restored in finally so later tests write to the real console even if
            // logging throws.
            TextWriter console = Console.Out;
            StringWriter written = new StringWriter();
            Console.SetOut(written);
            ColorfullConsoleTraceListener listener = new ColorfullConsoleTraceListener();
            Trace.Listeners.Add(listener);
            try
            {
                new TraceWrapper("Console", TraceLevel.Info).Error("to the console");
            }
            finally
            {
                Trace.Listeners.Remove(listener);
                Console.SetOut(console);
            }

            // The listener writes through Console.Out, so the redirected writer receives the text
            // while colour changes do not reach it.
            Assert.EndsWith("<1> to the console" + Environment.NewLine, written.ToString());
        }

        // Counts the lines whose level number differs from the level the console listener would colour them by.
        class LevelCheckListener : TraceListener
        {
            public int Mismatches;

            /// <summary>
            /// Write is abstract in TraceListener, so it must be overridden; only whole lines are
            /// checked.
            /// </summary>
            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                // The level is read on the writing thread, so a shared field would let the other
                // thread's level leak into this line.
                if (!message.Contains("<" + (int) ColorfullConsoleTraceListener.level + ">"))
                {
                    Mismatches++;
                }
            }
        }

        [Fact]
        public void ConsoleListenerColoursEachLineByItsOwnLevelAcrossThreads()
        {
            LevelCheckListener listener = new LevelCheckListener();
            Trace.Listeners.Add(listener);
            TraceWrapper log = new TraceWrapper("Threads", TraceLevel.Verbose);
            // Debug (4) on this thread races Error (1) on the main thread, giving many
            // interleavings.
            Thread other = new Thread(() => { for (int i = 0; i < 10000; i++) log.Debug("other"); });
            try
            {
                other.Start();
                for (int i = 0; i < 10000; i++)
                {
                    log.Error("this");
                }
                other.Join();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            Assert.Equal(0, listener.Mismatches);
        }

        [Fact]
        public void CloseFlushesAndClosesListeners()
        {
            MemoryStream stream = new MemoryStream();
            TextWriterTraceListener listener = new TextWriterTraceListener(new StreamWriter(stream));
            Trace.Listeners.Add(listener);
            try
            {
                TraceWrapper log = new TraceWrapper("Close", TraceLevel.Info);
                log.Info("buffered");
                log.Close();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            // CanWrite is false once the writer and stream are closed, and MemoryStream.ToArray
            // still returns the flushed bytes.
            Assert.False(stream.CanWrite);
            Assert.EndsWith("<3> buffered" + Environment.NewLine, Encoding.UTF8.GetString(stream.ToArray()));
        }

        [Fact]
        public void LookupAddressDefaultsWithoutConfiguredEntry()
        {
            // The test host runs with no entry assembly, so Mono's settings provider would not read
            // an applicationSettings entry here: the example shows the configured address.
            Assert.Equal("http://licensing.example/Services/PublicLookup.asmx", Settings.Default.RENLAZA_RallaZa_PublicLookup);
        }

        [Fact]
        public void EachMethodWritesOnlyWhenSwitchAllowsItsLevel()
        {
            Exception exception = new Exception("outer");
            // Runs for Off (0) through Verbose (4), calling all four forms of every level method.
            foreach (TraceLevel level in Enum.GetValues(typeof(TraceLevel)))
            {
                TraceWrapper log = new TraceWrapper("Level" + level, level);
                log.Debug("text");
                log.Debug("{0}", "format");
                log.Debug(new byte[0]);
                log.Debug(exception);
                log.Info("text");
                log.Info("{0}", "format");
                log.Info(new byte[0]);
                log.Info(exception);
                log.Warn("text");
                log.Warn("{0}", "format");
                log.Warn(new byte[0]);
                log.Warn(exception);
                log.Error("text");
                log.Error("{0}", "format");
                log.Error(new byte[0]);
                log.Error(exception);

                for (int written = 1; written <= 4; written++)
                {
                    int count = Array.FindAll(Lines(), line => line.Contains("<" + written + ">")).Length;
                    // Each level n should appear four times, one per form, when n is at most the
                    // switch level. For example, Warning (2) yields four lines each of <1> and <2>
                    // and none of <3> or <4>, and Off yields nothing.
                    Assert.Equal(written <= (int) level ? 4 : 0, count);
                }
                // Empties the captured text so the next level's counts start from zero.
                _output.GetStringBuilder().Clear();
            }
        }

        [Fact]
        public void FormsWriteFormattedTextHexAndInnermostMessage()
        {
            TraceWrapper log = new TraceWrapper("Forms", TraceLevel.Verbose);
            // With a null prefix, the message alone must still follow the level.
            log.Prefix = null;

            log.Debug("{0}-{1}", 1, 2);
            log.Debug(new byte[] { 0x0A, 0xFF });
            log.Debug(new Exception("outer", new Exception("middle", new Exception("innermost"))));

            string[] lines = Lines();
            Assert.EndsWith("<4> 1-2", lines[0]);
            // Bytes come out as uppercase hex pairs joined by hyphens.
            Assert.EndsWith("<4> 0A-FF", lines[1]);
            // Only the deepest message of the three chained exceptions is written.
            Assert.EndsWith("<4> innermost", lines[2]);
        }
    }
}
