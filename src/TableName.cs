namespace TelraDor
{
    /// <summary>
    /// Names of the XML elements of a company file (and of the attachment, title and customer
    /// tables reached through the unqualified TableName in CDataAccess.cs). Each entity keeps one
    /// name: the XML element names are the ones the readers in CDataAccess.Records.cs and
    /// CDataAccess.DocumentsAndCopy.cs use, and a name that also stands for a database table
    /// holds that table's name.
    /// </summary>
    public static class TableName
    {
        public const string tn_APP_CONFIG = "AppConfiguration";
        public const string tn_ATTACHMENTS = "Attachments";
        public const string tn_COMPANYDATA = "CompanyData";
        // The control data element: the currency symbol is read back through
        // CGenericTableNames.CONTROL_TABLE_NAME.
        public const string tn_CURRENCYSYMBOL = "p";
        public const string tn_CUSTOMERMESSAGES = "CustomerMessages";
        public const string tn_CUSTOMERS = "Customers";
        public const string tn_INVOICES = "b";
        public const string tn_PAYMENTTERMS = "PaymentTerms";
        public const string tn_PRODUCTS = "Products";
        public const string tn_QUOTES = "l";
        public const string tn_TEMPLATESDATA = "TemplatesData";
        public const string tn_TITLEVALUES = "TitleValues";
        public const string tn_VATCODES = "VATRates";
    }
}
