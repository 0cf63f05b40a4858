/*
 * Locates managed assemblies and native libraries relative to the application base directory, and
 * offers two ways to start a program. Each AddResolvePath call hooks another AssemblyResolve
 * handler. InstallNativeSearchDirectory prepends an architecture folder to PATH.
 * ConsoleApplicationContext either prints embedded help or passes a new T to Main.
 * SimpleApplicationRunner registers its paths and then executes an assembly file in the current
 * domain.
 */
namespace Cyotek.ApplicationServices
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Reflection;

  public static class ApplicationEnvironment
  {
    public static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

    public static void AddResolvePath(string path)
    {
      // Path.Combine returns an absolute path unchanged, so only relative paths are taken from
      // BaseDirectory.
      path = Path.Combine(BaseDirectory, path);

      AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
      {
        string fileName;

        fileName = Path.Combine(path, new AssemblyName(e.Name).Name + ".dll");

        return File.Exists(fileName) ? Assembly.LoadFrom(fileName) : null;
      };
    }

    public static void InstallNativeSearchDirectory()
    {
      Environment.SetEnvironmentVariable("PATH", Path.Combine(BaseDirectory, Environment.Is64BitProcess ? "x64" : "x86") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
    }
  }

  public abstract class ConsoleApplicationContext<T> where T : new()
  {
    protected ConsoleApplicationContext(IEnumerable<string> commandLine)
    {
      this.CommandLine = new List<string>(commandLine);
    }

    public IList<string> CommandLine { get; }

    public int Run()
    {
      // An empty command line, or '/?' anywhere in it, prints the help text and returns 0 without
      // constructing T.
      if (this.CommandLine.Count == 0 || this.CommandLine.Contains("/?"))
      {
        Console.Write(new StreamReader(this.GetType().Assembly.GetManifestResourceStream(this.GetHelpResourceName())).ReadToEnd());

        return 0;
      }

      return this.Main(new T());
    }

    protected void AddAssemblyPath(string fileName)
    {
      ApplicationEnvironment.AddResolvePath(Path.GetDirectoryName(fileName));
    }

    protected bool Confirm(string message)
    {
      Console.Write(message + "? [y/N] ");

      // Only an exact lowercase 'y' confirms; 'Y', 'yes' or empty input declines.
      return Console.ReadLine() == "y";
    }

    protected abstract string GetHelpResourceName();

    protected abstract int Main(T application);

    protected void WriteLine(string message)
    {
      Console.WriteLine(message);
    }
  }

  public class SimpleApplicationRunner
  {
    public List<string> ResolvePaths { get; } = new List<string>();

    public int Run(string path)
    {
      foreach (string resolvePath in this.ResolvePaths)
      {
        ApplicationEnvironment.AddResolvePath(resolvePath);
      }

      return AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(ApplicationEnvironment.BaseDirectory, path));
    }
  }
}
