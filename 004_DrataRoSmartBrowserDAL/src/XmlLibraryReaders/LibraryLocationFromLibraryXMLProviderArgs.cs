/*
 * Argument bundle holding the library locations already present and an initial directory, both
 * assigned once in the constructor; the list is stored by reference, not copied.
 */
using DrataRo.SmartBrowser.Models.BrowserSettings;
using System.Collections.Generic;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryReaders
{
  public class LibraryLocationFromLibraryXMLProviderArgs
  {
    public List<LibraryLocation> ExistingLibraryLocations { get; private set; }

    public string InitialDir { get; private set; }

    public LibraryLocationFromLibraryXMLProviderArgs(List<LibraryLocation> existingLibraryLocations, string initialDir)
    {
      ExistingLibraryLocations = existingLibraryLocations;
      InitialDir = initialDir;
    }
  }
}
