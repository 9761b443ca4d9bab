/*
 * Maps language display names to spell-check dictionary files found as Language_*.dat in two
 * folders. Each file name yields a culture code, which is turned into the culture's English name.
 * The first file found for a name is kept, so Folder1 wins over Folder2 and later duplicates are
 * ignored.
 */
using System;
using System.Collections.Generic;

using System.Globalization;

namespace TelraDor
{
    public sealed class SpellCheckerDictionaries
    {
        Dictionary<string, string> Dictionaries = new Dictionary<string, string>();

        public SpellCheckerDictionaries(string Folder1, string Folder2)
        {
            string search = "Language_*.dat";

            string[] filePaths = System.IO.Directory.GetFiles(Folder1, search, System.IO.SearchOption.TopDirectoryOnly);
           
            foreach (string file in filePaths)
            {
                AddDictionary(file);
            }

            filePaths = System.IO.Directory.GetFiles(Folder2, search, System.IO.SearchOption.TopDirectoryOnly);

            foreach (string file in filePaths)
            {
                AddDictionary(file);
            }
        }

        /// <summary>
        /// Only the exact string "£" selects en-GB; every other currency gives en-US.
        /// </summary>
        public static string DefaultLanguageForCurrency(string Currency)
        {
            if (Currency.Equals("£"))
            {
                //UK
                return LanguageNameForISOCode("en-GB");
            }
            else
            {
                //US
                return LanguageNameForISOCode("en-US");
            }
        }

        /// <summary>
        /// Compares against specific cultures only, ignoring case, and returns "" when none
        /// matches.
        /// </summary>
        public static string LanguageNameForISOCode(string Code)
        {
            CultureInfo[] myCultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

            string thecode = Code.ToLower();
            foreach (var item in myCultures)
            {
                if (item.Name.ToLower().Equals(thecode))
                {
                    return item.EnglishName;
                }
            }

            return "";
        }

        /// <summary>
        /// Takes the text between the first "_" and the next "." of a dictionary's file name (the
        /// name alone, not its folder).
        /// </summary>
        static string ISOCodeForFileName(string File)
        {
            // Language_bs-ba-Latn.dat
            int lb = File.IndexOf("_");

            if (lb != -1)
            {
                int le = File.IndexOf(".", lb);
                if (le != -1)
                {
                    // Example: in "Language_bs-ba-Latn.dat", lb is 8 and le is 19, so 19 - 8 - 1 =
                    // 10 characters are taken, giving "bs-ba-Latn".
                    string language = File.Substring(lb + 1, le - lb - 1);
                    return language;
                }
            }
            return "";
        }

        /// <summary>
        /// Skips files whose name gives no code or whose code is not a known specific culture.
        /// </summary>
        void AddDictionary(string File)
        {
            string iso = ISOCodeForFileName(System.IO.Path.GetFileName(File));
            if (iso != "")
            {
                string language = LanguageNameForISOCode(iso);
                if (language != "")
                {
                    if (!Dictionaries.ContainsKey(language))
                    {
                        Dictionaries.Add(language, File);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a new sorted list on each read, so callers can change it without affecting the
        /// map.
        /// </summary>
        public List<string> Languages
        {
            get
            {
                List<string> results = new List<string>();

                results.AddRange(Dictionaries.Keys);
                results.Sort();

                return results;
            }
        }

        /// <summary>
        /// Language must match a stored English name exactly, case included; returns "" when not
        /// found.
        /// </summary>
        public string DictionaryFileForLanguage(string Language)
        {
            if (Dictionaries.ContainsKey(Language))
            {
                return Dictionaries[Language];
            }

            return "";
        }
    }
}
