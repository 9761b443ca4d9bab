namespace PelviMexDatabaseUtilities
{
    /// <summary>
    /// Database table names of this program. A table that CDataAccess.Records.cs opens by a single
    /// letter keeps that letter here.
    /// </summary>
    public static class TableName
    {
        public const string tn_ADDRESSDATA = "AddressData";
        public const string tn_ATTACHMENTS = "Attachments";
        public const string tn_CONTACTDETAILS = "ContactDetails";
        public const string tn_CVATRATE = "m";
        public const string tn_FILENAMEPREFIXES = "FileNamePrefixes";
        public const string tn_LOGODATA = "d";
        public const string tn_MANAGEMENT = "x";
        public const string tn_PASSWORDS = "Passwords";
        public const string tn_PAYMENTDATA = "o";
        public const string tn_PREFIXES = "Prefixes";
        public const string tn_PRODUCTCUSTOMERS = "ProductCustomers";
        public const string tn_PRODUCTSUPPLIERS = "ProductSuppliers";
        public const string tn_PURCHASESDATA = "PurchasesData";
        public const string tn_TERMSDATA = "n";
    }

    /// <summary>
    /// Table names shared by the database and the XML file, with the list names kept beside them.
    /// </summary>
    public static class CGenericTableNames
    {
        // Control data: database table "p", and the XML element that holds the currency symbol.
        public const string CONTROL_TABLE_NAME = "p";
        public const string CONTROL_PAYMENT_OPT_TABLE_NAME = "PaymentOptions";
        public const string CUSTOMER_MESSAGE_TABLE_NAME = "e";
        public const string MESSAGE_TITLES_TABLE_NAME = "MessageTitles";
        public const string ID = "ID";
        public const string INVOICES_TABLE_NAME = "b";
        public const string INVOICE_ITEMS_TABLE_NAME = "k";
        public const string PAYMENTS_TABLE_NAME = "o";
        public const string PORDERS_TABLE_NAME = "i";
        // PRODUCTS_TABLE_NAME is the database table, PRODUCT_TABLE_NAME the XML element.
        public const string PRODUCTS_TABLE_NAME = "z";
        public const string PRODUCT_TABLE_NAME = "Products";
        public const string QUOTES_TABLE_NAME = "l";
        public const string VATRATES_TABLE_NAME = "m";
    }

    /// <summary>
    /// Column names of the address table and of the document totals.
    /// </summary>
    public static class FN
    {
        public const string AddressBookUniqueID = "ID";
        public const string AddressBookValue = "Value";
        public const string AddressBookForCustomer = "ForCustomer";
        public const string AddressBookInBusinessField1 = "IsMain";
        public const string AddressBookValueLinkedToCustomerId = "ParentID";
        public const string AddressBookISDefault = "IsDefault";
        public const string InvoiceUniqueID = "ID";
        public const string NetTotal = "NetTotal";
        public const string GrossTotal = "GrossTotal";
        public const string Balance = "Balance";
    }
}
