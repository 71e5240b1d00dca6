using System.Windows.Forms;
using DrataRo.CommonControls.UI.Progress;
using DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using DrataRo.SmartBrowser.Models.FamilyLibrary;

namespace DrataRo.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    /// <summary>
    /// Writes calculated marks into the modify-families grid.
    /// </summary>
    public interface IMarkSetter
    {
        /// <summary>
        /// The grid the marks are written into.
        /// </summary>
        DataGridView DataGridView { get; set; }

        /// <summary>
        /// The progress window shown while writing.
        /// </summary>
        IProgressDialogService ProgressDialogService { get; set; }

        /// <summary>
        /// Writes each mark into the type's row, in the column of markParameter.
        /// </summary>
        NumberingResult WriteCalculatedMarks(ParameterData markParameter, ElementRenumbererResult<ElementAndCalculatedNumber<oType>> calculatedMarksResult);
    }
}
