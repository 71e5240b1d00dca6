using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DrataRo.BimCore.Enums;
using DrataRo.Revit.SmartBrowser.CommonFunctions;
using DrataRo.Revit.SmartBrowser.LoggerUtilities;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.Utilities;
using DrataRo.Utilities.Extensions;
using DrataRo.Utilities.WebUtils;

namespace DrataRo.Revit.SmartBrowser.ParameterUtils
{
    /// <summary>
    /// Opens family files in Revit to build or refresh their library entries: category, types,
    /// parameters with values, the preview picture and optionally a 3-D DWFx, both written into the
    /// preview folder as "name.png" and "name.dwfx".
    /// </summary>
    public class FamilyUtility
    {
        private readonly UIApplication _uiApp;

        /// <summary>
        /// The picture settings reused for every preview of a batch (the thumbnail creator).
        /// </summary>
        private ImageExportOptions _thumCreator;

        public FamilyUtility(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// The number of files of the batch.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// The folder above the families folder of the batch.
        /// </summary>
        public string RootFolder { get; set; }

        /// <summary>
        /// The families folder of the batch.
        /// </summary>
        public string RootPath { get; set; }

        /// <summary>
        /// The library's families folders; each new entry keeps the one that holds its file as its
        /// RootFolder, the folder the library's status check scans for new files.
        /// </summary>
        public List<string> RootPaths { get; set; }

        /// <summary>
        /// The folder previews and 3-D files are written to.
        /// </summary>
        public string PngDwfxLocation { get; set; }

        /// <summary>
        /// Opens the family file and builds its entry. openError is set when the file cannot be
        /// opened; null comes back then, and also for a file that is no family or cannot be read.
        /// </summary>
        public oFamily AnalizeFamily(string path, ref bool openError, bool create3DDwf)
        {
            Document document = Open(path, ref openError);
            if (document == null)
            {
                return null;
            }
            try
            {
                if (!document.IsFamilyDocument)
                {
                    return null;
                }
                oFamily family = ReadFamily(document, path, path);
                family.RootFolder = RootPaths?.FirstOrDefault(r => path.StartsWith(r.TrimEnd('\\', '/') + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    ?? RootPath ?? string.Empty;
                family.PNGPath = WritePreview(document, family.FamilyName);
                family.DWFXPath = create3DDwf ? Write3DView(document, family.FamilyName) : string.Empty;
                return family;
            }
            catch (Exception e)
            {
                ("Reading family " + path + " failed: " + e).WriteToLogFile();
                return null;
            }
            finally
            {
                Close(document);
            }
        }

        /// <summary>
        /// Refreshes a listed family: re-reads it when its file time differs from the stored date
        /// (keeping its creation data and folders), writes a new preview when needPng or updateThum
        /// is set or the file changed, and a 3-D DWFx when need3Dview is set and the file changed or
        /// has none. Returns true when the entry was replaced; false when nothing was needed or the
        /// file could not be read.
        /// </summary>
        public bool UpdateFamily(ref oFamily family, bool need3Dview, bool needPng, bool updateThum)
        {
            if (family == null)
            {
                return false;
            }
            string path = family.Path;
            if (path.IsValidURL())
            {
                path = InputOutputUtilities.GetFilePath(path.LastPart(), RootPath);
            }
            if (!InputOutputUtilities.FileExists(path))
            {
                return false;
            }

            bool changed = !DateTime.TryParse(family.DateModified, out DateTime storedDate) || !storedDate.AreEqual(File.GetLastWriteTime(path));
            bool needDwfx = need3Dview && (changed || !InputOutputUtilities.FileExists(family.DWFXPath));
            bool needPicture = needPng || updateThum || changed;
            if (!changed && !needPicture && !needDwfx)
            {
                return false;
            }

            bool openError = false;
            Document document = Open(path, ref openError);
            if (document == null)
            {
                return false;
            }
            try
            {
                oFamily updated = family;
                if (changed)
                {
                    updated = ReadFamily(document, family.Path, path);
                    updated.XMLVersion = family.XMLVersion;
                    updated.DateCreated = family.DateCreated;
                    updated.RootFolder = family.RootFolder;
                    updated.PNGPath = family.PNGPath;
                    updated.DWFXPath = family.DWFXPath;
                }
                if (needPicture)
                {
                    string png = WritePreview(document, updated.FamilyName);
                    if (!string.IsNullOrEmpty(png))
                    {
                        updated.PNGPath = png;
                    }
                }
                if (needDwfx)
                {
                    string dwfx = Write3DView(document, updated.FamilyName);
                    if (!string.IsNullOrEmpty(dwfx))
                    {
                        updated.DWFXPath = dwfx;
                    }
                }
                family = updated;
                return true;
            }
            catch (Exception e)
            {
                ("Updating family " + path + " failed: " + e).WriteToLogFile();
                return false;
            }
            finally
            {
                Close(document);
            }
        }

        /// <summary>
        /// Releases the picture settings after a batch.
        /// </summary>
        public void DisposeThumCreator()
        {
            _thumCreator = null;
        }

        /// <summary>
        /// Deletes Revit's backups of the family (name.0001.rfa, ...) beside it. Failures are
        /// ignored.
        /// </summary>
        public static void DeleteBackupFiles(string familyPath)
        {
            try
            {
                string folder = Path.GetDirectoryName(familyPath);
                string name = Path.GetFileNameWithoutExtension(familyPath);
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                {
                    return;
                }
                foreach (string file in Directory.GetFiles(folder, name + ".*" + Path.GetExtension(familyPath)))
                {
                    if (file.CheckIfFileIsBackupFile()
                        && string.Equals(Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(file)), name, StringComparison.OrdinalIgnoreCase))
                    {
                        InputOutputUtilities.DeleteFile(file);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private Document Open(string path, ref bool openError)
        {
            try
            {
                return _uiApp.Application.OpenDocumentFile(path);
            }
            catch (Exception e)
            {
                openError = true;
                ("Opening family " + path + " failed: " + e.Message).WriteToLogFile();
                return null;
            }
        }

        private static void Close(Document document)
        {
            try
            {
                document.Close(false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The entry of an open family: instance parameters with the current type's values as the
        /// family's parameters, and each type with its type parameters' values.
        /// </summary>
        private static oFamily ReadFamily(Document document, string entryPath, string filePath)
        {
            FamilyManager manager = document.FamilyManager;
            Category category = document.OwnerFamily?.FamilyCategory;
            var family = new oFamily
            {
                Path = entryPath,
                FamilyName = Path.GetFileNameWithoutExtension(filePath),
                Category = category?.Name ?? string.Empty,
                CategoryID = category?.Id.IntegerValue ?? -1,
                DateModified = File.GetLastWriteTime(filePath).ToString(CultureInfo.CurrentCulture)
            };

            FamilyType currentType = manager.CurrentType;
            foreach (FamilyParameter parameter in manager.Parameters)
            {
                if (parameter.IsInstance)
                {
                    family.FamilyParameters.Add(ToParameterData(parameter, currentType, true));
                }
            }
            foreach (FamilyType type in manager.Types)
            {
                var libraryType = new oType { Name = type.Name, Family = family, FamilyPath = entryPath, Parameters = new List<ParameterData>() };
                foreach (FamilyParameter parameter in manager.Parameters)
                {
                    if (!parameter.IsInstance)
                    {
                        libraryType.Parameters.Add(ToParameterData(parameter, type, false));
                    }
                }
                family.Types.Add(libraryType);
            }
            return family;
        }

        private static ParameterData ToParameterData(FamilyParameter parameter, FamilyType type, bool isFamilyParameter)
        {
            string name = parameter.Definition.Name;
            BuiltInParameter builtIn = (parameter.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
            string guid = parameter.IsShared ? parameter.GUID.ToString() : builtIn != BuiltInParameter.INVALID ? builtIn.ToString() : name;
            return new ParameterData
            {
                ParameterName = name,
                ParameterGUID = guid,
                ParameterNameGuid = parameter.IsShared ? name + "_" + guid : name,
                Source = builtIn != BuiltInParameter.INVALID ? ParameterSource.BuiltIn : parameter.IsShared ? ParameterSource.Shared : ParameterSource.Family,
                IsFamilyParameter = isFamilyParameter,
                isReadOnly = parameter.IsReadOnly,
                Formula = parameter.Formula ?? string.Empty,
                Value = type?.AsValueString(parameter) ?? string.Empty,
                BuiltInStorageType = parameter.StorageType,
                BuiltInParam = builtIn,
                BuiltInParameterType = parameter.Definition.ParameterType
            };
        }

        /// <summary>
        /// Writes the preview as PngDwfxLocation\name.png; empty when there is no folder or no
        /// picture.
        /// </summary>
        private string WritePreview(Document document, string name)
        {
            if (string.IsNullOrEmpty(PngDwfxLocation))
            {
                return string.Empty;
            }
            try
            {
                Directory.CreateDirectory(PngDwfxLocation);
                if (_thumCreator == null)
                {
                    _thumCreator = new ImageExportOptions { PixelSize = 256, HLRandWFViewsFileType = ImageFileType.PNG };
                }
                _thumCreator.FilePath = PngDwfxLocation + "\\" + name + ".png";
                document.ExportImage(_thumCreator);
                return File.Exists(_thumCreator.FilePath) ? _thumCreator.FilePath : string.Empty;
            }
            catch (Exception e)
            {
                ("Preview of " + name + " not written: " + e.Message).WriteToLogFile();
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes the family's 3-D views as PngDwfxLocation\name.dwfx; empty when that fails.
        /// </summary>
        private string Write3DView(Document document, string name)
        {
            if (string.IsNullOrEmpty(PngDwfxLocation))
            {
                return string.Empty;
            }
            try
            {
                Directory.CreateDirectory(PngDwfxLocation);
                var views = new ViewSet();
                foreach (Element view in new FilteredElementCollector(document).OfClass(typeof(View3D)))
                {
                    views.Insert((View)view);
                }
                if (document.Export(PngDwfxLocation, name, views, new DWFXExportOptions { MergedViews = true }))
                {
                    return PngDwfxLocation + "\\" + name + ".dwfx";
                }
            }
            catch (Exception e)
            {
                ("3-D file of " + name + " not written: " + e.Message).WriteToLogFile();
            }
            return string.Empty;
        }
    }
}
