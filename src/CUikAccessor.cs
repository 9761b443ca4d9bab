/*
 * Fixed English texts for the default lists, each given by a read-only static property that reads
 * no state and returns the same literal on every call, so a caller gets equal strings each time
 * and can compare them by value. Nothing is looked up or translated here.
 */
namespace TelraDor
{
    /// <summary>
    /// Texts of the program's default lists: the tax word, payment options, the titles used in
    /// greetings and the names of the default VAT rates.
    /// </summary>
    public static class CUikAccessor
    {
        // The same word as CLanguageLookup.MiscText.TAX.
        public static string TAX
        {
            get { return "VAT"; }
        }

        public static string Cash
        {
            get { return "Cash"; }
        }

        public static string BACS
        {
            get { return "BACS"; }
        }

        public static string Cheque
        {
            get { return "Cheque"; }
        }

        /// <summary>
        /// Check is a separate text from Cheque, so a caller that takes both gets two entries that
        /// are two spellings of one word.
        /// </summary>
        public static string Check
        {
            get { return "Check"; }
        }

        public static string Transfer
        {
            get { return "Transfer"; }
        }

        public static string CreditCard
        {
            get { return "Credit card"; }
        }

        public static string DebitCard
        {
            get { return "Debit card"; }
        }

        public static string Other
        {
            get { return "Other"; }
        }

        /// <summary>
        /// Titles are returned without a trailing full stop, for example "Mr" rather than "Mr.".
        /// </summary>
        public static string MR
        {
            get { return "Mr"; }
        }

        public static string MRS
        {
            get { return "Mrs"; }
        }

        public static string MS
        {
            get { return "Ms"; }
        }

        public static string MISS
        {
            get { return "Miss"; }
        }

        public static string DR
        {
            get { return "Dr"; }
        }

        /// <summary>
        /// These three are names only; no percentage is held in this class.
        /// </summary>
        public static string ZERO_RATE
        {
            get { return "Zero rate"; }
        }

        public static string REDUCED_RATE
        {
            get { return "Reduced rate"; }
        }

        public static string STANDARD_RATE
        {
            get { return "Standard rate"; }
        }
    }
}
