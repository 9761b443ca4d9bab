/*
 * Expands date placeholders inside a string. ExpandString passes the text to ExpandTokens, which
 * finds each span between an opening and a closing delimiter and hands it to ExpandToken.
 * ExpandToken parses a part name with an optional signed offset, DatePartFromString maps the name
 * to a T_DATE_PART, and FormatDate shifts the date and formats it. Spans that fail to expand stay
 * in the text as they are.
 */
namespace TelraDor
{
    using PelviMexUtilities;
    using System;
    using System.Text;

    public sealed class DateExpander
    {
        /// <summary>
        /// The offset is applied in the unit of the part: months for Month and MonthYear, days for
        /// Day, years for Year. Day uses the company's configured date format. Year and MonthYear
        /// share one format string, so they differ only in the unit of the offset.
        /// </summary>
        private static string FormatDate(CDataAccess dataAccess, DateTime date, T_DATE_PART part, int offset)
        {
            switch (part)
            {
                case T_DATE_PART.Month:
                    date = date.AddMonths(offset);
                    return date.ToString(A.b.av(6717));

                case T_DATE_PART.MonthYear:
                    date = date.AddMonths(offset);
                    return date.ToString(A.b.av(6726));

                case T_DATE_PART.Day:
                    date = date.AddDays(offset);
                    return CDateFormatter.DateToString(dataAccess.CompanyData.DateFormat, date);

                case T_DATE_PART.Year:
                    date = date.AddYears(offset);
                    return date.ToString(A.b.av(6726));
            }
            return A.b.av(0);
        }

        private static T_DATE_PART DatePartFromString(string text)
        {
            // Matching ignores case because the name is lower-cased before the Equals comparisons.
            text = text.ToLower();
            if (text.Equals(A.b.av(6735)))
            {
                return T_DATE_PART.Month;
            }
            if (text.Equals(A.b.av(6746)))
            {
                return T_DATE_PART.MonthYear;
            }
            if (text.Equals(A.b.av(6769)))
            {
                return T_DATE_PART.Day;
            }
            if (text.Equals(A.b.av(6776)))
            {
                return T_DATE_PART.Year;
            }
            return T_DATE_PART.Unknown;
        }

        private static string RemoveWhiteSpace(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);
            int index = 0;
            while (index < text.Length)
            {
                char ch = text[index];
                if (!char.IsWhiteSpace(ch))
                {
                    result.Append(ch);
                }
                index++;
            }
            return result.ToString();
        }

        private static bool ExpandToken(CDataAccess dataAccess, DateTime date, string token, out string expanded)
        {
            // Whitespace and both delimiters are stripped and the token is lower-cased first, so
            // spacing and case inside a placeholder do not matter.
            token = RemoveWhiteSpace(token);
            token = token.Replace(A.b.av(6785), A.b.av(0));
            token = token.Replace(A.b.av(6788), A.b.av(0));
            token = token.ToLower();
            expanded = A.b.av(0);
            bool hasOffset = false;
            bool isPlus = true;
            // The plus marker is searched for first, and the minus marker only when no plus marker
            // is found, so a token containing both is split at the first plus marker.
            int signIndex = token.IndexOf(A.b.av(6791));
            if (signIndex == -1)
            {
                signIndex = token.IndexOf(A.b.av(902));
                if (signIndex != -1)
                {
                    hasOffset = true;
                    isPlus = false;
                }
            }
            else
            {
                hasOffset = true;
                isPlus = true;
            }
            string partName = A.b.av(0);
            string offsetText = A.b.av(0);
            // An offset needs at least one character of part name before the sign. For example, a
            // month part followed by the minus marker and 2 gives offset -2, which moves the date
            // two months back. A sign at index 0 skips this branch, and the whole token is looked
            // up as a part name.
            if ((hasOffset && (signIndex > 0)) && (signIndex < token.Length))
            {
                partName = token.Substring(0, signIndex);
                offsetText = token.Substring(signIndex + 1, (token.Length - signIndex) - 1);
                int offset = 0;
                // A non-numeric offset makes the token fail, so ExpandTokens leaves it in the
                // text.
                if (int.TryParse(offsetText, out offset))
                {
                    if (!isPlus)
                    {
                        offset = -offset;
                    }
                    expanded = FormatDate(dataAccess, date, DatePartFromString(partName), offset);
                    return expanded != A.b.av(0);
                }
            }
            else
            {
                partName = token;
                expanded = FormatDate(dataAccess, date, DatePartFromString(partName), 0);
                return expanded != A.b.av(0);
            }
            return false;
        }

        /// <summary>
        /// Scans the text left to right. A successful expansion replaces every occurrence of the
        /// token, and the scan resumes just after the inserted replacement. A failed one resumes
        /// after its closing delimiter, and an opening delimiter with no closing one after it ends
        /// the scan.
        /// </summary>
        private static bool ExpandTokens(CDataAccess dataAccess, DateTime date, ref string text)
        {
            string replacement;
            bool expanded = false;
            int start = text.IndexOf(A.b.av(6785));
            while (true)
            {
                int next;
                if ((start == -1) || (start >= text.Length))
                {
                    break;
                }
                int end = text.IndexOf(A.b.av(6788), start);
                if (end == -1)
                {
                    break;
                }
                string token = text.Substring(start, (end - start) + 1);
                if (ExpandToken(dataAccess, date, text.Substring(start, (end - start) + 1), out replacement))
                {
                    text = text.Replace(token, replacement);
                    expanded = true;
                    // Since start + token.Length - 1 equals end, start lands on the last character
                    // of the replacement and next just past it. For example, a 9-character token
                    // at index 4 replaced by 5 characters gives start 8 and next 9.
                    start = (end + replacement.Length) - token.Length;
                    next = 1 + start;
                }
                else
                {
                    next = end + 1;
                }
                start = text.IndexOf(A.b.av(6785), next);
            }
            return expanded;
        }

        public static string ExpandString(CDataAccess DataAccess, DateTime Date, string Str)
        {
            string text = Str;
            ExpandTokens(DataAccess, Date, ref text);
            return text;
        }

        private enum T_DATE_PART
        {
            Day,
            Month,
            MonthYear,
            Year,
            Unknown
        }
    }
}
