// Stand-in for the maker's database utility library: plain readers of a column of a DataRow.
using System.Data;

namespace PelviMexDatabaseUtilities
{
    public static class CSliQADOBase
    {
        /// <summary>
        /// The column as a number; 0 when the column is missing or NULL.
        /// </summary>
        public static int ValueAsInt(DataRow Row, string Column)
        {
            return DataGetterSetters.GetInt32(Column, Row);
        }

        /// <summary>
        /// The column as text; "" when the column is missing or NULL.
        /// </summary>
        public static string ValueAsString(DataRow Row, string Column)
        {
            return DataGetterSetters.GetString(Column, Row);
        }
    }
}
