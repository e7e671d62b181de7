using System;
using Plugin;
using Resto.Front.Api;

namespace Example
{
  /// <summary>
  /// Does the terminal program's part: loads the plug-in on the stand-in terminal and disposes it
  /// after a line on standard input. Arguments: terminal name, restaurant name, department code.
  /// </summary>
  public static class Program
  {
    public static void Main(string[] args)
    {
      var terminal = args.Length > 0 ? new Terminal(Guid.NewGuid(), args[0]) : null;
      var restaurant = new Restaurant(args.Length > 1 ? args[1] : null, args.Length > 2 ? args[2] : null);
      new TerminalProgram(Console.Out, terminal, restaurant);
      var plugin = new EntryPoint();
      Console.ReadLine();
      plugin.Dispose();
    }
  }
}
