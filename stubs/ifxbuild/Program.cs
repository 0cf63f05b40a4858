// Stand-in for ifxbuild.exe, which this project does not have: it opens the Effect Builder window.
namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  using System.Windows.Forms;

  internal static class Program
  {
    private static void Main()
    {
      Application.Run(new Form { Text = "Effect Builder" });
    }
  }
}
