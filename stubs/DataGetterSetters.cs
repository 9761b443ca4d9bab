// Stand-in for the maker's database utility library: readers of a column of a DataRow that
// accept what SQLite hands back (a column's value may come as long, double, decimal, bool,
// DateTime or text, whatever the row class wrote).
using System;
using System.Data;
using System.Globalization;

namespace PelviMexDatabaseUtilities
{
    /// <summary>
    /// Each reader gives its default (or the zero value of its type) when the row has no such
    /// column, when the column is NULL, or when its text is not a value of the type.
    /// </summary>
    public static class DataGetterSetters
    {
        public static string GetString(string Column, DataRow Row)
        {
            return GetString(Column, Row, "");
        }

        public static string GetString(string Column, DataRow Row, string DefaultValue)
        {
            object Value = ColumnValue(Column, Row);
            if (Value == null)
            {
                return DefaultValue;
            }
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        public static int GetInt32(string Column, DataRow Row)
        {
            return GetInt32(Column, Row, 0);
        }

        public static int GetInt32(string Column, DataRow Row, int DefaultValue)
        {
            object Value = ColumnValue(Column, Row);
            if (Value == null)
            {
                return DefaultValue;
            }
            if (Value is string)
            {
                decimal Number;
                if (TextAsDecimal((string)Value, out Number))
                {
                    return Convert.ToInt32(Number);
                }
                return DefaultValue;
            }
            return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
        }

        public static bool GetBool(string Column, DataRow Row)
        {
            return GetBool(Column, Row, false);
        }

        public static bool GetBool(string Column, DataRow Row, bool DefaultValue)
        {
            object Value = ColumnValue(Column, Row);
            if (Value == null)
            {
                return DefaultValue;
            }
            if (Value is bool)
            {
                return (bool)Value;
            }
            if (Value is string)
            {
                string Text = ((string)Value).Trim();
                bool Flag;
                if (bool.TryParse(Text, out Flag))
                {
                    return Flag;
                }
                decimal Number;
                if (TextAsDecimal(Text, out Number))
                {
                    return Number != 0;
                }
                return DefaultValue;
            }
            return Convert.ToDecimal(Value, CultureInfo.InvariantCulture) != 0;
        }

        public static decimal GetDecimal(string Column, DataRow Row)
        {
            object Value = ColumnValue(Column, Row);
            if (Value == null)
            {
                return 0m;
            }
            if (Value is string)
            {
                decimal Number;
                if (TextAsDecimal((string)Value, out Number))
                {
                    return Number;
                }
                return 0m;
            }
            return Convert.ToDecimal(Value, CultureInfo.InvariantCulture);
        }

        public static DateTime GetDateTime(string Column, DataRow Row)
        {
            object Value = ColumnValue(Column, Row);
            if (Value is DateTime)
            {
                return (DateTime)Value;
            }
            if (Value is string)
            {
                DateTime Date;
                if (DateTime.TryParse((string)Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out Date))
                {
                    return Date;
                }
            }
            return DateTime.MinValue;
        }

        // The value of the column, or null when the row has no such column or it is NULL.
        private static object ColumnValue(string Column, DataRow Row)
        {
            if (!Row.Table.Columns.Contains(Column))
            {
                return null;
            }
            object Value = Row[Column];
            if (Value == DBNull.Value)
            {
                return null;
            }
            return Value;
        }

        private static bool TextAsDecimal(string Text, out decimal Number)
        {
            return decimal.TryParse(Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out Number);
        }
    }
}
