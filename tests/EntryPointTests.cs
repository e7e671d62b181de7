/*
 * Runs the plug-in on the stub terminal program, which writes into a StringWriter. The tests check
 * the log lines for a start, a failed start and a stop, and how the terminal-log Serilog sink
 * renders each level. Parallel runs are off because each test builds a TerminalProgram, which
 * replaces the static PluginContext.
 */
using System;
using System.Globalization;
using System.IO;
using Plugin.Extensions;
using Resto.Front.Api;
using Sentry;
using Serilog;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests
{
  public class EntryPointTests
  {
    private readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Splits the captured text into lines and drops empty ones, so tests can index from the end,
    /// as Lines[^1] for the last line.
    /// </summary>
    private string[] Lines => log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

    [Fact]
    public void StartAndStopLogToTerminalAndSentry()
    {
      new TerminalProgram(log, new Terminal(Guid.NewGuid(), "Bar 2"), new Restaurant("Cafe Neva", "SPB-02"));
      var plugin = new EntryPoint();
      // Expects start to have captured at least one Sentry event, so LastEventId is no longer
      // empty.
      Assert.NotEqual(SentryId.Empty, SentrySdk.LastEventId);
      plugin.Dispose();
      Assert.Contains("INFO SailPlay context for restaurant:\"Cafe Neva\", department:\"SPB-02\"", Lines);
      Assert.Contains("WARN Start project:\"iiko-sailplay\", version:\"10.11.17\", env:\"dev\"", Lines);
      // The last two lines must be the view session's stop and then the plug-in's stop, in that
      // order.
      Assert.Equal(new[] { "INFO View session stopped.", "INFO Plugin stopped." }, Lines[^2..]);
    }

    [Fact]
    public void FailedStartIsLoggedAndStopStillEnds()
    {
      // A null terminal is expected to make start throw a NullReferenceException, logged as the
      // first line.
      new TerminalProgram(log, null, new Restaurant("Cafe Neva", "SPB-02"));
      var plugin = new EntryPoint();
      plugin.Dispose();
      Assert.StartsWith("ERROR ", Lines[0]);
      Assert.Contains("System.NullReferenceException", Lines[0]);
      // Start halts at the failure, so no start line appears, yet Dispose still writes the final
      // stop line.
      Assert.DoesNotContain(Lines, line => line.Contains("Start project"));
      Assert.Equal("INFO Plugin stopped.", Lines[^1]);
    }

    [Fact]
    public void IikoSinkWritesEachLevelToTerminalLog()
    {
      new TerminalProgram(log, null, null);
      // German culture makes 1.5 render as 1,5, showing that the sink formats values with the
      // culture it is given.
      using (var logger = new LoggerConfiguration().WriteTo.IikoSink(CultureInfo.GetCultureInfo("de-DE")).CreateLogger())
      {
        logger.Error(new InvalidOperationException("broken"), "Failed {Amount}", 1.5);
        logger.Error("No exception");
        logger.Information("Info");
        // Only Error lines are expected to carry the exception text, so this one is written as
        // just "WARN Warn".
        logger.Warning(new InvalidOperationException("dropped"), "Warn");
      }
      Assert.Equal(
        new[] { "ERROR Failed 1,5 System.InvalidOperationException: broken", "ERROR No exception", "INFO Info", "WARN Warn" },
        Lines
      );
    }
  }
}
