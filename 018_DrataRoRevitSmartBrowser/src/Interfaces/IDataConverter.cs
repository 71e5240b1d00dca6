using System.Data;
using System.Windows.Forms;

namespace DrataRo.Revit.SmartBrowser.Interfaces
{
    /// <summary>
    /// Turns the modify-families grid into a table for export (the business logic's
    /// DataConverter), handed to the grid by whoever opens it.
    /// </summary>
    public interface IDataConverter
    {
        /// <summary>
        /// The grid's rows as a table, with the cells' colours in hidden companion columns.
        /// </summary>
        DataTable GetData(DataGridView dataGridView);
    }
}
