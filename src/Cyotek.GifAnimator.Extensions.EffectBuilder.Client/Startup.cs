/*
 * Starts a bundled executable from the resources folder through SimpleApplicationRunner, first
 * adding a plugins folder to the runner's resolve paths.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder.Client
{
  internal static class Startup
  {
    [STAThread]
    private static void Main()
    {
      ApplicationEnvironment.InstallNativeSearchDirectory();

      string path;

      path = @"resources/ifxbuild.exe";

      SimpleApplicationRunner runner;

      runner = new SimpleApplicationRunner();

      // This is added before Run so the path is already in the list when the runner starts.
      runner.ResolvePaths.Add(@"plugins");

      runner.Run(path);
    }
  }
}
