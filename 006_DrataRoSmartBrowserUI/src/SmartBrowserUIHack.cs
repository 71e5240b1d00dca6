/*
 * Declares an empty public class whose parameterless constructor does nothing.
 */
namespace DrataRo.SmartBrowser.UI
{
    public class SmartBrowserUIHack
    {
        public SmartBrowserUIHack()
        {

        }
    }
}
