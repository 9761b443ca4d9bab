namespace TelraDor
{
    /// <summary>
    /// File names, folder names and default texts of the program.
    /// </summary>
    public static class Resource
    {
        // Bare name of a new company file; the database extension is added to it.
        public static string COMPANY_FILENAME
        {
            get { return "Company"; }
        }

        // Extension of a company database file.
        public static string SLIQDATABASE_EXTENSION
        {
            get { return ".db5"; }
        }

        // The reference database that a new company file is copied from.
        public static string VAT_RATE_DB
        {
            get { return "VATRates.db5"; }
        }

        // Folders under the user's documents folder: DATA_PATH while TemplateEditor is set,
        // DATA_PATH_STD otherwise.
        public static string DATA_PATH
        {
            get { return "InvoicingTemplates"; }
        }

        public static string DATA_PATH_STD
        {
            get { return "Invoicing"; }
        }

        // The marker file written while the program runs, and its text.
        public static string SLIQ_RUNNING_FILENAME
        {
            get { return "Running.txt"; }
        }

        public static string SLIQ_RUNNING_TEXT
        {
            get { return "The invoicing program is running."; }
        }

        // Default document number prefixes.
        public static string PREFIX_INV
        {
            get { return "INV"; }
        }

        public static string PREFIX_QUO
        {
            get { return "QUO"; }
        }

        public static string PREFIX_CRD
        {
            get { return "CRN"; }
        }

        public static string PREFIX_DLN
        {
            get { return "DN"; }
        }

        public static string PREFIX_PO
        {
            get { return "PO"; }
        }

        // XML element of a company file that holds the tax name.
        public static string TAX_TOPLEVEL
        {
            get { return "TaxName"; }
        }

        // Display names of the payment kinds.
        public static string PAYMENT_KIND_AGAINST_CREDIT_NOTE
        {
            get { return "Against credit note"; }
        }

        public static string PAYMENT_KIND_AGAINST_INVOICE
        {
            get { return "Against invoice"; }
        }

        public static string PAYMENT_KIND_BACS
        {
            get { return "BACS"; }
        }

        public static string PAYMENT_KIND_CASH
        {
            get { return "Cash"; }
        }

        public static string PAYMENT_KIND_CHEQUE
        {
            get { return "Cheque"; }
        }

        public static string PAYMENT_KIND_CREDIT_CARD
        {
            get { return "Credit card"; }
        }

        public static string PAYMENT_KIND_DIRECT_DEBIT
        {
            get { return "Direct debit"; }
        }

        public static string PAYMENT_KIND_OTHER
        {
            get { return "Other"; }
        }
    }

    /// <summary>
    /// Default texts of new records.
    /// </summary>
    public static class Strings
    {
        // The message a customer message list starts with when it is empty.
        public static string BASIC_CUSTOMER_MESSAGE
        {
            get { return "Thank you for your business."; }
        }
    }
}
