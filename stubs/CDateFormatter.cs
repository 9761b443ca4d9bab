// Stand-in for the maker's general utility library: CDateFormatter, dates shown in the company's
// chosen date format.
using System;
using System.Globalization;

namespace PelviMexUtilities
{
    public static class CDateFormatter
    {
        /// <summary>
        /// Date written with DateFormat, a .NET date format such as "dd/MM/yyyy", in the current
        /// culture. An empty or null format gives the short date of the current culture.
        /// </summary>
        public static string DateToString(string DateFormat, DateTime Date)
        {
            if (string.IsNullOrEmpty(DateFormat))
            {
                return Date.ToString("d", CultureInfo.CurrentCulture);
            }
            return Date.ToString(DateFormat, CultureInfo.CurrentCulture);
        }
    }
}
