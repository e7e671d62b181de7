/*
 * Reads the host restaurant from the terminal API and logs its name and department code through
 * Serilog.
 */
using Serilog;

namespace Plugin.SailPlay
{
  public static class PluginContext
  {
    public static void Initialize()
    {
      var restaurant = Resto.Front.Api.PluginContext.Operations.GetHostRestaurant();
      Log.Information(
        "SailPlay context for restaurant:{RestaurantName}, department:{DepartmentCode}",
        restaurant.Name, restaurant.DepartmentCode
      );
    }
  }
}
