using System.Globalization;

namespace PelviMexUtilities
{
    /// <summary>
    /// File extensions given to the template file of each kind of document.
    /// </summary>
    public static class CDocumentTypes
    {
        public const string INVOICE_DOC = ".inv";
        public const string REMITTANCE_INV_DOC = ".rmi";
        public const string QUOTE_DOC = ".quo";
        public const string CREDIT_NOTE = ".crn";
        public const string STATEMENT_DOC = ".stm";
        public const string REMITTANCE_DOC = ".rem";
    }

    /// <summary>
    /// File names of customer statements.
    /// </summary>
    public static class CGlobalConstants
    {
        // A company name such as "A/B Trading" gives the statement file "a-b trading_statement.pdf".
        public const string INVALID_FILE_NAME_CHARACTER = "/";
        public const string VALID_FILE_NAME_CHARACTER = "-";
        public const string STATEMENT_FILE_NAME_POSTFIX = "_statement";
        public const string STATEMENT_FILE_NAME = "statement.pdf";
        public const string PDF_EXTENSION = ".pdf";
    }

    /// <summary>
    /// Currency symbol used when a company file holds none.
    /// </summary>
    public static class CI18nNumeric
    {
        public const string DEFAULT_SYMBOL = "£";
    }

    /// <summary>
    /// Separator between the items of a list shown on one line.
    /// </summary>
    public static class CLists
    {
        public static string DataItemSeparator
        {
            get { return "; "; }
        }
    }

    /// <summary>
    /// Joining texts used when a name and a value are shown together.
    /// </summary>
    public static class CHelpText
    {
        // "VAT" + NameSpaceChar + "inclusive prices" gives "VAT inclusive prices".
        public const string NameSpaceChar = " ";
        // "20%" + NameAndValueChar + "Standard rate" gives "20% - Standard rate".
        public const string NameAndValueChar = " - ";
    }

    /// <summary>
    /// The program's own wording.
    /// </summary>
    public static class CLanguageLookup
    {
        public static class MiscText
        {
            public static string TAX
            {
                get { return "VAT"; }
            }

            public static string DEFAULT_TAX_LABEL_NAME
            {
                get { return "Tax"; }
            }

            public static string INCLUSIVE_PRICES
            {
                get { return "inclusive prices"; }
            }

            public static string NO_DISCOUNT_DESCRIPTION
            {
                get { return "No discount"; }
            }

            public static string PERCENTAGE
            {
                get { return "%"; }
            }

            // New price bands are named "Price band 1", "Price band 2", ...
            public static string PRICEBAND
            {
                get { return "Price band "; }
            }

            /// <summary>
            /// The currency symbol of the current culture. The invariant culture has no currency
            /// of its own, so it gives CI18nNumeric.DEFAULT_SYMBOL.
            /// </summary>
            public static string GetDefaultCurrencySymbol()
            {
                CultureInfo Culture = CultureInfo.CurrentCulture;

                if (Culture.Equals(CultureInfo.InvariantCulture))
                {
                    return CI18nNumeric.DEFAULT_SYMBOL;
                }

                return Culture.NumberFormat.CurrencySymbol;
            }
        }
    }
}
