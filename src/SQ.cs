namespace DataUtilities
{
    /// <summary>
    /// Element names of an XML company file as CreateDefaultAccessObject and ProductDataList write
    /// them. The section names are the ones CDataAccess reads back.
    /// </summary>
    public static class SQ
    {
        // The root element of a new XML company file.
        public const string strQBFileFormatToken = "CompanyFile";
        public const string VATRatesElementName = "VATRates";
        public const string PaymentTermsElementName = "PaymentTerms";
        public const string CompanyInfoElementName = "CompanyData";
        public const string ProductElementName = "Product";
        // Holds the format marker of a product list; the products are its siblings.
        public const string ProductListElementName = "ProductList";
    }

    /// <summary>
    /// Folder of the XML company files.
    /// </summary>
    public static class DB_UTILS
    {
        // Joined as Path + DataFileFolderName + FileName, so it ends with the separator. The
        // backslash is the one CreateAccessObject joins its path with, so the file that
        // CreateDefaultAccessObject(Path, FileName) writes is the one that
        // CreateAccessObject(Path + "Data", FileName) opens.
        public const string DataFileFolderName = "Data\\";
    }
}
