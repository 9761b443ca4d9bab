// Stand-in for the maker's general utility library: NumericConversions (the process-wide rounding
// mode and number-to-text helpers) and CNumericGlobalization (the culture that numbers are stored
// in).
using System;
using System.Globalization;

namespace PelviMexUtilities
{
    /// <summary>
    /// Holds the rounding mode for the whole process: SetRoundUp rounds midpoints away from zero,
    /// SetRoundEven to the even digit. Every rounding here uses the mode current at the call.
    /// </summary>
    public static class NumericConversions
    {
        private static MidpointRounding s_Rounding = MidpointRounding.AwayFromZero;
        private static int s_PreferredNumDPs = 2;

        public static decimal ZeroDecimalValue
        {
            get
            {
                return 0m;
            }
        }

        public static void SetRoundUp()
        {
            s_Rounding = MidpointRounding.AwayFromZero;
        }

        public static void SetRoundEven()
        {
            s_Rounding = MidpointRounding.ToEven;
        }

        public static void SetRounding(MidpointRounding Rounding)
        {
            s_Rounding = Rounding;
        }

        /// <summary>
        /// The rounding mode now in use (AwayFromZero after SetRoundUp, ToEven after SetRoundEven).
        /// </summary>
        public static MidpointRounding RoundUpValue()
        {
            return s_Rounding;
        }

        /// <summary>
        /// Stores the number of decimal places the program prefers for prices.
        /// </summary>
        public static void SetPreferredNumDPs(int DPs)
        {
            s_PreferredNumDPs = DPs;
        }

        public static decimal RoundTo2DPs(decimal Value)
        {
            return Math.Round(Value, 2, s_Rounding);
        }

        /// <summary>
        /// The value in the current culture, rounded to at most MaxDP decimal places under the
        /// current mode and shown with at least MinDP of them, without digit grouping. For
        /// example (17.5, 0, 3) gives "17.5" and (20, 0, 3) gives "20".
        /// </summary>
        public static string DecimalToStringIntBetweenMinAndMaxDP(decimal Value, int MinDP, int MaxDP)
        {
            decimal Rounded = Math.Round(Value, MaxDP, s_Rounding);
            string Pattern = "0";
            if (MaxDP > 0)
            {
                Pattern = Pattern + "." + new string('0', MinDP) + new string('#', MaxDP - MinDP);
            }
            return Rounded.ToString(Pattern, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A format string (for decimal.ToString) that shows as many decimal places as the value
        /// holds: 17.5m gives "F1", 20m gives "F0", 12.125m gives "F3".
        /// </summary>
        public static string DigitsAfterDecimalPoint(decimal Value)
        {
            int Scale = (decimal.GetBits(Value)[3] >> 16) & 0xFF;
            return "F" + Scale.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value rounded to 2 decimal places under the current mode, with digit grouping, in
        /// the current culture: 1234.5 gives "1,234.50" in English cultures.
        /// </summary>
        public static string FormattedDecimalToStringInt2DP(decimal Value)
        {
            return Math.Round(Value, 2, s_Rounding).ToString("N2", CultureInfo.CurrentCulture);
        }

        public static string IntegerToString(int Value)
        {
            return Value.ToString(CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Numbers and dates in company files are written and read in the British format.
    /// </summary>
    public static class CNumericGlobalization
    {
        public static CultureInfo BritishFormat()
        {
            return CultureInfo.GetCultureInfo("en-GB");
        }
    }
}
