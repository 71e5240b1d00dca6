// Stand-in for the maker's GUI controls library (Ac.Gui.Controls): opens a link with the system's
// handler and remembers the last link asked for.
using System.Diagnostics;

namespace Ac.Gui.Controls
{
    public static class HttpLinkLauncher
    {
        public static string LastLink { get; private set; }

        public static void OpenLink(string url)
        {
            LastLink = url;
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
