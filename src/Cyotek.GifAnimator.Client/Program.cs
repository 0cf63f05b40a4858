/*
 * Launches the animator by filling in creation parameters with a plugin search path and platform
 * directories, then passing them to a Windows Forms application context typed on
 * AnimatorApplication.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.GifAnimator.ApplicationServices;

namespace Cyotek.GifAnimator.Client
{
  internal static class AnimatorLauncher
  {
    #region Static Methods

    /// <summary>
    /// Windows Forms needs a single-threaded apartment on its main thread for COM-based features
    /// such as the clipboard and common dialogs.
    /// </summary>
    [STAThread()]
    private static void Main()
    {
      WindowsFormsApplicationContext<AnimatorApplication> context;
      WindowsFormsApplicationCreateParams parameters;

      parameters = new WindowsFormsApplicationCreateParams();
      parameters.SearchPaths = new[] { @"%SCRIPT%/plugins" };
      parameters.UsePlatformDirectories = true;

      context = new WindowsFormsApplicationContext<AnimatorApplication>();
      // The parameters must be complete before this call, because Run is the only place they are
      // passed.
      context.Run(parameters);
    }

    #endregion
  }
}
