/*
 * Gives one company data set two storage forms: an in-memory XML hierarchy (built by
 * CreateAccessObject) or a database connection (built by CreateDBAccessObject). UsingADO tells
 * them apart by whether m_Connection is set. Database reads and writes each build a fresh
 * TableData<T> bound to the shared connection and one table, then call GetItems (optionally with a
 * WHERE clause), SaveItem, AddItems or DeleteAllItems. Lists and settings are cached in fields on
 * first use; Reload drops those caches for a new XML root, and ReloadDB disposes them. In XML
 * mode, SaveTo rewrites each top-level section of the root element and then writes the whole
 * document to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using PelviMexUtilities;
using PelviMexDatabaseUtilities;
using DataUtilities;
using System.ComponentModel;      


namespace TelraDor
{
    //  Class CDataAccess
    //  Provides common functionality for working with a company data file.

     public sealed partial class CDataAccess : IDisposable
    {
        private const string COMPANY_DB_FILENAME = "SliQInvoicingCompany.db5";

        /// <summary>
        /// XML hierarchy that SaveTo rewrites and OldTemplateSelection reads; only the XML
        /// constructor and Reload set it, so it stays null in database mode.
        /// </summary>
        private CSimpleXmlElement m_RootElement;
        /// <summary>
        /// Set only by the XML constructor, which the factory here calls with false.
        /// </summary>
        private bool m_ReadOnlyData;
        private CManagement m_Management;
        /// <summary>
        /// Lazily built caches: Reload only drops these references, while ReloadDB disposes or
        /// clears most of them first.
        /// </summary>
        private CCustomerDataList m_CustomerDataList;
        private CCustomerDataList m_SupplierDataList;
        private CCustomerMessageList m_CustomerMessageList;
        private CCustomerMessageList m_SupplierMessageList;
        private CInvoiceDataList m_InvoiceDataList;
        private PriceBands m_PriceBands;
        private CInvoiceDataList m_QuoteDataList;
        private CInvoiceDataList m_OrdersDataList;
        private ProductDataList m_ProductList;
        private CControlData m_ControlData;
        private CVATRates m_VATRates;
        private CPaymentTerms m_PaymentTerms;
        private CCompanyData m_CompanyData;
        private CPelviMexInvoicingOptions m_Options;
        private CAppConfiguration m_AppConfiguration;
        /// <summary>
        /// These two flags are reset to false by both Reload and ReloadDB.
        /// </summary>
        private bool m_TaxNameLoaded;
        private bool m_CurrencySymbolLoaded;
        private SpellCheckerDictionaries m_Dictionaries;
        private CTemplateManager m_TemplateManager;
        /// <summary>
        /// Holds at least five entries once loaded, by position: invoice, quote, credit note,
        /// delivery note and purchase order; neither Reload nor ReloadDB clears it.
        /// </summary>
        private List<PrefixData> m_StandardPrefixes;
        private FileNamePrefixes m_FileNamePrefixes;
        /// <summary>
        /// Non-null only after the path constructor and until DisposeOfConnection; every TableData
        /// call in this class uses it.
        /// </summary>
        private CSliQConnection m_Connection;
        /// <summary>
        /// Cleared by ReloadDB but left unchanged by Reload.
        /// </summary>
        private bool m_InvoiceItemsAndPaymentsLoaded;
        /// <summary>
        /// Static, so one startup folder is shared by every instance; Dictionaries and
        /// ReferenceDBPath build paths from it.
        /// </summary>
        private static string s_StartupPath;

        private string m_DataPath = "";
        private string m_CurrencySymbol = "";
        private string m_TaxName = "";

        #region Constructors & Deconstructor

        // Private constructor.
        private CDataAccess(CSimpleXmlElement RootElement, string Path, bool ReadOnlyData)
        {
            // XML mode: no connection is created, so UsingADO is false and the database methods
            // receive a null connection.
            m_RootElement = RootElement;
            m_DataPath = Path;
            m_ReadOnlyData = ReadOnlyData;
            DefaultLists = null;
            ListsManager = null;
        }

        // Private constructor.
        private CDataAccess(string Path)
        {
            m_DataPath = Path;

            // Database mode: the connection is opened right away by LockDB, so the object is
            // usable as soon as construction finishes.
            m_Connection = new CSliQConnection(m_DataPath);

            LockDB();

            DefaultLists = null;
            ListsManager = null;
        }
        #endregion


  
  

        public object DefaultLists { get; set; }
        public object ListsManager { get; set; }


        /// <summary>
        /// Doubles each single quote so the value stays inside one quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; a null input returns null, which string concatenation then turns into
        /// an empty literal ''.
        /// </summary>
        private static string QuoteSqlText(string Value)
        {
            if (Value == null)
                return null;

            return Value.Replace("'", "''");
        }

        /// <summary>
        /// Reads the product-suppliers rows whose ProductUniqueID equals the quoted ProductID; an
        /// unknown ID gives whatever GetItems returns for no rows.
        /// </summary>
        public List<StringData> GetSupplierIDs(string ProductID)
        {

            TableData<StringData> Table = new TableData<StringData>(m_Connection,
                PelviMexDatabaseUtilities.TableName.tn_PRODUCTSUPPLIERS, "");

            List<StringData> Result = Table.GetItems("  WHERE ProductUniqueID = '" + QuoteSqlText(ProductID) + "'" );

            return Result;

        }


        /// <summary>
        /// Sums the quantities on purchase rows for this product that are not yet complete
        /// (OrderComplete=0).
        /// </summary>
        public decimal GetProductOnOrderCount(string ProductID)
        {

            TableData<DecimalData> Table = new TableData<DecimalData>(m_Connection,
                PelviMexDatabaseUtilities.TableName.tn_PURCHASESDATA, "");

            List<DecimalData> Result = Table.GetItems("  WHERE ProductUniqueID = '" + QuoteSqlText(ProductID) + "'  AND OrderComplete=0");

            decimal Count = 0.0m;

            // A null result is treated like no rows, e.g. open rows of 3 and 2.5 give 5.5 and a
            // null result gives 0.
            if (Result != null)
            {
                foreach(DecimalData Data in Result)
                {
                    Count += Data.Data;
                }
            }

            return Count;

        }

        /// <summary>
        /// Same query shape as GetSupplierIDs, against the product-customers table.
        /// </summary>
        public List<StringData> GetCustomerIDs(string ProductID)
        {

            TableData<StringData> Table = new TableData<StringData>(m_Connection,
                PelviMexDatabaseUtilities.TableName.tn_PRODUCTCUSTOMERS, "");

            List<StringData> Result = Table.GetItems("  WHERE ProductUniqueID = '" + QuoteSqlText(ProductID) + "'");

            return Result;

        }


        /// <summary>
        /// Every row of the passwords table is read, with no filter.
        /// </summary>
        public List<Password> GetPasswords()
        {
            TableData<Password> Table = new TableData<Password>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_PASSWORDS, "");

            List<Password> Result = Table.GetItems();

            return Result;
        }
        /// <summary>
        /// Save, Delete and the other single-item writers below each build a new TableData on the
        /// shared connection; their bool results are discarded.
        /// </summary>
        public void Save(Password Pwd)
        {
            TableData<Password> Table = new TableData<Password>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_PASSWORDS, "");

            Table.SaveItem(Pwd);

        }
        public void Delete(Password Pwd)
        {
            TableData<Password> Table = new TableData<Password>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_PASSWORDS, "");

            bool Result = Table.DeleteItem(Pwd);

        }
        /// <summary>
        /// Filters contact rows by parent ID and by whether the parent is a customer; the starting
        /// empty list is replaced by the GetItems result.
        /// </summary>
        public List<ContactDetail> GetContactDetails(int ParentID, bool ForCustomer)
        {
            List<ContactDetail> L = new List<ContactDetail>();

            TableData<ContactDetail> Table = new TableData<ContactDetail>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_CONTACTDETAILS, "");
            // The bool is written into the SQL text as the literal true or false.
            string ForCustomerStr = "true";
            if (!ForCustomer)
                ForCustomerStr = "false";
            L = Table.GetItems("  WHERE ParentID=" + ParentID.ToString() + "  AND ForCustomer=" + ForCustomerStr);

            return L;
        }

        public List<AddressData> GetAddresses(int ParentID, bool ForCustomer, bool Main)
        {
            List<AddressData> L = new List<AddressData>();

            TableData<AddressData> Table = new TableData<AddressData>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_ADDRESSDATA, "");

            string MainStr = "true";
            if (!Main)
                MainStr = "false";

            string ForCustomerStr = "true";
            if (!ForCustomer)
                ForCustomerStr = "false";
            // For example ParentID 12, Main false and ForCustomer true give "WHERE ParentID=12
            // AND IsMain=false  AND ForCustomer=true".
            L = Table.GetItems("  WHERE ParentID=" + ParentID.ToString() + "  AND IsMain=" + 
                MainStr + "  AND ForCustomer=" + ForCustomerStr);

            return L;
        }


     

        /// <summary>
        /// Hands the whole attachments table over to Attachments.ReplaceAllWith together with the
        /// shared connection.
        /// </summary>
        public void ReplaceAllAttachments(List<FileAttachment> TheAttachments)
        {
            Attachments.ReplaceAllWith(m_Connection, TableName.tn_ATTACHMENTS, TheAttachments);
        }

        public List<FileAttachment> GetAttachments()
        {
            List<FileAttachment> TheAttachments = new List<FileAttachment>();
            TheAttachments = Attachments.GetAttachments(m_Connection,
                PelviMexDatabaseUtilities.TableName.tn_ATTACHMENTS);
            return TheAttachments;
        }

        /// <summary>
        /// An empty UniqueID returns an empty list without querying; a null ID is not equal to ""
        /// and so is passed through to the query.
        /// </summary>
        public List<FileAttachment> GetAttachments(string UniqueID)
        {
            List<FileAttachment> TheAttachments = new List<FileAttachment>();
            if (UniqueID != "")
            {
                TheAttachments = Attachments.GetAttachments(m_Connection, 
                    TableName.tn_ATTACHMENTS, UniqueID);
            }
            return TheAttachments;
        }

        public void CopyAttachments(string FromUniqueID, string ToUniqueID, bool EmailOff)
        {
            Attachments.CopyAttachments(m_Connection, TableName.tn_ATTACHMENTS, FromUniqueID,
                ToUniqueID, EmailOff);
        }

        public void DeleteAttachments(string UniqueID)
        {
            Attachments.DeleteAttachments(m_Connection, TableName.tn_ATTACHMENTS, UniqueID);
        }

        /// <summary>
        /// Same empty-ID rule as GetAttachments(string), but uses the email-specific lookup.
        /// </summary>
        public List<FileAttachment> GetAttachmentsForEmail(string UniqueID)
        {
            List<FileAttachment> TheAttachments = new List<FileAttachment>();
            if (UniqueID != "")
            {
                TheAttachments =
                    Attachments.GetAttachmentsForEmail(m_Connection, TableName.tn_ATTACHMENTS, UniqueID);

            }
            return TheAttachments;

        }

        /// <summary>
        /// Builds on the email lookup and keeps only each attachment's Filename, in the order
        /// returned; an empty UniqueID gives an empty list.
        /// </summary>
        public List<string> GetAttachmentFilenamesForEmail(string UniqueID)
        {
            List<FileAttachment> TheAttachments = new List<FileAttachment>();
            if (UniqueID != "")
            {
                TheAttachments =
                    Attachments.GetAttachmentsForEmail(m_Connection, TableName.tn_ATTACHMENTS, UniqueID);

            }
            List<string> FileNames = new List<string>();
            foreach (FileAttachment FileAtt in TheAttachments)
            {
                FileNames.Add(FileAtt.Filename);
            }
            return FileNames;
        }

        /// <summary>
        /// Nothing is written when UniqueID is empty.
        /// </summary>
        public void SaveAttachments(List<FileAttachment> Atts, string UniqueID)
        {
            if (UniqueID != "")
            {
                Attachments.SaveAttachments(m_Connection, TableName.tn_ATTACHMENTS, Atts, UniqueID);
            }
        }



        private void LoadFileNamePrefixes()
        {
            // Loaded once per instance; later calls reuse the cached FileNamePrefixes even after
            // Reload or ReloadDB.
            if (m_FileNamePrefixes == null)
            {
                TableData<FileNamePrefixData> Table = new TableData<FileNamePrefixData>(m_Connection,
               PelviMexDatabaseUtilities.TableName.tn_FILENAMEPREFIXES, "");

                List<FileNamePrefixData> Prefixes = Table.GetItems();

                m_FileNamePrefixes = new FileNamePrefixes(Prefixes);

            }
        }

        /// <summary>
        /// Triggers the lazy load, so the first call reads the table and later calls reuse the
        /// cached result.
        /// </summary>
        public FileNamePrefixData FileNamePrefix(FileNamePrefixData.T_FILE_KIND FileKind)
        {
            LoadFileNamePrefixes();

            return m_FileNamePrefixes.Prefix(FileKind);
        }


        private void LoadStandardPrefixes()
        {
            if (m_StandardPrefixes == null)
            {
                TableData<PrefixData> Table = new TableData<PrefixData>(m_Connection,
                    PelviMexDatabaseUtilities.TableName.tn_PREFIXES, "");


                // Number of rows actually read from the table; it stays 0 when GetItems returns
                // null, and it decides which slots may receive defaults.
                int  Count = 0;

                m_StandardPrefixes=  Table.GetItems();

                if ( m_StandardPrefixes== null )
                {
                    m_StandardPrefixes = new List<PrefixData>();
                }
                else
                {
                    // Padding then brings the list up to five entries, so the fixed indexes 0 to 4
                    // used below and by the Standard*Prefix properties exist.
                    Count = m_StandardPrefixes.Count;
                }


                // To stop the array out of bounds exception, we will initialise
                // the list with 5 entries.

                while (m_StandardPrefixes.Count < 5)
                {
                    // Add an empty entry.
                    m_StandardPrefixes.Add(new PrefixData());
                }


                // First check if the Entry is empty.
                if (m_StandardPrefixes[0].Prefix == "" && Count < 1)
                {
                    // A slot gets its default only when its Prefix is empty and it lies beyond the
                    // stored rows (index >= Count); e.g. with 2 stored rows, slots 0 and 1 are
                    // kept even if empty, while slots 2 to 4 get defaults.
                    m_StandardPrefixes[0].Prefix = TelraDor.Resource.PREFIX_INV;
                }

                // First check if the Entry is empty.
                if (m_StandardPrefixes[1].Prefix == "" && Count < 2)
                {
                    m_StandardPrefixes[1].Prefix = TelraDor.Resource.PREFIX_QUO;
                }

                // First check if the Entry is empty.
                if (m_StandardPrefixes[2].Prefix == "" && Count < 3)
                {
                    m_StandardPrefixes[2].Prefix = TelraDor.Resource.PREFIX_CRD;
                }

                // First check if the Entry is empty.
                if (m_StandardPrefixes[3].Prefix == "" && Count < 4)
                {
                    m_StandardPrefixes[3].Prefix = TelraDor.Resource.PREFIX_DLN;
                }

                // First check if the Entry is empty.
                if (m_StandardPrefixes[4].Prefix == "" && Count < 5)
                {
                    m_StandardPrefixes[4].Prefix = TelraDor.Resource.PREFIX_PO;
                }

            }
        }

        /// <summary>
        /// Returns the stored spell-check language when it is set and installed; otherwise picks a
        /// default language from the currency symbol.
        /// </summary>
        public string SelectedDictionaryLanguage
        {
            get
            {
                string Language = ManagementData.SpellCheckLanguage;


               // An empty setting, or a language that Dictionaries does not list, falls back to
               // the currency-based default.
               if ( Language == "" || !Dictionaries.Languages.Contains(Language) )
               {
                   Language =
                       SpellCheckerDictionaries.DefaultLanguageForCurrency(ControlData.CurrencySymbol);
               }

               return Language;
            }


        }


        public SpellCheckerDictionaries Dictionaries
        {
            get
            {

                // Created on first use from the static startup path and the folder holding the
                // data file; it is then kept for the object's lifetime, and the reload methods do
                // not reset it.
                if ( m_Dictionaries == null )
                {
                    m_Dictionaries = new SpellCheckerDictionaries(StartupPath, 
                        CFileUtilities.GetFolderFromFilePath(DataPath));

                }


                return m_Dictionaries;
            }
        }


        /// <summary>
        /// Each Standard*Prefix property loads the prefixes if needed and returns the live list
        /// entry, so edits made through it are what SaveStandardPrefixes writes.
        /// </summary>
        public PrefixData StandardInvoicePrefix
        {
            get
            {
                LoadStandardPrefixes();

                return m_StandardPrefixes[0];
            }


        }

        public PrefixData StandardQuotePrefix
        {
            get
            {
                LoadStandardPrefixes();

                return m_StandardPrefixes[1];
            }


        }


        public PrefixData StandardCreditNotePrefix
        {
            get
            {
                LoadStandardPrefixes();

                return m_StandardPrefixes[2];
            }


        }

        public PrefixData StandardDeliveryNotePrefix
        {
            get
            {
                LoadStandardPrefixes();
                return m_StandardPrefixes[3];
            }


        }

        public PrefixData StandardPurchaseOrderPrefix
        {
            get
            {
                LoadStandardPrefixes();

                return m_StandardPrefixes[4];
            }


        }


        #region STATIC_METHODS


        // Returns the File Name used for indication that SliQ is currently running.
        public static string SliQRunningFileName()
        {
            // The marker file lives in the default storage folder, so it depends on the static
            // TemplateEditor flag.
            string Path = DefaultStoragePath();
            return System.IO.Path.Combine(Path, TelraDor.Resource.SLIQ_RUNNING_FILENAME);
        }

        /// <summary>
        /// Any exception while checking is swallowed and reported as false.
        /// </summary>
        public static bool IsSliQRunningFilePresent()
        {
            bool Present = false;

            try
            {
                return System.IO.File.Exists(SliQRunningFileName());
            }
            catch (Exception)
            {
            }
            return Present;
        }

        /// <summary>
        /// Write failures are ignored, so a caller cannot tell whether the marker file exists
        /// afterwards.
        /// </summary>
        public static void CreateSliQRunningFile()
        {
            try
            {
                System.IO.File.WriteAllText(SliQRunningFileName(), TelraDor.Resource.SLIQ_RUNNING_TEXT);
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// Delete failures are ignored as well.
        /// </summary>
        public static void DeleteSliQRunningFile()
        {
            try
            {
                System.IO.File.Delete(SliQRunningFileName());
            }
            catch (Exception)
            {
            }
        }
        // Returns the path of the data files for SliQ.
        // This is in the Documents directory.

        public static string DefaultStoragePath()
        {
            // The subfolder under the user's Personal folder depends on the static TemplateEditor
            // flag, which starts out true.
            if (TemplateEditor)
                return System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                TelraDor.Resource.DATA_PATH);
            else
                return System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                TelraDor.Resource.DATA_PATH_STD);

        }



        /// <summary>
        /// True only for objects built by the path constructor, until DisposeOfConnection sets the
        /// connection to null.
        /// </summary>
        public bool UsingADO
        {
            get
            {
                return m_Connection != null;
            }
        }


        /// <summary>
        /// False when there is no connection at all, as in XML mode or after DisposeOfConnection.
        /// </summary>
        public bool ConnectionIsOpen
        {
            get
            {
                if (m_Connection != null)
                {
                    return m_Connection.State == System.Data.ConnectionState.Open;
                }

                return false;
            }
        }
        /// <summary>
        /// Update the supplied string to make sure there are no multiple spaces.
        /// </summary>
        /// <param name="Str"></param>
        public static void TrimMultiLineString(ref string Str)
        {
            // Str must not be null. Line breaks split the text, empty pieces are dropped, and each
            // piece is trimmed and joined with one space, e.g. "  a \r\n\r\n b " becomes "a b";
            // spaces inside a line are kept.
            string TheString = Str;

            string[] Strings = TheString.Split(new char[]{'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries);

            Str = "";
            foreach(String Sp in Strings)
            {
                if (Str != "")
                    Str += " ";
                Str += Sp.Trim();


            }

        }

        /// <summary>
        /// Must be set before Dictionaries or ReferenceDBPath is used, since both build paths from
        /// it.
        /// </summary>
        public static string StartupPath {
            get
            {
                return s_StartupPath;
            }
            set
            {
                s_StartupPath = value;
            }
        }

        /// <summary>
        /// Changing this changes the file that Save writes and that DateOfCreationOfFile reads; an
        /// open connection is not affected.
        /// </summary>
        public string DataPath
        {
            get
            {
                return m_DataPath;
            }
            set
            {
                m_DataPath = value;
            }
        }

        /// <summary>
        /// Extension applied to every database file name built by UniqueFileName and
        /// GetFileNameForCompany.
        /// </summary>
        private static string s_DatabaseExtension = TelraDor.Resource.SLIQDATABASE_EXTENSION;
        public static bool TemplateEditor = true;

        public static string DatabaseExtension()
        {
            return s_DatabaseExtension;
        }


        /// <summary>
        /// The reference database sits in the startup folder, not in the data folder.
        /// </summary>
        public static string ReferenceDBPath()
        {
            string Path = System.IO.Path.Combine(StartupPath, TelraDor.Resource.VAT_RATE_DB);
            
            
            return Path;
            
        }

        /// <summary>
        /// Generates a free default name in the folder, without extension, through UniqueFileName.
        /// </summary>
        public static string CreateCompanyFileName(string PathToFile)
        {
            string TheName = TelraDor.Resource.COMPANY_FILENAME;



            return UniqueFileName(PathToFile, TheName);
        }

        /// <summary>
        /// Returns a base name without folder. When the name with the database extension already
        /// exists in PathToFile, it appends 1, 2, ... until a free name is found, e.g. Acme exists
        /// and Acme1 exists gives Acme2.
        /// </summary>
        public static string UniqueFileName(string PathToFile, string BasicName)
        {
            string TheName = BasicName;

            string WithExt = System.IO.Path.ChangeExtension(TheName, DatabaseExtension());
            // With an empty PathToFile no existence check runs and BasicName is returned
            // unchanged.
            if (PathToFile != "")
            {

                WithExt = PathToFile + "\\" + WithExt;
            }

            if (PathToFile != "" && System.IO.File.Exists(WithExt))
            {
                // A file with that name already exists.

                int NameRepeatCount = 1;

                WithExt = System.IO.Path.ChangeExtension(TheName + NameRepeatCount.ToString(), DatabaseExtension());

                WithExt = System.IO.Path.Combine(PathToFile, WithExt);

                // Loops until a numbered name is free; the counter starts at 1 because the plain
                // name is already taken.
                while (System.IO.File.Exists(WithExt))
                {
                    NameRepeatCount++;
                    WithExt = System.IO.Path.ChangeExtension(TheName + NameRepeatCount.ToString(), DatabaseExtension());

                    WithExt = System.IO.Path.Combine(PathToFile, WithExt);
                }

                // Only the base name is returned; callers add the extension and folder themselves.
                TheName = System.IO.Path.GetFileNameWithoutExtension(WithExt);

            }

            return TheName;

        }


        // Check that the proved name is un-used and if not make it un-used.
        public static string GetFileNameForCompany(string PathToFile, string CompanyName)
        {
            string TheName = "";


            // A company name that is not a valid file name is replaced with the generated default
            // company name.
            if (CFileUtilities.ValidFileName(CompanyName))
            {
                TheName = CompanyName;

                // When this three-argument check returns an empty string, the generated default
                // name is used; otherwise the company name is made unique in the folder.
                if (CFileUtilities.ValidFileName(PathToFile, CompanyName, DatabaseExtension()) == "")
                {
                    TheName = CreateCompanyFileName(PathToFile);


                }
                else
                {
                    // Company name may already be used.

                    TheName = UniqueFileName(PathToFile, TheName);

                }

            }
            else
            {
                // Company name contains invalid chars.

                TheName = CreateCompanyFileName(PathToFile);

            }

            // Unlike UniqueFileName, this returns a full path with the database extension, e.g.
            // folder\Acme2 plus the extension.
            TheName = System.IO.Path.ChangeExtension(TheName, DatabaseExtension());
            return System.IO.Path.Combine(PathToFile, TheName);
        }

        public CListValues TitleValuesList
        {

            get
            {

                // A new CListValues over the Title column of the title values table is built on
                // every read, so nothing is cached here.
                CListValues Cl = new CListValues(this, TableName.tn_TITLEVALUES, "Title");

                return Cl;

            }


        }


        public static System.Drawing.Bitmap ValidImageLogoExists(string FileName)
        {
            // This returns null when the file is missing or cannot be loaded as a Bitmap. A
            // metafile is not a Bitmap and is disposed here. The caller owns the returned bitmap,
            // and Image.FromFile keeps the file locked until it is disposed.
            if (System.IO.File.Exists(FileName))
            {
                try
                {
                    System.Drawing.Image Loaded = System.Drawing.Image.FromFile(FileName);
                    Bitmap TheImage = Loaded as Bitmap;
                    if (TheImage == null)
                    {
                        Loaded.Dispose();
                    }
                    return TheImage;

                }
                catch (Exception)
                {

                }

            }

            return null;
        }



        #endregion

        public DateTime DateOfCreationOfFile
        {
            get
            {
                try
                {
                    // When reading the creation time throws, today's date is returned instead of
                    // an error.
                    return System.IO.File.GetCreationTime(m_DataPath);
                }
                catch (Exception)
                {

                }
                return DateTime.Today;


            }
        }


        public PelviMexDatabaseUtilities.CSliQConnection Connection
        {
            get
            {
                return m_Connection;
            }

        }

        /// <summary>
        /// Opens the connection when it is not already open; in XML mode it does nothing. Calling
        /// it twice is harmless.
        /// </summary>
        public void LockDB()
        {
            if (m_Connection != null)
            {
                if (m_Connection.State != System.Data.ConnectionState.Open)
                {
                    m_Connection.Open();
                }
            }


        }

        /// <summary>
        /// Cached lists are released through ReloadDB while the connection is still open, then the
        /// connection is closed, disposed and dropped, so UsingADO becomes false and it cannot be
        /// reopened.
        /// </summary>
        public void DisposeOfConnection()
        {
            if (m_Connection != null)
            {
                if (m_Connection.State == System.Data.ConnectionState.Open)
                {
                    // Unload the tables first.
                    ReloadDB();
                    m_Connection.Close();
                }


                m_Connection.Dispose();

                m_Connection = null;
            }

        }

        /// <summary>
        /// Same teardown as DisposeOfConnection except the connection object is kept, so a later
        /// LockDB can reopen it.
        /// </summary>
        public void UnLockDB()
        {
            if (m_Connection != null)
            {
                if (m_Connection.State == System.Data.ConnectionState.Open)
                {
                    // Unload the tables first.
                    ReloadDB();
                    m_Connection.Close();

                }

            }


        }

        /// <summary>
        /// Not created here; SaveTo only calls SaveData on it when one has been assigned.
        /// </summary>
        public CTemplateManager TemplateManager
        {
            get 
            {

                return m_TemplateManager;
            }

            set 
            {
                m_TemplateManager = value; 
            }

        }


        // Change this file object to use a different XML hierarchy.
        public void Reload(CSimpleXmlElement RootElement)
        {
            // This only drops references to the cached lists; nothing is disposed.
            // m_InvoiceItemsAndPaymentsLoaded is left set, whereas ReloadDB clears it.
            m_RootElement = RootElement;

            m_PriceBands = null;
            m_CustomerDataList = null;
            m_SupplierDataList = null;
            m_CustomerMessageList = null;
            m_SupplierMessageList = null;
            m_InvoiceDataList = null;
            m_QuoteDataList = null;
            m_OrdersDataList = null;
            m_ProductList = null;

            m_VATRates = null;
            m_PaymentTerms = null;

            m_CompanyData = null;
            m_Options = null;


            m_CurrencySymbolLoaded = false;
            m_TaxNameLoaded = false;
            
        }


        /// <summary>
        /// Disposes every cached list. Invoice, quote and order lists are emptied with RemoveAll
        /// before Dispose, VAT rates and payment terms are only cleared, and company data and
        /// options are just dropped. Management, control data, app configuration, prefixes and
        /// dictionaries are kept.
        /// </summary>
        public void ReloadDB()
        {
            if (m_CustomerDataList != null)
            {
                m_CustomerDataList.Dispose();
                m_CustomerDataList = null; 
            }
            if (m_SupplierDataList != null)
            {
                m_SupplierDataList.Dispose();
                m_SupplierDataList = null; 
            }

            if (m_CustomerMessageList != null)
            {
                m_CustomerMessageList.Dispose();
                m_CustomerMessageList = null; 
            }
            if (m_SupplierMessageList != null)
            {
                m_SupplierMessageList.Dispose();
                m_SupplierMessageList = null; 
            }

            if (m_PriceBands != null)
            {
                m_PriceBands.Dispose();
                m_PriceBands = null;
            }

            if (m_InvoiceDataList != null)
            {
                m_InvoiceDataList.RemoveAll();
                m_InvoiceDataList.Dispose();
                m_InvoiceDataList = null; 
            }

            if (m_QuoteDataList != null)
            {
                m_QuoteDataList.RemoveAll();
                m_QuoteDataList.Dispose();
                m_QuoteDataList = null; 
            }

            if (m_OrdersDataList != null)
            {
                m_OrdersDataList.RemoveAll();
                m_OrdersDataList.Dispose();
                m_OrdersDataList = null; 
            }

            if (m_ProductList != null)
            {
                m_ProductList.Dispose();
                m_ProductList = null; 
            }

            if (m_VATRates != null)
            {
                m_VATRates.Clear();
                m_VATRates = null; 
            }

            if (m_PaymentTerms != null)
            {
                m_PaymentTerms.Clear();
                m_PaymentTerms = null;
            }

            // These two have no release step and are only dropped, so the next access rebuilds
            // them.
            m_CompanyData = null;
            m_Options = null;

            m_CurrencySymbolLoaded = false;
            m_TaxNameLoaded = false;

            m_InvoiceItemsAndPaymentsLoaded = false;

        }

        public CSimpleXmlElement RootElement
        {
            get
            {
                return m_RootElement;
            }
        }

        #region SAVING

        // Writes out the data unless this is a read only client.
        public bool SaveTo( String Path)
        {
            // Returns true for a read-only object without writing anything; otherwise the result
            // of the final document save, or false if any step throws.
            bool ReturnVal = false;

            if (ReadOnly)
            {
                ReturnVal  = true; // Just ignore the save for a read only client.
            }
            else
            {

                try
                {
                    // Save any templates.
                    if (m_TemplateManager != null)
                    {
                        // Templates are saved first, before the XML sections are rebuilt.
                        m_TemplateManager.SaveData(this);
                    }

                    // Each section is replaced the same way: the existing child element is found
                    // and deleted, a new empty one is added, and the cached object fills it. The
                    // properties used here may load the data when it is not yet cached.
                    CAppConfiguration Conf = AppConfiguration;
                    CSimpleXmlElement Member = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_APP_CONFIG);

                    if (Member != null)
                    {
                        RootElement.DeleteElement(Member);
                    }
                    Member = RootElement.AddChildElement(TelraDor.TableName.tn_APP_CONFIG);
                    bool Success = Conf.AddToData(Member);


                    CVATRates VR = VATRates;
                    Member = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_VATCODES);

                    if (Member != null)
                    {
                        bool Success2 = RootElement.DeleteElement(Member);
                    }
                    Member = RootElement.AddChildElement(TelraDor.TableName.tn_VATCODES);
                    bool TrueVal = VR.AddToData(Member);


                    CPaymentTerms Terms = PaymentTerms;
                    Member = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_PAYMENTTERMS);

                    if (Member != null)
                    {
                        bool Success2 = RootElement.DeleteElement(Member);
                    }
                    Member = RootElement.AddChildElement(TelraDor.TableName.tn_PAYMENTTERMS);
                    PaymentTerms.AddToData(Member);


                    CCompanyData Co = CompanyData;
                    Member = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_COMPANYDATA);

                    if (Member != null)
                    {
                        bool Success2 = RootElement.DeleteElement(Member);
                    }
                    Member = RootElement.AddChildElement(TelraDor.TableName.tn_COMPANYDATA);
                    bool Success3 = Co.AddToData(Member);

                    CCustomerDataList Cl = CustomerDataList;
                    Member = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_CUSTOMERS);

                    if (Member != null)
                    {
                        bool Success4 = RootElement.DeleteElement(Member);
                    }
                    Member = RootElement.AddChildElement(TelraDor.TableName.tn_CUSTOMERS);
                    Cl.AddToData(Member);


                    CCustomerMessageList CM = CustomerMessageList;
                    Member = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_CUSTOMERMESSAGES);

                    if (Member != null)
                    {
                        bool Success5 = RootElement.DeleteElement(Member);
                    }
                    Member = RootElement.AddChildElement(TelraDor.TableName.tn_CUSTOMERMESSAGES);
                    CM.AddToData(Member);



                    CInvoiceDataList IList = InvoiceDataList;
                    CSimpleXmlElement InvoiceList = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_INVOICES);

                    if (InvoiceList != null)
                    {
                        bool Success6 = RootElement.DeleteElement(InvoiceList);
                    }
                    InvoiceList = RootElement.AddChildElement(TelraDor.TableName.tn_INVOICES);
                    IList.AddToData(InvoiceList);


                    CInvoiceDataList QList = QuoteDataList;
                    CSimpleXmlElement QuoteList = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_QUOTES);

                    if (QuoteList != null)
                    {
                        bool Success7 = RootElement.DeleteElement(QuoteList);
                    }
                    QuoteList = RootElement.AddChildElement(TelraDor.TableName.tn_QUOTES);
                    bool Success8 = QList.AddToData(QuoteList);


                    ProductDataList PList = ProductList;
                    CSimpleXmlElement Products = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_PRODUCTS);

                    if (Products != null)
                    {
                        bool Success9 = RootElement.DeleteElement(Products);
                    }
                    Products = RootElement.AddChildElement(TelraDor.TableName.tn_PRODUCTS);
                    PList.AddToData(Products);

                    // The currency symbol and tax name are stored as element text values rather
                    // than as filled child hierarchies.
                    String CSym = CurrencySymbol;
                    CSimpleXmlElement Curr = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_CURRENCYSYMBOL);

                    if (Curr != null)
                    {
                        RootElement.DeleteElement(Curr);
                    }
                    CSimpleXmlElement CurrencyElement = RootElement.AddChildElement(TelraDor.TableName.tn_CURRENCYSYMBOL, CSym);

                    String TName = TaxName;
                    CSimpleXmlElement Tax = RootElement.GetSimpleXmlElement(TelraDor.Resource.TAX_TOPLEVEL);

                    if ( Tax  != null)
                    {
                        bool Success10 = RootElement.DeleteElement(Tax);
                    }
                    // The tax element name comes from the resource strings, while the other
                    // sections use TableName constants.
                    RootElement.AddChildElement(TelraDor.Resource.TAX_TOPLEVEL, TName);

                    // All sections are in place before the single write of the whole document to
                    // Path.
                    ReturnVal = RootElement.SaveTo(Path, true);

                }
                catch (Exception)
                {
                }
            }

            return ReturnVal;
        }


        /// <summary>
        /// Closes and reopens the same connection but keeps all caches; it does nothing in XML
        /// mode.
        /// </summary>
        public void ReopenDBConnection()
        {

            if (m_Connection != null)
            {
                m_Connection.Close();
                m_Connection.Open();
            }
        }

        // Save to the default path.
        public bool Save()
        {
            // Writes to the current DataPath, following the same read-only rule as SaveTo.
            return SaveTo(m_DataPath);
        }
        #endregion


        #region FACTORY_METHODS
        // Factory methods for creating a CDataAccess object.
        public static CDataAccess CreateDBAccessObject(string ThePath, string FileName, bool CheckForExistingData)
        {
            // Returns null when the folder cannot be created, when a test connection to the file
            // cannot be opened, or when CheckForExistingData is set and the VAT rate table returns
            // no rows; otherwise it returns an object in database mode.
            bool Created = true;
            if (!System.IO.Directory.Exists(ThePath) )
            {
                // Try to create one.
                try
                {
                    System.IO.DirectoryInfo Dr = System.IO.Directory.CreateDirectory(ThePath);

                }
                catch (Exception)
                {
                    Created = false;
                }

            }

            if (Created )
            {


                bool HaveVATRates = false;

                // The file is not created here; whether a missing file can be opened depends on
                // CSliQConnection.
                string PathToDB = System.IO.Path.Combine(ThePath, FileName);

                // Now check that we can actually use the file.
                try
                {
                    // A separate throwaway connection probes the file before the real object is
                    // built.
                    CSliQConnection TestConnection = new CSliQConnection(PathToDB);

                    TestConnection.Open();

                    // Now test a read of the VAT rates table.
                    TableData<CVATRate> VATTable = new TableData<CVATRate>(TestConnection, PelviMexDatabaseUtilities.TableName.tn_CVATRATE, "");

                    // Without CheckForExistingData only the open and close are tested; the VAT
                    // table is never read.
                    if (CheckForExistingData)
                    {


                        try
                        {

                            List<CVATRate> L = VATTable.GetItems();


                            // HaveVATRates is set true only when the VAT rate table returns at
                            // least one row. When CheckForExistingData is false it stays false but
                            // is not consulted.
                            HaveVATRates = L != null && L.Count > 0;



                            // Now one more test - create the record.

                            CVATRates TestRates = new CVATRates();

                            // The rows must also load into a CVATRates; if this throws, the catch
                            // below clears HaveVATRates and the file is rejected.
                            bool Success = TestRates.LoadFromData(L, -1);
                        }
                        catch (Exception)
                        {
                            HaveVATRates = false;
                        }
                    }
                    // The probe connection is closed before the real connection is opened by the
                    // constructor.
                    TestConnection.Close();


                }
                catch (Exception)
                {
                    Created = false;

                }


                // For example, CheckForExistingData true with an empty VAT table gives null even
                // though the file opened.
                if (!Created || ( CheckForExistingData && !HaveVATRates ))
                {
                    return null;
                }
                else
                {
                    try
                    {
                        // The constructor already opens the connection, so the LockDB call below
                        // finds it open and does nothing.
                        CDataAccess SM = new CDataAccess(PathToDB);
                        if (SM != null)
                        {
                            SM.LockDB();

                        }
                        return SM;
                    }
                    catch (Exception)
                    {
                        return null;
                    }


                }
            }


            return null;

        }


        /// <summary>
        /// XML mode: creates the folder if needed and loads the document at Path\FileName; null is
        /// returned when the folder cannot be created or the document does not open.
        /// </summary>
        public static CDataAccess CreateAccessObject(string Path, string FileName)
        {
            bool Created = true;
            if (!System.IO.Directory.Exists(Path))
            {
                // Try to create one.
                try
                {
                    System.IO.DirectoryInfo Dr = System.IO.Directory.CreateDirectory(Path);

                }
                catch (Exception)
                {
                    Created = false;
                }

            }

            if (Created)
            {


                CSimpleXmlElement RootElement = CSimpleXmlElement.OpenDocument(Path + "\\" + FileName);
                if (RootElement == null)
                {
                    return null;
                }
                // The object is writable, and its DataPath is the same joined path, so Save writes
                // back to the file that was read.
                return new CDataAccess(RootElement, Path + "\\" + FileName, false);

            }


            return null; 

        }
        #endregion

        /// <summary>
        /// Always null in database mode; in XML mode it reads the templates section when present,
        /// and its LoadFromData result is not checked.
        /// </summary>
        public CTemplateSelection OldTemplateSelection
        {
            get
            {
                if (UsingADO)
                {
                    return null;
                    
                }
                else
                {
                    CSimpleXmlElement Element = RootElement.GetSimpleXmlElement(TelraDor.TableName.tn_TEMPLATESDATA );
                    if (Element != null)
                    {
                        CTemplateSelection AppSels = new CTemplateSelection();
                        bool Success = AppSels.LoadFromData(Element);
                        return AppSels;
                    }

                }
                return null;
            }
        }



        #region DATA_MANIPULATION

        /// <summary>
        /// These writers need database mode, since they pass m_Connection straight to TableData.
        /// </summary>
        public void Save(CPayment Data)
        {
            TableData<CPayment> Table = new TableData<CPayment>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_PAYMENTDATA, "");

            bool Result = Table.SaveItem(Data);

        }


        public void Save(AddressData Data)
        {
            TableData<AddressData> Table = new TableData<AddressData>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_ADDRESSDATA, "");

            Table.SaveItem(Data);

        }

        public void Save(ContactDetail Data)
        {
            TableData<ContactDetail> Table = new TableData<ContactDetail>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_CONTACTDETAILS, "");

            bool Result = Table.SaveItem(Data);

        }

        public void Delete(ContactDetail Data)
        {
            TableData<ContactDetail> Table = new TableData<ContactDetail>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_CONTACTDETAILS, "");

            bool Result = Table.DeleteItem(Data);

        }


        /// <summary>
        /// Copies the source customer's addresses, taken from the lists built with true and with
        /// false, as text into the matching lists of the target, so the target rows are newly added
        /// rather than shared.
        /// </summary>
        public void CopyAddresses(CCustomerData From, CCustomerData To)
        {
            AddressDataList Addr = new AddressDataList(this, From, true);
            AddressDataList DelAddr = new AddressDataList(this, From, false);


            AddressDataList NewAddr = new AddressDataList(this, To, true);
            AddressDataList NewDelAddr = new AddressDataList(this, To, false);

            // AddressesAsText(false) produces the text form that AddAddresses takes.
            NewAddr.AddAddresses(Addr.AddressesAsText(false));
            NewDelAddr.AddAddresses(DelAddr.AddressesAsText(false));

        }


        /// <summary>
        /// The AddData overloads bulk-insert the given rows through AddItems without removing
        /// existing rows.
        /// </summary>
        public void AddData(List<AddressData> Data)
        {
            TableData<AddressData> Table = new TableData<AddressData>(m_Connection, 
                        PelviMexDatabaseUtilities.TableName.tn_ADDRESSDATA, "");

            Table.AddItems(Data);
        }

        public void AddData(List<ContactDetail> Data)
        {
            TableData<ContactDetail> Table = new TableData<ContactDetail>(m_Connection, 
                                    PelviMexDatabaseUtilities.TableName.tn_CONTACTDETAILS, "");

            bool Result = Table.AddItems(Data);
        }

        public void AddData(List<CPayment> Data)
        {
            TableData<CPayment> Table = new TableData<CPayment>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_PAYMENTDATA, "");


            bool Result = Table.AddItems(Data);

        }

        public void Save(CVATRate Data)
        {
            TableData<CVATRate> Table = new TableData<CVATRate>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_CVATRATE, "");


            bool Result = Table.SaveItem(Data);

        }


        /// <summary>
        /// Appends rows; pair it with DeleteAllVATRates to replace the whole table.
        /// </summary>
        public void AddVATRates(List<CVATRate> Data)
        {
            TableData<CVATRate> Table = new TableData<CVATRate>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_CVATRATE, "");

            bool Result = Table.AddItems(Data);

        }


        public void DeleteAllVATRates()
        {
            TableData<CVATRate> Table = new TableData<CVATRate>(m_Connection, PelviMexDatabaseUtilities.TableName.tn_CVATRATE, "");

            Table.DeleteAllItems();
        }

        public void SaveStandardPrefixes()
        {
            // The old rows are deleted first, so the table ends up holding exactly the in-memory
            // list, in list order, rather than a mix of old and new rows. When the prefixes were
            // never loaded there is nothing to write, and the stored rows are kept.
            if (m_StandardPrefixes != null)
            {
                DeleteAllStandardPrefixes();
                AddStandardPrefixes(m_StandardPrefixes);
            }

        }

        /// <summary>
        /// Same delete-then-insert pattern as SaveStandardPrefixes, written from AllPrefixes;
        /// nothing changes when the cache was never loaded.
        /// </summary>
        public void SaveFileNamePrefixes()
        {
            if (m_FileNamePrefixes != null)
            {
                DeleteAllFileNamePrefixes();
                AddFileNamePrefixes(m_FileNamePrefixes.AllPrefixes());
            }
        }

        /// <summary>
        /// Adds rows without deleting first, so calling it alone can leave duplicates of existing
        /// prefixes.
        /// </summary>
        public void AddStandardPrefixes(List<PrefixData> Data)
        {
            TableData<PrefixData> Table = new TableData<PrefixData>(m_Connection,
                            PelviMexDatabaseUtilities.TableName.tn_PREFIXES, "");

            Table.AddItems(Data);
        }


        /// <summary>
        /// Clears every file-name prefix row; the cached m_FileNamePrefixes is not touched.
        /// </summary>
        public void DeleteAllFileNamePrefixes()
        {
            TableData<FileNamePrefixData> Table = new TableData<FileNamePrefixData>(m_Connection,
                    PelviMexDatabaseUtilities.TableName.tn_FILENAMEPREFIXES, "");

            Table.DeleteAllItems();
        }

        public void AddFileNamePrefixes(List<FileNamePrefixData> Data)
        {
            TableData<FileNamePrefixData> Table = new TableData<FileNamePrefixData>(m_Connection,
                            PelviMexDatabaseUtilities.TableName.tn_FILENAMEPREFIXES, "");

            Table.AddItems(Data);
        }


        /// <summary>
        /// Clears the prefix table only; the in-memory list stays as it is.
        /// </summary>
        public void DeleteAllStandardPrefixes()
        {
            TableData<PrefixData> Table = new TableData<PrefixData>(m_Connection,
                    PelviMexDatabaseUtilities.TableName.tn_PREFIXES, "");

            Table.DeleteAllItems();
        }

        /// <summary>
        /// Writes the logo data through SaveItemAsFirstEntry, the same call that
        /// SaveItemAsFirstEntry(LogosData) makes.
        /// </summary>
        public void Save(LogosData Data)
        {
            TableData<LogosData> Table = new TableData<LogosData>(m_Connection,
                        PelviMexDatabaseUtilities.TableName.tn_LOGODATA, "");

            bool Result = Table.SaveItemAsFirstEntry(Data);

        }

        /// <summary>
        /// Removes every logo row from the table.
        /// </summary>
        public void DeleteLogos()
        {
            TableData<LogosData> Table = new TableData<LogosData>(m_Connection, 
                        PelviMexDatabaseUtilities.TableName.tn_LOGODATA, "");

            Table.DeleteAllItems();
        }

        /// <summary>
        /// Clears the terms table; the cached m_PaymentTerms is not changed.
        /// </summary>
        public void DeleteAllPaymentTerms()
        {
            TableData<CPaymentTerm> Table = new TableData<CPaymentTerm>(m_Connection,
                        PelviMexDatabaseUtilities.TableName.tn_TERMSDATA, "");

            Table.DeleteAllItems();
        }

        public void Save(CPaymentTerm Term)
        {
            TableData<CPaymentTerm> Table = new TableData<CPaymentTerm>(m_Connection,
                PelviMexDatabaseUtilities.TableName.tn_TERMSDATA, "");

            Table.SaveItem(Term);

        }

        /// <summary>
        /// Appends the given terms after any rows already stored.
        /// </summary>
        public void AddPaymentTerms(List<CPaymentTerm> Data)
        {
            TableData<CPaymentTerm> Table = new TableData<CPaymentTerm>(m_Connection,
                    PelviMexDatabaseUtilities.TableName.tn_TERMSDATA, "");

            bool Result = Table.AddItems(Data);

        }




        public void SaveItemAsFirstEntry(LogosData Data)
        {
            TableData<LogosData> Table = new TableData<LogosData>(m_Connection, 
                PelviMexDatabaseUtilities.TableName.tn_LOGODATA, "");

            Table.SaveItemAsFirstEntry(Data);

        }

        /// <summary>
        /// Writes the management settings through SaveItemAsFirstEntry; the cached m_Management is
        /// not updated here.
        /// </summary>
        public void SaveItemAsFirstEntry(CManagement Data)
        {
            TableData<CManagement> Table = new TableData<CManagement>(m_Connection,
                                    PelviMexDatabaseUtilities.TableName.tn_MANAGEMENT, "");

            bool Result = Table.SaveItemAsFirstEntry(Data);

        }
        #endregion


    }
}
