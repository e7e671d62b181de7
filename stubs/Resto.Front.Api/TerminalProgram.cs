// Stand-in for the terminal program that loads the plug-in: it fills PluginContext, writes the log
// to the given writer and answers with the terminal and restaurant it was given. It checks no
// licence: the terminal program checks the module before it creates the plug-in.
using System;
using System.IO;

namespace Resto.Front.Api
{
  public sealed class TerminalProgram : ILog, IOperations
  {
    private readonly TextWriter writer;
    private readonly Terminal terminal;
    private readonly Restaurant restaurant;

    public TerminalProgram(TextWriter writer, Terminal terminal, Restaurant restaurant)
    {
      this.writer = writer;
      this.terminal = terminal;
      this.restaurant = restaurant;
      PluginContext.Log = this;
      PluginContext.Operations = this;
    }

    public void Info(string message) => writer.WriteLine("INFO " + message);

    public void Warn(string message) => writer.WriteLine("WARN " + message);

    public void Error(string message) => writer.WriteLine("ERROR " + message);

    public void Error(string message, Exception exception) => writer.WriteLine($"ERROR {message} {exception}");

    public Terminal GetHostTerminal() => terminal;

    public Restaurant GetHostRestaurant() => restaurant;
  }
}
