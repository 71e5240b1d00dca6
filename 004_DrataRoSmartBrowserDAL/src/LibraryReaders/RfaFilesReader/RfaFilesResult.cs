// The synchronizer imports this namespace; the read results themselves sit in the parent
// namespace, where RfaFamilyReader finds them.
namespace DrataRo.SmartBrowser.DAL.LibraryReaders.RfaFilesReader.RfaFilesResult
{
}
