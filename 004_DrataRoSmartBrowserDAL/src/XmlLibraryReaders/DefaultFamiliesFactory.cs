/*
 * Builds an empty Families object with a non-null, empty Family list; both repository types in
 * FamiliesXmlLibraryRepositoryFactory receive it.
 */
using DrataRo.Repository.Data.Factory.Interfaces;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.XmlLibraryReaders
{
  public class DefaultFamiliesFactory : IFactory<Families>
  {
    public Families Construct()
    {
      return new Families()
      {
        Family = new System.Collections.Generic.List<oFamily>()
      };
    }
  }
}
