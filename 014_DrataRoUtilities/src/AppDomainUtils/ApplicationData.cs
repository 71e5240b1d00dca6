/*
 * Resolves file and folder paths under the user's roaming and local application-data folders,
 * creates missing folders along the way, and builds XML serialization and Revit library-path
 * registration on top of them. Most paths start from the roaming folder plus a product folder
 * name, and many add a sub-product folder name. Each name is read from ConfigAppDomain with a
 * Resources value as fallback, so ConfigAppDomain.InitAppDomain must run first for configured
 * names to apply. When the target file already exists, a FileExistsAction value chooses whether it
 * is kept, deleted or replaced by the first free indexed name. Most serialize, deserialize,
 * delete, rename and copy helpers resolve their names through GetFileName or GetFullPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DrataRo.Utilities.SerializationUtils;
using DrataRo.Utilities.Properties;


namespace DrataRo.Utilities.AppDomainUtils
{
    public class ApplicationData
    {




        #region GetFileName
        //*****************************
        //наименувания
        //*****************************
        public static string GetFileName(string FileName, bool DeleteIfExist)            
        { 
          // Maps the flag to FileExistsAction.Delete or None, so the indexed variants cannot be
          // reached through this overload.
          return  ApplicationData.GetFileName(FileName, DeleteIfExist  ? FileExistsAction.Delete : FileExistsAction.None);
        }

        public static string GetFileNameInToolsFolder(string FileName, bool DeleteIfExist) 
        { 
            // Same flag mapping as GetFileName(string, bool), but the resulting path leaves out
            // the sub-product folder.
            return ApplicationData.GetFileNameInToolsFolder(FileName, DeleteIfExist ? FileExistsAction.Delete : FileExistsAction.None);
        }

        // Outputs a folder path to preferred folder to storage configurations like this
        public static string GetApplicationDataAndToolFolder()
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string commonFolderName = Resources.ApplicationData_ProductC71;
            string subFolderName = Resources.ApplicationData_SubProductC71;

            string folderName = ConfigAppDomain.GetValue("ApplicationData_ProductC71", commonFolderName);
            // The sub-product name is resolved in three steps: the Resources default, then the
            // ApplicationData_SubProductC71 slot, then the ApplicationData_SubProductC71_HACK
            // slot. Each replaces the previous one only when set, so the last slot that is set
            // wins.
            subFolderName = ConfigAppDomain.GetValue("ApplicationData_SubProductC71", subFolderName);
            subFolderName = ConfigAppDomain.GetValue("ApplicationData_SubProductC71_HACK", subFolderName);

            string fullSubFolderPath = Path.Combine(folderName, subFolderName);
            // For product P and sub-product S this gives <roaming>\P\S. Nothing is created on disk
            // here.
            string TPath = Path.Combine(folderPath, fullSubFolderPath);

            return TPath;
        }

        public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool createIfNotExist = true)
        {
            // Builds on the parameterless overload but, unlike it, creates the folder by default.
            // Pass false to get the path only.
            string folderPath = GetApplicationDataAndToolFolder();

            folderPath = Path.Combine(folderPath, folderName);

            if (createIfNotExist)
            {
                if (!InputOutputUtilities.DirectoryExists(folderPath))
                {
                    InputOutputUtilities.CreateDirectory(folderPath);
                }

            }

            return folderPath;
        }

        public static string GetApplicationDataAndToolFolder(string toolName, bool createIfNotExist = false)
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string commonFolderName = Resources.ApplicationData_ProductC71;

            string folderName = ConfigAppDomain.GetValue("ApplicationData_ProductC71", commonFolderName);
            // The tool name takes the place of the configured sub-product folder, so tools share
            // the product folder and each gets its own subfolder. By default nothing is created.
            string subFolderName = toolName;

            string fullSubFolderPath = Path.Combine(folderName, subFolderName);
            string TPath = Path.Combine(folderPath, fullSubFolderPath);


            if (createIfNotExist)
            {
                if (!InputOutputUtilities.DirectoryExists(TPath))
                {
                    InputOutputUtilities.CreateDirectory(TPath);
                }

            }

            return TPath;
        }

        public static string GetApplicationDataAndToolFolder(string t4rName, string toolWithVersionName)
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // Neither the configured product name nor the Resources default is used here. Both
            // segments come from the caller.
            string finalFolder = Path.Combine(folderPath, t4rName);

            string fullFinalPath = Path.Combine(finalFolder, toolWithVersionName);

            return fullFinalPath;
        }

        public static string GetApplicationData()
        {
            // Определение на специален фолдър.                         
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            // Определение папка за записване на конфигурации.
            string commonFolderName = Resources.ApplicationData_ProductC71;
            // Определяне на под-папка.
            string folderName = ConfigAppDomain.GetValue("ApplicationData_ProductC71", commonFolderName);

            // Пълен път до файла за конфигурации. 
            string sPath = Path.Combine(folderPath, folderName);

            // Returns the product folder only, with no sub-product segment and without creating
            // it.
            return sPath;
        }

        public static string GetFileName(string FileName, FileExistsAction fileExistsAction)
        {
            // The name is normalized by StringUtils.PrepareFileName before any path is built, and
            // the prepared name is the one used below, including for indexed names.
            FileName = StringUtils.PrepareFileName(FileName);

            //// Определение на специален фолдър.                         
            string startingFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            ////// Определение папка за записване на конфигурации.
            string commonProductFolderName = Resources.ApplicationData_ProductC71;
            string commonSubProductFolderName = Resources.ApplicationData_SubProductC71;

            string productFolderName = ConfigAppDomain.GetValue("ApplicationData_ProductC71", commonProductFolderName);
            string subProductFolderName = ConfigAppDomain.GetValue("ApplicationData_SubProductC71", commonSubProductFolderName);
            subProductFolderName = ConfigAppDomain.GetValue("ApplicationData_SubProductC71_HACK", subProductFolderName);

            string fullSubFolderPath = Path.Combine(productFolderName, subProductFolderName);

            // Joining and then splitting again moves any folder part of FileName into the
            // directory. For product P, sub-product S and FileName cfg\a.xml, fullPath is
            // P\S\cfg\a.xml, fileName becomes a.xml and fullSubFolderPath becomes P\S\cfg.
            string fullPath = Path.Combine(fullSubFolderPath, FileName);

            string fileName = Path.GetFileName(fullPath);
            fullSubFolderPath = Path.GetDirectoryName(fullPath);

            string full2Path = Path.Combine(startingFolder, fullSubFolderPath);

            string TPath;

            // When the directory is missing it is created one backslash-separated segment at a
            // time, starting from the roaming folder. For P\S\cfg only the segments that do not
            // exist yet are created.
            if (!Directory.Exists(full2Path))
            {
                string[] folders = fullSubFolderPath.Split('\\');
                string TPathV = startingFolder;
                foreach (string folder in folders)
                {
                    TPathV = Path.Combine(TPathV, folder);
                    if (!Directory.Exists(TPathV))
                    {
                        Directory.CreateDirectory(TPathV);
                    }
                }
            }

            // This is the result whenever no file exists here or the action is None. Only the
            // switch below can change it or remove the file.
            TPath = full2Path + @"\" + fileName;

            if (File.Exists(TPath))
            {
                switch (fileExistsAction)
                {
                    // Delete removes the existing file, so the caller receives a free path under
                    // the same name.
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(TPath);
                        break;

                    case FileExistsAction.DeleteOrAddIndex:
                        // DeleteOrAddIndex first tries to delete. If File.Delete throws, for
                        // example on a file in use, it falls back to the indexed search. If the
                        // delete succeeds, the original path is returned.
                        try
                        {
                            File.Delete(TPath);
                        }
                        catch (Exception)
                        {
                            int counter = 1;
                            do
                            {
                                // Candidate names use only the base name of FileName. For
                                // cfg\a.xml the candidates are a1.xml, a2.xml and so on inside
                                // full2Path, which already ends in cfg.
                                string pathNew = Path.GetFileNameWithoutExtension(FileName) + counter.ToString() + Path.GetExtension(FileName);

                                TPath = Path.Combine(full2Path, pathNew);

                                counter++;
                            }
                            while (File.Exists(TPath));
                        }
                        break;

                    case FileExistsAction.AddIndex:
                        // AddIndex never deletes. With data.xml and data1.xml present, the loop
                        // tries data1.xml, then data2.xml, and returns the first name that does
                        // not exist.
                        int counterA = 1;
                        do
                        {
                            string pathNew = Path.GetFileNameWithoutExtension(FileName) + counterA.ToString() + Path.GetExtension(FileName);

                            TPath = Path.Combine(full2Path, pathNew);

                            counterA++;
                        }
                        while (File.Exists(TPath));
                        break;

                    default:
                        break;
                }
            }

            return TPath;
        }

        public static string GetFileNameInUserLocal(string Folder, string FileName, FileExistsAction fileExistsAction)
        {
            //// Определение на специален фолдър.    
            string startingFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            string full2Path = Path.Combine(startingFolder, Folder);

            if (!Directory.Exists(full2Path))
            {
                string[] folders = Folder.Split('\\');
                string TPathV = startingFolder;
                foreach (string folder in folders)
                {
                    TPathV = TPathV + @"\" + folder;
                    if (!Directory.Exists(TPathV))
                    {
                        Directory.CreateDirectory(TPathV);
                    }
                }
            }

            string TPath = Path.Combine(full2Path, FileName);

            if (File.Exists(TPath))
            {
                // Only Delete acts here. Every other action, including the indexed ones, returns
                // the existing file's path unchanged.
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(TPath);
                        break;
                    

                    default:
                        break;
                }
            }

            return TPath;
        }

        public static string GetFileNameInFolder(string FileName, string Folder, FileExistsAction fileExistsAction)
        {
            //// Определение на специален фолдър.    
            string full2Path = Folder;

            // Folder creation also runs when FileName contains a folder part, even if Folder
            // itself exists, so those subfolders exist before the path is returned.
            if (!Directory.Exists(full2Path) || FileName.Contains(@"\"))
            {
                string[] folders = FileName.Split('\\');
                string TPathV = Folder;
                if (!string.IsNullOrEmpty(TPathV))
                {
                    Directory.CreateDirectory(TPathV);
                }
                // Stopping at Length - 1 skips the file segment: for sub\x\a.xml only sub and
                // sub\x are created under Folder.
                for (int i = 0; i < folders.Length - 1; i++)
                {
                    TPathV = TPathV + @"\" + folders[i];
                    if (!Directory.Exists(TPathV))
                    {
                        Directory.CreateDirectory(TPathV);
                    }
                }
            }

            string TPath = full2Path + @"\" + FileName;

            if (File.Exists(TPath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(TPath);
                        break;

                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(TPath);
                        }
                        catch (Exception)
                        {
                            int counter = 1;
                            do
                            {
                                // ChangeExtension(FileName, null) keeps FileName's folder part, so
                                // sub\a.xml yields the candidates sub\a1.xml, sub\a2.xml and so on
                                // under full2Path.
                                string pathNew = Path.ChangeExtension(FileName, null) + counter.ToString() + Path.GetExtension(FileName);

                                TPath = Path.Combine(full2Path, pathNew);

                                counter++;
                            }
                            while (File.Exists(TPath));
                        }
                        break;

                    case FileExistsAction.AddIndex:
                        int counterA = 1;
                        do
                        {
                            string pathNew = Path.ChangeExtension(FileName, null) + counterA.ToString() + Path.GetExtension(FileName);

                            TPath = Path.Combine(full2Path, pathNew);

                            counterA++;
                        }
                        while (File.Exists(TPath));
                        break;

                    default:
                        break;
                }
            }

            return TPath;
        }

        public static string GetToolNameFolderName()
        {
            // Returns only the configured product folder name, not a full path.
            string commonFolderName = Resources.ApplicationData_ProductC71;
            string folderName = ConfigAppDomain.GetValue("ApplicationData_ProductC71", commonFolderName);
            return folderName;
        }

        public static string GetFolderNameInFolder(string FolderName, string Folder, FileExistsAction fileExistsAction)
        {
            //// Определение на специален фолдър.    
            string full2Path = Path.Combine(Folder, FolderName);

            // Each backslash-separated segment of FolderName is created under Folder if missing.
            // The returned path is Folder combined with FolderName.
            if (!Directory.Exists(full2Path))
            {
                string[] folders = FolderName.Split('\\');
                string TPathV = Folder;
                foreach (string folder in folders)
                {
                    TPathV = TPathV + @"\" + folder;
                    if (!Directory.Exists(TPathV))
                    {
                        Directory.CreateDirectory(TPathV);
                    }
                }
            }
            return full2Path;
        }

        public static string GetFileNameInToolsFolder(string FileName, FileExistsAction fileExistsAction)
        {            
            //// Определение на специален фолдър.                         
            string startingFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            ////// Определение папка за записване на конфигурации.
            string commonFolderName = Resources.ApplicationData_ProductC71;
            // Only the product folder is used here. The sub-product names that GetFileName adds
            // are left out.
            string folderName = ConfigAppDomain.GetValue("ApplicationData_ProductC71", commonFolderName);

            //////// Пълен път до файла за конфигурации.


            string folderPath = Path.Combine(startingFolder, folderName);

            string fullPath;

            // Creates the product folder segment by segment when it is missing. A product name
            // such as A\B yields A, then A\B.
            if (!Directory.Exists(folderPath))
            {
                string[] folders = folderName.Split('\\');
                string fpath = startingFolder;
                for (int i = 0; i < folders.Length; i++)
                {
                    fpath = fpath + @"\" + folders[i];
                    if (!Directory.Exists(fpath))
                    {
                        Directory.CreateDirectory(fpath);
                    }
                }
            }

            // Joined by concatenation, so a FileName with a relative folder part must point to a
            // folder that already exists, because none is created for it.
            fullPath = folderPath + @"\" + FileName;

            if (File.Exists(fullPath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(fullPath);
                        break;

                    // Same delete-then-index fallback as GetFileName, except that candidate names
                    // keep FileName's folder part through ChangeExtension.
                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(fullPath);
                        }
                        catch (Exception)
                        {
                            int counter = 1;
                            do
                            {
                                string pathNew = Path.ChangeExtension(FileName, null) + counter.ToString() + Path.GetExtension(FileName);

                                fullPath = Path.Combine(folderPath, pathNew);

                                counter++;
                            }
                            while (File.Exists(fullPath));

                        }
                        break;

                    case FileExistsAction.AddIndex:
                        int counterA = 1;
                        do
                        {
                            string pathNew = Path.ChangeExtension(FileName, null) + counterA.ToString() + Path.GetExtension(FileName);

                            fullPath = Path.Combine(folderPath, pathNew);

                            counterA++;
                        }
                        while (File.Exists(fullPath));
                        break;

                    case FileExistsAction.None:
                        break;

                    default:
                        break;
                }
            }
            return fullPath;
        }
        #endregion




        #region Serializers
        //--------------------------------------------
        // SERIALIZE
        //-------------------------------------------- 
        public static void SerializeXml(Object oSerializationObject, string sFileName)
        {
            // GetFileName with true deletes any previous file at this name before the serializer
            // writes.
            string f = ApplicationData.GetFileName(sFileName, true);
            Serializer.SerializeXml(oSerializationObject, f);
        }
        
        public static void SerializeXml(Object oSerializationObject, string sFileName, 
            string productFolder, string subProductFolder)
        {
            //// Определение на специален фолдър.    
            string subFolder = Path.Combine(productFolder, subProductFolder);
            string startingFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The caller's product and sub-product names replace the configured ones here, and the
            // folders are created segment by segment when missing.
            string full2Path = Path.Combine(startingFolder, subFolder);
            if (!Directory.Exists(full2Path))
            {
                string[] folders = subFolder.Split('\\');
                string TPathV = startingFolder;
                foreach (string folder in folders)
                {
                    TPathV = TPathV + @"\" + folder;
                    if (!Directory.Exists(TPathV))
                    {
                        Directory.CreateDirectory(TPathV);
                    }
                }
            }

            // GetFullPath creates no folders, which is why the loop above has to run first. Its
            // Delete action removes the previous file.
            string f = ApplicationData.GetFullPath(full2Path, sFileName, FileExistsAction.Delete);
            Serializer.SerializeXml(oSerializationObject, f);
        }

        //--------------------------------------------
        // DELETE
        //--------------------------------------------
        public static void DeleteFile(string sFileName)
        {
            // Resolves to the same path that SerializeXml(object, string) writes to.
            string f = ApplicationData.GetFileName(sFileName, true);

            InputOutputUtilities.DeleteFile(f);            
        }

        //--------------------------------------------
        // DERIALIZE
        //--------------------------------------------
        public static Object DeserializeXml(Type oSerializationClass, string sFileName)
        {            
            // Passing false keeps an existing file, though missing folders are still created as a
            // side effect. Null is returned when the file is absent.
            string f = ApplicationData.GetFileName(sFileName, false);
            if (File.Exists(f))
            {
                return Serializer.DeserializeXml(oSerializationClass, f, false, false);
            }
            return null;
        }

        public static Object DeserializeXml(Type oSerializationClass, string sFileName,
            string productFolder, string subProductFolder)
        {
            string subFolder = Path.Combine(productFolder, subProductFolder);
            string full2Path = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), subFolder);
            // None never touches the file, so this only builds folder\name. Unlike the matching
            // serialize overload, no folders are created.
            string f = ApplicationData.GetFullPath(full2Path, sFileName, FileExistsAction.None);
            if (File.Exists(f))
            {
                return Serializer.DeserializeXml(oSerializationClass, f, false, false);
            }
            return null;
        }

        // Returns the full path of an XML file storing its configuration after using DeserializeXML method 
        public static string GetFilePath(string sFileName, string productFolder, string subProductFolder)
        {
            string subFolder = Path.Combine(productFolder, subProductFolder);
            string full2Path = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), subFolder);
            // Resolves the same path that DeserializeXml(Type, string, string, string) reads from.
            string f = ApplicationData.GetFullPath(full2Path, sFileName, FileExistsAction.None);

            return f;
        }

        public static string GetFullPath(string folder, string FileName, FileExistsAction fileExistsAction)
        {
            // The folder must already exist, because this joins by concatenation and creates
            // nothing. It applies the same existing-file rules as GetFileName.
            string TPath = folder + @"\" + FileName;

            if (File.Exists(TPath))
            {
                switch (fileExistsAction)
                {
                    case FileExistsAction.Delete:
                        InputOutputUtilities.DeleteFile(TPath);
                        break;

                    case FileExistsAction.DeleteOrAddIndex:
                        try
                        {
                            File.Delete(TPath);
                        }
                        catch (Exception)
                        {
                            int counter = 1;
                            do
                            {
                                string pathNew = Path.ChangeExtension(FileName, null) + counter.ToString() + Path.GetExtension(FileName);

                                TPath = Path.Combine(folder, pathNew);

                                counter++;
                            }
                            while (File.Exists(TPath));
                        }
                        break;

                    case FileExistsAction.AddIndex:
                        int counterA = 1;
                        do
                        {
                            string pathNew = Path.ChangeExtension(FileName, null) + counterA.ToString() + Path.GetExtension(FileName);

                            TPath = Path.Combine(folder, pathNew);

                            counterA++;
                        }
                        while (File.Exists(TPath));
                        break;

                    default:
                        break;
                }
            }
            return TPath;
        }

        public static bool CheckWritePermissionsInApplicationDataFolder()
        {
            // Определение на специален фолдър.                         
            string startingFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            ////// Определение папка за записване на конфигурации.

            string fullSubFolderPath = Path.Combine(Resources.ApplicationData_ProductC71, Resources.ApplicationData_SubProductC71);

            string fullPath = Path.Combine(startingFolder, fullSubFolderPath);

            string testPath = fullPath + @"\" + "test_Permissions.txt";

            if (Directory.Exists(fullPath))
            {
                try
                {
                    // Writing and then deleting a small test file is the check itself. Any
                    // exception, not only access denial, makes the method report false.
                    using (var f = new FileStream(testPath, FileMode.Create))
                    using (var w = new StreamWriter(f))
                    {
                        w.WriteLine("some text");
                    }

                    File.Delete(testPath);                    
                }
                catch (UnauthorizedAccessException uaexp)
                {
                    return false;
                }
                catch (Exception exp)
                {
                    return false;
                }

                

            }
            else
            {
                // When the product folder does not exist yet, the roaming folder it would be
                // created under is tested instead.
                testPath = startingFolder + @"\" + "test_Permissions.txt";


                try
                {
                    using (var f = new FileStream(testPath, FileMode.Create))
                    using (var w = new StreamWriter(f))
                    {
                        w.WriteLine("sometext");
                    }

                    File.Delete(testPath);
                }
                catch (UnauthorizedAccessException uaexp)
                {
                    return false;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            // Reached only after the test file was both written and deleted.
            return true;
        }

        public static bool CheckWritePermissionsInApplicationDataFolder(string folder)
        {         
            string testPath = folder + @"\" + "test_Permissions.txt";

            // A folder that does not exist is not tested, and the method returns true for it.
            if (Directory.Exists(folder))
            {
                try
                {
                    using (var f = new FileStream(testPath, FileMode.Create))
                    using (var w = new StreamWriter(f))
                    {
                        w.WriteLine("some text");
                    }

                    File.Delete(testPath);
                }
                catch (UnauthorizedAccessException uaexp)
                {
                    return false;
                }
                catch (Exception exp)
                {
                    return false;
                }
            }

            return true;
        }

        public static Object DeserializeXml(Type oSerializationClass, string sFileName, bool catchExceptions)
        {
            // Any exception while resolving the path or reading the file yields null, the same as
            // a missing file.
            try
            {

                //--------------------------------------------
                // DERIALIZE
                //--------------------------------------------
                string f = ApplicationData.GetFileName(sFileName, false);
                if (File.Exists(f))
                {
                    return Serializer.DeserializeXml(oSerializationClass, f, false, false);
                }
            }
            catch (Exception exp)
            {
                return null;
            }

            return null;
        }


        public static object DeserializeXmlFromPath(Type oSerializationClass, string fullPath, bool useCanDeserializeToCheck = false)
        {
            if (File.Exists(fullPath))
            {
                // Unlike the name-based overloads, no folder is resolved or created. The flag is
                // passed through as the serializer's last argument.
                return Serializer.DeserializeXml(oSerializationClass, fullPath, false, useCanDeserializeToCheck);
            }
            return null;
        }
        #endregion



        // Returns the full path of an XML file storing its configuration after using DeserializeXML method 
        public static string GetFilePath(string sFileName)
        {
            // The same path that SerializeXml(object, string) and DeserializeXml(Type, string)
            // use. The action is None, so the file itself is left in place.
            return ApplicationData.GetFileName(sFileName, false);            
        }

        public static void RenameFile(string pathOld, string pathNew)
        {
            try
            {
                string TPathOld = ApplicationData.GetFileName(pathOld, false);
                // The target is resolved with delete-if-exists so that File.Copy, which does not
                // overwrite by default, does not fail on an old target. The source is deleted only
                // after the copy returns. Any exception is swallowed, so a failed copy leaves the
                // source file in place.
                string TPathNew = ApplicationData.GetFileName(pathNew, true);

                File.Copy(TPathOld, TPathNew);
                File.Delete(TPathOld);
            }
            catch (Exception)
            {
            }
        }

        public static void SerializeXmlWithPath(Object oSerializationObject, string fullPath)
        {
            // Writes to the given path as is. This method itself resolves and creates no folders.
            Serializer.SerializeXml(oSerializationObject, fullPath);
        }

        public static string GetFolderPath(string productFolder, string subProductFolder)
        {
            string subFolder = Path.Combine(productFolder, subProductFolder);
            // The same folder that GetFilePath(string, string, string) builds, returned without
            // creating it.
            string full2Path = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), subFolder);
            return full2Path;
        }

        public static void DeleteFileByFullPath(string fullPath)
        {
            try
            {
                // Failures such as a locked file are swallowed. File.Delete does nothing when the
                // file does not exist.
                File.Delete(fullPath);
            }
            catch (Exception exp)
            {

            }
        }

        public static string CopyFile2IsolatedStorage(string sourceFullFileName, string destinationFileName)
        {
            // The destination goes under the configured application-data folder, and any old file
            // there is deleted first so File.Copy does not meet an existing target. An empty
            // string signals that the copy failed.
            string TPath = ApplicationData.GetFileName(destinationFileName, true);
            try
            {
                File.Copy(sourceFullFileName, TPath);
                return TPath;
            }
            catch
            {

            }
            return string.Empty;
        }




        // Задаване на пътища за компоненти in the address bar of the Project Browser.
        public static void SetLibraryPaths(Autodesk.Revit.UI.UIControlledApplication application, string displayName, string libraryPath)
        {
            // Clears every earlier entry for this name, whether plain or with the T4B or T4R
            // prefix, before the T4B entry is written.
            RemoveFromLibraryPath(application, displayName); // Remove existing entries, with or without prefix

            var libraryPaths = application.ControlledApplication.GetLibraryPaths();

            displayName = "T4B " + displayName;

            // An entry with a different path is replaced, and one with the same path is left
            // alone. Only when no entry with the prefixed name exists is a new one added and
            // saved.
            foreach (KeyValuePair<string, string> pair in libraryPaths)
            {
                if (pair.Key.Equals(displayName))
                {
                    if (!pair.Value.Equals(libraryPath))
                    {
                        libraryPaths.Remove(pair);
                        libraryPaths.Add(displayName, libraryPath);
                        application.ControlledApplication.SetLibraryPaths(libraryPaths);
                    }
                    // Returns straight after changing the dictionary, so the foreach never
                    // continues over a modified collection.
                    return;
                }
            }

            libraryPaths.Add(displayName, libraryPath);
            application.ControlledApplication.SetLibraryPaths(libraryPaths);
        }

        public static void RemoveLibraryPath(Autodesk.Revit.UI.UIControlledApplication application, string displayName, string libraryPath)
        {
        }

        public static void RemoveFromLibraryPath(Autodesk.Revit.UI.UIControlledApplication application, string displayName)
        {
            try
            {
                IDictionary<string, string> libraryPaths = application.ControlledApplication.GetLibraryPaths();

                // Three keys are checked: the bare display name and the same name with the T4B and
                // T4R prefixes, for example Doors, T4B Doors and T4R Doors.
                string key = "T4B " + displayName;

                bool shouldSet = false;
                if (libraryPaths.ContainsKey(displayName))
                {
                    libraryPaths.Remove(displayName);
                    shouldSet = true;
                }

                if (libraryPaths.ContainsKey(key))
                {
                    libraryPaths.Remove(key);
                    shouldSet = true;
                }

                key = "T4R " + displayName;
                if (libraryPaths.ContainsKey(key))
                {
                    libraryPaths.Remove(key);
                    shouldSet = true;
                }
                
                // SetLibraryPaths is called only when at least one key was removed. Any exception
                // is swallowed.
                if (shouldSet)
                {
                    application.ControlledApplication.SetLibraryPaths(libraryPaths);
                }
            }
            catch 
            {
                
            }
        }

        /// <summary>
        /// Chooses what path resolution does when the file already exists. None keeps the file and
        /// returns its path. Delete removes it. DeleteOrAddIndex deletes it but falls back to the
        /// first free indexed name if deletion throws. AddIndex goes straight to the indexed name.
        /// GetFileNameInUserLocal acts only on Delete.
        /// </summary>
        public enum FileExistsAction
        {
            None = 0,
            Delete = 1,
            DeleteOrAddIndex = 2,
            AddIndex = 3
        }
    }
}
