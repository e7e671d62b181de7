/*
 * Sets up logging, initializes the SailPlay plugin context and ViewSession, then starts
 * SailPlay.Main, which pushes its disposables onto a shared stack. Startup errors are written to
 * the host log and swallowed, so the host still loads the plugin. Dispose undoes this in reverse:
 * it stops Main, disposes the stacked subscriptions newest-first, shuts ViewSession down, and
 * flushes Serilog last so errors from earlier steps are still sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Serilog;

namespace Plugin
{
  [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
  public sealed class EntryPoint : IFrontPlugin, IDisposable
  {
    /// <summary>
    /// Filled by SailPlay.Main.Run; a stack so Dispose releases subscriptions in reverse order of
    /// registration.
    /// </summary>
    private readonly Stack<IDisposable> subscriptions;

    public EntryPoint()
    {
      subscriptions = new Stack<IDisposable>();
      // Subscriptions pushed before a failure stay on the stack and are still released in Dispose.
      try
      {
        // The logger is built first so Serilog calls made by later steps reach Sentry and the host
        // sink.
        InitializeComponents();
        ViewSession.Initialize();
        SailPlay.Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
        // Logged at Warning so it passes MinimumEventLevel and reaches Sentry as an event, not
        // only as a breadcrumb.
        Log.Warning(
          "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
          Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType
        );
      }
      catch (Exception e)
      {
        PluginContext.Log.Error(e.Message, e);
      }
    }

    private void InitializeComponents()
    {
      InitializeLogger();
      Plugin.SailPlay.PluginContext.Initialize();
    }

    private static void InitializeLogger()
    {
      // Sentry keeps Information and above as breadcrumbs and sends Warning and above as events,
      // each tagged with the four identity values.
      var loggerConfiguration = new LoggerConfiguration()
        .Enrich.WithProperty("ProjectName", Consts.ProjectName)
        .Enrich.WithProperty("SourceName", Consts.SourceName)
        .Enrich
        .WithProperty("ReleaseVersion", Consts.ReleaseVersion)
        .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
        .WriteTo
        .Sentry(
          options =>
          {
            options.Dsn = Consts.SentryDsn;
            options.SendDefaultPii = true;
            options.StackTraceMode = Sentry.StackTraceMode.Enhanced;
            options.MaxBreadcrumbs = 100;
            options.Environment = Consts.ReleaseType;
            options.Release = Consts.ReleaseVersion;
            options.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
            options.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
            options.DefaultTags.Add("ProjectName", Consts.ProjectName);
            options.DefaultTags.Add("SourceName", Consts.SourceName);
            options.DefaultTags.Add("ReleaseVersion", Consts.ReleaseVersion);
            options.DefaultTags.Add("ReleaseType", Consts.ReleaseType);
            // Calls the host for terminal and restaurant data; if that throws, Log.Logger is never
            // assigned and startup falls into the constructor's catch.
            AddIikoTags(options);
          }
        );
      // Every event goes to both Sentry and the host log.
      Log
        .Logger = loggerConfiguration.WriteTo
        .IikoSink()
        .CreateLogger();
    }

    /// <summary>
    /// Adds the host terminal's id and name and the restaurant's name and department code as
    /// default Sentry tags.
    /// </summary>
    private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions options)
    {
      var terminal = PluginContext.Operations.GetHostTerminal();
      options.DefaultTags.Add("TerminalId", terminal.Id.ToString());
      options.DefaultTags.Add("TerminalName", terminal.Name);
      var restaurant = PluginContext.Operations.GetHostRestaurant();
      options.DefaultTags.Add("RestaurantName", restaurant.Name);
      options.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
    }

    public void Dispose()
    {
      // InvalidComObjectException is ignored, other errors are logged, and disposal always
      // continues to the next step.
      try
      {
        SailPlay.Main.Stop();
      }
      catch (System.Runtime.InteropServices.InvalidComObjectException) { }
      catch (Exception e)
      {
        PluginContext.Log.Error(e.Message, e);
      }
      // Each pop has its own try, so one failing subscription does not stop the rest from being
      // disposed.
      while (subscriptions.Any())
      {
        try
        {
          subscriptions.Pop().Dispose();
        }
        catch (System.Runtime.InteropServices.InvalidComObjectException) { }
        catch (Exception e)
        {
          PluginContext.Log.Error(e.Message, e);
        }
      }
      try
      {
        ViewSession.Shutdown();
      }
      catch (Exception e)
      {
        PluginContext.Log.Error(e.Message, e);
      }
      Log.CloseAndFlush();
      // Written straight to the host log because Serilog was closed on the line above.
      PluginContext.Log.Info("Plugin stopped.");
    }
  }
}
