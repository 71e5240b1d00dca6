/*
 * Declares a public class whose only member is an empty parameterless constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace DrataRo.SmartBrowser.Mui {
    public class SmartBrowserMuiHack {
        public SmartBrowserMuiHack() {
        }
    }
}
