using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Autodesk.Revit.DB;
using DrataRo.CommonControls.UI.DialogService;
using DrataRo.ElementExtentions;
using DrataRo.SmartBrowser.Models.FamilyLibrary;
using DrataRo.SmartBrowser.Mui;
using DrataRo.Utilities.AppDomainUtils;
using DrataRo.Utilities.WebUtils;

namespace DrataRo.SmartBrowser.DAL.FamilyManagers
{
    /// <summary>
    /// Loads library types into the active project for the browser screen. Must run in Revit API
    /// context.
    /// </summary>
    public class FamilyModelManager
    {
        private DocumentContainer _document;
        private IMessageDialogService _messageDialogService;

        public FamilyModelManager(DocumentContainer document, IMessageDialogService messageDialogService)
        {
            _document = document;
            _messageDialogService = messageDialogService;
        }

        /// <summary>
        /// Loads the types, each from its family's file, in one transaction, and returns them as
        /// project types; a type already in the project is taken as it is. A cloud family is
        /// loaded from its downloaded copy. The types that could not be loaded are reported in one
        /// message.
        /// </summary>
        public List<FamilySymbol> LoadTypes(IList<oType> types)
        {
            var loaded = new List<FamilySymbol>();
            var failed = new List<string>();
            Document document = _document.UiApp.ActiveUIDocument.Document;

            using (var transaction = new Transaction(document, SmartBrowserMui.GetString("transactionLoadTypes", "Load family types")))
            {
                transaction.Start();
                foreach (var type in types)
                {
                    FamilySymbol symbol = null;
                    try
                    {
                        string path = GetLocalPath(type.Family?.Path ?? type.FamilyPath);
                        if (!document.LoadFamilySymbol(path, type.Name, out symbol))
                        {
                            symbol = FindLoadedSymbol(document, Path.GetFileNameWithoutExtension(path), type.Name);
                        }
                    }
                    catch
                    {
                        symbol = null;
                    }

                    if (symbol != null)
                    {
                        loaded.Add(symbol);
                    }
                    else
                    {
                        failed.Add((type.Family?.FamilyName ?? "") + " : " + type.Name);
                    }
                }
                transaction.Commit();
            }

            if (failed.Count > 0)
            {
                _messageDialogService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(),
                    SmartBrowserMui.GetString("messageTypesNotLoaded", "These types could not be loaded:") + Environment.NewLine + string.Join(Environment.NewLine, failed));
            }

            return loaded;
        }

        /// <summary>
        /// A local path as it is; an address is downloaded once into the local cache.
        /// </summary>
        private static string GetLocalPath(string path)
        {
            if (!path.IsValidURL())
            {
                return path;
            }

            string cached = URLUtils.GetCachedFilePath(path);
            if (!File.Exists(cached))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(cached));
                using (var client = new WebClient())
                {
                    client.DownloadFile(path, cached);
                }
            }
            return cached;
        }

        private static FamilySymbol FindLoadedSymbol(Document document, string familyName, string typeName)
        {
            return new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.FamilyName == familyName && s.Name == typeName);
        }
    }
}
