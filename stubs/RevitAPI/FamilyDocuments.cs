// Stand-in for Revit's family documents opened from and saved to .rfa files
// (ApplicationServices.Application.OpenDocumentFile; Document.IsFamilyDocument, FamilyManager,
// OwnerFamily, PathName, Title, Close, Save, SaveAs, ExportImage, Export to DWFx; FamilyManager,
// FamilyType, FamilyTypeSet, FamilyParameterSet, InternalDefinition, View3D, ViewSet,
// ImageExportOptions, DWFXExportOptions, BuiltInCategory) and for the dialogs Revit raises while it
// works (UIApplication.DialogBoxShowing, UI.Events.DialogBoxShowingEventArgs,
// TaskDialogShowingEventArgs).
//
// The stand-in keeps a family in a small XML file of its own under the .rfa name:
//   <Family Category="Doors" CategoryId="-2000023">
//     <Parameter Name="Width" StorageType="Double" UnitType="UT_Length" ParameterType="Length"
//                Instance="false" BuiltIn="INVALID" Shared="false" Guid="" Formula="" ReadOnly="false" />
//     <Type Name="800 x 2100">
//       <Value Parameter="Width">2.6246719160104988</Value>
//     </Type>
//     <Preview>base64 of a PNG picture</Preview>
//     <Warning>text Revit shows in a dialog when the family opens</Warning>
//   </Family>
// Only Name is required on a Parameter (StorageType defaults to String). Double values are in
// internal units (feet), written with the invariant culture; Integer and ElementId values are
// whole numbers; String values are the text. A family opens with one "{3D}" view and its first
// type current. Opening raises DialogBoxShowing once per Warning; a warning nobody answers is
// written to the console as "[TaskDialog] <file>: <text>", as TaskDialog.Show does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>
    /// The Revit session's application: opens documents.
    /// </summary>
    public partial class Application
    {
        /// <summary>
        /// Stand-in: the DialogBoxShowing handlers of every UIApplication of the session, as Revit
        /// raises the event for the whole session.
        /// </summary>
        internal event EventHandler<DialogBoxShowingEventArgs> DialogBoxShowing;

        /// <summary>
        /// Opens a family file (.rfa, in the stand-in's file form). A missing file throws
        /// FileNotFoundException, a file that is not a family throws InvalidDataException.
        /// </summary>
        public Document OpenDocumentFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                throw new FileNotFoundException("The file does not exist.", filePath);
            }
            XElement root;
            try
            {
                root = XDocument.Load(filePath).Root;
            }
            catch (Exception e)
            {
                throw new InvalidDataException("The file is not a Revit family: " + filePath, e);
            }
            if (root == null || root.Name.LocalName != "Family")
            {
                throw new InvalidDataException("The file is not a Revit family: " + filePath);
            }

            var document = FamilyFile.Read(root, filePath);
            foreach (var warning in root.Elements("Warning"))
            {
                var args = new TaskDialogShowingEventArgs();
                DialogBoxShowing?.Invoke(this, args);
                if (!args.IsOverridden)
                {
                    Console.WriteLine("[TaskDialog] " + Path.GetFileName(filePath) + ": " + warning.Value);
                }
            }
            return document;
        }
    }
}

namespace Autodesk.Revit.UI
{
    public partial class UIApplication
    {
        private ApplicationServices.Application _application;

        /// <summary>
        /// The application of this session.
        /// </summary>
        public ApplicationServices.Application Application
        {
            get
            {
                if (_application == null)
                {
                    _application = new ApplicationServices.Application();
                }
                return _application;
            }
        }

