using System;
using System.IO;
using System.Linq;
using Tools.Properties;

namespace Tools.Files
{
    public struct TFiles
    {
        /// <summary>
        ///     Determines Whether File is locked or not
        /// </summary>
        /// <param name="fullPathFileName">The full path name of file which should be checked</param>
        /// <returns>
        ///     Ok = false
        ///     Locked = true;
        /// </returns>

        public static bool IsFileLocked(string fullPathFileName)
        {
            FileInfo fileInfo = new FileInfo(fullPathFileName);
            return IsFileLocked(fileInfo);
        }

        /// <summary>
        /// Locked means the file cannot be opened for exclusive read right now. The answer can
        /// change as soon as the stream is closed.
        /// </summary>
        public static bool IsFileLocked(FileInfo fileInfo)
        {
            try
            {
                // Opening with FileShare.None fails while any other handle is open, so this
                // returns true for a file in use. A missing file or a missing folder also raises
                // an IOException here and reads as locked. Access-denied errors are not
                // IOException and propagate to the caller.
                using (FileStream stream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None)) { stream.Close(); }
            }
            catch (IOException)
            {
                // the file is unavailable because it is:
                // still being written to
                // or being processed by another thread
                // or does not exist (has already been processed)
                return true;
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// 	Check validity of a file full path name
        /// </summary>
        /// <param name="fullPathFileName">Full path file name</param>
        /// <returns>
        /// 	"":	valid file full path name
        ///     !"":    invalid file full path name - string is reason of invalidity
        /// </returns>
        /// 

        // return "" if ok, restul otherwise
        public static string CheckFullPathFileName(string fullPathFileName)
        {
            // Empty string means valid. Any other value is a readable reason built from the
            // resources.
            string ret = string.Empty;

            // Check if string is null or empty
            if (fullPathFileName is null || string.Empty == fullPathFileName)
            {
                ret = Resources.ERR_emptyFileName;
            }
            else
            {
                // Check for pathname errors now
                string invalid = FirstInvalidPathNameChar(fullPathFileName);     // True if any invalid chars in pathname
                // Path characters are checked first, so a character that is invalid in both a path
                // and a file name is reported by this branch.
                if (string.Empty != invalid)
                {
                    ret = string.Format(Resources.ERR_invalidChar, invalid, fullPathFileName);
                }
                else
                {
                    // check for filename errors now
                    invalid = FirstInvalidFileNameChar(Path.GetFileName(fullPathFileName));
                    if (string.Empty != invalid)
                    {
                        ret = string.Format(Resources.ERR_invalidChar, invalid, fullPathFileName);
                    }
                }
            }

            return (ret);
        }

        /// <summary>
        /// 	Return First Invalid Character of file name
        /// </summary>
        /// <param name="filename">An Absolute Pathname or just a Filename</param>
        /// <returns>
        /// string.Empty:  First Character - if no character is invalid
        /// !Empty        : Char is invalide - string contains the first char invalid
        /// </returns>
        public static string FirstInvalidFileNameChar(string fileName)
        {
            string ret = string.Empty;

            for (int i = 0; i < fileName.Length; ++i)
            {
                char c = fileName[i];
                // The invalid-character array is rebuilt on each iteration, so long names cost one
                // array per character.
                if (Path.GetInvalidFileNameChars().Contains(c))
                {
                    ret = char.ToString(c);
                    break;
                }
            }
            return (ret);
        }


        /// <summary>
        /// 	Return First Invalid Character of path name
        /// </summary>
        /// <param name="filename">An path full or partial path - but can not be only a filename</param>
        /// <returns>
        /// string.Empty:  First Character - if no character is invalid
        /// !Empty        : Char is invalid - string contains the first char invalid
        /// </returns>
        public static string FirstInvalidPathNameChar(string pathName)
        {
            string ret = string.Empty;

            for (int i = 0; i < pathName.Length; ++i)
            {
                char c = pathName[i];
                if (Path.GetInvalidPathChars().Contains(c))
                {
                    ret = char.ToString(c);
                    break;
                }
            }
            return (ret);
        }

        /// <summary>
        ///     Check if a path is a file or not
        /// </summary>
        /// <param name="path">File full path name</param>
        /// <returns>
        ///     Ok                 : file exist and path is a file not a directory
        ///     InvalidType        : path parameter is a directory not a file
        ///     NotExist           : file does not exist
        /// </returns>
        public static TFiles.CheckFileFolderValues CheckFile(string inputFullPathFileName)
        {
            // A directory is tested first so that an existing folder gives InvalidType rather than
            // NotExist.
            bool isDirectory = TFiles.IsDirectory(inputFullPathFileName);
            if (true == isDirectory)
            {
                return (TFiles.CheckFileFolderValues.InvalidType);
            }
            else if (false == File.Exists(inputFullPathFileName))
            {
                return (TFiles.CheckFileFolderValues.NotExist);
            }
            else
            {
                return (TFiles.CheckFileFolderValues.Ok);
            }
        }

        /// <summary>
        ///     Check if a path is a file or a folder
        /// </summary>
        /// <param name="path">Folder full path name</param>
        /// <returns>
        ///     Ok                 : file exist and path is a directory not a file
        ///     InvalidType        : path parameter is a file not a directory
        ///     NotExist           : directory does not exist
        /// </returns>
        public static TFiles.CheckFileFolderValues CheckFolder(string inputFullPathFolderName)
        {
            // An existing file is tested first, so a file path gives InvalidType rather than
            // NotExist.
            bool isFile = File.Exists(inputFullPathFolderName);
            if (true == isFile)
            {
                return (TFiles.CheckFileFolderValues.InvalidType);
            }
            else if (false == Directory.Exists(inputFullPathFolderName))
            {
                return (TFiles.CheckFileFolderValues.NotExist);
            }
            else
            {
                return (TFiles.CheckFileFolderValues.Ok);
            }
        }

        public static DateTime GetFileTimeStamp(FileInfo fileInfo)
        {
            return GetFileTimeStamp(fileInfo.Name);
        }

        /// <summary>
        /// The timestamp must be the last 15 characters of the name without its extension. For
        /// example, "log_20230105T142530.ddt" gives "20230105T142530", which is 5 Jan, 14:25:30.
        /// Any text before it is ignored.
        /// </summary>
        public static DateTime GetFileTimeStamp(string ddtFileName)
        {
            DateTime ret;
            string timeStampName = Path.GetFileNameWithoutExtension(ddtFileName);

            // Check capacity to have a timeStamp in filename
            // Capacity - timeStamp must have minimum 15 characters: yyyyMMddTHHmmss
            if (timeStampName.Length < 15)
            {
                throw new FormatException(Resources.ERR_fileNameLength);
            }

            // extract filename timestamp
            string strTimeStamp = timeStampName.Substring(timeStampName.Length - 15);

            // parse timestamp
            try
            {
                // Read with the invariant culture, so the year is a Gregorian one whatever the
                // current calendar. Hours are 24-hour, and the result has DateTimeKind.Unspecified.
                ret = DateTime.ParseExact(strTimeStamp, "yyyyMMddTHHmmss", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException e)
            {
                // Rethrowing with "throw e" resets the stack trace to this method.
                throw e;
            }

            return ret;
        }

        /// <summary>
        ///     Delete file physically
        /// </summary>
        /// <param name="fullPathFileName">File full path name</param>
        /// <returns>
        ///     success	: string.Empty
        ///     failed	: error message
        /// </returns>

        public static string DeleteFile(string fullPathFileName)
        {
            FileInfo fileInfo = new FileInfo(fullPathFileName);
            return DeleteFile(fileInfo);
        }

        /// <summary>
        /// Loops until Exists reports false after a Refresh, so a delete that has not yet taken
        /// effect is retried. The first exception ends the loop, and its message is returned. A
        /// missing file returns string.Empty.
        /// </summary>
        public static string DeleteFile(FileInfo fileInfo)
        {
            string ret = String.Empty;
            bool exit = false;

            do
            {
                // Check if file exist - nothing to do
                if (fileInfo.Exists == false)
                {
                    exit = true;
                }
                else
                {
                    try
                    {
                        // Delete the file
                        fileInfo.Delete();
                        // Without Refresh, Exists keeps its cached true value and the loop never
                        // ends.
                        fileInfo.Refresh();
                    }
                    catch (Exception error)
                    {
                        ret = error.Message;
                        exit = true;
                    }
                }
            } while (exit == false);

            return ret;
        }

        /// <summary>
        ///     Delete Directory folder and sub folders and sub files - Physically
        /// </summary>
        /// <param name="fullPathDirectoryName">Directory folder</param>
        /// <returns>
        ///     success	: string.Empty
        ///     failed	: error message
        /// </returns>
        public static string DeleteDirectory(string fullPathDirectoryName)
        {
            DirectoryInfo directoryFileInfo = new DirectoryInfo(fullPathDirectoryName);
            return DeleteDirectory(directoryFileInfo);
        }

        /// <summary>
        /// Deletes recursively. The loop and return contract match DeleteFile, and a missing folder
        /// is treated as success.
        /// </summary>
        public static string DeleteDirectory(DirectoryInfo directoryFileInfo)
        {
            string ret = String.Empty;
            bool exit = false;

            do
            {
                // Check if file exist - nothing to do
                if (directoryFileInfo.Exists == false)
                {
                    exit = true;
                }
                else
                {
                    try
                    {
                        // Delete the folder and all files
                        directoryFileInfo.Delete(true);
                        directoryFileInfo.Refresh();
                    }
                    catch (Exception error)
                    {
                        ret = error.Message;
                        exit = true;
                    }
                }
            } while (exit == false);

            return ret;
        }


        /// <summary>
        /// Creates the folder and its parents. Only IOException is caught, so access or path-format
        /// errors propagate. An existing folder returns string.Empty.
        /// </summary>
        public static string CreateDirectory(DirectoryInfo directoryFileInfo)
        {
            string ret = String.Empty;
            bool exit = false;

            do
            {
                // Check if file exist - nothing to do
                if (directoryFileInfo.Exists == true)
                {
                    exit = true;
                }
                else
                {
                    try
                    {
                        directoryFileInfo.Create();
                        // Refresh updates the cached Exists flag; without it the loop would call
                        // Create again indefinitely.
                        directoryFileInfo.Refresh();
                    }
                    catch (IOException error)
                    {
                        ret = error.Message;
                        exit = true;
                    }
                }
            } while (exit == false);

            return ret;
        }


        /// <summary>
        ///     get relative path from root path
        /// </summary>
        /// <param name="rootDirectoryInfo"></param>
        /// <param name="inputFileInfo"></param>
        /// <returns></returns>
        public static string GetRelativePath(DirectoryInfo rootDirectoryInfo, FileInfo inputFileInfo)
        {
            string ret;

            if ((null == rootDirectoryInfo) || (null == inputFileInfo))
            {
                ret = null;
            }
            // extremeties check
            else if ((string.Empty == rootDirectoryInfo.FullName) || (string.Empty == inputFileInfo.FullName))
            {
                ret = null;
            }
            else if (rootDirectoryInfo.FullName.Length >= inputFileInfo.FullName.Length)
            {
                ret = null;
            }
            // The root is compared with one separator after it, so a sibling folder whose name
            // only begins with the root's name does not pass.
            else if (inputFileInfo.FullName.StartsWith(rootDirectoryInfo.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar) == false)
            {
                ret = null;
            }
            // relative path build step:
            else
            {
                // The +1 skips the separator after the root; a root that already ends in one, such
                // as "C:\\", is counted without it.
                ret = inputFileInfo.FullName.Substring(rootDirectoryInfo.FullName.TrimEnd(Path.DirectorySeparatorChar).Length + 1);
            }

            return ret;
        }

        /// <summary>
        ///     check if path is folder or file
        /// </summary>
        /// <param name="path">full path</param>
        /// <returns>
        ///     true    : path is a directory
        ///     false   : path is a file
        /// </returns>
        private static bool IsDirectory(string path)
        {
            return (Directory.Exists(path));
        }

        public enum CheckFileFolderValues
        {
            Ok,
            InvalidType,
            NotExist
        };
    }
}
