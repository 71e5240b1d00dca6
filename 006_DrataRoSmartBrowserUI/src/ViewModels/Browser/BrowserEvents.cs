using System.Collections.Generic;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using Prism.Events;

namespace DrataRo.SmartBrowser.UI.ViewModels.Browser
{
    /// <summary>
    /// Published by FamilySearchViewModel with the families a search found; the family list shows
    /// them.
    /// </summary>
    public class FamiliesFoundEvent : PubSubEvent<List<oFamily>>
    {
    }
}
