/*
 * Lazily loads and caches a dataset's invoices, quotes, purchase orders, products, currency symbol
 * and tax name, reading database tables through TableData when UsingADO is set and the XML root
 * element otherwise (purchase orders are read only from tables). EnsureAllInvoiceDataLoaded fills
 * the three document lists and then attaches payments and items to their parents by
 * UniqueParentID. It then calls PerformModelCheck, which recomputes invoice and quote totals under
 * round-even and round-up and keeps round-up only if they all agree, storing the choice in company
 * data and in the static NumericConversions settings. The static helpers upgrade older datasets,
 * build a new database from a reference file with seeded VAT rates, terms and company data, copy
 * every record kind from one CDataAccess into another with IDs reset to -1, and raise a table's
 * identity seed above its highest stored ID. The m_ fields act as a per-instance cache, so each
 * list is read at most once unless its field is cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using VistaDB;
using VistaDB.DDA;
using VistaDB.Provider;
using PelviMexDatabaseUtilities;
using PelviMexUtilities;

namespace TelraDor
{
    public sealed partial class CDataAccess : IDisposable
	{
        /// <summary>
        /// Loads straight from the database tables, with no XML branch unlike the InvoiceDataList
        /// and QuoteDataList getters. The three list loads each happen only while their field is
        /// null, and the payment and item attachment happens once per instance, guarded by
        /// m_InvoiceItemsAndPaymentsLoaded.
        /// </summary>
        public void EnsureAllInvoiceDataLoaded()
        {
            // A list already built by one of the property getters is reused here and not reloaded,
            // so its objects keep any changes made to them since.
            if (m_InvoiceDataList == null)
            {
                TableData<CInvoiceData> InvoiceData = new TableData<CInvoiceData>(m_Connection, CGenericTableNames.INVOICES_TABLE_NAME, "");
                m_InvoiceDataList = new CInvoiceDataList();
                m_InvoiceDataList.LoadInvoicesFromData(InvoiceData.GetItems(), this);
            }
            if (m_QuoteDataList == null)
            {
                TableData<CInvoiceData> InvoiceData = new TableData<CInvoiceData>(m_Connection, CGenericTableNames.QUOTES_TABLE_NAME, "");
                m_QuoteDataList = new CInvoiceDataList();
                m_QuoteDataList.LoadQuotesFromData(InvoiceData.GetItems(), this);
            }
            if (m_OrdersDataList == null)
            {
                TableData<CInvoiceData> InvoiceData = new TableData<CInvoiceData>(m_Connection, CGenericTableNames.PORDERS_TABLE_NAME, "");
                m_OrdersDataList = new CInvoiceDataList();
                m_OrdersDataList.LoadOrdersFromData(InvoiceData.GetItems(), this);
            }

            // The flag is set before the loading starts, so if anything below throws, a later call
            // will not try the attachment again.
            if (!m_InvoiceItemsAndPaymentsLoaded)
            {
                // The payments are attached to their invoices here.
                m_InvoiceItemsAndPaymentsLoaded = true;
                TableData<CPayment> PaymentData = new TableData<CPayment>(m_Connection, CGenericTableNames.PAYMENTS_TABLE_NAME, "");
                List<CPayment> Payments = PaymentData.GetItems();
                if (Payments != null)
                {
                    // Payments are looked up only among invoices; a payment whose parent ID
                    // matches no invoice is skipped and attached to nothing.
                    foreach (CPayment Pay in Payments)
                    {
                        string strParentID = Pay.UniqueParentID;
                        CInvoiceData inInvoice = m_InvoiceDataList.InvoiceWithUniqueID(strParentID);
                        if (inInvoice != null)
                        {
                            inInvoice.AddPaymentFromDB(Pay);
                        }
                    }
                }
                // And we need to set the payments lists for all these invoices even when they have no payments.
                int n;
                // Runs after all payments are attached, so every invoice ends up with a non-null
                // payments collection whether or not any payment rows named it.
                for (n = 0; n < m_InvoiceDataList.NumberOfInvoices; n++)
                {
                    CInvoiceData inInvoice = m_InvoiceDataList.InvoiceAtIndex(n);
                    inInvoice.EnsurePaymentsNonNull();
                }

                // Now the items. *************************************************
                TableData<CInvoiceItem> ItemData = new TableData<CInvoiceItem>(m_Connection, CGenericTableNames.INVOICE_ITEMS_TABLE_NAME, "");
                List<CInvoiceItem> Items = ItemData.GetItems();
                // Each item is looked up in invoices first, then quotes, then purchase orders, and
                // goes to the first match only; an item whose parent ID is in none of the three
                // lists is dropped.
                foreach (CInvoiceItem Item in Items)
                {
                    string strParentID = Item.UniqueParentID;
                    // The back-reference is set on every item read, including those that find no
                    // parent.
                    Item.DataAccess = this;
                    CInvoiceData inInvoice = m_InvoiceDataList.InvoiceWithUniqueID(strParentID);
                    if (inInvoice != null)
                    {
                        inInvoice.AddItemFromDB(Item);
                    }
                    else // Possibly it is in the quotes list;
                    {
                        inInvoice = m_QuoteDataList.InvoiceWithUniqueID(strParentID);
                        if (inInvoice != null)
                        {
                            inInvoice.AddItemFromDB(Item);
                        }
                        else // Possibly it is in the Purchase Orders list;
                        {
                            inInvoice = m_OrdersDataList.InvoiceWithUniqueID(strParentID);
                            if (inInvoice != null)
                            {
                                inInvoice.AddItemFromDB(Item);
                            }
                        }
                    }
                }
                // The same non-null guarantee as for payments, applied to the items of all three
                // lists, since items can belong to any of them.
                for (n = 0; n < m_InvoiceDataList.NumberOfInvoices; n++)
                {
                    CInvoiceData inInvoice = m_InvoiceDataList.InvoiceAtIndex(n);
                    inInvoice.EnsureItemsNonNull();
                }
                for (n = 0; n < m_QuoteDataList.NumberOfInvoices; n++)
                {
                    CInvoiceData inInvoice = m_QuoteDataList.InvoiceAtIndex(n);
                    inInvoice.EnsureItemsNonNull();
                }
                for (n = 0; n < m_OrdersDataList.NumberOfInvoices; n++)
                {
                    CInvoiceData inInvoice = m_OrdersDataList.InvoiceAtIndex(n);
                    inInvoice.EnsureItemsNonNull();
                }

                // Runs only after items and payments are in place, so the totals it compares under
                // the two rounding modes are computed over the full data.
                PerformModelCheck();

                // After we have done the check we set the rounding mode this dataset uses.
                CCompanyData cd = CompanyData;
                if (cd.RoundUp)
                {
                    NumericConversions.SetRoundUp();
                }
                else
                {
                    NumericConversions.SetRoundEven();
                }
                // Passes the mode NumericConversions now reports back into SetRounding, which
                // forwards it to NumericConversions.SetRounding.
                SetRounding(NumericConversions.RoundUpValue());
            }
        }

        /// <summary>
        /// Built on first access with this instance as owner and cached in m_PriceBands for later
        /// calls.
        /// </summary>
        public PriceBands PriceBands
        {
            get
            {
                if (m_PriceBands == null)
                {
                    m_PriceBands = new PriceBands(this);
                }
                return m_PriceBands;
            }
        }
        /// <summary>
        /// When the XML has no invoices element the empty list is still cached, so later calls
        /// return it without looking again.
        /// </summary>
        public CInvoiceDataList InvoiceDataList
        {
            get
            {
                if (m_InvoiceDataList == null)
                {
                    m_InvoiceDataList = new CInvoiceDataList();
                    if (UsingADO)
                    {
                        TableData<CInvoiceData> InvoiceData = new TableData<CInvoiceData>(m_Connection, CGenericTableNames.INVOICES_TABLE_NAME, "");
                        m_InvoiceDataList.LoadInvoicesFromData(InvoiceData.GetItems(), this);
                    }
                    else
                    {
                        CSimpleXmlElement ThisListElement = RootElement.GetSimpleXmlElement(CGenericTableNames.INVOICES_TABLE_NAME);
                        if (ThisListElement != null)
                        {
                            // The kind argument tells the shared XML loader which document type
                            // these elements hold; the quote getter passes QUOTE to the same
                            // method.
                            m_InvoiceDataList.LoadFromData(ThisListElement, this, CInvoiceData.T_KIND.INVOICE);
                        }
                    }
                }
                return m_InvoiceDataList;
            }
        }

        /// <summary>
        /// Same pattern as InvoiceDataList, reading the quotes table or the quotes XML element and
        /// caching an empty list when neither yields data.
        /// </summary>
        public CInvoiceDataList QuoteDataList
        {
            get
            {
                if (m_QuoteDataList == null)
                {
                    m_QuoteDataList = new CInvoiceDataList();
                    if (UsingADO)
                    {
                        TableData<CInvoiceData> InvoiceData = new TableData<CInvoiceData>(m_Connection, CGenericTableNames.QUOTES_TABLE_NAME, "");
                        m_QuoteDataList.LoadQuotesFromData(InvoiceData.GetItems(), this);
                    }
                    else
                    {
                        CSimpleXmlElement ThisListElement = RootElement.GetSimpleXmlElement(CGenericTableNames.QUOTES_TABLE_NAME);
                        if (ThisListElement != null)
                        {
                            m_QuoteDataList.LoadFromData(ThisListElement, this, CInvoiceData.T_KIND.QUOTE);
                        }
                    }
                }
                return m_QuoteDataList;
            }
        }

        /// <summary>
        /// Purchase orders are only read when UsingADO is set; otherwise the getter returns and
        /// caches an empty list.
        /// </summary>
        public CInvoiceDataList OrdersDataList
        {
            get
            {
                if (m_OrdersDataList == null)
                {
                    m_OrdersDataList = new CInvoiceDataList();
                    if (UsingADO)
                    {
                        TableData<CInvoiceData> InvoiceData = new TableData<CInvoiceData>(m_Connection, CGenericTableNames.PORDERS_TABLE_NAME, "");
                        m_OrdersDataList = new CInvoiceDataList();
                        m_OrdersDataList.LoadOrdersFromData(InvoiceData.GetItems(), this);
                    }
                }
                return m_OrdersDataList;
            }
        }

        /// <summary>
        /// Read once from the control element, with CI18nNumeric.DEFAULT_SYMBOL as the fallback
        /// value, then cached behind m_CurrencySymbolLoaded.
        /// </summary>
        public String CurrencySymbol
        {
            get
            {
                if (m_CurrencySymbolLoaded)
                {
                    return m_CurrencySymbol;
                }
                m_CurrencySymbol = RootElement.GetElement(CGenericTableNames.CONTROL_TABLE_NAME, CI18nNumeric.DEFAULT_SYMBOL).Trim();
                // A stored value longer than three characters is cut to its first three, e.g.
                // "abcd" after trimming becomes "abc".
                if (m_CurrencySymbol.Length > 3)
                {
                    m_CurrencySymbol = m_CurrencySymbol.Substring(0, 3);
                }

                m_CurrencySymbolLoaded = true;
                return m_CurrencySymbol;
            }
            // Unlike the getter, the setter does not truncate: an empty value or one longer than
            // three characters is replaced by DEFAULT_SYMBOL, so "abc" is kept while "" and "abcd"
            // both become the default.
            set
            {
                // This won't be saved immediately. Do so only when you call the save against the control table
                m_CurrencySymbolLoaded = true;
                m_CurrencySymbol = value.Trim();
                if ((m_CurrencySymbol.Length == 0) || (m_CurrencySymbol.Length > 3))
                {
                    m_CurrencySymbol = CI18nNumeric.DEFAULT_SYMBOL;
                }
            }
        }

        public ProductDataList ProductList
        {
            get
            {
                if (m_ProductList == null)
                {
                    m_ProductList = new ProductDataList();
                    if (UsingADO)
                    {
                        TableData<ProductData> ProductData = new TableData<ProductData>(m_Connection, CGenericTableNames.PRODUCTS_TABLE_NAME, "");
                        m_ProductList.LoadFromData(ProductData.GetItems());
                    }
                    else
                    {
                        CSimpleXmlElement ThisProdElement = RootElement.GetSimpleXmlElement(CGenericTableNames.PRODUCT_TABLE_NAME);
                        if (ThisProdElement != null)
                        {
                            m_ProductList.LoadFromData(ThisProdElement, false);
                        }
                    }
                }
                return m_ProductList;
            }
        }
        /// <summary>
        /// The getter falls back to CUikAccessor.TAX when the stored name is empty after trimming,
        /// while the setter keeps whatever trimmed value it gets, so setting "" makes the getter
        /// return "" from then on.
        /// </summary>
        public string TaxName
        {
            get
            {
                if (m_TaxNameLoaded)
                {
                    return m_TaxName;
                }
                m_TaxName = RootElement.GetElement(Resource.TAX_TOPLEVEL, CUikAccessor.TAX).Trim();
                m_TaxNameLoaded = true;
                if (m_TaxName == "")
                {
                    m_TaxName = CUikAccessor.TAX;
                }
                return m_TaxName;
            }
            set
            {
                // This won't be saved immediately. Do so only when you call the save against the control table
                m_TaxNameLoaded = true;
                m_TaxName = value.Trim();
            }
        }
        /// <summary>
        /// Linear scan of the contact list for the given type; the name comparison is exact and
        /// case-sensitive, the first match wins, and null means no contact had that name.
        /// </summary>
        public CCustomerData ContactRecord(String CompanyName, CCustomerData.T_TYPE DataType)
        {
            CCustomerDataList List = ContactsList(DataType);
            for (int n = 0; n < List.NumberOfCustomers; n++)
            {
                CCustomerData inData = List.CustomerAtIndex(n);
                if (inData.CompanyName == CompanyName)
                {
                    return inData;
                }
            }
            return null;
        }
        /// <summary>
        /// Treats a dataset as default, that is not yet set up, when its XML root has no control
        /// element at all.
        /// </summary>
        public bool Default
        {
            get
            {
                CSimpleXmlElement ThisElement = RootElement.GetSimpleXmlElement(CGenericTableNames.CONTROL_TABLE_NAME);
                return ThisElement == null;
            }
        }
        /// <summary>
        /// True when company data is missing or unnamed, or when there are no VAT rates, so a
        /// dataset counts as unconfigured until both are present.
        /// </summary>
        public bool DBDefault
        {
            get
            {
                if ((CompanyData == null) || (CompanyData.Name == "")) return true;
                if ((VATRates == null) || (VATRates.Count == 0)) return true;
                return false;
            }
        }

        // Method to see if this dataset uses "Round Up" or "Round Even" after the roundup option was introduced. It also ensures the flag
        // is properly set. Returns the rounding mode necessary for using this dataset.
        // Every invoice and quote is calculated with round even and again with round up; if all values agree the dataset can use round up.
        public MidpointRounding PerformModelCheck()
        {
            // When the dataset is already on round-up, the method does nothing and just reports
            // the current NumericConversions mode.
            if (!CompanyData.RoundUp) // Datasets already known to use round up need no check.
            {
                if (!CompanyData.NewModelCheckDone) // Another shortcut. Only need to do the complete check once.
                {
                    // bUp starts true and only a mismatch clears it, so a dataset with no invoices
                    // and no quotes ends up marked as round-up.
                    bool bUp = true;
                    CInvoiceDataList Invoices = InvoiceDataList;
                    for (int n = 0; n < Invoices.NumberOfInvoices; n++)
                    {
                        // The three values are read under round-even and the same properties read
                        // again under round-up, so each comparison below sets one calculation
                        // against the other. For example a line worth 2.345 rounds to 2.34 under
                        // round-even but to 2.35 when midpoints round up, and the first such
                        // difference stops the scan.
                        NumericConversions.SetRoundEven();
                        CInvoiceData Data = Invoices.InvoiceAtIndex(n);
                        Decimal Total = Data.TotalIncVAT;
                        Decimal Paid = Data.SumOfPayments;
                        Decimal Outstanding = Data.Outstanding;
                        NumericConversions.SetRoundUp();

                        if ((Data.TotalIncVAT != Total) || (Data.SumOfPayments != Paid) || (Data.Outstanding != Outstanding))
                        {
                            bUp = false;
                            break;
                        }
                    }
                    // Quotes are checked only if every invoice agreed, and only TotalIncVAT is
                    // compared for them, since no payments or outstanding amounts are read for
                    // quotes here.
                    if (bUp) // Check the quotes as well;
                    {
                        CInvoiceDataList Quotes = QuoteDataList;
                        for (int n = 0; n < Quotes.NumberOfInvoices; n++)
                        {
                            NumericConversions.SetRoundEven();
                            CInvoiceData Data = Quotes.InvoiceAtIndex(n);
                            Decimal Total = Data.TotalIncVAT;
                            NumericConversions.SetRoundUp();

                            if (Data.TotalIncVAT != Total)
                            {
                                bUp = false;
                                break;
                            }
                        }
                    }
                    // Note that in a brand new dataset there are no invoices so the model check proves nothing.
                    CompanyData.NewModelCheckDone = true;
                    // Leaves NumericConversions in the chosen mode, since the loops above may have
                    // left it in either one.
                    if (bUp)
                    {
                        NumericConversions.SetRoundUp();
                        CompanyData.RoundUp = true;
                    }
                    else
                    {
                        NumericConversions.SetRoundEven();
                        CompanyData.RoundUp = false;
                    }
                }
            }
            return NumericConversions.RoundUpValue();
        }

        /// <summary>
        /// Thin static forwarder, so callers holding only this class can change the rounding used
        /// by NumericConversions.
        /// </summary>
        public static void SetRounding(MidpointRounding Rounding)
        {
            NumericConversions.SetRounding(Rounding);
        }

        /// <summary>
        /// Thin static forwarder for the preferred number of decimal places.
        /// </summary>
        public static void SetPreferredNumDPs(int DPs)
        {
            NumericConversions.SetPreferredNumDPs(DPs);
        }

        /// <summary>
        /// Unlocks the database before deleting its file, as the delete follows the unlock. A null
        /// argument returns true without doing anything, and any exception from the unlock or the
        /// delete returns false.
        /// </summary>
        public static bool DeleteFile(CDataAccess DataAccess)
        {
            try
            {
                if (DataAccess != null)
                {
                    DataAccess.UnLockDB();
                    File.Delete(DataAccess.DataPath);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Turns SSL on for datasets that already use SMTP and saves company data only in that
        /// case; datasets without SMTP are left untouched.
        /// </summary>
        static private void ChangeSMTPXmlElementToNew(CDataAccess DataAccess)
        {
            CCompanyData CompanyData = DataAccess.CompanyData;

            if (CompanyData.UseSMTP)
            {
                CompanyData.UseSSL = true;
                DataAccess.Save(CompanyData);
            }
        }

        static private void ChangeCustomerXmlElementToNew(CDataAccess DataAccess) // Sets the initial customer number.
        {
            CCompanyData CompanyData = DataAccess.CompanyData;
            // The next customer number is one past the highest existing customer ID, e.g. a
            // highest ID of 41 gives 42.
            int InitialCustNum = DataAccess.CustomerDataList.HighestID() + 1;
            CompanyData.InitialCustomerNumber = InitialCustNum;
            DataAccess.Save(CompanyData);
        }

        /// <summary>
        /// Asks each document list for its next free ID starting from the stored initial number,
        /// stores the three results and saves company data once after all three are set.
        /// </summary>
        static private void SaveInitialNumbers(CDataAccess DataAccess)
        { 
            CCompanyData CompanyData = DataAccess.CompanyData;
            int InitialNumber = DataAccess.InvoiceDataList.NextFreeID(CompanyData.InitialInvoiceNumber);
            CompanyData.InitialInvoiceNumber = InitialNumber;

            int InitialQuotes = DataAccess.QuoteDataList.NextFreeID(CompanyData.InitialQuoteNumber);
            CompanyData.InitialQuoteNumber = InitialQuotes;

            int InitialPOrders = DataAccess.OrdersDataList.NextFreeID(CompanyData.InitialOrderNumber);
            CompanyData.InitialOrderNumber = InitialPOrders;

            DataAccess.Save(CompanyData);
        }

        /// <summary>
        /// Does nothing when the configured PDF prefix is empty. Otherwise each of the six document
        /// kinds is switched off its default prefix and gets the configured text put in front of
        /// its current prefix, e.g. "X-" and "Invoice" become "X-Invoice", and all prefixes are
        /// saved together at the end.
        /// </summary>
        static void CreateNewFileNamePrefixes(CDataAccess DataAccess) // Prepends the PDF file name prefix to the prefix of every kind of document.
        {
            CPelviMexInvoicingOptions InvAppConfig = DataAccess.PelviMexInvoicingOptions;
            if (InvAppConfig.PDFFileNamePrefix != "")
            {
                FileNamePrefixData FileNamePrefix;

                FileNamePrefix = DataAccess.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.Invoice);
                FileNamePrefix.UseDefault = false;
                FileNamePrefix.Prefix = InvAppConfig.PDFFileNamePrefix + FileNamePrefix.Prefix;

                FileNamePrefix = DataAccess.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.CreditNote);
                FileNamePrefix.UseDefault = false;
                FileNamePrefix.Prefix = InvAppConfig.PDFFileNamePrefix + FileNamePrefix.Prefix;

                FileNamePrefix = DataAccess.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.PurchaseOrder);
                FileNamePrefix.UseDefault = false;
                FileNamePrefix.Prefix = InvAppConfig.PDFFileNamePrefix + FileNamePrefix.Prefix;

                FileNamePrefix = DataAccess.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.Quote);
                FileNamePrefix.UseDefault = false;
                FileNamePrefix.Prefix = InvAppConfig.PDFFileNamePrefix + FileNamePrefix.Prefix;

                FileNamePrefix = DataAccess.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.Receipt);
                FileNamePrefix.UseDefault = false;
                FileNamePrefix.Prefix = InvAppConfig.PDFFileNamePrefix + FileNamePrefix.Prefix;

                FileNamePrefix = DataAccess.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.DeliveryNote);
                FileNamePrefix.UseDefault = false;
                FileNamePrefix.Prefix = InvAppConfig.PDFFileNamePrefix + FileNamePrefix.Prefix;

                DataAccess.SaveFileNamePrefixes();
            }
        }
        static void CreateNewCustomerMessageIntroductions(CDataAccess DataAccess) // The introductions for the canned messages.
        {
            // Titles are held as a list of values under the customer message table, keyed by the
            // message titles name.
            CListValues Titles = new CListValues(DataAccess, CGenericTableNames.CUSTOMER_MESSAGE_TABLE_NAME, CGenericTableNames.MESSAGE_TITLES_TABLE_NAME);
            List<string> SingleIntro = new List<string>();
            SingleIntro.Add(CUikAccessor.MR);
            SingleIntro.Add(CUikAccessor.MRS);
            SingleIntro.Add(CUikAccessor.MS);
            SingleIntro.Add(CUikAccessor.MISS);
            SingleIntro.Add(CUikAccessor.DR);
            // The five titles are stored in the order added above.
            Titles.SetValues(SingleIntro);
        }

        static void CreateNewPaymentOptions(CDataAccess DataAccess)
        {
            // Runs only for datasets whose control version sorts before KITS_INTRODUCED; once it
            // has run, the version is raised and saved, so the payment options are set up only
            // once.
            if (DataAccess.ControlData.Version.CompareTo(CPelviMexJobVersions.KITS_INTRODUCED) < 0)
            {
                // A currency symbol of exactly "£" selects the UK option names; any other symbol,
                // including an empty one, selects the US names.
                if (DataAccess.ControlData.CurrencySymbol.Equals("£"))
                {
                    SetDefaultUKPaymentOptions(DataAccess);
                }
                else
                {
                    SetDefaultUSPaymentOptions(DataAccess);
                }
                DataAccess.ControlData.Version = CPelviMexJobVersions.KITS_INTRODUCED;
                // The control record is saved as the first entry of its table, the same way
                // CopyXmlIntoAccessDB stores the control and company records.
                DataAccess.SaveItemAsFirstEntry(DataAccess.ControlData);
            }
        }
        /// <summary>
        /// UK list of six payment options; the US list below differs only in using Transfer for
        /// BACS and Check for Cheque.
        /// </summary>
        public static void SetDefaultUKPaymentOptions(CDataAccess DBAccess)
        {
            CListValues PaymentOpts = new CListValues(DBAccess, CGenericTableNames.CONTROL_TABLE_NAME, CGenericTableNames.CONTROL_PAYMENT_OPT_TABLE_NAME);
            List<string> Titles = new List<string>();
            Titles.Add(CUikAccessor.Cash);
            Titles.Add(CUikAccessor.BACS);
            Titles.Add(CUikAccessor.Cheque);
            Titles.Add(CUikAccessor.CreditCard);
            Titles.Add(CUikAccessor.DebitCard);
            Titles.Add(CUikAccessor.Other);
            PaymentOpts.SetValues(Titles);
        }
        public static void SetDefaultUSPaymentOptions(CDataAccess DBAccess)
        {
            CListValues PaymentOpts = new CListValues(DBAccess, CGenericTableNames.CONTROL_TABLE_NAME, CGenericTableNames.CONTROL_PAYMENT_OPT_TABLE_NAME);
            List<string> Titles = new List<string>();
            Titles.Add(CUikAccessor.Cash);
            Titles.Add(CUikAccessor.Transfer);
            Titles.Add(CUikAccessor.Check);
            Titles.Add(CUikAccessor.CreditCard);
            Titles.Add(CUikAccessor.DebitCard);
            Titles.Add(CUikAccessor.Other);
            PaymentOpts.SetValues(Titles);
        }


        // Generates a default database file from our reference version
        public static CDataAccess CreateDefaultDBAccessObject(string ThePath, string FileName)
        {
            // A failure to create the folder is ignored here; the copy below then fails and the
            // method returns null.
            if (!Directory.Exists(ThePath))
            {
                try
                {
                    Directory.CreateDirectory(ThePath);
                }
                catch (Exception)
                {
                }
            }

            String FullFileName = Path.Combine(ThePath, FileName);
            String RefPath = ReferenceDBPath();
            // The extension is forced to the database one whatever the caller passed, e.g. a name
            // ending in ".xml" gets DatabaseExtension() instead.
            FullFileName = Path.ChangeExtension(FullFileName, DatabaseExtension());

            // The new database starts as a copy of the reference file; if the copy fails no file
            // is opened and null is returned.
            if (CFileUtilities.CopyFile(RefPath, FullFileName))
            {
                CDataAccess DataAccess = CreateDBAccessObject(ThePath, Path.GetFileName(FullFileName), false);

                bool bDefault = false;
                // bDefault is passed by reference for UpdateDatabase to set but is not read
                // afterwards here.
                bool bSucceeded = UpdateDatabase(DataAccess, ref bDefault);
                if (bSucceeded)
                {
                    CVATRate ZeroRateVAT = new CVATRate();
                    ZeroRateVAT.VATRateValue = 0.0M;
                    ZeroRateVAT.Name = CUikAccessor.ZERO_RATE;
                    TableData<CVATRate> VATRates = new TableData<CVATRate>(DataAccess.Connection, CGenericTableNames.VATRATES_TABLE_NAME, "");
                    // Every new record is given ID -1 before it is saved or added, here and
                    // throughout CopyXmlIntoAccessDB.
                    ZeroRateVAT.ID = -1;
                    DataAccess.Save(ZeroRateVAT);

                    CVATRate ReducedRateVAT = new CVATRate();
                    // Three VAT rates are seeded: 0, 5 and 20 percent under the zero, reduced and
                    // standard rate names.
                    ReducedRateVAT.VATRateValue = 5.0M;
                    ReducedRateVAT.Name = CUikAccessor.REDUCED_RATE;
                    ReducedRateVAT.ID = -1;
                    DataAccess.Save(ReducedRateVAT);

                    CVATRate StandardRateVAT = new CVATRate();
                    StandardRateVAT.VATRateValue = 20.0M;
                    StandardRateVAT.Name = CUikAccessor.STANDARD_RATE;
                    StandardRateVAT.ID = -1;
                    DataAccess.Save(StandardRateVAT);

                    CreateNewCustomerMessageIntroductions(DataAccess); // Puts all the possible introductions like Dear Dr, Mr etc...
                    // Payment terms are filled with their defaults and written into the new
                    // database.
                    CPaymentTerms Terms = new CPaymentTerms();
                    Terms.Default();
                    Terms.AddToData(DataAccess);

                    CCompanyData Comp = new CCompanyData();
                    Comp.ShowTaxRateColumn = true;
                    // RoundUp is true from the start, so PerformModelCheck returns at once for
                    // datasets created here.
                    Comp.RoundUp = true;
                    Comp.NewModel = true; // True for new dataset.
                    DataAccess.Save(Comp);


                    return DataAccess;
                }
                else
                {
                    // When the update fails the opened object is disposed and null returned, so
                    // callers must handle null both for a failed copy and for a failed update.
                    DataAccess.Dispose();
                    return null;
                }
            }
            return null;
        }
        // Tests the database to see if it would benefit from a repack (when the Page Size is less than 10)
        public static bool RePackNeeded(String DatabaseFileName)
        {
            bool bNeedsPacking = false;
            try
            {
                using (IVistaDBDDA DDA = VistaDBEngine.Connections.OpenDDA())
                {
                    IVistaDBDatabase Database = DDA.OpenDatabase(DatabaseFileName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);
                    if (Database.PageSize < 10)
                    {
                        bNeedsPacking = true;
                    }
                    // Closes and disposes the database explicitly; the using block disposes only
                    // the DDA object.
                    Database.Close();
                    Database.Dispose();
                }

            }
            catch (System.Exception)
            {
            }
            return bNeedsPacking;
        }
      
        /// <summary>
        /// Copies the data of an old dataset into a newly opened database: control data, invoices, quotes with their payments and items,
        /// template selection, initial numbers, company data, logo, payment terms, VAT rates, customer messages, products and customers.
        /// </summary>
        /// <param name="OldDB"></param>
        /// <param name="NewDB"></param>
        static public void CopyXmlIntoAccessDB(CDataAccess OldDB, CDataAccess NewDB)
        {

            // The control record of the new database takes the old dataset's tax name, currency
            // symbol and report line colour settings, and is saved before any documents are added.
            CControlData Control = NewDB.ControlData;
            Control.TaxName = OldDB.TaxName;
            Control.CurrencySymbol = OldDB.CurrencySymbol;
            Control.AlternateReportLineColor = OldDB.AppConfiguration.AlternateReportLineColor;
            Control.AlternateReportLines = OldDB.AppConfiguration.AlternateReportLines;

            NewDB.SaveItemAsFirstEntry(Control);

            CInvoiceDataList Invoices = OldDB.InvoiceDataList;

            CInvoiceDataList Quotes = OldDB.QuoteDataList;
            List<CInvoiceData> CopyInvoices = new List<CInvoiceData>();
            List<CInvoiceData> CopyQuotes = new List<CInvoiceData>();
            List<CPayment> CopyPayments = new List<CPayment>();
            List<CInvoiceItem> CopyItems = new List<CInvoiceItem>();

            // Payments and items keep their link to the parent through UniqueParentID set to the
            // parent's UniqueID, not through the numeric ID, so the link survives every ID being
            // reset to -1.
            for (int n = 0; n < Invoices.NumberOfInvoices; n++)
            {
                CInvoiceData Data = Invoices.InvoiceAtIndex(n);
                Data.ID = -1;
                CopyInvoices.Add(Data);
                ArrayList Payments = Data.Payments;
                if (Payments != null)
                {
                    for (int i = 0; i < Payments.Count; i++)
                    {
                        CPayment Pay = Payments[i] as CPayment;
                        Pay.UniqueParentID = Data.UniqueID;
                        Pay.ID = -1;
                        CopyPayments.Add(Pay);
                    }
                }
                ArrayList Items = Data.Items;
                if (Items != null)
                {
                    foreach (CInvoiceItem Item in Items)
                    {
                        Item.UniqueParentID = Data.UniqueID;
                        Item.ID = -1;
                        CopyItems.Add(Item);
                    }
                }
            }
            // Invoices are added before their payments, so each parent is in the new database
            // before the records that point at it.
            NewDB.AddInvoices(CopyInvoices);
            NewDB.AddData(CopyPayments);
            // CopyItems is not cleared here, so invoice items carry on into the quote loop and all
            // items are added in one call after the quotes.
            CopyInvoices.Clear();
            CopyPayments.Clear();

            for (int n = 0; n < Quotes.NumberOfInvoices; n++)
            {
                CInvoiceData Data = Quotes.InvoiceAtIndex(n);
                Data.ID = -1;
                CopyQuotes.Add(Data);

                ArrayList Items = Data.Items;
                if (Items != null)
                {
                    foreach (CInvoiceItem Item in Items)
                    {
                        Item.UniqueParentID = Data.UniqueID;
                        Item.ID = -1;
                        CopyItems.Add(Item);
                    }
                }
            }
            NewDB.AddQuotes(CopyQuotes);
            // Items for both invoices and quotes are added only after their parents from both
            // lists have been added.
            NewDB.AddData(CopyItems);
            CopyQuotes.Clear();
            CopyItems.Clear();

            // Old template settings are turned into four per-document names. Each ChangeExtension
            // call works on the previous result, and it replaces only the extension, so all four
            // names share the old template's base name, e.g. "Classic.xsl" gives "Classic" with
            // the statement or remittance extension, then the invoice, quote and credit note ones.
            CTemplateSelection OldSelection = OldDB.OldTemplateSelection;
            if (OldSelection != null)
            {
                // Make sure that all the existing template file names have been set up with the new names properly.
                String TheXmlStyleSheet = "";
                TheXmlStyleSheet = OldSelection.TemplateFileName;
                // The statement name takes the remittance extension when the old settings put a
                // remittance slip on statements, and the plain statement extension otherwise.
                if (OldSelection.RemittanceOnStatement)
                {
                    TheXmlStyleSheet = Path.ChangeExtension(TheXmlStyleSheet, CDocumentTypes.REMITTANCE_DOC);
                }
                else
                {
                    TheXmlStyleSheet = Path.ChangeExtension(TheXmlStyleSheet, CDocumentTypes.STATEMENT_DOC);
                }
                OldDB.CompanyData.TemplateSelection.StatementTemplateFileName = TheXmlStyleSheet;

                // The same choice is made for invoices, from the separate RemittanceOnInvoice
                // setting.
                if (OldSelection.RemittanceOnInvoice)
                {
                    TheXmlStyleSheet = Path.ChangeExtension(TheXmlStyleSheet, CDocumentTypes.REMITTANCE_INV_DOC);
                }
                else
                {
                    TheXmlStyleSheet = Path.ChangeExtension(TheXmlStyleSheet, CDocumentTypes.INVOICE_DOC);
                }

                OldDB.CompanyData.TemplateSelection.TemplateFileName = TheXmlStyleSheet;

                TheXmlStyleSheet = Path.ChangeExtension(TheXmlStyleSheet, CDocumentTypes.QUOTE_DOC);
                OldDB.CompanyData.TemplateSelection.QuoteTemplateFileName = TheXmlStyleSheet;

                TheXmlStyleSheet = Path.ChangeExtension(TheXmlStyleSheet, CDocumentTypes.CREDIT_NOTE);
                OldDB.CompanyData.TemplateSelection.CreditNoteTemplateFileName = TheXmlStyleSheet;

            }
            // The initial numbers come from the old lists' own InitialNumber values, so numbering
            // in the new database carries on from the old one.
            OldDB.CompanyData.InitialInvoiceNumber = OldDB.InvoiceDataList.InitialNumber;
            OldDB.CompanyData.InitialQuoteNumber = OldDB.QuoteDataList.InitialNumber;
            OldDB.CompanyData.InitialOrderNumber = OldDB.OrdersDataList.InitialNumber;
            // Company data is saved into the new database as its first entry, and the new object's
            // cached CompanyData is pointed at the same instance.
            NewDB.SaveItemAsFirstEntry(OldDB.CompanyData);
            NewDB.CompanyData = OldDB.CompanyData;
            if (OldDB.CompanyData.LogoName != "")
            {   
                // The logo is only copied when the old company data names one.
                bool bSaved = NewDB.SaveLogo(OldDB.CompanyData.LogoName);
            }

            // Existing payment terms, such as the defaults seeded by CreateDefaultDBAccessObject,
            // are deleted first, so the old terms replace them instead of being added alongside.
            NewDB.DeleteAllPaymentTerms();
            CPaymentTerms PaymentTerms = OldDB.PaymentTerms;
            List<CPaymentTerm> CopyPaymentTerm = new List<CPaymentTerm>();
            foreach (CPaymentTerm Data in PaymentTerms)
            {
                Data.ID = -1;
                CopyPaymentTerm.Add(Data);
            }
            NewDB.AddPaymentTerms(CopyPaymentTerm);


            // VAT rates are handled the same way: the new database's rates, such as the three
            // seeded ones, are deleted and the old set is added in their place.
            NewDB.DeleteAllVATRates();
            CVATRates VATRates = OldDB.VATRates;
            List<CVATRate> CopyVATRate = new List<CVATRate>();
            foreach (CVATRate Data in VATRates)
            {
                Data.ID = -1;
                CopyVATRate.Add(Data);
            }
            NewDB.AddVATRates(CopyVATRate);

            // Customer messages, products and customers follow the same pattern of resetting each
            // ID to -1, adding them as one batch and clearing the scratch list.
            CCustomerMessageList Messages = OldDB.CustomerMessageList;
            List<CCustomerMessage> CopyMessage = new List<CCustomerMessage>();
            for (int n = 0; n < Messages.NumberOfMessages; n++)
            {
                CCustomerMessage Message = Messages.MessageAtIndex(n);
                Message.ID = -1;
                CopyMessage.Add(Message);
            }
            NewDB.AddCustomerMessages(CopyMessage);
            CopyMessage.Clear();

            ProductDataList Products = OldDB.ProductList;
            List<ProductData> CopyProduct = new List<ProductData>();
            for (int n = 0; n < Products.NumberOfProducts; n++)
            {
                ProductData ProdData = Products.ProductAtIndex(n);
                ProdData.ID = -1;
                CopyProduct.Add(ProdData);
            }

            NewDB.AddProducts(CopyProduct);
            CopyProduct.Clear();

            CCustomerDataList Customers = OldDB.CustomerDataList;
            List<CCustomerData> CopyCustomer = new List<CCustomerData>();
            for (int n = 0; n < Customers.NumberOfCustomers; n++)
            {
                CCustomerData CustData = Customers.CustomerAtIndex(n);
                CustData.ID = -1;
                CopyCustomer.Add(CustData);
            }
            NewDB.AddCustomers(CopyCustomer);
            CopyCustomer.Clear();
        }

        /// <summary>
        /// Looking up an unknown column may either return null or throw; both are reported as
        /// false.
        /// </summary>
        static bool DoesFieldExist(IVistaDBTableSchema Schema, String ColumnName)
        {
            try
            {
                IVistaDBColumnAttributes ColumnAttributes = Schema[ColumnName];
                return ColumnAttributes != null;
            }
            catch (Exception Exc)
            {
                Exc.Message.ToString();
            }
            return false;
        }


        // This routine checks to see what the last used number for a Primary Key identity has been. It is only used on tables where the primary key is an int, and where there
        // is only one such column otherwise it will fail.
        static private void PrepareTableSchema(IVistaDBDatabase DB, IVistaDBTableSchema Schema)
        {
            // bHasIntID becomes true only when an identity on the ID column exists and its seed
            // parses as an int.
            bool bHasIntID = false;
            int IntID = 0;
            if (Schema != null)
            {
                if (Schema.Identities != null)
                {
                    foreach (IVistaDBIdentityInformation Info in Schema.Identities)
                    {
                        if (Info.ColumnName.Equals(CGenericTableNames.ID))
                        {
                            String Seed = Info.SeedValue;
                            // On a failed parse IntID is left at 0 but bHasIntID stays false, so
                            // the table is not altered.
                            if (!int.TryParse(Seed, out IntID))
                            {
                                break;
                            }
                            bHasIntID = true;
                            break;
                        }
                    }
                }
            }
            // Once we have determined that we have an integer identity called id
            if (bHasIntID)
            {
                // -1 marks that no integer ID was found, which covers an empty table.
                int HighestInt = -1;
                using (IVistaDBTable Data = DB.OpenTable(Schema.Name, true, true))
                {
                    try
                    {
                        Data.First();
                        while (!Data.EndOfTable)
                        {
                            Object Ident = Data.Get(CGenericTableNames.ID).Value;
                            // Values that are not boxed Int32, such as null or another numeric
                            // type, are skipped and cannot raise the highest ID.
                            if (Ident is int)
                            {
                                Int32 ThisInt = (Int32)Ident;
                                if (ThisInt > HighestInt)
                                {
                                    HighestInt = ThisInt; // Store the seed value for this column.
                                }
                            }
                            Data.Next();
                        }
                    }
                    catch (Exception Exc)
                    {
                        Exc.Message.ToString();
                    }
                    finally
                    {
                        // The table is closed in finally even if the scan throws part-way;
                        // whatever highest value was reached before the error is still used below.
                        Data.Close();
                    }
                }
                // The seed is raised only when the highest stored ID is at least the current seed,
                // e.g. seed 5 with highest ID 12 gives a new seed of "13" with step "1", while
                // seed 20 with highest ID 12 is left unchanged.
                if ((HighestInt != -1) && (HighestInt >= IntID)) // Just in case we got a -1 returned which may happen if the column was named id but was not a primary key.
                {                                                         // Also just in case the highest ID was less than the one currently defined as next available.
                    try
                    {
                        // The new identity is written to the schema and then applied to the table
                        // with AlterTable; any failure in either step is swallowed and the table
                        // keeps its old identity.
                        Schema.DefineIdentity(CGenericTableNames.ID, (HighestInt + 1).ToString(), "1");
                        DB.AlterTable(Schema.Name, Schema);
                    }
                    catch (System.Exception Exc)
                    {
                        Exc.Message.ToString();
                    }
                }

            }
        }
    }
}
