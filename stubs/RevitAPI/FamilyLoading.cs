// Stand-in for loading family types into a project (Autodesk.Revit.DB.Document.LoadFamilySymbol):
// the type is read from the family file, in the stand-in's file form (FamilyDocuments.cs), and
// made in the document as a Family named after the file, of the file's category, with the
// FamilySymbol (carrying the file's preview). Like Revit it needs an open transaction.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>
        /// Loads the family file's type of this name. False, with symbol null, when the file has
        /// no such type or the type is loaded already; a missing file throws.
        /// </summary>
        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol)
        {
            symbol = null;
            if (!IsModifiable)
            {
                throw new InvalidOperationException("The document is being modified outside of a transaction.");
            }
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
            {
                throw new FileNotFoundException("The family file does not exist.", filename);
            }

            Document familyDocument = FamilyFile.Read(XDocument.Load(filename).Root, filename);
            if (!familyDocument.FamilyManager.TypeList.Any(t => t.Name == name))
            {
                return false;
            }

            string familyName = Path.GetFileNameWithoutExtension(filename);
            Family family = GetElements().OfType<Family>().FirstOrDefault(f => f.Name == familyName);
            if (family == null)
            {
                family = new Family(this, familyName, familyDocument.OwnerFamily.FamilyCategory);
            }
            else if (GetElements().OfType<FamilySymbol>().Any(s => s.Family == family && s.Name == name))
            {
                return false;
            }

            symbol = new FamilySymbol(family, name);
            if (familyDocument.FamilyPreview != null)
            {
                symbol.SetPreviewImage(familyDocument.FamilyPreview);
            }
            return true;
        }
    }
}
