// Stand-in for the terminal program's API: only the members that the plug-in calls.
using System;

namespace Resto.Front.Api
{
  public interface IFrontPlugin : IDisposable
  {
  }

  public interface ILog
  {
    void Info(string message);
    void Warn(string message);
    void Error(string message);
    void Error(string message, Exception exception);
  }

  public interface IOperations
  {
    Terminal GetHostTerminal();
    Restaurant GetHostRestaurant();
  }

  public sealed record Terminal(Guid Id, string Name);

  public sealed record Restaurant(string Name, string DepartmentCode);

  public static class PluginContext
  {
    public static ILog Log { get; internal set; }
    public static IOperations Operations { get; internal set; }
  }
}

namespace Resto.Front.Api.Attributes
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class PluginLicenseModuleIdAttribute : Attribute
  {
    public PluginLicenseModuleIdAttribute(int moduleId)
    {
    }
  }
}
