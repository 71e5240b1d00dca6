using DrataRo.Global;
using DrataRo.Repository.Repositories;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.DAL.XmlInformationReaders
{
    /// <summary>
    /// Which library's information to show, in which form state, and how its repository may be
    /// used. When XmlInfo is set, that record is used instead of the file.
    /// </summary>
    public class XmlInformationProviderArgs
    {
        /// <summary>
        /// The information of the library index at path, viewed by default.
        /// </summary>
        public XmlInformationProviderArgs(string path, FormState formState = FormState.View, RepositoryMode mode = RepositoryMode.Normal)
        {
            Path = path;
            FormState = formState;
            Mode = mode;
        }

        /// <summary>
        /// The library index the information is read from and written to.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// View, edit or new.
        /// </summary>
        public FormState FormState { get; set; }

        /// <summary>
        /// The mode of the information repository.
        /// </summary>
        public RepositoryMode Mode { get; set; }

        /// <summary>
        /// A record held in memory, used instead of the file when set.
        /// </summary>
        public XmlInformation XmlInfo { get; set; }
    }
}
