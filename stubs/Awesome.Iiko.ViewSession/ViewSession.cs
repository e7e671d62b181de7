// Stand-in for the library that runs the plug-in's windows on a terminal: there are no windows here,
// so it only writes to the terminal's log when the session opens and closes.
using Resto.Front.Api;

namespace Awesome.Iiko.ViewSession
{
  public static class ViewSession
  {
    public static void Initialize() => PluginContext.Log.Info("View session started.");

    public static void Shutdown() => PluginContext.Log.Info("View session stopped.");
  }
}
