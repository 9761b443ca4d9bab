using System.Collections.Generic;

namespace TelraDor
{
    /// <summary>
    /// FileNamePrefixes class provides constructors and methods for accessing the combined prefixes.
    /// </summary>
    public sealed class FileNamePrefixes
    {
        Dictionary<FileNamePrefixData.T_FILE_KIND, FileNamePrefixData> prefixesByKind =
            new Dictionary<FileNamePrefixData.T_FILE_KIND, FileNamePrefixData>();

        /// <summary>
        /// Explicit Values constructor for the FileNamePrefixes class.
        /// </summary>
        /// <param name="Prefixes">List of FileNamePrefixData instances.</param>
        public FileNamePrefixes(List<FileNamePrefixData> Prefixes)
        {
            foreach (FileNamePrefixData prefix in Prefixes)
            {
                // A later entry with the same file kind replaces an earlier one, so the last
                // duplicate in the list wins.
                if (prefixesByKind.ContainsKey(prefix.FileKind))
                {
                    prefixesByKind[prefix.FileKind] = prefix;
                }
                else
                {
                    prefixesByKind.Add(prefix.FileKind, prefix);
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
            if (prefixesByKind.ContainsKey(FileKind))
            {
                return prefixesByKind[FileKind];
            }
            else
            {
                // A missing kind gets a default that is stored, so later calls return this same
                // entry and AllPrefixes includes it for saving.
                FileNamePrefixData defaultPrefix = new FileNamePrefixData();
                defaultPrefix.Default(FileKind);
                prefixesByKind.Add(FileKind, defaultPrefix);
                return defaultPrefix;
            }
        }

        /// <summary>
        /// AllPrefixes gets all prefixes.
        /// </summary>
        /// <returns>A List of FileNamePrefixData instances.</returns>
        public List<FileNamePrefixData> AllPrefixes()
        {
            List<FileNamePrefixData> result = new List<FileNamePrefixData>();
            // A new list is returned, so adding or removing items does not change this map. Its
            // order is not guaranteed to match the loaded list.
            result.AddRange(prefixesByKind.Values);
            return result;
        }

    } //End of FileNamePrefixes class

}
