// Example: the sort-mark control for wall enums (002 SMWallEnumsConfigurator) in a form, with the
// six wall functions and their marks. Edit a mark and leave the cell; the marks are printed when
// the form closes.
using System;
using System.Windows.Forms;
using DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using DrataRo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls;
using DrataRo.SmartBrowser.Mui;

namespace SortMarkExample
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // Loads the browser's string table, which holds the control's labels.
            new SmartBrowserMuiHack();

            var wall = new SMEnumWallFunction();
            string[] names = { "Interior", "Exterior", "Foundation", "Retaining", "Soffit", "Core-shaft" };
            string[] marks = { "IW", "EW", "FW", "RW", "SW", "CW" };
            for (int i = 0; i < names.Length; i++)
            {
                wall.Names.Add(i, names[i]);
                wall.Marks.Add(i, marks[i]);
                wall.MarksNonBearing.Add(i, marks[i] + "N");
            }

            var form = new Form { Text = "Sort-mark codes of wall enums", Width = 640, Height = 360 };
            var control = new SMWallEnumsConfigurator { Dock = DockStyle.Fill };
            form.Controls.Add(control);
            control.Enums = new SMEnums { { SMParameterId.WallFunction, wall } };
            control.Params = new SMParameters
            {
                { SMParameterId.WallFunction, new SMParameter { Id = SMParameterId.WallFunction, DisplayName = "Function", Exists = true } }
            };
            Application.Run(form);

            foreach (var name in wall.Names)
            {
                Console.WriteLine($"{name.Value}: bearing '{wall.Marks[name.Key]}', non-bearing '{wall.MarksNonBearing[name.Key]}'");
            }
        }
    }
}
