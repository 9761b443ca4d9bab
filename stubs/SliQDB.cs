// Stand-in for the maker's SliQDB library, which CDataAccess.UpdateDatabase.cs imports and uses nothing of.
// The namespace holds the type mapping of the VistaDB stand-in: VistaDB column types as SQLite
// declared types, and what a declared type gives back (its length, whether it holds an Int).
using System;
using System.Globalization;
using VistaDB;

namespace SliQDB
{
    internal static class SqliteDeclaredTypes
    {
        /// <summary>
        /// The SQLite declared type for a VistaDB column type. Only NVarChar keeps a length:
        /// (NVarChar, 40) gives "NVARCHAR(40)"; a length of 0 or less gives "NVARCHAR".
        /// </summary>
        internal static string FromVistaDBType(VistaDBType Type, int MaxLength)
        {
            switch (Type)
            {
                case VistaDBType.Bit:
                    return "BIT";
                case VistaDBType.DateTime:
                    return "DATETIME";
                case VistaDBType.SmallDateTime:
                    return "SMALLDATETIME";
                case VistaDBType.Decimal:
                    return "DECIMAL";
                case VistaDBType.Int:
                    return "INTEGER";
                case VistaDBType.Text:
                    return "TEXT";
                case VistaDBType.NText:
                    return "NTEXT";
                case VistaDBType.NVarChar:
                    if (MaxLength > 0)
                    {
                        return "NVARCHAR(" + MaxLength.ToString(CultureInfo.InvariantCulture) + ")";
                    }
                    return "NVARCHAR";
            }
            throw new ArgumentOutOfRangeException("Type", Type, "No SQLite type for this VistaDB type");
        }

        /// <summary>
        /// The length written in a declared type ("NVARCHAR(40)" gives 40). A text type without
        /// a length (SQLite's rule: the name holds CHAR, CLOB or TEXT) has no limit and gives
        /// int.MaxValue; any other type holds no characters and gives 0.
        /// </summary>
        internal static int MaxLength(string DeclaredType)
        {
            string Declared = (DeclaredType ?? "").ToUpperInvariant();
            int Open = Declared.IndexOf('(');
            if (Open >= 0)
            {
                int End = Open + 1;
                while (End < Declared.Length && char.IsDigit(Declared[End]))
                {
                    End++;
                }
                int Length;
                if (int.TryParse(Declared.Substring(Open + 1, End - Open - 1), NumberStyles.None, CultureInfo.InvariantCulture, out Length))
                {
                    return Length;
                }
            }
            if (Declared.Contains("CHAR") || Declared.Contains("CLOB") || Declared.Contains("TEXT"))
            {
                return int.MaxValue;
            }
            return 0;
        }

        /// <summary>
        /// True for the declared types that hold a VistaDB Int (32 bits): INT and INTEGER.
        /// </summary>
        internal static bool HoldsInt(string DeclaredType)
        {
            string Declared = (DeclaredType ?? "").Trim().ToUpperInvariant();
            return Declared == "INT" || Declared == "INTEGER";
        }

        /// <summary>
        /// The code page of SQLite's text encoding (PRAGMA encoding): UTF-8, UTF-16le or UTF-16be.
        /// </summary>
        internal static int CodePage(string Encoding)
        {
            switch ((Encoding ?? "").ToUpperInvariant())
            {
                case "UTF-8":
                    return 65001;
                case "UTF-16LE":
                    return 1200;
                case "UTF-16BE":
                    return 1201;
            }
            throw new ArgumentException("Unknown SQLite text encoding: " + Encoding, "Encoding");
        }
    }
}
