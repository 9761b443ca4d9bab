// Stand-in for the maker's general utility library: CFileUtilities, file copying and file name
// checks on the file system of the machine that runs the program.
using System;
using System.IO;

namespace PelviMexUtilities
{
    public static class CFileUtilities
    {
        // The longest file name (with its extension) that the usual file systems accept.
        private const int MAX_FILE_NAME_LENGTH = 255;

        /// <summary>
        /// Copies From to To, replacing To when it exists. Returns false when the copy fails.
        /// </summary>
        public static bool CopyFile(string From, string To)
        {
            try
            {
                File.Copy(From, To, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The folder part of FilePath: "/data/Shop.dat" gives "/data", a bare name gives "".
        /// </summary>
        public static string GetFolderFromFilePath(string FilePath)
        {
            return Path.GetDirectoryName(FilePath);
        }

        /// <summary>
        /// False for a null, empty or blank name and for a name holding a character that this
        /// system does not allow in a file name (such as the folder separator).
        /// </summary>
        public static bool ValidFileName(string FileName)
        {
            if ((FileName == null) || (FileName.Trim() == ""))
            {
                return false;
            }
            return FileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// The full path of FileName with Extension in the folder ThePath, made the way the callers
        /// make it (Path.ChangeExtension, then Path.Combine), or "" when the name is not valid
        /// there: an invalid name, a folder with characters not allowed in a path, or a name
        /// longer than a file system accepts.
        /// </summary>
        public static string ValidFileName(string ThePath, string FileName, string Extension)
        {
            if (!ValidFileName(FileName) || (ThePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0))
            {
                return "";
            }

            string WithExtension = Path.ChangeExtension(FileName, Extension);
            if (WithExtension.Length > MAX_FILE_NAME_LENGTH)
            {
                return "";
            }
            return Path.Combine(ThePath, WithExtension);
        }
    }
}
