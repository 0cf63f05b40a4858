namespace Cyotek.GifAnimator.CommandLineClient
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using Cyotek.ApplicationServices;
  using Cyotek.GifAnimator.ApplicationServices;

  /// <summary>
  /// Encapsulated the entry point for the GifCMD command line client.</summary>
  internal class AnimatorCommandLineHost : ConsoleApplicationContext<AnimatorConsoleApplication>
  {
    #region Instance Fields

    private CommandLineProcessor _processor;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AnimatorCommandLineHost"/> class.</summary>
    /// <param name="commandLine">An array of command line arguments.</param>
    public AnimatorCommandLineHost(IEnumerable<string> commandLine) : base(commandLine)
    {
      // Registers an assembly resolve handler for the folder that holds this file, taken relative
      // to the base directory.
      this.AddAssemblyPath(@"Cyotek.GifAnimator.dll");
    }

    #endregion

    #region Private Class Methods

    /// <summary>
    /// Defines the entry point of the application.</summary>
    /// <param name="args">An array of command line arguments.</param>
    /// <returns>The exit code of the application.</returns>
    private static int Main(string[] args)
    {
      AnimatorCommandLineHost instance;
      int result;

      // Run prints the help text and returns 0 when there are no arguments or one is exactly "/?";
      // otherwise it calls the Main override below.
      instance = new AnimatorCommandLineHost(args);
      result = instance.Run();

      return result;
    }

    #endregion

    #region Instance Methods

    /// <inheritdoc />
    protected override string GetHelpResourceName()
    {
      return @"Cyotek.GifAnimator.CommandLineClient.CommandLineHelp.txt";
    }

    /// <inheritdoc />
    protected override int Main(AnimatorConsoleApplication application)
    {
      this._processor = new CommandLineProcessor();
      this._processor.ExportingFrame += this.HandleExportingFrame;
      this._processor.ExportedFrame += this.HandleExportedFrame;
      this._processor.ExportingAnimation += this.HandleExportingAnimation;
      this._processor.ExportedAnimation += this.HandleExportedAnimation;
      this._processor.StatusUpdated += this.HandleStatusUpdated;
      this._processor.LoadArguments(this.CommandLine);

      // Processing only runs when the arguments are valid. The errors are still printed
      // afterwards.
      if (this._processor.ParameterErrors.Count == 0)
      {
        // Puts the x64 or x86 folder first on PATH before any image is loaded in Process.
        ApplicationEnvironment.InstallNativeSearchDirectory();
        this._processor.Process();
      }

      this.PrintErrors();

      // Exit code is 0 for success and 1 for invalid parameters.
      return (int) this._processor.ExitCode;
    }

    /// <summary>
    /// Returns true to cancel. It only does so when the file exists, /Y was not given, and the
    /// answer is anything but a lowercase "y".
    /// </summary>
    private bool Confirm(string fileName)
    {
      bool result;

      result = false;
      if (File.Exists(fileName))
      {
        if (this._processor.ConfirmOverwrite)
        {
          result = !base.Confirm($@"Overwrite '{Path.GetFileName(fileName)}'");
        }
      }

      return result;
    }

    private void HandleExportedAnimation(object sender, ExportAnimationEventArgs e)
    {
    }

    private void HandleExportedFrame(object sender, ExportFrameEventArgs e)
    {
      this.WriteLine($"Exported: '{Path.GetFileName(e.FileName)}'");
    }

    private void HandleExportingAnimation(object sender, ExportAnimationCancelEventArgs e)
    {
      this.WriteLine($"Exporting Animated GIF: '{Path.GetFileName(e.FileName)}'");

      // The message is written before the prompt, so it also appears when the export is then
      // cancelled.
      e.Cancel = this.Confirm(e.FileName);
    }

    private void HandleExportingFrame(object sender, ExportFrameCancelEventArgs e)
    {
      e.Cancel = this.Confirm(e.FileName);
    }

    private void HandleStatusUpdated(object sender, StatusEventArgs e)
    {
      this.WriteLine(e.Message);
    }

    private void PrintErrors()
    {
      foreach (string error in this._processor.ParameterErrors)
      {
        Console.WriteLine(error);
      }
    }

    #endregion
  }
}
