using System.Threading.Tasks;
using System.Windows.Forms;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.Revit.SmartBrowser.Interfaces
{
    /// <summary>
    /// Sort &amp; Mark of the types shown in the modify-families grid (the business logic's
    /// LibraryElements), handed to the grid by whoever opens it.
    /// </summary>
    public interface ILibraryElements
    {
        /// <summary>
        /// The progress window the marks are written under.
        /// </summary>
        IProgressDialogService ProgressDialogService { get; set; }

        /// <summary>
        /// Renumbers the types of the category of familyTypeInfo and writes their marks into the
        /// grid; sortMarkParameter is the fixed target, or null to let the user choose it.
        /// </summary>
        Task RenumberLibraryElements(ParameterData sortMarkParameter, FamilyTypeInfo familyTypeInfo, DataGridView dataGridView);
    }
}
