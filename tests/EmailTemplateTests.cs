/*
 * Checks how email templates are filled from invoices, quotes, orders and statements, how default
 * templates match the built-in texts, and how templates saved in their own tables replace the
 * defaults after a reopen. It also checks date-token expansion and spell-checker dictionary
 * selection. Setup builds a company file with company details, a customer with one contact, and a
 * supplier. Its Document method makes the invoice-like records the fill tests work on. AllKeys
 * builds a template that carries every key of a field set, and AssertNoKeyLeft then proves the
 * fill replaced each of them. Every expected date relies on the yyyy-MM-dd format that Setup
 * stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelviMexUtilities;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class EmailTemplateTests
    {
        // The template tables of a new company file, one for each default template.
        const string INVOICE_TABLE = "InvoiceEmailTemplate", QUOTE_TABLE = "QuoteEmailTemplate", ORDER_TABLE = "OrderEmailTemplate",
            CREDIT_NOTE_TABLE = "CreditNoteEmailTemplate", STATEMENT_TABLE = "StatementEmailTemplate";

        // A company with a two-line address and ISO dates, a customer with one contact and a
        // supplier.
        sealed class Setup
        {
            /// <summary>
            /// Access to the company file. Tests that reopen the file assign the new access back to
            /// this field, so later Document calls build on the reopened file.
            /// </summary>
            public CDataAccess A;
            public CCustomerData Customer;
            public CCustomerData Supplier;
            public ContactDetail Contact;

            public Setup(TestFolder Folder)
            {
                A = Folder.CreateCompanyFile();
                CSimpleXmlElement E = new CSimpleXmlElement("CompanyData");
                E.AddChildElement("Name", "Acme Trading");
                // The address holds a CRLF. The plain body keeps it as it is, and the HTML body
                // turns it into <br/>.
                E.AddChildElement("Address", "1 High St\r\nTown");
                E.AddChildElement("PhoneNumber", "01234 567890");
                E.AddChildElement("EmailAddress", "accounts@acme.test");
                // This format makes every expected date in these tests read like 2024-03-05.
                E.AddChildElement("DateFormat", "yyyy-MM-dd");
                A.CompanyData.LoadFromData(E);

                Customer = new CCustomerData();
                Customer.CompanyName = "Harbour Supplies";
                Customer.Address = "Quay 1";
                Customer.DataType = CCustomerData.T_TYPE.Customers;
                A.Save(Customer);
                // The contact is linked to the customer through ParentID. The statement tests
                // expect its name, title, first name and last name, so they find it through this
                // link.
                Contact = new ContactDetail { ParentID = Customer.GetID(), ForCustomer = true, ContactName = "Jo Bloggs", Title = "Ms", FirstName = "Jo", LastName = "Bloggs" };
                A.Save(Contact);

                Supplier = new CCustomerData();
                Supplier.CompanyName = "Parts Ltd";
                // Document gives this supplier to purchase orders, so order expectations name
                // Parts Ltd instead of the customer.
                Supplier.DataType = CCustomerData.T_TYPE.Suppliers;
                A.Save(Supplier);
            }

            // A document dated 5 March 2024; Xml sets what has no setter (terms, notes).
            public CInvoiceData Document(CInvoiceData.T_KIND Kind, string Number, params string[] Xml)
            {
                // Xml is read as name/value pairs: an even index is an element name and the next
                // index is its value. For example, ("PaymentTerm", "30") adds one PaymentTerm
                // element with 30. An odd count makes Xml[i + 1] throw IndexOutOfRangeException.
                CInvoiceData D = new CInvoiceData(A, Kind);
                CSimpleXmlElement E = new CSimpleXmlElement("Invoice");
                for (int i = 0; i < Xml.Length; i += 2)
                {
                    E.AddChildElement(Xml[i], Xml[i + 1]);
                }
                // The Xml is loaded first and the properties with setters are assigned afterwards,
                // so the Xml only needs the values that have no setter.
                D.LoadFromData(E);
                D.InvoiceID = Number;
                D.CustomerData = Kind == CInvoiceData.T_KIND.PURCHASE_ORDER ? Supplier : Customer;
                // With this date, PaymentTerm 30 gives a due date of 2024-04-04 (5 March plus 30
                // days), and PaymentTerm 14 gives 2024-03-19.
                D.Date = new DateTime(2024, 3, 5);
                return D;
            }
        }

        // A template whose subject and body hold every key of the set that a fill loop has a case for.
        static CPelviMexEmailTemplate AllKeys(EmailFields Fields)
        {
            // Keys are joined with single spaces in the order the set enumerates them. After a
            // fill, the values therefore sit space-separated in that same order, which is what the
            // StartsWith and EndsWith expectations below read.
            string Keys = string.Join(" ", Fields.Keys.Where(K => !K.StartsWith("<configurable_fields")));
            // The third argument is the subject and the fourth the body, as the other tests read
            // them back. Both get the same key list.
            return new CPelviMexEmailTemplate("", "", Keys, Keys);
        }

        /// <summary>
        /// A key that the fill has no value for stays in the text literally, and this check fails
        /// on it. Keys starting with &lt;configurable_fields are excluded here as in AllKeys.
        /// </summary>
        static void AssertNoKeyLeft(EmailFields Fields, string Text)
        {
            foreach (string Key in Fields.Keys.Where(K => !K.StartsWith("<configurable_fields")))
            {
                Assert.DoesNotContain(Key, Text);
            }
        }

        [Fact]
        public void J24_InvoiceTemplateFillsTheDefaultSubjectAndBodies()
        {
            using (TestFolder Folder = new TestFolder())
            {
                Setup S = new Setup(Folder);
                CInvoiceData Invoice = S.Document(CInvoiceData.T_KIND.INVOICE, "INV0012", "PaymentTerm", "30");

                // The first amount string is what the default body shows as the amount due. The
                // amounts are inserted as given, currency sign included.
                CPelviMexEmailTemplate T = CPelviMexEmailTemplate.Template(Invoice, "£120.00", "£150.00", S.Contact, S.A,
                    CPelviMexEmailTemplate.DefaultInvoiceTemplate(), CPelviMexEmailTemplate.InvoiceTemplateFields(), INVOICE_TABLE);

                Assert.Equal("Invoice INV0012 from Acme Trading", T.GetSubject());
                Assert.StartsWith("Dear Jo Bloggs,\r\n\r\nPlease find attached invoice INV0012 dated 2024-03-05.\r\n"
                    + "The amount due is £120.00, payable by 2024-04-04.", T.GetBody());
                // The default body closes with the company name, phone number and email address
                // from Setup, each on its own line.
                Assert.EndsWith("Acme Trading\r\n01234 567890\r\naccounts@acme.test", T.GetBody());
                // No "<" left in the plain body means every key in the default invoice body was
                // filled.
                Assert.DoesNotContain("<", T.GetBody());
                Assert.Contains("Please find attached invoice INV0012 dated 2024-03-05.", T.GetHtmlBody());
                // No escaped key remains, so the HTML body was filled as well, not only rebuilt
                // from the unfilled text.
                Assert.DoesNotContain("&lt;", T.GetHtmlBody());
            }
        }

        [Fact]
        public void J24_DefaultTemplatesHoldTheBuiltInTextsAndAnHtmlBodyMadeFromThem()
        {
            // Each default template is paired with the subject and body texts it is expected to
            // hold unchanged.
            var Defaults = new Dictionary<CPelviMexEmailTemplate, string[]>
            {
                { CPelviMexEmailTemplate.DefaultInvoiceTemplate(), new[] { Format.DEFAULT_INVOICE_EMAIL_SUBJECT, Format.DEFAULT_INVOICE_EMAIL_BODY } },
                { CPelviMexEmailTemplate.DefaultReceiptTemplate(), new[] { Format.DEFAULT_RECEIPT_EMAIL_SUBJECT, Format.DEFAULT_RECEIPT_EMAIL_BODY } },
                { CPelviMexEmailTemplate.DefaultReminderTemplate(), new[] { Format.DEFAULT_REMINDER_EMAIL_SUBJECT, Format.DEFAULT_REMINDER_EMAIL_BODY } },
                { CPelviMexEmailTemplate.DefaultCreditNoteTemplate(), new[] { Format.DEFAULT_CREDIT_NOTE_EMAIL_SUBJECT, Format.DEFAULT_CREDIT_NOTE_EMAIL_BODY } },
                { CPelviMexEmailTemplate.DefaultQuoteTemplate(), new[] { Format.DEFAULT_QUOTE_EMAIL_SUBJECT, Format.DEFAULT_QUOTE_EMAIL_BODY } },
                { CPelviMexEmailTemplate.DefaultOrderTemplate(), new[] { Format.DEFAULT_ORDER_EMAIL_SUBJECT, Format.DEFAULT_ORDER_EMAIL_BODY } },
                { CPelviMexEmailTemplate.DefaultStatementTemplate(), new[] { Format.DEFAULT_STATEMENT_EMAIL_SUBJECT, Format.DEFAULT_STATEMENT_EMAIL_BODY } },
            };
            foreach (var D in Defaults)
            {
                Assert.Equal(D.Value[0], D.Key.GetSubject());
                Assert.Equal(D.Value[1], D.Key.GetBody());
                // Defaults come with an empty CC and with HTML switched off.
                Assert.Equal("", D.Key.GetCC());
                Assert.False(D.Key.GetHtmlEnabled());
                // The HTML body keeps the text with its angle brackets escaped, inside the wrapper.
                string Html = D.Key.GetHtmlBody();
                Assert.StartsWith(Format.HTML_EMAIL_TEMPLATE_BEFORE, Html);
                Assert.EndsWith(Format.HTML_EMAIL_TEMPLATE_AFTER, Html);
                // Escaping "<" first and ">" second gives the same result in either order, because
                // neither replacement adds the other character.
                Assert.Contains(D.Value[1].Replace("<", "&lt;").Replace(">", "&gt;"), Html);
            }
        }

        [Fact]
        public void J24_EachDocumentKindFillsEveryKeyOfItsOwnSet()
        {
            using (TestFolder Folder = new TestFolder())
            {
                Setup S = new Setup(Folder);

                // This case uses an INVOICE-kind document numbered CRN0003. Only the field set and
                // the table passed to Template are those of a credit note.
                CInvoiceData Credit = S.Document(CInvoiceData.T_KIND.INVOICE, "CRN0003");
                // Negative amounts are plain text and appear unchanged at the end of the filled
                // body.
                CPelviMexEmailTemplate T = CPelviMexEmailTemplate.Template(Credit, "-£10.00", "-£12.00", S.Contact, S.A,
                    AllKeys(CPelviMexEmailTemplate.CreditNoteTemplateFields()), CPelviMexEmailTemplate.CreditNoteTemplateFields(), CREDIT_NOTE_TABLE);
                AssertNoKeyLeft(CPelviMexEmailTemplate.CreditNoteTemplateFields(), T.GetBody());
                // The company address keeps its CRLF inside the plain body.
                Assert.StartsWith("Acme Trading 2024-03-05 CRN0003 1 High St\r\nTown ", T.GetBody());
                // The tail reads customer name, contact name, title, first name, last name,
                // customer address, then the two amount strings.
                Assert.EndsWith(" Harbour Supplies Jo Bloggs Ms Jo Bloggs Quay 1 -£10.00 -£12.00", T.GetBody());

                // QuoteTerm has no setter, so it goes in through the Xml pairs, and the quote
                // set's key shows it before the customer name.
                CInvoiceData Quote = S.Document(CInvoiceData.T_KIND.QUOTE, "QUO0007", "QuoteTerm", "Valid for 30 days");
                T = CPelviMexEmailTemplate.Template(Quote, "£99.00", "£99.00", S.Contact, S.A,
                    AllKeys(CPelviMexEmailTemplate.QuoteTemplateFields()), CPelviMexEmailTemplate.QuoteTemplateFields(), QUOTE_TABLE);
                AssertNoKeyLeft(CPelviMexEmailTemplate.QuoteTemplateFields(), T.GetBody());
                Assert.StartsWith("Acme Trading 2024-03-05 QUO0007 ", T.GetBody());
                Assert.Contains(" Valid for 30 days Harbour Supplies Jo Bloggs ", T.GetBody());

                CInvoiceData Order = S.Document(CInvoiceData.T_KIND.PURCHASE_ORDER, "PO0001");
                T = CPelviMexEmailTemplate.Template(Order, "£5.00", "£5.00", S.Contact, S.A,
                    AllKeys(CPelviMexEmailTemplate.OrderTemplateFields()), CPelviMexEmailTemplate.OrderTemplateFields(), ORDER_TABLE);
                AssertNoKeyLeft(CPelviMexEmailTemplate.OrderTemplateFields(), T.GetBody());
                Assert.StartsWith("Acme Trading 2024-03-05 PO0001 ", T.GetBody());
                // The two spaces before £5.00 come from the supplier's address key. Setup gives
                // the supplier no address, so that key fills with an empty string between two
                // separators.
                Assert.EndsWith(" Parts Ltd Jo Bloggs Ms Jo Bloggs  £5.00", T.GetBody());

                // Statements take the contact from the customer's top contact.
                EmailFields Fields = CPelviMexEmailTemplate.StatementTemplateFields();
                CCustomerStatement Statement = new CCustomerStatement(S.A, S.Customer);
                // The statement overload takes the customer directly and no amount strings.
                T = CPelviMexEmailTemplate.Template(Statement, S.Customer, S.A, AllKeys(Fields), Fields, STATEMENT_TABLE);
                // The subject and body hold the same key list, so checking the subject here and
                // the body in the date-range case covers both.
                AssertNoKeyLeft(Fields, T.GetSubject());
                // A plain statement fills its date key with today's date, so the expectation is
                // built from DateTime.Today in the company's format.
                Assert.EndsWith(DateTime.Today.ToString("yyyy-MM-dd") + " Harbour Supplies Jo Bloggs Ms Jo Bloggs Quay 1", T.GetSubject());

                // An empty invoice list is enough for the range statement to be built.
                CCustomerStatus Status = new CCustomerStatus { Customer = S.Customer, Invoices = new List<CInvoiceData>() };
                CCustomerStatementDateRange Range = new CCustomerStatementDateRange(S.A, Status,
                    new DateTime(2024, 6, 30), new DateTime(2024, 1, 1), new DateTime(2024, 6, 30));
                // The statement date key gives 2024-06-30 here instead of today's date, taken from
                // the dates passed to the range.
                T = CPelviMexEmailTemplate.Template(Range, S.Customer, S.A, AllKeys(Fields), Fields, STATEMENT_TABLE);
                AssertNoKeyLeft(Fields, T.GetBody());
                Assert.EndsWith("2024-06-30 Harbour Supplies Jo Bloggs Ms Jo Bloggs Quay 1", T.GetBody());
            }
        }

        [Fact]
        public void J24_PaymentTermsKeyFollowsTheDocumentAndTermType()
        {
            using (TestFolder Folder = new TestFolder())
            {
                Setup S = new Setup(Folder);
                EmailFields Fields = CPelviMexEmailTemplate.InvoiceTemplateFields();
                // Each case pairs a document with the expected "<payment_terms> <due_date>" text
                // after the fill.
                var Cases = new[]
                {
                    // Days from the date; a stored due date; a quote's own term text.
                    Tuple.Create(S.Document(CInvoiceData.T_KIND.INVOICE, "INV1", "PaymentTerm", "14"), "14 2024-03-19"),
                    Tuple.Create(S.Document(CInvoiceData.T_KIND.INVOICE, "INV2", "TermType", "1", "DueDate", "01/05/2024"), "2024-05-01 2024-05-01"),
                    Tuple.Create(S.Document(CInvoiceData.T_KIND.QUOTE, "QUO1", "QuoteTerm", "On receipt"), "On receipt 2024-03-05"),
                };
                foreach (var C in Cases)
                {
                    // A new template is made on each pass because ReplaceFields fills the template
                    // in place, which would leave no keys for the next case.
                    CPelviMexEmailTemplate T = new CPelviMexEmailTemplate("", "", "", "<payment_terms> <due_date>");
                    // ReplaceFields takes no table name; it only fills this template's own text.
                    T.ReplaceFields(C.Item1, "", "", S.Contact, S.A, Fields);
                    Assert.Equal(C.Item2, T.GetBody());
                }
            }
        }

        [Fact]
        public void J24_WithoutAContactTheKeysThatNeedNoneAreStillFilled()
        {
            using (TestFolder Folder = new TestFolder())
            {
                Setup S = new Setup(Folder);
                CInvoiceData Invoice = S.Document(CInvoiceData.T_KIND.INVOICE, "INV0012");
                CPelviMexEmailTemplate T = CPelviMexEmailTemplate.Template(Invoice, "£1.00", "£1.00", null, S.A,
                    CPelviMexEmailTemplate.DefaultInvoiceTemplate(), CPelviMexEmailTemplate.InvoiceTemplateFields(), INVOICE_TABLE);
                // Without a contact, <contact> stays literal while the invoice number and date are
                // still filled.
                Assert.StartsWith("Dear <contact>,\r\n\r\nPlease find attached invoice INV0012 dated 2024-03-05.", T.GetBody());
                // The unfilled key remains in the HTML body in its escaped form.
                Assert.Contains("Dear &lt;contact&gt;,", T.GetHtmlBody());
                // Company keys need no contact, so the company name still reaches the HTML body.
                Assert.Contains("Acme Trading", T.GetHtmlBody());

                // A statement for a customer with no contact stored.
                CCustomerData Lone = new CCustomerData();
                Lone.CompanyName = "Lone Trader";
                Lone.DataType = CCustomerData.T_TYPE.Customers;
                S.A.Save(Lone);
                T = CPelviMexEmailTemplate.Template(new CCustomerStatement(S.A, Lone), Lone, S.A,
                    new CPelviMexEmailTemplate("", "", "<recipient> <firstname> <company_name>", ""),
                    CPelviMexEmailTemplate.StatementTemplateFields(), STATEMENT_TABLE);
                // <recipient> gets the customer's company name and <company_name> the own
                // company's name. <firstname> stays literal because no contact exists.
                Assert.Equal("Lone Trader <firstname> Acme Trading", T.GetSubject());
            }
        }

        [Fact]
        public void J24_HtmlBodyFillsItsEscapedKeysAndBreaksMultiLineValues()
        {
            using (TestFolder Folder = new TestFolder())
            {
                Setup S = new Setup(Folder);
                CInvoiceData Invoice = S.Document(CInvoiceData.T_KIND.INVOICE, "INV0012");
                // The constructor builds the HTML body from the body with the angle brackets
                // escaped, before any fill.
                CPelviMexEmailTemplate T = new CPelviMexEmailTemplate("", "", "", "<invoice_num> from <company_address>");
                Assert.Contains("&lt;invoice_num&gt; from &lt;company_address&gt;", T.GetHtmlBody());

                T.ReplaceFields(Invoice, "", "", S.Contact, S.A, CPelviMexEmailTemplate.InvoiceTemplateFields());
                Assert.Equal("INV0012 from 1 High St\r\nTown", T.GetBody());
                // The CRLF in the address becomes <br/> in the HTML body, and the filled text sits
                // directly before </html>.
                Assert.Contains("INV0012 from 1 High St<br/>Town</html>", T.GetHtmlBody());
            }
        }

        [Fact]
        public void J24_InvoiceAndStatementTemplatesSavedInTheirTablesComeBackAfterReopen()
        {
            using (TestFolder Folder = new TestFolder())
            {
                Setup S = new Setup(Folder);
                CPelviMexEmailTemplate Saved = new CPelviMexEmailTemplate(CPelviMexEmailTemplate.DefaultInvoiceTemplate(), INVOICE_TABLE);
                Saved.SetCC("  a@x.test,,,,b@x.test ");
                Saved.SetBCC(",,c@x.test,,");
                Saved.SetSubject("Your invoice <invoice_num>");
                Saved.SetBody("Balance <balance> for <recipient>");
                // The HTML body is left empty so the load can be seen to rebuild it from the body.
                Saved.SetHtmlBody("");
                Saved.SetHtmlEnabled(true);
                Saved.SetAttachment("terms.pdf");
                Saved.SaveData(S.A);
                // Only the subject of the statement default is changed before saving to the
                // statement table.
                CPelviMexEmailTemplate Statement = new CPelviMexEmailTemplate(CPelviMexEmailTemplate.DefaultStatementTemplate(), STATEMENT_TABLE);
                Statement.SetSubject("Statement for <recipient>");
                Statement.SaveData(S.A);
                // Reopen returns a new access, which replaces S.A so that Document and the lookups
                // below use the reopened file.
                S.A = Folder.Reopen(S.A);

                // LoadData reads the stored text; an empty HTML body is made again from the body.
                CPelviMexEmailTemplate Loaded = new CPelviMexEmailTemplate(null, INVOICE_TABLE);
                Loaded.LoadData(S.A);
                Assert.Equal("a@x.test,b@x.test", Loaded.GetCC());
                Assert.Equal(",c@x.test,", Loaded.GetBCC());
                Assert.Equal("Your invoice <invoice_num>", Loaded.GetSubject());
                Assert.True(Loaded.GetHtmlEnabled());
                Assert.Equal("terms.pdf", Loaded.GetAttachment());
                Assert.Contains("Balance &lt;balance&gt; for &lt;recipient&gt;", Loaded.GetHtmlBody());

                CInvoiceData Invoice = S.Document(CInvoiceData.T_KIND.INVOICE, "INV0012");
                // The default is passed in, yet the subject, body and CC saved earlier come back,
                // so the stored template wins over the default.
                CPelviMexEmailTemplate T = CPelviMexEmailTemplate.Template(Invoice, "£120.00", "£150.00", S.Contact, S.A,
                    CPelviMexEmailTemplate.DefaultInvoiceTemplate(), CPelviMexEmailTemplate.InvoiceTemplateFields(), INVOICE_TABLE);
                Assert.Equal("Your invoice INV0012", T.GetSubject());
                // <balance> gets the first amount string and <recipient> the customer's company
                // name.
                Assert.Equal("Balance £120.00 for Harbour Supplies", T.GetBody());
                Assert.Contains("Balance £120.00 for Harbour Supplies", T.GetHtmlBody());
                Assert.Equal("a@x.test,b@x.test", T.GetCC());

                T = CPelviMexEmailTemplate.Template(new CCustomerStatement(S.A, S.Customer), S.Customer, S.A,
                    CPelviMexEmailTemplate.DefaultStatementTemplate(), CPelviMexEmailTemplate.StatementTemplateFields(), STATEMENT_TABLE);
                // The statement table keeps its own saved subject apart from the invoice table.
                Assert.Equal("Statement for Harbour Supplies", T.GetSubject());
                // S.A holds the reopened access and is disposed here, before the folder's using
                // block ends.
                S.A.Dispose();
            }
        }

        [Fact]
        public void J25_ExpandStringLeavesTextWithoutATokenOrWithAnUnknownTokenAsItIs()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                DateTime Date = new DateTime(2024, 1, 31);
                // The markers are the hidden keys of DateExpander (A.b.av), written as the stand-in gives them.
                string Open = A.b.av(6785), Close = A.b.av(6788);
                // The three cases are: text with no marker; marker pairs around words that name no
                // token; and an opening marker followed by other text with no closing marker. Each
                // must come back unchanged.
                foreach (string Text in new[]
                {
                    "Due at the end of the month",
                    "Week " + Open + "fortnight" + Close + " and " + Open + "x" + Close,
                    "Opened " + Open + A.b.av(6769) + " and never closed",
                })
                {
                    Assert.Equal(Text, DateExpander.ExpandString(Access, Date, Text));
                }
            }
        }

        [Fact]
        public void J28_DictionariesListInstalledLanguagesSortedWithTheFirstFolderWinning()
        {
            using (TestFolder Folder = new TestFolder())
            {
                // A "_" in a folder's name does not hide the dictionaries in it.
                string First = Path.Combine(Folder.Path, "first"), Second = Path.Combine(Folder.Path, "second_dicts");
                Directory.CreateDirectory(First);
                Directory.CreateDirectory(Second);
                foreach (string F in new[] { Path.Combine(Second, "Language_en-US.dat"), Path.Combine(Second, "Language_en-GB.dat"),
                                             Path.Combine(Second, "Language_zz-QQ.dat"), Path.Combine(First, "Language_en-GB.dat") })
                {
                    // The files are empty because only their names are read in this test.
                    File.WriteAllText(F, "");
                }

                SpellCheckerDictionaries D = new SpellCheckerDictionaries(First, Second);
                // The zz-QQ file gives no language and is left out. en-GB sits in both folders but
                // is listed once, and the names are sorted.
                Assert.Equal(new[] { "English (United Kingdom)", "English (United States)" }, D.Languages);
                // en-GB exists in both folders, and the file from the first folder is the one
                // returned.
                Assert.Equal(Path.Combine(First, "Language_en-GB.dat"), D.DictionaryFileForLanguage("English (United Kingdom)"));
                Assert.Equal(Path.Combine(Second, "Language_en-US.dat"), D.DictionaryFileForLanguage("English (United States)"));
                // A language with no installed file gives an empty string.
                Assert.Equal("", D.DictionaryFileForLanguage("Welsh (United Kingdom)"));

                // The pound sign maps to UK English, while the euro and an empty symbol both fall
                // back to US English.
                Assert.Equal("English (United Kingdom)", SpellCheckerDictionaries.DefaultLanguageForCurrency("£"));
                Assert.Equal("English (United States)", SpellCheckerDictionaries.DefaultLanguageForCurrency("€"));
                Assert.Equal("English (United States)", SpellCheckerDictionaries.DefaultLanguageForCurrency(""));
            }
        }

        [Fact]
        public void J28_SelectedDictionaryLanguageTakesTheStoredOneOnlyWhenInstalled()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess A = Folder.CreateCompanyFile();
                // The company file's folder is searched after the startup folder.
                File.WriteAllText(Path.Combine(Folder.Path, "Language_en-US.dat"), "");
                A.ControlData.CurrencySymbol = "£";

                A.ManagementData.SpellCheckLanguage = "English (United States)";
                Assert.Equal("English (United States)", A.SelectedDictionaryLanguage);
                A.ManagementData.SpellCheckLanguage = "French (France)";
                // A stored language with no installed file is ignored in favour of the currency
                // default.
                Assert.Equal("English (United Kingdom)", A.SelectedDictionaryLanguage);
                A.ManagementData.SpellCheckLanguage = "";
                Assert.Equal("English (United Kingdom)", A.SelectedDictionaryLanguage);
                A.ControlData.CurrencySymbol = "$";
                // With no usable stored language, changing the currency symbol alone changes the
                // result.
                Assert.Equal("English (United States)", A.SelectedDictionaryLanguage);
            }
        }
    }
}
