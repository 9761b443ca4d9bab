using System.Collections.Generic;

namespace TelraDor
{
    /// <summary>
    /// FileNamePrefixes class provides constructors and methods for accessing the combined prefixes.
    /// </summary>
    public sealed class FileNamePrefixes
    {
        Dictionary<FileNamePrefixData.T_FILE_KIND, FileNamePrefixData> fi =
            new Dictionary<FileNamePrefixData.T_FILE_KIND, FileNamePrefixData>();

        /// <summary>
        /// Explicit Values constructor for the FileNamePrefixes class.
        /// </summary>
        /// <param name="Prefixes">List of FileNamePrefixData instances.</param>
        public FileNamePrefixes(List<FileNamePrefixData> Prefixes)
        {
            foreach (FileNamePrefixData i in Prefixes)
            {
                // A later entry with the same file kind replaces an earlier one, so the last
                // duplicate in the list wins.
                if (fi.ContainsKey(i.FileKind))
                {
                    fi[i.FileKind] = i;
                }
                else
                {
                    fi.Add(i.FileKind, i);
                }
            }
        }

        /// <summary>
        /// Prefix retrieves a FileNamePrefix instance by key.
        /// </summary>
        /// <param name="FileKind">The key to the FileNamePrefix instance.</param>
        /// <returns>A FileNamePrefixData instance.</returns>
        public FileNamePrefixData Prefix(FileNamePrefixData.T_FILE_KIND FileKind)
        {
            if (fi.ContainsKey(FileKind))
            {
                return fi[FileKind];
            }
            else
            {
                // A missing kind gets a default that is stored, so later calls return this same
                // entry and AllPrefixes includes it for saving.
                FileNamePrefixData n = new FileNamePrefixData();
                n.Default(FileKind);
                fi.Add(FileKind, n);
                return n;
            }
        }

        /// <summary>
        /// AllPrefixes gets all prefixes.
        /// </summary>
        /// <returns>A List of FileNamePrefixData instances.</returns>
        public List<FileNamePrefixData> AllPrefixes()
        {
            List<FileNamePrefixData> r = new List<FileNamePrefixData>();
            // A new list is returned, so adding or removing items does not change this map. Its
            // order is not guaranteed to match the loaded list.
            r.AddRange(fi.Values);
            return r;
        }

    } //End of FileNamePrefixes class

}
