using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.SailPlay
{
  public static class Main
  {
    /// <summary>
    /// Pushes what it opens onto subscriptions; nothing is opened yet.
    /// </summary>
    public static void Run(Stack<IDisposable> subscriptions, string projectName, string releaseType, string releaseVersion)
    {
      Log.Information(
        "SailPlay runs project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
        projectName, releaseVersion, releaseType
      );
    }

    public static void Stop()
    {
      Log.Information("SailPlay stopped.");
    }
  }
}
