using System;
using System.Collections.Generic;
using System.IO;
using DrataRo.Repository.Data.Xml.Interfaces;

namespace DrataRo.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads and writes the whole XML file as one T, like XmlFullReader; when the file gives
    /// nothing, the additional (older-format) readers are asked in turn and the first value found
    /// is written to the file, unless the reader is read-only. A deserialize function, when set,
    /// turns the file's text into T instead of XmlSerializer; the processing functions are applied
    /// after reading and before writing.
    /// </summary>
    public class XmlFullReaderAdditionalReaders<T> : XmlFullReader<T>
    {
        private readonly List<IXmlReader<T>> _additionalReaders;

        /// <summary>
        /// Reader of the file at path, falling back to additionalReaders; readOnly never writes.
        /// </summary>
        public XmlFullReaderAdditionalReaders(string path, List<IXmlReader<T>> additionalReaders, bool readOnly, bool useCanDeserializeToCheck = false)
            : base(path, useCanDeserializeToCheck)
        {
            _additionalReaders = additionalReaders ?? new List<IXmlReader<T>>();
            ReadOnly = readOnly;
        }

        /// <summary>
        /// When true, nothing is written: neither a value found by an additional reader nor Write.
        /// </summary>
        public bool ReadOnly { get; }

        /// <summary>
        /// Applied to the value after it is read, when set.
        /// </summary>
        public Func<T, T> LoadProcessingFunc { get; set; }

        /// <summary>
        /// Applied to the value before it is written, when set.
        /// </summary>
        public Func<T, T> SaveProcessingFunc { get; set; }

        /// <summary>
        /// Turns the file's XML text into T; when not set, XmlSerializer reads the file.
        /// </summary>
        public Func<string, T> DeserializeFunc { get; set; }

        /// <summary>
        /// The file's value, else the first additional reader's (written to the file unless
        /// read-only), else default(T).
        /// </summary>
        public override T Read()
        {
            T value = ReadFile();
            if (value == null)
            {
                foreach (IXmlReader<T> reader in _additionalReaders)
                {
                    try
                    {
                        value = reader.Read();
                    }
                    catch
                    {
                        value = default(T);
                    }
                    if (value != null)
                    {
                        if (!ReadOnly)
                        {
                            try
                            {
                                base.Write(value);
                            }
                            catch
                            {
                            }
                        }
                        break;
                    }
                }
            }
            if (value != null && LoadProcessingFunc != null)
            {
                value = LoadProcessingFunc(value);
            }
            return value;
        }

        /// <summary>
        /// Writes the value as the whole file; false when read-only. IO failures throw.
        /// </summary>
        public override bool Write(T value)
        {
            if (ReadOnly)
            {
                return false;
            }
            if (SaveProcessingFunc != null)
            {
                value = SaveProcessingFunc(value);
            }
            return base.Write(value);
        }

        private T ReadFile()
        {
            if (DeserializeFunc == null)
            {
                return base.Read();
            }
            try
            {
                if (!File.Exists(Path))
                {
                    return default(T);
                }
                // Shared read, so a file another reader holds open can still be read.
                using (var stream = new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var text = new StreamReader(stream))
                {
                    return DeserializeFunc(text.ReadToEnd());
                }
            }
            catch
            {
                return default(T);
            }
        }
    }
}
