/*
 * Builds an export-ready copy of a grid's bound DataTable, keeping each cell's background colour
 * alongside its value. GetData drops path and internal-object columns and hides the GUID column.
 * It makes some editable columns read-only based on the first row's parameter data, and adds a
 * hidden "dgvc_" companion column per grid column. Each grid row is then matched to its table row
 * by GUID, and a cloned cell carrying the Excel version of its displayed colour is stored in the
 * companion column. ExtractParameterDataFromCell supplies the parameter data for the read-only
 * decision.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DrataRo.Revit.Extentions;
using DrataRo.Revit.Extentions.Utilities;
using DrataRo.Revit.SmartBrowser;
using DrataRo.Revit.SmartBrowser.Interfaces;
using DrataRo.Revit.SmartBrowser.ModifyManager;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Utilities;

using Autodesk.Revit.DB;

using Color = System.Drawing.Color;

namespace DrataRo.SmartBrowser.BusinessLogic.ModifyFamilies
{
    public class DataConverter : IDataConverter
    {
        #region Public Methods
        public System.Data.DataTable GetData(
                    System.Windows.Forms.DataGridView dataGridView)
        {
            // The cast requires the grid's DataSource to be a DataTable; Copy lets columns be
            // removed and added without touching the table the grid is bound to.
            System.Data.DataTable dt = ((System.Data.DataTable)dataGridView.DataSource).Copy();

            List<string> removeColumns = new List<string>();

            removeColumns.Add(SBGlobalConstants.ColumnName_FullPath);
            removeColumns.Add(SBGlobalConstants.ColumnName_PngPath);
            removeColumns.Add(SBGlobalConstants.ColumnName_DwfxPath);
            removeColumns.Add(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo);
            removeColumns.Add(SBGlobalConstants.ColumnName_AGAoType);
            removeColumns.Add(SBGlobalConstants.ColumnName_AGAFamilyParameters);

            // Names absent from the table are skipped, so grids lacking some of these columns
            // still convert.
            foreach (string colName in removeColumns)
            {
                if (dt.Columns.Contains(colName))
                {
                    dt.Columns.Remove(colName);
                }
            }

            if (dt.Columns.Contains(SBGlobalConstants.ColumnName_GUID))
            {
                // The GUID column stays in the table because rows are matched on it below, but it
                // is flagged with a "Visible" extended property set to false.
                dt.Columns[SBGlobalConstants.ColumnName_GUID].ExtendedProperties.Add("Visible", false);
            }

            /// cell couldnt be adjusted until DataSource gets new rows
            /// create the data conversion after all datagridview events 
            /// are passed and ready to ExportExcel method is called
            foreach(DataGridViewColumn column in dataGridView.Columns)
            {
                // The GUID column gets no "dgvc_" companion column, matching the colour loop
                // below, which also skips it.
                if (column.Name == SBGlobalConstants.ColumnName_GUID)
                {
                    continue;
                }
                if (!column.ReadOnly)
                {
                    // Only the first row is inspected, and its result sets ReadOnly for the whole
                    // column; with zero rows, no column is changed.
                    if (dataGridView.Rows.Count > 0)
                    {
                        FamilyTypeInfo fti = null;
                        // The type info passed by ref is filled in by the call but not used
                        // afterwards here.
                        ParameterData pd = this.ExtractParameterDataFromCell(dataGridView.Rows[0].Cells[column.Name], ref fti);

                        if (pd != null)
                        {
                            BuiltInParameter bp = pd.BuiltInParam;

                            // These three built-in parameter ids, as well as material-type
                            // parameters, are forced read-only in the exported table even when the
                            // grid column is editable.
                            if (
                                bp == (BuiltInParameter)(-1005501) ||
                                bp == (BuiltInParameter)(-1002502) ||
                                bp == (BuiltInParameter)(-1002500)
                                )
                            {
                                dt.Columns[column.Name].ReadOnly = true;
                            }
                            else if (pd.BuiltInParameterType == ParameterType.Material)
                            {
                                dt.Columns[column.Name].ReadOnly = true;
                            }
                        }
                    }
                }

                // Every non-GUID grid column, read-only or not, gets a hidden companion column
                // typed as DataGridViewCell, which holds the styled cell for the colour step
                // below.
                dt.Columns.Add("dgvc_" + column.Name, typeof(DataGridViewCell));
                dt.Columns["dgvc_" + column.Name].ExtendedProperties.Add("Visible", false);
            }

            /// get dictionary of background colors
            Dictionary<Color, Color> trans_colorList =
                new Dictionary<Color, Color>()
                {
                    { GlobalColorValues.GroupingParameter, GlobalColorValues.GroupingParameterExcel },
                    { GlobalColorValues.Color_typeParameter,GlobalColorValues.Color_typeParameterExcel },
                    { GlobalColorValues.Color_readOnlyValue,GlobalColorValues.Color_readOnlyValueExcel },
                    { GlobalColorValues.Color_noParameter,GlobalColorValues.Color_noParameterExcel },
                    { GlobalColorValues.Color_definedByFormula,GlobalColorValues.Color_definedByFormulaExcel }
                };
            /// instance of color transformer object
            Transformation<Color> colorTransformer = new Transformation<Color>()
            {
                TransformationItems = trans_colorList
            };
            foreach (System.Windows.Forms.DataGridViewRow row in dataGridView.Rows)
            {
                // Any exception inside a row, such as a null GUID value, silently abandons that
                // row's remaining cells and moves on to the next row.
                try
                {
                    // The filter compares the GUID column to the row's GUID text in quotes; only
                    // the first matching table row is used.
                    string select_expression = String.Format("{0} = '{1}'", SBGlobalConstants.ColumnName_GUID,
                        row.Cells[SBGlobalConstants.ColumnName_GUID].Value.ToString());
                    System.Data.DataRow dtRow = dt.Select(select_expression).FirstOrDefault();

                    // Grid rows with no matching table row get no colour cells.
                    if (dtRow == null) { continue; }

                    /// this need to be done in order for background color
                    /// of readonly and type cells to be preserved;
                    /// until now all data from datagridview has been transfered 
                    /// to datatable from which excel is generated
                    /// cycle all cells int row and change background color
                    /// to color defined in dictionary above
                    foreach (System.Windows.Forms.DataGridViewColumn column in dataGridView.Columns)
                    {
                        if (column.Name == SBGlobalConstants.ColumnName_GUID) { continue; }

                        // Cloning lets the background be replaced without changing the cell shown
                        // in the grid.
                        System.Windows.Forms.DataGridViewCell cell =
                            (System.Windows.Forms.DataGridViewCell)row.Cells[column.Name].Clone();

                        // Colour precedence is cell style, then row default, then column default,
                        // as the grid shows it; an empty colour at all three levels is passed on
                        // as empty.
                        Color backColor = !row.Cells[column.Name].Style.BackColor.IsEmpty ? row.Cells[column.Name].Style.BackColor :
                            (!row.DefaultCellStyle.BackColor.IsEmpty ? row.DefaultCellStyle.BackColor : column.DefaultCellStyle.BackColor);
                        // The chosen grid colour is mapped through the dictionary, for example a
                        // cell showing the type-parameter colour is stored with the type-parameter
                        // Excel colour.
                        cell.Style.BackColor = colorTransformer.Transform(backColor);
                        dtRow["dgvc_" + column.Name] = cell;
                    }
                }               
                catch { }
            }
            // Marks the table so whatever reads it knows the "dgvc_" columns hold coloured cells.
            dt.ExtendedProperties.Add("ColorsIncluded", true);

            return dt;
        }

        /// <summary>
        /// Extracts the parameter data belonging to the column of the given cell
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        private ParameterData ExtractParameterDataFromCell(
            System.Windows.Forms.DataGridViewCell cell, ref FamilyTypeInfo familyTypeInfo)
        {

            // Any failure below, including a null type info at the Find call, ends in a null
            // result rather than an exception.
            try
            {
                // cell may be changed if this conditions are met
                familyTypeInfo = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value as FamilyTypeInfo;
                // Writes the row's category name onto the type info object taken from the cell, so
                // the object stored in the grid is changed, not a copy of it.
                if (familyTypeInfo != null)
                {
                    familyTypeInfo.CategoryName = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_Category].Value.ToString();
                }

                // A parameter matches when either its name or its GUID-based name equals the
                // column name.
                ParameterData pData = familyTypeInfo.typeParamsCurrent.Find(p => p.ParameterName == cell.OwningColumn.Name || p.ParameterNameGuid == cell.OwningColumn.Name);

                if (pData == null)
                {
                    try
                    {
                        // Fallback when the current type parameters have no match: the row's
                        // family parameter list is searched with the same name rule.
                        List<ParameterData> parameters = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;

                        // A null or empty list, or a cell value that is not a List<ParameterData>,
                        // leaves the result null.
                        if (!parameters.IsNullOrEmptyIList())
                        {
                            pData = parameters.Find(x => x.ParameterName == cell.OwningColumn.Name || x.ParameterNameGuid == cell.OwningColumn.Name);
                        }
                    }
                    catch
                    {
                    }
                }

                return pData;
            }
            catch
            {
            }

            return null;
        }
        #endregion Public Methods
    }
}
