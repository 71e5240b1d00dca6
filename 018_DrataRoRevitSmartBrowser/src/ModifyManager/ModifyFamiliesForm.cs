using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DrataRo.Revit.SmartBrowser.Interfaces;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using Form = System.Windows.Forms.Form;

namespace DrataRo.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// The modify-families grid: one row per type of the given families over a DataTable, with a
    /// column per parameter and the hidden columns SBGlobalConstants names (the row's
    /// FamilyTypeInfo, oType and family parameters, paths and GUID). Cells are coloured by what
    /// the parameter is (GlobalColorValues). Sort &amp; Mark and the export are done by the
    /// ILibraryElements and IDataConverter the opener hands in; OK closes it with DialogResult.OK.
    /// </summary>
    public class ModifyFamiliesForm : Form
    {
        private static readonly string[] HiddenColumns =
        {
            SBGlobalConstants.ColumnName_GUID,
            SBGlobalConstants.ColumnName_FullPath,
            SBGlobalConstants.ColumnName_PngPath,
            SBGlobalConstants.ColumnName_DwfxPath,
            SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo,
            SBGlobalConstants.ColumnName_AGAoType,
            SBGlobalConstants.ColumnName_AGAFamilyParameters
        };

        private readonly DataGridView _grid;

        /// <summary>
        /// The grid of the types of families.
        /// </summary>
        public ModifyFamiliesForm(IEnumerable<oFamily> families)
        {
            Text = Ac.Mui.Localization.GetString("labelModifyFamilies", "Modify Families");
            Width = 1000;
            Height = 600;

            _grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false
            };
            _grid.DataBindingComplete += (s, e) => FormatGrid();

            var sortMarkButton = new Button { Text = Ac.Mui.Localization.GetString("labelSortAndMarkElements", "Sort and Mark Elements"), AutoSize = true };
            sortMarkButton.Click += async (s, e) => await SortAndMark();
            var exportButton = new Button { Text = Ac.Mui.Localization.GetString("labelExport", "Export"), AutoSize = true };
            exportButton.Click += (s, e) => Export();
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            AcceptButton = okButton;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.Add(sortMarkButton);
            buttons.Controls.Add(exportButton);
            buttons.Controls.Add(okButton);

            Controls.Add(_grid);
            Controls.Add(buttons);
            _grid.DataSource = CreateTable(families);
        }

        /// <summary>
        /// The grid; its DataSource is the table of the types.
        /// </summary>
        public DataGridView Grid => _grid;

        /// <summary>
        /// Renumbers the types (Sort &amp; Mark button).
        /// </summary>
        public ILibraryElements LibraryElements { get; set; }

        /// <summary>
        /// Turns the grid into the exported table (Export button).
        /// </summary>
        public IDataConverter DataConverter { get; set; }

        /// <summary>
        /// Writes each editable cell whose value differs from its parameter's into that
        /// parameter, the row's oType's own, else its family's; true when any was written.
        /// </summary>
        public bool WriteChangedValues()
        {
            bool written = false;
            foreach (DataRow row in ((DataTable)_grid.DataSource).Rows)
            {
                var familyParameters = (List<ParameterData>)row[SBGlobalConstants.ColumnName_AGAFamilyParameters];
                foreach (DataGridViewColumn column in _grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible && !c.ReadOnly))
                {
                    ParameterData parameter = FindParameter((oType)row[SBGlobalConstants.ColumnName_AGAoType], familyParameters, column.Name);
                    if (parameter != null && parameter.Value != row[column.Name] as string)
                    {
                        parameter.Value = row[column.Name] as string;
                        written = true;
                    }
                }
            }
            return written;
        }

        /// <summary>
        /// One row per type: GUID, family name, category, one text column per parameter (the
        /// type's value, else the family's, empty when neither has it), then the paths, the row's
        /// FamilyTypeInfo, the oType and the family's parameters.
        /// </summary>
        private static DataTable CreateTable(IEnumerable<oFamily> families)
        {
            var table = new DataTable("Types");
            table.Columns.Add(SBGlobalConstants.ColumnName_GUID, typeof(string));
            table.Columns.Add(SBGlobalConstants.ColumnName_FamilyName, typeof(string));
            table.Columns.Add(SBGlobalConstants.ColumnName_Category, typeof(string));
            List<oFamily> familyList = families?.Where(f => f != null).ToList() ?? new List<oFamily>();
            var parameterColumns = new List<string>();
            foreach (oFamily family in familyList)
            {
                IEnumerable<ParameterData> parameters = family.Types.Where(t => t.Parameters != null).SelectMany(t => t.Parameters).Concat(family.FamilyParameters ?? new List<ParameterData>());
                foreach (ParameterData parameter in parameters)
                {
                    // A parameter named like a fixed column keeps the fixed column.
                    if (!string.IsNullOrEmpty(parameter.ParameterName) && !table.Columns.Contains(parameter.ParameterName) && !HiddenColumns.Contains(parameter.ParameterName))
                    {
                        table.Columns.Add(parameter.ParameterName, typeof(string));
                        parameterColumns.Add(parameter.ParameterName);
                    }
                }
            }
            table.Columns.Add(SBGlobalConstants.ColumnName_FullPath, typeof(string));
            table.Columns.Add(SBGlobalConstants.ColumnName_PngPath, typeof(string));
            table.Columns.Add(SBGlobalConstants.ColumnName_DwfxPath, typeof(string));
            table.Columns.Add(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo, typeof(FamilyTypeInfo));
            table.Columns.Add(SBGlobalConstants.ColumnName_AGAoType, typeof(oType));
            table.Columns.Add(SBGlobalConstants.ColumnName_AGAFamilyParameters, typeof(List<ParameterData>));

            foreach (oFamily family in familyList)
            {
                foreach (oType type in family.Types)
                {
                    DataRow row = table.NewRow();
                    row[SBGlobalConstants.ColumnName_GUID] = Guid.NewGuid().ToString("N");
                    row[SBGlobalConstants.ColumnName_FamilyName] = family.FamilyName;
                    row[SBGlobalConstants.ColumnName_Category] = family.Category;
                    foreach (string column in parameterColumns)
                    {
                        ParameterData parameter = FindParameter(type, family.FamilyParameters, column);
                        if (parameter != null)
                        {
                            row[column] = parameter.Value;
                        }
                    }
                    row[SBGlobalConstants.ColumnName_FullPath] = family.Path;
                    row[SBGlobalConstants.ColumnName_PngPath] = family.PNGPath;
                    row[SBGlobalConstants.ColumnName_DwfxPath] = family.DWFXPath;
                    row[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo] = new FamilyTypeInfo
                    {
                        CategoryId = family.CategoryID,
                        CategoryName = family.Category,
                        typeParamsCurrent = type.Parameters ?? new List<ParameterData>()
                    };
                    row[SBGlobalConstants.ColumnName_AGAoType] = type;
                    row[SBGlobalConstants.ColumnName_AGAFamilyParameters] = family.FamilyParameters ?? new List<ParameterData>();
                    table.Rows.Add(row);
                }
            }
            return table;
        }

        /// <summary>
        /// Sort &amp; Mark of the current row's category. When the current cell is in a column of a
        /// writable text type parameter without a formula, the marks go there; otherwise the user
        /// chooses the target.
        /// </summary>
        private Task SortAndMark()
        {
            if (LibraryElements == null || _grid.CurrentRow == null)
            {
                return Task.FromResult(0);
            }
            var typeInfo = _grid.CurrentRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value as FamilyTypeInfo;
            string columnName = _grid.CurrentCell?.OwningColumn.Name;
            ParameterData markParameter = typeInfo?.typeParamsCurrent.Find(p => p.ParameterName == columnName &&
                                                                               !p.IsFamilyParameter &&
                                                                               p.BuiltInStorageType == StorageType.String &&
                                                                               !p.isReadOnly &&
                                                                               string.IsNullOrWhiteSpace(p.Formula));
            return LibraryElements.RenumberLibraryElements(markParameter, typeInfo, _grid);
        }

        /// <summary>
        /// Writes the table DataConverter makes of the grid as an HTML table, which spreadsheet
        /// programs open, each cell with its background colour; hidden columns are left out.
        /// </summary>
        private static void WriteHtmlTable(DataTable table, string path)
        {
            List<DataColumn> visible = table.Columns.Cast<DataColumn>().Where(c => !(c.ExtendedProperties["Visible"] is bool shown && !shown)).ToList();
            var html = new StringBuilder("<html><body><table border=\"1\">\n<tr>");
            foreach (DataColumn column in visible)
            {
                html.Append("<th>").Append(WebUtility.HtmlEncode(column.ColumnName)).Append("</th>");
            }
            html.Append("</tr>\n");
            foreach (DataRow row in table.Rows)
            {
                html.Append("<tr>");
                foreach (DataColumn column in visible)
                {
                    string colourColumn = "dgvc_" + column.ColumnName;
                    html.Append("<td");
                    if (table.Columns.Contains(colourColumn) && row[colourColumn] is DataGridViewCell cell && !cell.Style.BackColor.IsEmpty)
                    {
                        html.Append(" style=\"background:").Append(ColorTranslator.ToHtml(cell.Style.BackColor)).Append("\"");
                    }
                    html.Append('>').Append(WebUtility.HtmlEncode(Convert.ToString(row[column]))).Append("</td>");
                }
                html.Append("</tr>\n");
            }
            html.Append("</table></body></html>\n");
            File.WriteAllText(path, html.ToString(), Encoding.UTF8);
        }

        private void Export()
        {
            if (DataConverter == null)
            {
                return;
            }
            using (var dialog = new SaveFileDialog { Filter = "HTML (*.html)|*.html", FileName = Text + ".html" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    WriteHtmlTable(DataConverter.GetData(_grid), dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Hides the technical columns, colours the grouping columns and each parameter cell:
        /// no parameter, formula and read-only cells are read-only; type parameters are marked.
        /// </summary>
        private void FormatGrid()
        {
            // Binding completes once more when the grid gets its columns, on first showing.
            if (_grid.Columns.Count == 0)
            {
                return;
            }
            // The grid makes no column of a list (the family parameters), so that one stays in
            // the table only.
            foreach (DataGridViewColumn column in _grid.Columns.Cast<DataGridViewColumn>().Where(c => HiddenColumns.Contains(c.Name)))
            {
                column.Visible = false;
            }
            foreach (string name in new[] { SBGlobalConstants.ColumnName_FamilyName, SBGlobalConstants.ColumnName_Category })
            {
                _grid.Columns[name].ReadOnly = true;
                _grid.Columns[name].DefaultCellStyle.BackColor = GlobalColorValues.GroupingParameter;
            }
            foreach (DataGridViewRow row in _grid.Rows)
            {
                var type = row.Cells[SBGlobalConstants.ColumnName_AGAoType].Value as oType;
                var familyParameters = (row.DataBoundItem as DataRowView)?.Row[SBGlobalConstants.ColumnName_AGAFamilyParameters] as List<ParameterData>;
                foreach (DataGridViewColumn column in _grid.Columns)
                {
                    if (!column.Visible || column.ReadOnly)
                    {
                        continue;
                    }
                    DataGridViewCell cell = row.Cells[column.Index];
                    ParameterData parameter = FindParameter(type, familyParameters, column.Name);
                    if (parameter == null)
                    {
                        cell.ReadOnly = true;
                        cell.Style.BackColor = GlobalColorValues.Color_noParameter;
                    }
                    else if (!string.IsNullOrWhiteSpace(parameter.Formula))
                    {
                        cell.ReadOnly = true;
                        cell.Style.BackColor = GlobalColorValues.Color_definedByFormula;
                    }
                    else if (parameter.isReadOnly)
                    {
                        cell.ReadOnly = true;
                        cell.Style.BackColor = GlobalColorValues.Color_readOnlyValue;
                    }
                    else if (!parameter.IsFamilyParameter)
                    {
                        cell.Style.BackColor = GlobalColorValues.Color_typeParameter;
                    }
                }
            }
        }

        private static ParameterData FindParameter(oType type, List<ParameterData> familyParameters, string name)
        {
            return type?.Parameters?.Find(p => p.ParameterName == name) ?? familyParameters?.Find(p => p.ParameterName == name);
        }
    }
}
