/*
 * Tests how company settings survive a save and a reopen: company and control data, invoicing
 * options, custom field titles, VAT rates, payment terms, document prefixes, list values, logos,
 * reports, lists and template selections. Most tests follow the same pattern: change values
 * through CDataAccess, call Folder.Reopen, then check what comes back. Several helpers read tables
 * directly through TableData, so they see what is stored rather than what CDataAccess holds in
 * memory. Two tests use XML company files made with CreateDefaultAccessObject and read them back
 * from the Data subfolder.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PelviMexDatabaseUtilities;
using PelviMexFormTemplateControls;
using PelviMexUtilities;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class SettingsTests
    {
        // The payment terms as the list's XML writer gives them: "description/days" each.
        static string[] TermTexts(CPaymentTerms Terms)
        {
            CSimpleXmlElement Element = new CSimpleXmlElement("PaymentTerms");
            Terms.AddToData(Element);
            // Each term becomes "description/days", in the order the list writes them.
            return Element.GetSimpleXmlElements("PaymentTerm")
                .Select(T => T.GetElement("Description") + "/" + T.GetElement("Days")).ToArray();
        }

        /// <summary>
        /// Gives the five standard prefixes in the order invoice, quote, credit note, delivery note
        /// and purchase order.
        /// </summary>
        static string[] StandardPrefixes(CDataAccess A)
        {
            return new[] { A.StandardInvoicePrefix, A.StandardQuotePrefix, A.StandardCreditNotePrefix,
                A.StandardDeliveryNotePrefix, A.StandardPurchaseOrderPrefix }.Select(P => P.Prefix).ToArray();
        }

        /// <summary>
        /// Reads every row of the given table into T and maps each with Text, so stored rows can be
        /// checked apart from any prefixes held in memory.
        /// </summary>
        static string[] StoredPrefixes<T>(CDataAccess A, string Table, System.Func<T, string> Text) where T : InterfaceData, new()
        {
            return new TableData<T>(A.Connection, Table, "").GetItems().Select(Text).ToArray();
        }

        // A row of table ListValues, read back for the checks.
        sealed class ListRow : InterfaceData
        {
            public string Key, Value;
            int m_ID;
            public bool GetFromRow(DataRow Row)
            {
                // Joins the table name and list name with "/", so ListValues can filter on a
                // single string.
                Key = DataGetterSetters.GetString("TableName", Row) + "/" + DataGetterSetters.GetString("ListName", Row);
                Value = DataGetterSetters.GetString("Value", Row);
                return true;
            }
            /// <summary>
            /// The tests only read these rows, so writing does nothing.
            /// </summary>
            public bool AddToRow(DataRow Row) { return true; }
            public void SetID(int TheID) { m_ID = TheID; }
            public int GetID() { return m_ID; }
        }

        static string[] ListValues(CDataAccess A, string TableName, string ListName)
        {
            return new TableData<ListRow>(A.Connection, "ListValues", "").GetItems()
                .Where(R => R.Key == TableName + "/" + ListName).Select(R => R.Value).ToArray();
        }

        /// <summary>
        /// Writes a Width-by-7 bitmap with one red pixel in the given format, so logo tests can
        /// tell images apart by width.
        /// </summary>
        static string Picture(TestFolder Folder, string Name, int Width, ImageFormat Format)
        {
            string FileName = Path.Combine(Folder.Path, Name);
            using (Bitmap Image = new Bitmap(Width, 7))
            {
                Image.SetPixel(1, 1, Color.Red);
                Image.Save(FileName, Format);
            }
            return FileName;
        }

        [Fact]
        public void J17_SettingsSavedComeBackAfterReopen()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                // A new file counts as default until its company data is saved.
                Assert.True(A.DBDefault);
                CCompanyData Company = A.CompanyData;
                Company.Name = "Harbour Supplies";
                A.Save(Company);
                CControlData Control = A.ControlData;
                Control.TaxName = "GST";
                Control.CurrencySymbol = "$";
                Control.Age1 = 14;
                // The colour has alpha 128. Comparing with ToArgb checks that the alpha comes back
                // too, not only the colour channels.
                Control.AlternateReportLineColor = Color.FromArgb(128, 10, 20, 30);
                A.Save(Control);
                CPelviMexInvoicingOptions Options = A.PelviMexInvoicingOptions;
                Options.DefaultPaymentTermIndex = 3;
                // Invoicing options and management data are written with SaveItemAsFirstEntry, so
                // the single row that is read back is replaced.
                A.SaveItemAsFirstEntry(Options);
                CManagement M = A.ManagementData;
                M.InvoiceCustomString1Title = "Job number";
                M.OrderCustomDate1Title = "Delivery date";
                M.CustomerCustomString2Title = "Region";
                M.SupplierCustomString1Title = "Account";
                M.ProductCustomDate1Title = "Best before";
                A.SaveItemAsFirstEntry(M);

                A = Folder.Reopen(A);
                Assert.Equal("Harbour Supplies", A.CompanyData.Name);
                Assert.False(A.DBDefault);
                Assert.Equal(new[] { "GST", "$" }, new[] { A.ControlData.TaxName, A.ControlData.CurrencySymbol });
                Assert.Equal(14, A.ControlData.Age1);
                Assert.Equal(Color.FromArgb(128, 10, 20, 30).ToArgb(), A.ControlData.AlternateReportLineColor.ToArgb());
                Assert.Equal(3, A.PelviMexInvoicingOptions.DefaultPaymentTermIndex);
                M = A.ManagementData;
                // Each custom title is read from a dictionary keyed by the field's title name, one
                // dictionary per record type.
                Assert.Equal("Job number", M.CustomInvoiceFieldNames()["CustomString1TitleInvoice"]);
                Assert.Equal("Delivery date", M.CustomOrderFieldNames()["CustomDate1TitleInvoice"]);
                Assert.Equal("Region", M.CustomCustomerFieldNames()["CustomString2TitleInvoice"]);
                Assert.Equal("Account", M.CustomSupplierFieldNames()["CustomString1TitleInvoice"]);
                Assert.Equal("Best before", M.CustomProductFieldNames()["CustomDate1TitleInvoice"]);
                A.Dispose();
            }
        }

        [Fact]
        public void J17_NewFileDefaultsAndTheFirstRowRule()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                CControlData Control = A.ControlData;
                // A new file starts with aging periods of 30, 60 and 90, the tax name "VAT" and a
                // default payment term index of 1.
                Assert.Equal(new[] { 30, 60, 90 }, new[] { Control.Age1, Control.Age2, Control.Age3 });
                Assert.Equal("VAT", Control.TaxName);
                Assert.Equal(1, A.PelviMexInvoicingOptions.DefaultPaymentTermIndex);
                Assert.True(A.ManagementData.SpellCheckEnable);
                Assert.True(A.CompanyData.RoundUp);
                // Empty tax name and currency symbol are saved. After reopening they come back as
                // "VAT" and the default currency symbol.
                Control.TaxName = "";
                Control.CurrencySymbol = "";
                A.SaveItemAsFirstEntry(Control);
                // Save adds these as extra rows. Only the first row is read back, so Age2 stays
                // 60, the company name stays empty and the file still counts as default.
                CControlData Second = new CControlData();
                Second.Age2 = 45;
                A.Save(Second);
                CCompanyData OtherCompany = new CCompanyData();
                OtherCompany.Name = "Second row";
                A.Save(OtherCompany);

                A = Folder.Reopen(A);
                Assert.Equal("VAT", A.ControlData.TaxName);
                Assert.Equal(CLanguageLookup.MiscText.GetDefaultCurrencySymbol(), A.ControlData.CurrencySymbol);
                Assert.Equal(60, A.ControlData.Age2);
                Assert.Equal("", A.CompanyData.Name);
                Assert.True(A.DBDefault);
                CCompanyData First = new CCompanyData();
                First.Name = "First row";
                // SaveItemAsFirstEntry replaces the first row, so after reopening "First row" and
                // an Age2 of 45 are read.
                A.SaveItemAsFirstEntry(First);
                A.SaveItemAsFirstEntry(Second);

                A = Folder.Reopen(A);
                Assert.Equal("First row", A.CompanyData.Name);
                Assert.Equal(45, A.ControlData.Age2);
                Assert.False(A.DBDefault);
                // Once all VAT rates are deleted and the data reloaded, the file counts as default
                // again.
                A.DeleteAllVATRates();
                A.ReloadDB();
                Assert.True(A.DBDefault);
                A.Dispose();
            }
        }

        [Fact]
        public void J17_TaxLabelsFollowTheTaxName()
        {
            CControlData Control = new CControlData();
            // Any case of "vat" gives "VAT" labels; any other tax name gives "Tax".
            Control.TaxName = "vat";
            Assert.Equal("VAT", Control.TaxNameForLabels);
            Assert.Equal("VAT inclusive prices", Control.TaxInclusivePricesLabelName);
            Control.TaxName = "GST";
            Assert.Equal("Tax", Control.TaxNameForLabels);
            Assert.Equal("Tax inclusive prices", Control.TaxInclusivePricesLabelName);
        }

        [Fact]
        public void J17_XmlFileKeepsCurrencySymbolTaxNameAndAppConfiguration()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Xml = CDataAccess.CreateDefaultAccessObject(Folder.Path + "/", "Company.xml");
                // A new XML file starts with "VAT" and "£".
                Assert.Equal(new[] { "VAT", "£" }, new[] { Xml.TaxName, Xml.CurrencySymbol });
                // The tax name is trimmed to "GST".
                Xml.TaxName = " GST ";
                Xml.CurrencySymbol = "EURO";
                // "EURO" is refused and the symbol stays "£"; "€" is then accepted.
                Assert.Equal("£", Xml.CurrencySymbol);
                Xml.CurrencySymbol = "€";
                Assert.True(Xml.Save());

                // Save writes the file into the Data subfolder, so it is reopened from there.
                CDataAccess Reopened = CDataAccess.CreateAccessObject(Folder.Path + "/Data", "Company.xml");
                Assert.Equal(new[] { "GST", "€" }, new[] { Reopened.TaxName, Reopened.CurrencySymbol });
                // App configuration defaults to alternate report lines in AliceBlue.
                Assert.True(Reopened.AppConfiguration.AlternateReportLines);
                Assert.Equal(Color.AliceBlue.ToArgb(), Reopened.AppConfiguration.AlternateReportLineColor.ToArgb());
                // Unlike the database file, an empty tax name is kept as "" here.
                Reopened.TaxName = "";
                Assert.Equal("", Reopened.TaxName);

                Xml = CDataAccess.CreateDefaultAccessObject(Folder.Path + "/", "Other.xml");
                // A control element holding " EURO" reads as the symbol "EUR", and an empty tax
                // element falls back to "VAT".
                Xml.RootElement.AddChildElement(CGenericTableNames.CONTROL_TABLE_NAME, " EURO");
                Xml.RootElement.AddChildElement(Resource.TAX_TOPLEVEL, "");
                Assert.Equal(new[] { "VAT", "EUR" }, new[] { Xml.TaxName, Xml.CurrencySymbol });
            }
        }

        [Fact]
        public void J18_VATRatesAndPaymentTermsChangeAfterReopen()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                // A new file has five payment terms, from "Due on receipt" (0 days) to 60 days.
                Assert.Equal(new[] { "Due on receipt/0", "7 days/7", "14 days/14", "30 days/30", "60 days/60" }, TermTexts(A.PaymentTerms));
                CVATRate Rate = new CVATRate();
                Rate.VATRateValue = 17.5m;
                Rate.Name = "Old standard";
                A.Save(Rate);
                CControlData Control = A.ControlData;
                Control.DefaultRateIndex = 2;
                A.SaveItemAsFirstEntry(Control);
                CPaymentTerm Term = new CPaymentTerm();
                Term.Description = "90 days";
                Term.Days = 90;
                A.Save(Term);

                A = Folder.Reopen(A);
                // The added 17.5 rate comes after the file's three starting rates of 0, 5 and 20.
                Assert.Equal(new[] { 0m, 5m, 20m, 17.5m }, A.VATRates.Select(R => R.VATRateValue).ToArray());
                Assert.Equal("Old standard", A.VATRates.Last().Name);
                CSimpleXmlElement Element = new CSimpleXmlElement("VATRates");
                A.VATRates.AddToData(Element);
                // The default rate index saved in control data appears in the VAT rates' XML.
                Assert.Equal("2", Element.GetElement("DefaultRateIndex"));
                Assert.Equal("90 days/90", TermTexts(A.PaymentTerms).Last());

                A.DeleteAllVATRates();
                CVATRate Unnamed = new CVATRate();
                Unnamed.VATRateValue = 7m;
                A.AddVATRates(new List<CVATRate> { Unnamed });
                A.DeleteAllPaymentTerms();
                // A copy of the term is added, not the object saved earlier.
                A.AddPaymentTerms(new List<CPaymentTerm> { Term.Copy() });
                A = Folder.Reopen(A);
                // An unnamed rate is named after its value, so the name is "7".
                Assert.Equal(new[] { "7" }, A.VATRates.Select(R => R.Name).ToArray());
                Assert.Equal(new[] { "90 days/90" }, TermTexts(A.PaymentTerms));
                A.Dispose();
            }
        }

        [Fact]
        public void J18_VATRateNamesEqualityAndXml()
        {
            CVATRate Rate = new CVATRate();
            Rate.VATRateValue = 20m;
            Assert.Equal(new[] { "20", "20" }, new[] { Rate.Name, Rate.ToLongString() });
            Rate.Name = "  Standard ";
            Assert.Equal(new[] { "Standard", "20 - Standard" }, new[] { Rate.Name, Rate.ToLongString() });
            Rate.Name = null;
            Assert.Equal("20", Rate.Name);

            Rate.VATRateValue = 17.50m;
            Rate.Name = "Old";
            CVATRate Other = new CVATRate();
            Other.VATRateValue = 17.5m;
            Assert.True(Rate.Equals(Other));
            Assert.True(Rate.Equals((object)Other));
            Other.VATRateValue = 17.51m;
            Assert.False(Rate.Equals(Other));
            Assert.False(Rate.Equals((object)"17.5"));
            Assert.False(Rate.Equals((CVATRate)null));

            CSimpleXmlElement Element = new CSimpleXmlElement("VATCode");
            Rate.AddToData(Element);
            Assert.Equal("17.50", Element.GetElement("VATRate"));
            CVATRate Read = new CVATRate();
            Read.LoadFromData(Element);
            Assert.Equal(new[] { "17.50", "Old" }, new[] { Read.VATRateValue.ToString(System.Globalization.CultureInfo.InvariantCulture), Read.Name });
            Element = new CSimpleXmlElement("VATCode");
            Element.AddChildElement("VATRate", "none");
            Read.LoadFromData(Element);
            Assert.Equal(new[] { "0", "0" }, new[] { Read.VATRateValue.ToString(), Read.Name });
        }

        [Fact]
        public void J18_DefaultPaymentTermIsACopyPickedCountingFromOne()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                A.PelviMexInvoicingOptions.DefaultPaymentTermIndex = 2;
                // The index counts from one, so 2 picks PaymentTerms[1]. The result is a copy with
                // the same ID, not the list's object.
                CPaymentTerm Default = A.DefaultPaymentTerm;
                Assert.Equal(A.PaymentTerms[1].GetID(), Default.GetID());
                Assert.NotSame(A.PaymentTerms[1], Default);
                Default.Description = "Changed";
                // Renaming the copy leaves the list's term unchanged.
                Assert.Equal("7 days/7", TermTexts(A.PaymentTerms)[1]);
                A.PelviMexInvoicingOptions.DefaultPaymentTermIndex = 5;
                Assert.Equal(A.PaymentTerms[4].GetID(), A.DefaultPaymentTerm.GetID());
                // An index of 0, or 6 with five terms, falls back to the first term.
                foreach (int Bad in new[] { 0, 6 })
                {
                    A.PelviMexInvoicingOptions.DefaultPaymentTermIndex = Bad;
                    Assert.Equal(A.PaymentTerms[0].GetID(), A.DefaultPaymentTerm.GetID());
                }
                Default.Days = 10;
                // Saving the copy updates the stored term with the same ID, at the same position.
                A.Save(Default);
                A = Folder.Reopen(A);
                Assert.Equal(new[] { "Due on receipt/0", "Changed/10", "14 days/14", "30 days/30", "60 days/60" }, TermTexts(A.PaymentTerms));

                // With no terms stored the default is a new, empty term.
                A.DeleteAllPaymentTerms();
                A = Folder.Reopen(A);
                // With no terms stored, a new term with ID -1 is returned.
                Assert.Equal(-1, A.DefaultPaymentTerm.GetID());
                A.Dispose();
            }
        }

        [Fact]
        public void J19_PrefixesComeFromTheTablesOrTheDefaults()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                // The defaults apply while the Prefixes table has no rows.
                Assert.Equal(new[] { "INV", "QUO", "CRN", "DN", "PO" }, StandardPrefixes(A));
                A.StandardQuotePrefix.Prefix = "EST";
                A.SaveStandardPrefixes();
                FileNamePrefixData Invoice = A.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.Invoice);
                Assert.Equal("INV", Invoice.Prefix);
                // Each kind is read once and kept, so a second call returns the same object.
                Assert.Same(Invoice, A.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.Invoice));
                Invoice.Prefix = "Bill";
                A.SaveFileNamePrefixes();

                A = Folder.Reopen(A);
                Assert.Equal(new[] { "INV", "EST", "CRN", "DN", "PO" }, StandardPrefixes(A));
                Assert.Equal("Bill", A.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.Invoice).Prefix);
                // The quote's file name prefix keeps its default "QUO", separate from the standard
                // quote prefix "EST".
                Assert.Equal("QUO", A.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.Quote).Prefix);
                A.Dispose();
            }
        }

        [Fact]
        public void J19_StoredPrefixSlotsKeepTheirTextAndSaveWritesTheList()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                PrefixData Quote = new PrefixData();
                Quote.Prefix = "EST";
                // Stores a first slot with empty text and a second slot holding "EST".
                A.AddStandardPrefixes(new List<PrefixData> { new PrefixData(), Quote });

                A = Folder.Reopen(A);
                // Saving before any prefix was read keeps the stored rows.
                A.SaveStandardPrefixes();
                Assert.Equal(new[] { "", "EST" }, StoredPrefixes<PrefixData>(A, "Prefixes", P => P.Prefix));
                // A stored slot keeps its text even when empty; only slots with no stored row use
                // defaults.
                Assert.Equal(new[] { "", "EST", "CRN", "DN", "PO" }, StandardPrefixes(A));
                A.SaveStandardPrefixes();
                // Once read, each save writes all five slots; saving again gives five rows, not
                // ten.
                A.SaveStandardPrefixes();
                Assert.Equal(new[] { "", "EST", "CRN", "DN", "PO" }, StoredPrefixes<PrefixData>(A, "Prefixes", P => P.Prefix));
                A.DeleteAllStandardPrefixes();
                Assert.Empty(StoredPrefixes<PrefixData>(A, "Prefixes", P => P.Prefix));
                A.Dispose();
            }
        }

        [Fact]
        public void J19_FileNamePrefixesAreSavedOnlyWhenLoaded()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                // Only the receipt and delivery note kinds are read, so only those are saved. Two
                // saves still leave two rows.
                A.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.Receipt).Prefix = "R";
                A.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.DeliveryNote);
                A.SaveFileNamePrefixes();
                A.SaveFileNamePrefixes();

                A = Folder.Reopen(A);
                // Nothing has been read since the reopen, so this save keeps the stored rows.
                A.SaveFileNamePrefixes();
                Assert.Equal(new[] { "DLN", "R" }, StoredPrefixes<FileNamePrefixData>(A, "FileNamePrefixes", P => P.Prefix).OrderBy(P => P));
                Assert.Equal("R", A.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.Receipt).Prefix);
                // Reading the credit note kind loads its default "CRN", and the next save stores
                // it as a third row.
                Assert.Equal("CRN", A.FileNamePrefix(FileNamePrefixData.T_FILE_KIND.CreditNote).Prefix);
                A.SaveFileNamePrefixes();
                Assert.Equal(new[] { "CRN", "DLN", "R" }, StoredPrefixes<FileNamePrefixData>(A, "FileNamePrefixes", P => P.Prefix).OrderBy(P => P));
                A.Dispose();
            }
        }

        [Fact]
        public void J20_ListValuesKeepTheirValuesAfterReopen()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                // SetValues replaces the stored values for the list. After the reopen, "Dr" takes
                // the place of "Mr" and "Prof".
                A.TitleValuesList.SetValues(new List<string> { "Mr", "Prof" });
                CDataAccess.SetDefaultUKPaymentOptions(A);

                A = Folder.Reopen(A);
                string Control = CGenericTableNames.CONTROL_TABLE_NAME, Options = CGenericTableNames.CONTROL_PAYMENT_OPT_TABLE_NAME;
                Assert.Equal(new[] { "Mr", "Prof" }, ListValues(A, TelraDor.TableName.tn_TITLEVALUES, "Title"));
                Assert.Equal(new[] { "Cash", "BACS", "Cheque", "Credit card", "Debit card", "Other" }, ListValues(A, Control, Options));
                // The US options replace the UK ones in the same list.
                CDataAccess.SetDefaultUSPaymentOptions(A);
                A.TitleValuesList.SetValues(new List<string> { "Dr" });
                Assert.Equal(new[] { "Cash", "Transfer", "Check", "Credit card", "Debit card", "Other" }, ListValues(A, Control, Options));
                Assert.Equal(new[] { "Dr" }, ListValues(A, TelraDor.TableName.tn_TITLEVALUES, "Title"));
                A.Dispose();
            }
        }

        [Fact]
        public void J21_LogoIsSavedReadAndDeleted()
        {
            using (TestFolder Folder = new TestFolder())
            {
                string LogoFile = Picture(Folder, "logo.png", 12, ImageFormat.Png);
                CDataAccess A = Folder.CreateCompanyFile();
                // A new file has no logo, so Logo returns null.
                Assert.Null(A.Logo());
                Assert.True(A.SaveLogo(LogoFile));

                A = Folder.Reopen(A);
                Assert.Equal(new Size(12, 7), A.Logo().Size);
                Assert.True(A.DeleteLogo());
                Assert.Null(A.Logo());
                Assert.True(A.SaveLogo(LogoFile));
                // DeleteLogos removes the saved logo, so Logo returns null again.
                A.DeleteLogos();
                Assert.Null(A.Logo());
                A.Dispose();

                string TextFile = Path.Combine(Folder.Path, "notes.png");
                File.WriteAllText(TextFile, "not a picture");
                // A missing file and a file that is not an image both give null. A valid file
                // gives a bitmap the caller must dispose.
                Assert.Null(CDataAccess.ValidImageLogoExists(Path.Combine(Folder.Path, "missing.png")));
                Assert.Null(CDataAccess.ValidImageLogoExists(TextFile));
                using (Bitmap Valid = CDataAccess.ValidImageLogoExists(LogoFile))
                {
                    Assert.Equal(12, Valid.Width);
                }
            }
        }

        [Fact]
        public void J21_ASecondLogoReplacesTheFirstAndABadFileIsRefused()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                Assert.True(A.SaveLogo(Picture(Folder, "a.bmp", 5, ImageFormat.Bmp)));
                Assert.True(A.SaveLogo(Picture(Folder, "b.bmp", 9, ImageFormat.Bmp)));
                string TextFile = Path.Combine(Folder.Path, "notes.png");
                File.WriteAllText(TextFile, "not a picture");
                // A file that is not an image is refused and leaves the 9-pixel logo in place.
                Assert.False(A.SaveLogo(TextFile));
                Assert.Equal(9, A.Logo().Width);
                // Only one row stays in the table read as "d", so each new logo replaces the old
                // one.
                Assert.Single(new TableData<LogosData>(A.Connection, "d", "").GetItems());
                A.Dispose();
            }
        }

        [Fact]
        public void J29_ReportsAndListsAreSavedListedAndDeleted()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                DatabaseReportDefinition Report = new DatabaseReportDefinition();
                Report.Name = "Sales by month";
                Report.Definition = "<report/>";
                A.SaveReport(Report);
                DatabaseListDefinition List = new DatabaseListDefinition();
                List.Version = 2;
                List.Definition = "<list/>";
                A.SaveList(List);

                A = Folder.Reopen(A);
                // One report and one list come back with their name, version and definition text.
                DatabaseReportDefinition Stored = Assert.Single(A.DatabaseReports);
                Assert.Equal(new[] { "Sales by month", "<report/>" }, new[] { Stored.Name, Stored.Definition });
                DatabaseListDefinition StoredList = Assert.Single(A.DatabaseLists);
                Assert.Equal(2, StoredList.Version);
                Assert.Equal("<list/>", StoredList.Definition);
                A.DeleteReport(Stored);
                Assert.Empty(A.DatabaseReports);
                A.Dispose();
            }
        }

        [Fact]
        public void J30_TemplateManagerIsSavedBySaveTo()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Xml = CDataAccess.CreateDefaultAccessObject(Folder.Path + "/", "Company.xml");
                CTemplateSelection Selection = new CTemplateSelection();
                Selection.TemplateFileName = "Blue.inv";
                // For an XML file, Save stores the template manager's selection, and the reopened
                // file shows it in company data.
                Xml.TemplateManager = new CTemplateManager(Selection);
                Assert.True(Xml.Save());
                CDataAccess Reopened = CDataAccess.CreateAccessObject(Folder.Path + "/Data", "Company.xml");
                Assert.Equal("Blue.inv", Reopened.CompanyData.TemplateSelection.TemplateFileName);

                CDataAccess A = Folder.CreateCompanyFile();
                A.TemplateManager = new CTemplateManager(Selection);
                // For the database file, SaveTo is enough to keep the selection: after reopening,
                // the company data shows "Blue.inv".
                A.SaveTo(Path.Combine(Folder.Path, "Copy.xml"));
                A = Folder.Reopen(A);
                Assert.Equal("Blue.inv", A.CompanyData.TemplateSelection.TemplateFileName);
                A.Dispose();
            }
        }
    }
}
