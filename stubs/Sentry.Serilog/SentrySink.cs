// Replacement for the Serilog sink for Sentry, which NuGet here does not serve: it hands events and
// breadcrumbs on to the Sentry SDK.
using System;
using Sentry;
using Sentry.Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog
{
  public class SentrySerilogOptions : SentryOptions
  {
    /// <summary>
    /// Unset, both levels default to Verbose here, so every entry becomes an event and a
    /// breadcrumb; Sentry.Serilog defaults them to Information and Error.
    /// </summary>
    public LogEventLevel MinimumBreadcrumbLevel { get; set; }
    public LogEventLevel MinimumEventLevel { get; set; }
  }

  internal sealed class SentrySink : ILogEventSink, IDisposable
  {
    private readonly SentrySerilogOptions options;
    private readonly IDisposable sdk;

    public SentrySink(SentrySerilogOptions options)
    {
      this.options = options;
      sdk = SentrySdk.Init(options);
    }

    public void Emit(LogEvent logEvent)
    {
      var message = logEvent.RenderMessage();
      var level = logEvent.Level switch
      {
        LogEventLevel.Verbose => "Debug",
        LogEventLevel.Information => "Info",
        _ => logEvent.Level.ToString()
      };
      if (logEvent.Level >= options.MinimumEventLevel)
      {
        SentrySdk.CaptureEvent(new SentryEvent(logEvent.Exception) { Message = message, Level = Enum.Parse<SentryLevel>(level) });
      }
      if (logEvent.Level >= options.MinimumBreadcrumbLevel)
      {
        SentrySdk.AddBreadcrumb(message, level: Enum.Parse<BreadcrumbLevel>(level));
      }
    }

    public void Dispose() => sdk.Dispose();
  }
}

namespace Serilog
{
  public static class SentrySinkExtensions
  {
    public static LoggerConfiguration Sentry(this LoggerSinkConfiguration loggerConfiguration, Action<SentrySerilogOptions> configureOptions)
    {
      var options = new SentrySerilogOptions();
      configureOptions(options);
      return loggerConfiguration.Sink(new SentrySink(options));
    }
  }
}
