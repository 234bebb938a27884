/*
 * Checks the debug logger's placeholder filling and its debug-build gate by capturing what it
 * writes to the console. Each test runs its log calls through Printed, which routes Console.Out
 * into a string for the duration of one call. The constructor resets the engine host and turns
 * debug builds on before every test, so only the test that clears the flag sees logging
 * suppressed.
 */
using System;
using System.IO;
using CydeVik.Logging;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the Engine collection so these tests do not run in parallel with others that touch
    /// the same static engine state and the process-wide console.
    /// </summary>
    [Collection("Engine")]
    public class LoggingTests
    {
        public LoggingTests()
        {
            EngineHost.Reset();
            UnityEngine.Debug.isDebugBuild = true;
        }

        private static string Printed(Action log)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            // The finally block puts the original writer back even when the log call throws, as in
            // the out-of-range index test, so later output is not swallowed.
            try { log(); } finally { Console.SetOut(console); }
            return printed.ToString();
        }

        [Fact]
        public void BarePlaceholderShowsTheOneAttribute()
        {
            // Two placeholders but one value: the expected text repeats 3, so a bare {} takes the
            // lone value each time.
            Assert.Contains("stage 3 of 3", Printed(() => Log.Debug("stage {} of {}", 3)));
        }

        [Fact]
        public void IndexedFormsFillTheirPlaceholders()
        {
            GameObject context = new GameObject("context");
            Assert.Contains("b a", Printed(() => Log.Debug("{1} {0}", "a", "b")));
            Assert.Contains("a b c", Printed(() => Log.Debug("{0} {1} {2}", "a", "b", "c")));
            Assert.Contains("x y", Printed(() => Log.Debug("{0} {1}", new[] { "x", "y" })));
            // A trailing GameObject is the context, not a value, so the single string fills the
            // one placeholder.
            Assert.Contains("near context", Printed(() => Log.Debug("near {}", "context", context)));
            Assert.Contains("plain", Printed(() => Log.Debug("plain", context)));
        }

        [Fact]
        public void IndexBeyondTheValuesThrows()
        {
            // Index 2 with only two values (indexes 0 and 1) has nothing to fill it.
            Assert.Throws<FormatException>(() => Log.Debug("{2}", "a", "b"));
        }

        [Fact]
        public void NothingPrintedOutsideADebugBuild()
        {
            UnityEngine.Debug.isDebugBuild = false;
            GameObject context = new GameObject("context");
            // Each overload used above appears again here, and none may print anything at all.
            Assert.Equal("", Printed(() =>
            {
                Log.Debug("plain");
                Log.Debug("{}", 1);
                Log.Debug("{0} {1}", 1, 2);
                Log.Debug("{0} {1} {2}", 1, 2, 3);
                Log.Debug("{0}", new[] { "x" });
                Log.Debug("{}", "x", context);
                Log.Debug("plain", context);
            }));
        }
    }
}