        /// <summary>
        /// Raised before Revit shows a dialog; a handler may answer it with OverrideResult.
        /// </summary>
        public event EventHandler<DialogBoxShowingEventArgs> DialogBoxShowing
        {
            add => Application.DialogBoxShowing += value;
            remove => Application.DialogBoxShowing -= value;
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    /// <summary>
    /// A dialog Revit is about to show.
    /// </summary>
    public class DialogBoxShowingEventArgs : EventArgs
    {
        /// <summary>
        /// Stand-in: the result a handler answered with, -1 while none did.
        /// </summary>
        public int OverriddenResult { get; private set; } = -1;

        internal bool IsOverridden => OverriddenResult != -1;

        /// <summary>
        /// Answers the dialog with the result code instead of showing it.
        /// </summary>
        public bool OverrideResult(int resultCode)
        {
            OverriddenResult = resultCode;
            return true;
        }
    }

    /// <summary>
    /// A task dialog Revit is about to show.
    /// </summary>
    public class TaskDialogShowingEventArgs : DialogBoxShowingEventArgs
    {
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Revit's built-in categories, with Revit's numbers (a category's id is its number).
    /// </summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Doors = -2000023
    }

    /// <summary>
    /// The definition of a parameter Revit itself defines or a family holds.
    /// </summary>
    public partial class InternalDefinition : Definition
    {
        /// <summary>
        /// The built-in id; INVALID for a parameter that is not built in.
        /// </summary>
        public BuiltInParameter BuiltInParameter { get; set; } = BuiltInParameter.INVALID;
    }

    public partial class FamilyParameter
    {
        public StorageType StorageType { get; internal set; }

        /// <summary>
        /// True for an instance parameter, false for a type parameter.
        /// </summary>
        public bool IsInstance { get; internal set; }

        public bool IsShared { get; internal set; }

        /// <summary>
        /// The shared parameter's GUID; Guid.Empty for one that is not shared.
        /// </summary>
        public Guid GUID { get; internal set; }

        /// <summary>
        /// The formula, empty when the value is entered.
        /// </summary>
        public string Formula { get; internal set; } = "";

        public bool IsReadOnly { get; internal set; }
    }

    /// <summary>
    /// A type of a family document with its parameter values.
    /// </summary>
    public partial class FamilyType
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        private readonly Document _document;

        internal FamilyType(Document document, string name)
        {
            _document = document;
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// True when the type has a value for the parameter.
        /// </summary>
        public bool HasValue(FamilyParameter parameter)
        {
            return parameter != null && Values.ContainsKey(parameter.Definition.Name);
        }

        /// <summary>
        /// The value in internal units; null when the parameter stores no double or has no value.
        /// </summary>
        public double? AsDouble(FamilyParameter parameter)
        {
            if (parameter?.StorageType == StorageType.Double && HasValue(parameter)
                && double.TryParse(Values[parameter.Definition.Name], NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// The text; null when the parameter stores no text or has no value.
        /// </summary>
        public string AsString(FamilyParameter parameter)
        {
            return parameter?.StorageType == StorageType.String && HasValue(parameter) ? Values[parameter.Definition.Name] : null;
        }

        /// <summary>
        /// The value as the user sees it: a double in the document's display unit for the
        /// parameter's unit type, other values as stored; null without a value.
        /// </summary>
        public string AsValueString(FamilyParameter parameter)
        {
            if (!HasValue(parameter))
            {
                return null;
            }
            if (parameter.StorageType == StorageType.Double)
            {
                double value = AsDouble(parameter) ?? 0;
                var unitType = parameter.Definition.UnitType;
                return UnitUtils.IsValidUnitType(unitType)
                    ? UnitFormatUtils.Format(_document.GetUnits(), unitType, value, false, false, null)
                    : value.ToString("0.############", CultureInfo.InvariantCulture);
            }
            return Values[parameter.Definition.Name];
        }

        internal void SetValue(FamilyParameter parameter, string value)
        {
            Values[parameter.Definition.Name] = value;
        }
    }

    /// <summary>
    /// The types of a family document.
    /// </summary>
    public partial class FamilyTypeSet : IEnumerable<FamilyType>
    {
        private readonly List<FamilyType> _types;

        internal FamilyTypeSet(List<FamilyType> types)
        {
            _types = types;
        }

        public int Size => _types.Count;

        public bool IsEmpty => _types.Count == 0;

        public IEnumerator<FamilyType> GetEnumerator()
        {
            return _types.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The parameters of a family document.
    /// </summary>
    public partial class FamilyParameterSet : IEnumerable<FamilyParameter>
    {
        private readonly List<FamilyParameter> _parameters;

        internal FamilyParameterSet(List<FamilyParameter> parameters)
        {
            _parameters = parameters;
        }

        public int Size => _parameters.Count;

        public bool IsEmpty => _parameters.Count == 0;

        public IEnumerator<FamilyParameter> GetEnumerator()
        {
            return _parameters.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The types and parameters of a family document.
    /// </summary>
    public partial class FamilyManager
    {
        internal readonly List<FamilyType> TypeList = new List<FamilyType>();
        internal readonly List<FamilyParameter> ParameterList = new List<FamilyParameter>();

        internal FamilyManager()
        {
        }

        public FamilyTypeSet Types => new FamilyTypeSet(TypeList);

        public FamilyParameterSet Parameters => new FamilyParameterSet(ParameterList);

        /// <summary>
        /// The type whose values the family shows; null for a family without types.
        /// </summary>
        public FamilyType CurrentType { get; set; }

        /// <summary>
        /// The parameter with this name, or null.
        /// </summary>
        public FamilyParameter get_Parameter(string name)
        {
            return ParameterList.FirstOrDefault(p => p.Definition.Name == name);
        }

        /// <summary>
        /// The built-in parameter, or null when the family has none with that id.
        /// </summary>
        public FamilyParameter get_Parameter(BuiltInParameter parameterId)
        {
            if (parameterId == BuiltInParameter.INVALID)
            {
                return null;
            }
            return ParameterList.FirstOrDefault(p => (p.Definition as InternalDefinition)?.BuiltInParameter == parameterId);
        }
    }

    /// <summary>
    /// A view of a document; the stand-in draws nothing.
    /// </summary>
    public partial class View : Element
    {
        public View(Document document, string name) : base(document)
        {
            Name = name;
        }
    }

    /// <summary>
    /// A 3-D view.
    /// </summary>
    public partial class View3D : View
    {
        public View3D(Document document, string name) : base(document, name)
        {
        }
    }

    /// <summary>
    /// A set of views to export.
    /// </summary>
    public partial class ViewSet : IEnumerable<View>
    {
        private readonly List<View> _views = new List<View>();

        public int Size => _views.Count;

        public bool IsEmpty => _views.Count == 0;

        public bool Insert(View view)
        {
            if (view == null || _views.Contains(view))
            {
                return false;
            }
            _views.Add(view);
            return true;
        }

        public IEnumerator<View> GetEnumerator()
        {
            return _views.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public enum ImageFileType
    {
        BMP = 0,
        PNG = 4
    }

    /// <summary>
    /// How Document.ExportImage writes the picture of the document.
    /// </summary>
    public partial class ImageExportOptions
    {
        /// <summary>
        /// The file to write; the file type's extension is added when it is missing.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The picture's width in pixels.
        /// </summary>
        public int PixelSize { get; set; } = 512;

        public ImageFileType HLRandWFViewsFileType { get; set; } = ImageFileType.PNG;
    }

    /// <summary>
    /// How Document.Export writes a DWFx file.
    /// </summary>
    public partial class DWFXExportOptions
    {
        public bool MergedViews { get; set; }
    }

    public partial class Document
    {
        private Bitmap _familyPreview;
        private bool _isClosed;

        /// <summary>
        /// True for a family document.
        /// </summary>
        public bool IsFamilyDocument { get; private set; }

        /// <summary>
        /// The family document's types and parameters; null for a project.
        /// </summary>
        public FamilyManager FamilyManager { get; private set; }

        /// <summary>
        /// The family a family document defines; null for a project.
        /// </summary>
        public Family OwnerFamily { get; private set; }

        /// <summary>
        /// The file the document was opened from or saved to; empty for a new document.
        /// </summary>
        public string PathName { get; private set; } = "";

        /// <summary>
        /// The file name without its extension.
        /// </summary>
        public string Title => string.IsNullOrEmpty(PathName) ? "Project1" : Path.GetFileNameWithoutExtension(PathName);

        /// <summary>
        /// Closes the document, saving a family document first when asked to.
        /// </summary>
        public bool Close(bool saveModified)
        {
            if (_isClosed)
            {
                throw new InvalidOperationException("The document is closed.");
            }
            if (saveModified && IsFamilyDocument && !string.IsNullOrEmpty(PathName))
            {
                Save();
            }
            _isClosed = true;
            return true;
        }

        /// <summary>
        /// Writes a family document back to its file.
        /// </summary>
        public void Save()
        {
            SaveAs(PathName);
        }

        /// <summary>
        /// Writes a family document to the file, which becomes its path.
        /// </summary>
        public void SaveAs(string filepath)
        {
            if (!IsFamilyDocument || _isClosed)
            {
                throw new InvalidOperationException("Only an open family document is saved by the stand-in.");
            }
            FamilyFile.Write(this, filepath);
            PathName = filepath;
        }

        /// <summary>
        /// Writes the family's preview picture, PixelSize wide, to the options' file. Throws when
        /// the family has no preview.
        /// </summary>
        public void ExportImage(ImageExportOptions options)
        {
            if (_familyPreview == null)
            {
                throw new InvalidOperationException("The view shows nothing to export.");
            }
            string extension = options.HLRandWFViewsFileType == ImageFileType.PNG ? ".png" : ".bmp";
            string path = options.FilePath.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? options.FilePath : options.FilePath + extension;
            int width = Math.Max(1, options.PixelSize);
            int height = Math.Max(1, (int)Math.Round((double)_familyPreview.Height * width / _familyPreview.Width));
            using (var picture = new Bitmap(width, height))
            {
                using (var graphics = Graphics.FromImage(picture))
                {
                    graphics.DrawImage(_familyPreview, 0, 0, width, height);
                }
                using (var stream = File.Create(path))
                {
                    picture.Save(stream, extension == ".png" ? ImageFormat.Png : ImageFormat.Bmp);
                }
            }
        }

        /// <summary>
        /// Writes folder\name.dwfx holding the document's model as seen in the views; false
        /// without a view to export.
        /// </summary>
        public bool Export(string folder, string name, ViewSet views, DWFXExportOptions options)
        {
            if (views == null || views.IsEmpty || !IsFamilyDocument)
            {
                return false;
            }
            string fileName = name.EndsWith(".dwfx", StringComparison.OrdinalIgnoreCase) ? name : name + ".dwfx";
            FamilyFile.ToXml(this).Save(Path.Combine(folder, fileName));
            return true;
        }

        internal static Document OpenFamily(string path, Category category, Bitmap preview)
        {
            var document = new Document
            {
                IsFamilyDocument = true,
                PathName = path,
                FamilyManager = new FamilyManager(),
                _familyPreview = preview
            };
            document.OwnerFamily = new Family(document, Path.GetFileNameWithoutExtension(path), category);
            new View3D(document, "{3D}");
            return document;
        }

        internal Bitmap FamilyPreview => _familyPreview;
    }

    /// <summary>
    /// Reads and writes the stand-in's family file form described at the top of this file.
    /// </summary>
    internal static class FamilyFile
    {
        internal static Document Read(XElement root, string path)
        {
            int categoryId = (int?)root.Attribute("CategoryId") ?? (int)BuiltInCategory.INVALID;
            var category = new Category(categoryId, (string)root.Attribute("Category") ?? "");

            Bitmap preview = null;
            string previewText = (string)root.Element("Preview");
            if (!string.IsNullOrWhiteSpace(previewText))
            {
                // The picture is copied, as a Bitmap keeps reading the stream it was made from.
                using (var stream = new MemoryStream(Convert.FromBase64String(previewText.Trim())))
                using (var image = Image.FromStream(stream))
                {
                    preview = new Bitmap(image);
                }
            }

            var document = Document.OpenFamily(path, category, preview);
            var manager = document.FamilyManager;
            foreach (var p in root.Elements("Parameter"))
            {
                var definition = new InternalDefinition
                {
                    Name = (string)p.Attribute("Name"),
                    BuiltInParameter = ParseEnum((string)p.Attribute("BuiltIn"), BuiltInParameter.INVALID),
                    ParameterType = ParseEnum((string)p.Attribute("ParameterType"), ParameterType.Invalid),
                    UnitType = ParseEnum((string)p.Attribute("UnitType"), UnitType.UT_Undefined)
                };
                string guid = (string)p.Attribute("Guid");
                manager.ParameterList.Add(new FamilyParameter(document, definition)
                {
                    StorageType = ParseEnum((string)p.Attribute("StorageType"), StorageType.String),
                    IsInstance = (bool?)p.Attribute("Instance") ?? false,
                    IsShared = (bool?)p.Attribute("Shared") ?? false,
                    GUID = string.IsNullOrEmpty(guid) ? Guid.Empty : new Guid(guid),
                    Formula = (string)p.Attribute("Formula") ?? "",
                    IsReadOnly = (bool?)p.Attribute("ReadOnly") ?? false
                });
            }
            foreach (var t in root.Elements("Type"))
            {
                var type = new FamilyType(document, (string)t.Attribute("Name"));
                foreach (var v in t.Elements("Value"))
                {
                    var parameter = manager.get_Parameter((string)v.Attribute("Parameter"));
                    if (parameter != null)
                    {
                        type.SetValue(parameter, v.Value);
                    }
                }
                manager.TypeList.Add(type);
            }
            manager.CurrentType = manager.TypeList.FirstOrDefault();
            return document;
        }

        internal static void Write(Document document, string path)
        {
            ToXml(document).Save(path);
        }

        internal static XDocument ToXml(Document document)
        {
            var manager = document.FamilyManager;
            var category = document.OwnerFamily.FamilyCategory;
            var root = new XElement("Family",
                new XAttribute("Category", category?.Name ?? ""),
                new XAttribute("CategoryId", category?.Id.IntegerValue ?? (int)BuiltInCategory.INVALID));
            foreach (var p in manager.ParameterList)
            {
                root.Add(new XElement("Parameter",
                    new XAttribute("Name", p.Definition.Name ?? ""),
                    new XAttribute("StorageType", p.StorageType),
                    new XAttribute("UnitType", p.Definition.UnitType),
                    new XAttribute("ParameterType", p.Definition.ParameterType),
                    new XAttribute("Instance", p.IsInstance),
                    new XAttribute("BuiltIn", (p.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID),
                    new XAttribute("Shared", p.IsShared),
                    new XAttribute("Guid", p.IsShared ? p.GUID.ToString() : ""),
                    new XAttribute("Formula", p.Formula ?? ""),
                    new XAttribute("ReadOnly", p.IsReadOnly)));
            }
            foreach (var t in manager.TypeList)
            {
                root.Add(new XElement("Type", new XAttribute("Name", t.Name ?? ""),
                    t.Values.Select(v => new XElement("Value", new XAttribute("Parameter", v.Key), v.Value))));
            }
            if (document.FamilyPreview != null)
            {
                using (var stream = new MemoryStream())
                {
                    document.FamilyPreview.Save(stream, ImageFormat.Png);
                    root.Add(new XElement("Preview", Convert.ToBase64String(stream.ToArray())));
                }
            }
            return new XDocument(root);
        }

        private static T ParseEnum<T>(string text, T fallback) where T : struct
        {
            return !string.IsNullOrEmpty(text) && Enum.TryParse(text, out T value) ? value : fallback;
        }
    }
}
