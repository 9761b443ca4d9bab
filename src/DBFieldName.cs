namespace PelviMexUtilities
{
    /// <summary>
    /// Column names of the control data, VAT rate and list definition tables; the VAT rate and
    /// discount names are also XML element names, and the two discount kinds are element values.
    /// </summary>
    public static class DBFieldName
    {
        public const string ID = "ID";
        public const string VERSION = "Version";
        public const string EXTRA = "Extra";
        public const string TAX_NAME = "TaxName";
        public const string CURRENCY_SYMBOL = "CurrencySymbol";
        public const string ALTERNATE_REPORT_LINES = "AlternateReportLines";
        public const string ALTERNATE_REPORT_LINE_COLOR = "AlternateReportLineColor";
        public const string ENABLE_INVENTORY = "EnableInventory";
        public const string CUSTOMER_AGE_1 = "CustomerAge1";
        public const string CUSTOMER_AGE_2 = "CustomerAge2";
        public const string CUSTOMER_AGE_3 = "CustomerAge3";
        public const string DEFAULT_RATE_INDEX = "DefaultRateIndex";
        public const string VAT_RATE = "VATRate";
        public const string NAME = "Name";
        public const string DEFINITION = "Definition";
        public const string DISCOUNT_TYPE = "DiscountType";
        public const string DISCOUNT_TYPE_PERCENTAGE = "Percentage";
        public const string DISCOUNT_TYPE_AMOUNT = "Amount";
        public const string DISCOUNT_VALUE = "DiscountValue";
        public const string DISCOUNT_DESCRIPTION = "DiscountDescription";
    }
}
