/*
 * Provides a control for editing, for each wall-function enum, a bearing mark and a non-bearing
 * mark for every enum value. Assigning Params or Enums rebuilds the list box from those enums
 * whose parameter exists in Params. Selecting a list entry builds a DataTable from that enum's
 * names and marks and binds it to the grid. Ending a cell edit writes every row back into the
 * Marks and MarksNonBearing of the enum whose table is shown, which _lastSelectedEnumIndex
 * records. On Load, the label and header texts are replaced with localized strings.
 */
using Ac.Mui;
using DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{

    internal partial class SMWallEnumsConfigurator : UserControl
    {
        private SMParameters _params;
        private SMEnums _enums;

        private bool _nonCompactNumbering = false;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SMParameters Params
        {
            set
            {
                // Either setter may run first; until both values are set, the refresh only syncs
                // the grid with the current selection.
                _params = value;
                RefreshEnumsList();
            }

            get
            {
                return _params;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SMEnums Enums
        {
            set
            {
                _enums = value;
                RefreshEnumsList();
            }

            get
            {
                return _enums;
            }
        }

        public bool NonCompactNumbering
        {
            set => _nonCompactNumbering = value;
            get => _nonCompactNumbering;
        }

        public SMWallEnumsConfigurator()
        {
            InitializeComponent();
            Load += SMEnumsConfigurator_Load;
        }

        private void SMEnumsConfigurator_Load(object sender, EventArgs e)
        {
            SetMultiLanguage();
        }

        private void RefreshEnumsList()
        {
            // With either source missing, the list is left as is and the grid follows its current
            // selection, or is cleared when nothing is selected.
            if (_enums == null | _params == null)
            {
                LoadEnum();
                return;
            }

            ListBoxEnums.Items.Clear();
            var items = new MyListBoxItems();
            // Enums whose parameter is unknown to Params or does not exist are left out, so list
            // positions need not match the enum order.
            foreach (KeyValuePair<SMParameterId, SMEnum> kvp in _enums)
            {
                SMParameter prm = _params.GetItem(kvp.Key);
                if (prm != null && prm.Exists)
                {
                    items.Add(kvp.Value, prm.DisplayName);
                }
            }

            items.ToListBoxItems(ListBoxEnums.Items);
            if (ListBoxEnums.Items.Count > 0)
            {
                // Assigning SelectedIndex raises SelectedIndexChanged, which also loads the grid
                // for the first entry.
                ListBoxEnums.SelectedIndex = 0;
            }
            LoadEnum();
        }

        private void LoadEnum()
        {
            if (ListBoxEnums.SelectedItem is null)
            {
                DataGridViewEnumMarks.DataSource = null;
                return;
            }
            // Every list entry is assumed to wrap an SMEnumWallFunction; any other SMEnum type
            // makes this cast throw.
            var smWall = (SMEnumWallFunction)((MyListBoxItem)ListBoxEnums.SelectedItem).Key;
            
            // Records which entry the table belongs to, so SaveEnum writes to that enum and not to
            // whatever is selected when the edit ends.
            _lastSelectedEnumIndex = ListBoxEnums.SelectedIndex;

            // формируем таблицу
            var dt = new DataTable("table");
            dt.Columns.Add("EnumValue", typeof(string));
            dt.Columns.Add("EnumName", typeof(string));
            dt.Columns.Add("BearingMark", typeof(string));
            dt.Columns.Add("NonBearingMark", typeof(string));
            foreach (var smEnum in smWall.Names)
            {
                DataRow row = dt.NewRow();
                // The key is stored as text and parsed back in SaveEnum; for example, key 3
                // becomes "3" and is parsed back to 3.
                row["EnumValue"] = smEnum.Key;
                row["EnumName"] = smEnum.Value;
                row["BearingMark"] = smWall.Marks[smEnum.Key];
                row["NonBearingMark"] = smWall.MarksNonBearing[smEnum.Key];
                dt.Rows.Add(row);
            }
            
            // Загружаем таблицу в преобразователь
            DataGridViewEnumMarks.AutoGenerateColumns = false;
            // With AutoGenerateColumns off, only the designer's four columns are shown, matched to
            // the table by DataPropertyName.
            DataGridViewEnumMarks.DataSource = dt;

            // запрещаем инверсионное выделение
            var colName = DataGridViewEnumMarks.Columns[DataGridViewTextBoxColumnEnumName.Name];
            // Painting selected name cells in normal colours hides the selection highlight on this
            // read-only column.
            colName.DefaultCellStyle.SelectionBackColor = DataGridViewEnumMarks.BackgroundColor;
            colName.DefaultCellStyle.SelectionForeColor = DataGridViewEnumMarks.ForeColor;
            
        }

        private void SaveEnum()
        {
            if (_lastSelectedEnumIndex < 0)
            {
                return;
            }
            var smWall =
                (SMEnumWallFunction)((MyListBoxItem)ListBoxEnums.Items[_lastSelectedEnumIndex]).Key;
            // The whole table is copied back on each save, not only the edited cell.
            foreach (DataRow row in ((DataTable)DataGridViewEnumMarks.DataSource).Rows)
            {
                int enumValue = int.Parse(row["EnumValue"].ToString());
                // An empty cell holds DBNull, which the as-cast turns into null and then into an
                // empty mark; stored marks are trimmed.
                string mark = row["BearingMark"] as string ?? string.Empty;
                string markNonBearing = row["NonBearingMark"] as string ?? string.Empty;
                smWall.Marks[enumValue] = mark.Trim();
                smWall.MarksNonBearing[enumValue] = markNonBearing.Trim();
            }
        }

        private int _lastSelectedEnumIndex = -1;
        private void ListBoxEnums_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadEnum();
        }

        private void DataGridViewEnumMarks_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Each finished edit is saved at once, so switching entries does not discard changes.
            SaveEnum();
        }

        private void SetMultiLanguage()
        {
            LabelEnums.Text = Localization.GetString("SMEnumsConfigurator_LabelEnums");
            LabelEnumMarks.Text = Localization.GetString("SMEnumsConfigurator_LabelEnumMarks");
            DataGridViewTextBoxColumnEnumName.HeaderText =
                Localization.GetString("SMEnumsConfigurator_DataGridViewTextBoxColumnEnumName");
            DataGridViewTextBoxColumnEnumName.HeaderText =
                Localization.GetString("SMEnumsConfigurator_DataGridViewTextBoxColumnEnumName");
            DataGridViewTextBoxColumnBearingMark.HeaderText = Localization.GetString("labelBearing", "Bearing.");
            DataGridViewTextBoxColumnNonBearingMark.HeaderText =
                Localization.GetString("labelNonBearing", "Non-bearing.");
        }
    }
}
