/*
 * Registers each search path, with %SCRIPT% replaced by the base directory, for assembly
 * resolution, and can put the native folder on PATH. Then it runs a new T's message loop.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  using System.Windows.Forms;

  public class WindowsFormsApplicationCreateParams
  {
    public string[] SearchPaths { get; set; }

    public bool UsePlatformDirectories { get; set; }
  }

  public class WindowsFormsApplicationContext<T> where T : ApplicationContext, new()
  {
    public void Run(WindowsFormsApplicationCreateParams parameters)
    {
      // These handlers are added before T is constructed, so assemblies that T's code loads can
      // already be found.
      foreach (string path in parameters.SearchPaths)
      {
        ApplicationEnvironment.AddResolvePath(path.Replace("%SCRIPT%", ApplicationEnvironment.BaseDirectory));
      }

      if (parameters.UsePlatformDirectories)
      {
        ApplicationEnvironment.InstallNativeSearchDirectory();
      }

      Application.Run(new T());
    }
  }
}
