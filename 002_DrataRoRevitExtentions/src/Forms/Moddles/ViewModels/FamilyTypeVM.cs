/*
 * Wraps a Revit family symbol for a WPF list, exposing its name, a 128-pixel preview image, a file
 * size text and a selection flag. The symbol given to the constructor backs most getters, so an
 * instance made with the parameterless constructor throws on those getters until a symbol is
 * assigned. Equality goes by Path, which is built from the family name and compared without regard
 * to case, so two types of one family count as equal.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows.Media.Imaging;

using Autodesk.Revit.DB;

using DrataRo.Utilities.SerializationUtils;
using DrataRo.Utilities.AppDomainUtils;

using DrataRo.Wpf.UI.Base;

namespace DrataRo.Revit.Extentions.Forms.Moddles.ViewModels {
    public class FamilyTypeVM : BindableBase, IEquatable<FamilyTypeVM>
    {
        private FamilySymbol _familyType;
        private string _familyTypeName;
        private bool _isSelected;

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public FamilyTypeVM() { }

        public FamilyTypeVM(FamilySymbol fs)
        {
            _familyType = fs;
        }

        public ElementId FSymbolId => _familyType.Id;

        public string FamilyTypeName
        {
            // A name set through the setter overrides the symbol's own name. While that field is
            // null, the symbol's name is read on each get.
            get { return _familyTypeName ?? _familyType.Name; }
            set { SetProperty(ref _familyTypeName, value); }
        }

        public BitmapSource ImageData
        {
            get
            {
                // A fresh preview is rendered and converted on every read, so IsPNGAvailable also
                // pays for a full conversion. When Revit returns no image, the result is null.
                var bmp = _familyType.GetPreviewImage(new System.Drawing.Size(128, 128));

                BitmapSource bmpSrc = null;

                if (bmp != null)
                {
                    var hBitmap = bmp.GetHbitmap();
                    try
                    {
                        bmpSrc = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                            hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty,
                            BitmapSizeOptions.FromWidthAndHeight(128, 128)
                            );
                    }
                    finally
                    {
                        // The GDI handle from GetHbitmap is not freed by the garbage collector, so
                        // it is deleted even when conversion throws. The empty catch keeps a
                        // failing delete from replacing the result or the original exception. The
                        // preview bitmap is disposed too, so its GDI+ resources are freed at once.
                        try { DeleteObject(hBitmap); } catch { }
                        bmp.Dispose();
                    }
                }

                return bmpSrc;
            }
        }

        public long FileSizeBytes { get; set; }

        public string FileSizeBytesStr
        {
            set
            {
                // Text that does not parse as a long leaves the previous size in place.
                if(long.TryParse(value, out var sizeBytes))
                {
                    FileSizeBytes = sizeBytes;
                }
            }
        }

        public string FileSizeTxt
        {
            get
            {
                // A size of zero shows as empty text rather than "0 B".
                if (FileSizeBytes == 0) return "";
                else
                {
                    // Sizes of 1024 bytes and up are shown in kilobytes with one decimal, in the
                    // current culture's number format, so 1536 gives "1.5 KB". Smaller sizes show
                    // as whole bytes, such as "512 B".
                    if (FileSizeBytes >= 1024) // KB
                    {
                        return string.Format("{0:n1} KB", (FileSizeBytes / 1024.0f));
                    }
                    else
                    {
                        return FileSizeBytes.ToString() + " B";
                    }
                }
            }
        }

        public bool IsPNGAvailable => ImageData != null;

        /// <summary>
        /// The path joins the family name and ".rfa" through ApplicationData.GetFileName, so every
        /// type of one family yields the same Path.
        /// </summary>
        public string Path => DrataRo.Utilities.AppDomainUtils.ApplicationData.GetFileName(_familyType.Family.Name + ".rfa", false);

        public string FamilyName => _familyType.Family.Name;
        public string DisplayName => FamilyTypeName;

        public override string ToString()
        {
            return $"{_familyType.FamilyName} : {FamilyTypeName}";
        }

        public FamilyTypeVM CloneFamily()
        {
            var clone = Serializer.CloneObjectByXmlSerialization<FamilyTypeVM>(this);
            // The serializer carries only public properties, so the clone gets the same symbol here.
            clone._familyType = _familyType;
            return clone;
        }

        public FamilyTypeVM CloneByObject()
        {
            return DrataRo.Utilities.ReflectionUtils.CloneObject<FamilyTypeVM>(this);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FamilyTypeVM);
        }

        public bool Equals(FamilyTypeVM other)
        {
            // A null other makes the right side null, so the comparison is false.
            return Path.ToLower() == other?.Path.ToLower();
        }

        public override int GetHashCode()
        {
            // Uses the same lower-cased Path as Equals, so instances that are equal also hash
            // alike in sets and dictionaries.
            return Path.ToLower().GetHashCode();
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
