namespace DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal partial class SMWallEnumsConfigurator : global::System.Windows.Forms.UserControl
    {

        // Пользовательский элемент управления (UserControl) переопределяет метод Dispose для очистки списка компонентов.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Является обязательной для конструктора форм Windows Forms
        private global::System.ComponentModel.IContainer components;

        // С помощью конструктора форм Windows Forms можно изменить этот метод.
        // Не следует изменять его в редакторе исходного кода.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            TableLayoutPanel2 = new global::System.Windows.Forms.TableLayoutPanel();
            LabelEnums = new global::System.Windows.Forms.Label();
            DataGridViewEnumMarks = new global::System.Windows.Forms.DataGridView();
            DataGridViewTextBoxColumnEnumValue = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumnEnumName = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumnBearingMark = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumnNonBearingMark = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            LabelEnumMarks = new global::System.Windows.Forms.Label();
            ListBoxEnums = new global::System.Windows.Forms.ListBox();
            TableLayoutPanel2.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)DataGridViewEnumMarks).BeginInit();
            SuspendLayout();
            // 
            // TableLayoutPanel2
            // 
            TableLayoutPanel2.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            TableLayoutPanel2.ColumnCount = 2;
            TableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50.0f));
            TableLayoutPanel2.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50.0f));
            TableLayoutPanel2.Controls.Add(LabelEnums, 0, 0);
            TableLayoutPanel2.Controls.Add(DataGridViewEnumMarks, 1, 1);
            TableLayoutPanel2.Controls.Add(LabelEnumMarks, 1, 0);
            TableLayoutPanel2.Controls.Add(ListBoxEnums, 0, 1);
            TableLayoutPanel2.Location = new global::System.Drawing.Point(4, 5);
            TableLayoutPanel2.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            TableLayoutPanel2.Name = "TableLayoutPanel2";
            TableLayoutPanel2.RowCount = 2;
            TableLayoutPanel2.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
            TableLayoutPanel2.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100.0f));
            TableLayoutPanel2.Size = new global::System.Drawing.Size(591, 298);
            TableLayoutPanel2.TabIndex = 6;
            // 
            // LabelEnums
            // 
            LabelEnums.AutoSize = true;
            LabelEnums.Location = new global::System.Drawing.Point(4, 0);
            LabelEnums.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            LabelEnums.Name = "LabelEnums";
            LabelEnums.Size = new global::System.Drawing.Size(95, 20);
            LabelEnums.TabIndex = 3;
            LabelEnums.Text = "Parameters:";
            // 
            // DataGridViewEnumMarks
            // 
            DataGridViewEnumMarks.AllowUserToAddRows = false;
            DataGridViewEnumMarks.AllowUserToDeleteRows = false;
            DataGridViewEnumMarks.AllowUserToResizeRows = false;
            DataGridViewEnumMarks.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            DataGridViewEnumMarks.AutoSizeColumnsMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            DataGridViewEnumMarks.BackgroundColor = global::System.Drawing.SystemColors.Window;
            DataGridViewEnumMarks.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DataGridViewEnumMarks.Columns.AddRange(new global::System.Windows.Forms.DataGridViewColumn[] { DataGridViewTextBoxColumnEnumValue, DataGridViewTextBoxColumnEnumName, DataGridViewTextBoxColumnBearingMark, DataGridViewTextBoxColumnNonBearingMark });
            DataGridViewEnumMarks.EditMode = global::System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            DataGridViewEnumMarks.Location = new global::System.Drawing.Point(299, 25);
            DataGridViewEnumMarks.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            DataGridViewEnumMarks.MultiSelect = false;
            DataGridViewEnumMarks.Name = "DataGridViewEnumMarks";
            DataGridViewEnumMarks.RowHeadersVisible = false;
            DataGridViewEnumMarks.RowHeadersWidth = 62;
            DataGridViewEnumMarks.RowTemplate.Height = 18;
            DataGridViewEnumMarks.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            DataGridViewEnumMarks.ShowCellToolTips = false;
            DataGridViewEnumMarks.Size = new global::System.Drawing.Size(288, 268);
            DataGridViewEnumMarks.TabIndex = 2;
            DataGridViewEnumMarks.CellEndEdit += new global::System.Windows.Forms.DataGridViewCellEventHandler(DataGridViewEnumMarks_CellEndEdit);
            // 
            // DataGridViewTextBoxColumnEnumValue
            // 
            DataGridViewTextBoxColumnEnumValue.DataPropertyName = "EnumValue";
            DataGridViewTextBoxColumnEnumValue.HeaderText = "ColumnEnumValue";
            DataGridViewTextBoxColumnEnumValue.MinimumWidth = 8;
            DataGridViewTextBoxColumnEnumValue.Name = "DataGridViewTextBoxColumnEnumValue";
            DataGridViewTextBoxColumnEnumValue.Visible = false;
            // 
            // DataGridViewTextBoxColumnEnumName
            // 
            DataGridViewTextBoxColumnEnumName.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            DataGridViewTextBoxColumnEnumName.DataPropertyName = "EnumName";
            DataGridViewTextBoxColumnEnumName.HeaderText = "Value";
            DataGridViewTextBoxColumnEnumName.MinimumWidth = 8;
            DataGridViewTextBoxColumnEnumName.Name = "DataGridViewTextBoxColumnEnumName";
            DataGridViewTextBoxColumnEnumName.ReadOnly = true;
            DataGridViewTextBoxColumnEnumName.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            DataGridViewTextBoxColumnEnumName.Width = 56;
            // 
            // DataGridViewTextBoxColumnBearingMark
            // 
            DataGridViewTextBoxColumnBearingMark.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumnBearingMark.DataPropertyName = "BearingMark";
            DataGridViewTextBoxColumnBearingMark.HeaderText = "Bearing";
            DataGridViewTextBoxColumnBearingMark.MinimumWidth = 8;
            DataGridViewTextBoxColumnBearingMark.Name = "DataGridViewTextBoxColumnBearingMark";
            DataGridViewTextBoxColumnBearingMark.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DataGridViewTextBoxColumnNonBearingMark
            // 
            DataGridViewTextBoxColumnNonBearingMark.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            DataGridViewTextBoxColumnNonBearingMark.DataPropertyName = "NonBearingMark";
            DataGridViewTextBoxColumnNonBearingMark.HeaderText = "Non-bearing";
            DataGridViewTextBoxColumnNonBearingMark.MinimumWidth = 8;
            DataGridViewTextBoxColumnNonBearingMark.Name = "DataGridViewTextBoxColumnNonBearingMark";
            DataGridViewTextBoxColumnNonBearingMark.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // LabelEnumMarks
            // 
            LabelEnumMarks.AutoSize = true;
            LabelEnumMarks.Location = new global::System.Drawing.Point(299, 0);
            LabelEnumMarks.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            LabelEnumMarks.Name = "LabelEnumMarks";
            LabelEnumMarks.Size = new global::System.Drawing.Size(56, 20);
            LabelEnumMarks.TabIndex = 4;
            LabelEnumMarks.Text = "Marks:";
            // 
            // ListBoxEnums
            // 
            ListBoxEnums.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            ListBoxEnums.FormattingEnabled = true;
            ListBoxEnums.IntegralHeight = false;
            ListBoxEnums.ItemHeight = 20;
            ListBoxEnums.Location = new global::System.Drawing.Point(4, 25);
            ListBoxEnums.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            ListBoxEnums.Name = "ListBoxEnums";
            ListBoxEnums.Size = new global::System.Drawing.Size(287, 268);
            ListBoxEnums.TabIndex = 1;
            ListBoxEnums.SelectedIndexChanged += new global::System.EventHandler(ListBoxEnums_SelectedIndexChanged);
            // 
            // SMWallEnumsConfigurator
            // 
            AutoScaleDimensions = new global::System.Drawing.SizeF(9.0f, 20.0f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(TableLayoutPanel2);
            Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "SMWallEnumsConfigurator";
            Size = new global::System.Drawing.Size(600, 308);
            Load += new global::System.EventHandler(SMEnumsConfigurator_Load);
            TableLayoutPanel2.ResumeLayout(false);
            TableLayoutPanel2.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)DataGridViewEnumMarks).EndInit();
            ResumeLayout(false);
        }

        internal global::System.Windows.Forms.TableLayoutPanel TableLayoutPanel2;
        internal global::System.Windows.Forms.Label LabelEnums;
        internal global::System.Windows.Forms.DataGridView DataGridViewEnumMarks;
        internal global::System.Windows.Forms.Label LabelEnumMarks;
        internal global::System.Windows.Forms.ListBox ListBoxEnums;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnEnumValue;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnEnumName;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnBearingMark;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn DataGridViewTextBoxColumnNonBearingMark;
    }
}
