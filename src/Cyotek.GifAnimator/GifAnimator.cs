/*
 * Builds a GIF from command-line image files, or splits an image into PNG frames, using
 * ImageSharp. LoadArguments must run before Process: it strips the /E and /Y switches and checks
 * the file count. Process then either saves each frame of the first file as name_i.png, or appends
 * the middle files to the first and writes the result to the last name. Cancellable events fire
 * before each write and notification events after it.
 */
namespace Cyotek.GifAnimator.ApplicationServices
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.IO;
  using System.Windows.Forms;
  using SixLabors.ImageSharp;

  public enum ExitCode
  {
    Success,
    InvalidParameters
  }

  public class AnimatorApplication : ApplicationContext
  {
    public AnimatorApplication() : base(new Form { Text = "Cyotek Gif Animator" })
    {
    }
  }

  public class AnimatorConsoleApplication
  {
  }

  public class StatusEventArgs : EventArgs
  {
    public string Message { get; set; }
  }

  public class ExportAnimationEventArgs : EventArgs
  {
  }

  public class ExportAnimationCancelEventArgs : CancelEventArgs
  {
    public string FileName { get; set; }
  }

  public class ExportFrameEventArgs : EventArgs
  {
    public string FileName { get; set; }
  }

  public class ExportFrameCancelEventArgs : CancelEventArgs
  {
    public string FileName { get; set; }
  }

  public class CommandLineProcessor
  {
    private readonly List<string> _fileNames = new List<string>();

    private bool _exportFrames;

    public event EventHandler<ExportAnimationEventArgs> ExportedAnimation;

    public event EventHandler<ExportFrameEventArgs> ExportedFrame;

    public event EventHandler<ExportAnimationCancelEventArgs> ExportingAnimation;

    public event EventHandler<ExportFrameCancelEventArgs> ExportingFrame;

    public event EventHandler<StatusEventArgs> StatusUpdated;

    public bool ConfirmOverwrite { get; private set; }

    public ExitCode ExitCode => this.ParameterErrors.Count == 0 ? ExitCode.Success : ExitCode.InvalidParameters;

    public List<string> ParameterErrors { get; } = new List<string>();

    public void LoadArguments(IEnumerable<string> arguments)
    {
      this._fileNames.AddRange(arguments);
      // Switches match case-insensitively at any position, and every occurrence is removed so that
      // only file names remain.
      this._exportFrames = this._fileNames.RemoveAll(argument => argument.ToUpperInvariant() == "/E") > 0;
      // ConfirmOverwrite is true unless /Y was given.
      this.ConfirmOverwrite = this._fileNames.RemoveAll(argument => argument.ToUpperInvariant() == "/Y") == 0;

      // Frame export needs only the source. An animation needs at least one input plus the output
      // name, so 'a.png out.gif' writes a GIF of a.png alone.
      if (this._fileNames.Count < (this._exportFrames ? 1 : 2))
      {
        this.ParameterErrors.Add("Too few file names.");
      }
    }

    public void Process()
    {
      ExportAnimationCancelEventArgs e;
      ExportFrameCancelEventArgs frame;
      int last;

      last = this._fileNames.Count - 1;

      if (this._exportFrames)
      {
        using (Image animation = this.Load(this._fileNames[0]))
        {
          for (int i = 0; i < animation.Frames.Count; i++)
          {
            // For 'C:\anim.gif', frame 2 becomes 'C:\anim_2.png'. A handler may change FileName or
            // set Cancel to skip just this frame.
            frame = new ExportFrameCancelEventArgs { FileName = $"{Path.ChangeExtension(this._fileNames[0], null)}_{i}.png" };
            this.ExportingFrame?.Invoke(this, frame);

            if (!frame.Cancel)
            {
              using (Image image = animation.Frames.CloneFrame(i))
              {
                image.SaveAsPng(frame.FileName);
              }

              this.ExportedFrame?.Invoke(this, new ExportFrameEventArgs { FileName = frame.FileName });
            }
          }
        }

        return;
      }

      // The last name is the output and is never loaded; cancelling here skips all loading and
      // saving.
      e = new ExportAnimationCancelEventArgs { FileName = this._fileNames[last] };
      this.ExportingAnimation?.Invoke(this, e);

      if (!e.Cancel)
      {
        using (Image animation = this.Load(this._fileNames[0]))
        {
          // Each file between the first and the last adds only its root frame, appended after the
          // first image's frames.
          for (int i = 1; i < last; i++)
          {
            using (Image image = this.Load(this._fileNames[i]))
            {
              animation.Frames.AddFrame(image.Frames.RootFrame);
            }
          }

          animation.SaveAsGif(e.FileName);
        }

        this.ExportedAnimation?.Invoke(this, new ExportAnimationEventArgs());
      }
    }

    private Image Load(string fileName)
    {
      this.StatusUpdated?.Invoke(this, new StatusEventArgs { Message = $"Loading '{fileName}'" });

      return Image.Load(fileName);
    }
  }
}
