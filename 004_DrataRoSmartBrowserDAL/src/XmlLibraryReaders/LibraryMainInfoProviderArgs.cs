/*
 * Arguments for XmlFamilyDatePathAndExternalPathReader.Provide: the library XML path, whether to
 * drop its cached result, and optional root and PNG folders that make the reader rewrite family
 * and preview paths.
 */
namespace DrataRo.SmartBrowser.DAL.XmlLibraryReaders
{
  public class LibraryMainInfoProviderArgs
  {
    public string Path { get; private set; }

    public bool Reset { get; private set; }

    public string RootFolder { get; private set; }

    public string PNGFolder { get; private set; }

    /// <summary>
    /// RootFolder and PNGFolder stay null here, so the reader takes RootFolder from each family in
    /// the XML and leaves stored paths unchanged.
    /// </summary>
    public LibraryMainInfoProviderArgs(string libPath, bool reset)
    {
      Path = libPath;
      Reset = reset;
    }

    public LibraryMainInfoProviderArgs(string libPath, bool reset, string rootFolder, string pngFolder)
    {
      Path = libPath;
      Reset = reset;
      RootFolder = rootFolder;
      PNGFolder = pngFolder;
    }
  }
}
