// Stand-in for the maker's GUI controls library (Ac.Gui.Controls): opens a link with the system's
// handler.
using System.Diagnostics;

namespace Ac.Gui.Controls
{
    public static class HttpLinkLauncher
    {
        public static void OpenLink(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch
            {
            }
        }
    }
}
