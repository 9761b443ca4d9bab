/*
 * Tests how invoices, quotes and purchase orders are stored, reloaded and deleted through
 * CDataAccess, each in a company file made by TestFolder. Shared helpers create a party, a
 * document with one stored item, a bare item line and a stored payment. The tests reopen the file
 * and compare the results by document number or amount. The totals tests call
 * NumericConversions.SetRoundUp or SetRoundEven first, because that rounding mode is static and
 * the model check can change it. The totals and model-check tests trace exact pennies through VAT,
 * discounts, payments and midpoint rounding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PelviMexDatabaseUtilities;
using PelviMexUtilities;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    /// <summary>
    /// Invoices, quotes, orders, their items and payments, loading them all, the rounding model
    /// check and recurring documents (J09-J12).
    /// </summary>
    public class DocumentTests
    {
        // A customer or supplier saved and added to the data access' list, as the program does.
        internal static CCustomerData Party(CDataAccess Access, string Name, CCustomerData.T_TYPE Type = CCustomerData.T_TYPE.Customers)
        {
            // Sets a new GUID as the unique ID before the save. It also adds the party to the
            // in-memory contacts list of its type, so documents and lookups later in the same
            // session can find it without a reopen.
            CCustomerData Party = new CCustomerData();
            Party.CompanyName = Name;
            Party.DataType = Type;
            Party.SetUniqueID(Guid.NewGuid().ToString());
            Access.Save(Party);
            Access.ContactsList(Type).AddCustomer(Party);
            return Party;
        }

        // A document saved with SaveInvoice, with one saved item.
        internal static CInvoiceData Document(CDataAccess Access, CInvoiceData.T_KIND Kind, string Number, CCustomerData Party,
            DateTime Date, decimal Quantity, decimal UnitPrice, decimal VATRate = 0m, int PaymentTerm = 0)
        {
            // The document is saved with SaveInvoice before its item is built. The item then takes
            // Document.UniqueID as its parent link. The item is both saved and added to Items, so
            // totals in memory match what a reopen would load. A null Party leaves CustomerData as
            // the constructor set it.
            CInvoiceData Document = new CInvoiceData(Access, Kind);
            Document.InvoiceID = Number;
            if (Party != null)
            {
                Document.CustomerData = Party;
            }
            Document.Date = Date;
            Document.PaymentTerm = PaymentTerm;
            Access.SaveInvoice(Document);
            CInvoiceItem Item = Line(Document, Quantity, UnitPrice, VATRate);
            Access.Save(Item);
            Document.Items.Add(Item);
            return Document;
        }

        /// <summary>
        /// Builds an item but does not save or attach it, so callers can choose AddData, Save,
        /// ReplaceItemsForParentID or an in-memory Items list. The description only marks which
        /// document the line came from.
        /// </summary>
        internal static CInvoiceItem Line(CInvoiceData Document, decimal Quantity, decimal UnitPrice, decimal VATRate)
        {
            CInvoiceItem Item = new CInvoiceItem();
            Item.UniqueParentID = Document.UniqueID;
            Item.Description = "Line of " + Document.InvoiceID;
            Item.Quantity = Quantity;
            Item.UnitPrice = UnitPrice;
            Item.VATRate = VATRate;
            return Item;
        }

        /// <summary>
        /// Saves the payment with its parent set to Invoice.UniqueID and also adds it to
        /// Invoice.Payments, so in-memory sums and stored rows agree. Kind defaults to Cheque.
        /// </summary>
        internal static CPayment Payment(CDataAccess Access, CInvoiceData Invoice, decimal Amount, DateTime Date,
            CPayment.T_PAYMENT_KIND Kind = CPayment.T_PAYMENT_KIND.Cheque)
        {
            CPayment Payment = new CPayment();
            Payment.Amount = Amount;
            Payment.Date = Date;
            Payment.Kind = Kind;
            Payment.UniqueParentID = Invoice.UniqueID;
            Access.Save(Payment);
            Invoice.Payments.Add(Payment);
            return Payment;
        }

        static string[] Numbers(CInvoiceDataList List)
        {
            // Returns the document numbers in the list's own index order. The assertions compare
            // whole arrays, so they check the order as well as which documents are present.
            return Enumerable.Range(0, List.NumberOfInvoices).Select(n => List.InvoiceAtIndex(n).InvoiceID).ToArray();
        }

        [Fact]
        public void J09_InvoiceQuoteAndOrderLandInTheirOwnTablesAndComeBackWithTheirParty()
        {
            using (TestFolder Folder = new TestFolder())
            {
                // Documents are written in three ways, which the assertions check against the list
                // of each kind after a reopen: Document via SaveInvoice, Save(CInvoiceData) for
                // QUO2/PO2/INV2, and AddQuotes/AddInvoices for lists.
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerData Customer = Party(Access, "Harbour Supplies");
                CCustomerData Supplier = Party(Access, "Rope Works", CCustomerData.T_TYPE.Suppliers);
                DateTime Today = DateTime.Today;
                CInvoiceData Invoice = Document(Access, CInvoiceData.T_KIND.INVOICE, "INV1", Customer, Today, 1m, 10m);
                CInvoiceData Quote = Document(Access, CInvoiceData.T_KIND.QUOTE, "QUO1", Customer, Today, 1m, 20m);
                CInvoiceData Order = Document(Access, CInvoiceData.T_KIND.PURCHASE_ORDER, "PO1", Supplier, Today, 1m, 30m);
                // Save(CInvoiceData) routes by kind as SaveInvoice does.
                CInvoiceData Quote2 = new CInvoiceData(Access, CInvoiceData.T_KIND.QUOTE);
                Quote2.InvoiceID = "QUO2";
                Access.Save(Quote2);
                CInvoiceData Order2 = new CInvoiceData(Access, CInvoiceData.T_KIND.PURCHASE_ORDER);
                Order2.InvoiceID = "PO2";
                Access.Save(Order2);
                CInvoiceData Invoice2 = new CInvoiceData(Access, CInvoiceData.T_KIND.INVOICE);
                Invoice2.InvoiceID = "INV2";
                Access.Save(Invoice2);
                Access.AddQuotes(new List<CInvoiceData> { new CInvoiceData(Access, CInvoiceData.T_KIND.QUOTE) { InvoiceID = "QUO3" } });
                Access.AddInvoices(new List<CInvoiceData> { new CInvoiceData(Access, CInvoiceData.T_KIND.INVOICE) { InvoiceID = "INV3" } });

                // Reopening drops every object in memory, so the lists below come only from what
                // was stored. The new Access replaces the old one for the rest of the test.
                Access = Folder.Reopen(Access);
                Assert.Equal(new[] { "INV1", "INV2", "INV3" }, Numbers(Access.InvoiceDataList));
                Assert.Equal(new[] { "QUO1", "QUO2", "QUO3" }, Numbers(Access.QuoteDataList));
                Assert.Equal(new[] { "PO1", "PO2" }, Numbers(Access.OrdersDataList));
                // Stored is a freshly loaded object, not Invoice. Its CustomerData is linked back
                // from the stored party record.
                CInvoiceData Stored = Access.InvoiceDataList.InvoiceWithUniqueID(Invoice.UniqueID);
                Assert.Equal("Harbour Supplies", Stored.CustomerData.CompanyName);
                Assert.Equal("Harbour Supplies", Access.QuoteDataList.InvoiceWithUniqueID(Quote.UniqueID).CustomerData.CompanyName);
                Assert.Equal("Rope Works", Access.OrdersDataList.InvoiceWithUniqueID(Order.UniqueID).CustomerData.CompanyName);

                // ReloadInvoice reads the stored invoice back over changes held in memory.
                Stored.InvoiceID = "changed";
                Access.ReloadInvoice(Stored);
                Assert.Equal("INV1", Stored.InvoiceID);

                // Removes one document of each kind (QUO1, PO2, INV2) through the reopened lists.
                // The final checks then show that each delete hit only its own table, and only
                // that row.
                Access.Delete(Access.QuoteDataList.InvoiceWithUniqueID(Quote.UniqueID));
                Access.Delete(Access.OrdersDataList.InvoiceWithUniqueID(Order2.UniqueID));
                Access.Delete(Access.InvoiceDataList.InvoiceWithUniqueID(Invoice2.UniqueID));
                Access = Folder.Reopen(Access);
                Assert.Equal(new[] { "INV1", "INV3" }, Numbers(Access.InvoiceDataList));
                Assert.Equal(new[] { "QUO2", "QUO3" }, Numbers(Access.QuoteDataList));
                Assert.Equal(new[] { "PO1" }, Numbers(Access.OrdersDataList));
                Access.Dispose();
            }
        }

        [Fact]
        public void J09_ItemsOfOneDocumentAreReloadedReplacedAndDeletedLeavingAnothersAlone()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                // Both documents get one stored item each from Document. A null party keeps the
                // test to items only.
                CInvoiceData First = Document(Access, CInvoiceData.T_KIND.INVOICE, "INV1", null, DateTime.Today, 1m, 10m);
                CInvoiceData Other = Document(Access, CInvoiceData.T_KIND.QUOTE, "QUO1", null, DateTime.Today, 2m, 5m);
                CInvoiceItem Second = Line(First, 3m, 1m, 0m);
                // One AddData call writes items of two parents at once. Each document then has 2
                // items: the one from Document plus one added here.
                Access.AddData(new List<CInvoiceItem> { Second, Line(Other, 1m, 1m, 0m) });
                Assert.Equal(2, Access.LoadItemsForInvoice(First).Count);
                Assert.Equal(2, Access.LoadItemsForInvoice(Other).Count);
                // A new document that has never been saved matches no stored items, so the result
                // is empty rather than an error.
                Assert.Empty(Access.LoadItemsForInvoice(new CInvoiceData()));

                // Reload reads the stored values over changes held in memory.
                Second.Quantity = 99m;
                // Reload turns the in-memory 99 back into the stored 3. With unit price 1 and no
                // VAT, a total of 3 shows the stored quantity came back (99 would give 99).
                Access.Reload(Second);
                First.Items.Clear();
                First.Items.Add(Second);
                Assert.Equal(3m, First.Total);

                // Replacing First's items with one 4 × 2.5 line leaves a single item totalling 10,
                // while Other still has its 2.
                Access.ReplaceItemsForParentID(First.UniqueID, new List<CInvoiceItem> { Line(First, 4m, 2.5m, 0m) });
                ArrayList Replaced = Access.LoadItemsForInvoice(First);
                Assert.Single(Replaced);
                First.Items.Clear();
                First.Items.AddRange(Replaced);
                Assert.Equal(10m, First.Total);
                Assert.Equal(2, Access.LoadItemsForInvoice(Other).Count);

                // Deleting one item of Other and then every item of First shows that both deletes
                // stay inside one parent.
                Access.Delete((CInvoiceItem)Access.LoadItemsForInvoice(Other)[0]);
                Assert.Single(Access.LoadItemsForInvoice(Other));
                Access.DeleteItemsForParentID(First.UniqueID);
                Assert.Empty(Access.LoadItemsForInvoice(First));
                Assert.Single(Access.LoadItemsForInvoice(Other));

                // A parent ID of text, not digits, reaches its own rows and no others.
                Access.AddData(new List<CInvoiceItem> { new CInvoiceItem { UniqueParentID = "A-1" }, new CInvoiceItem { UniqueParentID = "A-2" } });
                // A-1's single row is replaced by two and A-2's row is removed. Only Other's
                // remaining item and the two A-1 rows should be left, in that row order.
                Access.ReplaceItemsForParentID("A-1", new List<CInvoiceItem> { new CInvoiceItem { UniqueParentID = "A-1" }, new CInvoiceItem { UniqueParentID = "A-1" } });
                Access.DeleteItemsForParentID("A-2");
                Assert.Equal(new[] { Other.UniqueID, "A-1", "A-1" },
                    new TableData<CInvoiceItem>(Access.Connection, "k", "").GetItems().Select(I => I.UniqueParentID).ToArray());
                Access.Dispose();
            }
        }

        [Fact]
        public void J09_TotalsWorkOutNetVatDiscountPaymentsCreditNotesAndDaysOverdue()
        {
            using (TestFolder Folder = new TestFolder())
            {
                // Sets round-up as the static rounding mode first, so the pennies below don't
                // depend on which test ran before.
                NumericConversions.SetRoundUp();
                CDataAccess Access = Folder.CreateCompanyFile();
                CInvoiceData Invoice = new CInvoiceData(Access, CInvoiceData.T_KIND.INVOICE);
                // 2 × 50 with VAT at 20%: net 100, VAT 20.
                Invoice.Items.Add(Line(Invoice, 2m, 50m, 20m));
                CInvoiceItem Discounted = Line(Invoice, 3m, 9.99m, 5m);
                // A 10% discount on 3 × 9.99 = 29.97 is 2.997, taken as 3.00, which leaves 26.97
                // net.
                Discounted.Discount = new CDiscount { DiscountType = CDiscount.T_DISCOUNT.PERCENTAGE, Value = 10m };
                Invoice.Items.Add(Discounted);
                // Net 100 + (29.97 - 3.00); VAT 20.00 at 20% and 1.35 at 5% (26.97 x 5% = 1.3485).
                Assert.Equal(126.97m, Invoice.Total);
                // 126.97 net plus 20.00 and 1.35 of VAT gives 148.32.
                Assert.Equal(148.32m, Invoice.TotalIncVAT);
                Assert.False(Invoice.IsCreditNote);

                Invoice.Payments.Add(new CPayment { Amount = 40m });
                Invoice.Payments.Add(new CPayment { Amount = 8.32m });
                // 40 + 8.32 = 48.32 paid, so 148.32 − 48.32 leaves 100 outstanding. The extra 100
                // payment brings it to zero, which counts as paid in full.
                Assert.Equal(48.32m, Invoice.SumOfPayments);
                Assert.Equal(100m, Invoice.Outstanding);
                Assert.False(Invoice.PaidinFull);
                Invoice.Payments.Add(new CPayment { Amount = 100m });
                Assert.True(Invoice.PaidinFull);

                CInvoiceData Credit = new CInvoiceData(Access, CInvoiceData.T_KIND.INVOICE);
                // A negative quantity makes a credit note: −1 × 10 plus 20% VAT gives −12
                // outstanding. That is not paid in full until a −12 payment clears it.
                Credit.Items.Add(Line(Credit, -1m, 10m, 20m));
                Assert.True(Credit.IsCreditNote);
                Assert.Equal(-12m, Credit.Outstanding);
                Assert.False(Credit.PaidinFull);
                Credit.Payments.Add(new CPayment { Amount = -12m });
                Assert.True(Credit.PaidinFull);

                // Due 30 days after a date 40 days ago: 10 days overdue; with 60 days' terms, none.
                Credit.Date = DateTime.Today.AddDays(-40);
                Credit.PaymentTerm = 30;
                Assert.Equal(DateTime.Today.AddDays(-10), Credit.DueDate);
                Assert.Equal(10, Credit.DaysOverdue);
                // The credit note is 10 days past its due date and also settled by its −12
                // payment, yet OverDue must still read false.
                Assert.False(Credit.OverDue);
                Invoice.Date = Credit.Date;
                Invoice.PaymentTerm = 30;
                // Removes the 100 payment, which puts 100 back outstanding on a document due 10
                // days ago, so it is overdue.
                Invoice.Payments.RemoveAt(2);
                Assert.True(Invoice.OverDue);
                // Sixty days' terms move the due date 20 days ahead. DaysOverdue then reads 0
                // rather than a negative count.
                Invoice.PaymentTerm = 60;
                Assert.Equal(0, Invoice.DaysOverdue);
                Assert.False(Invoice.OverDue);
                Access.Dispose();
            }
        }

        [Fact]
        public void J10_PaymentsOfOneInvoiceAreSavedReloadedAndDeleted()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CInvoiceData First = Document(Access, CInvoiceData.T_KIND.INVOICE, "INV1", null, DateTime.Today, 1m, 100m);
                CInvoiceData Other = Document(Access, CInvoiceData.T_KIND.INVOICE, "INV2", null, DateTime.Today, 1m, 100m);
                // Part has a fixed date, so the Reload below can tell the stored date from the
                // Today written over it in memory.
                CPayment Part = Payment(Access, First, 30m, new DateTime(2026, 3, 5));
                Payment(Access, Other, 5m, DateTime.Today);
                // A payment written through AddData, not Payment, must still load for First, after
                // the 30 and in stored order.
                Access.AddData(new List<CPayment> { new CPayment { Amount = 20m, UniqueParentID = First.UniqueID } });

                ArrayList Payments = Access.LoadPaymentsForInvoice(First);
                Assert.Equal(new[] { 30m, 20m }, Payments.Cast<CPayment>().Select(P => P.Amount).ToArray());
                Assert.Single(Access.LoadPaymentsForInvoice(Other));
                Assert.Empty(Access.LoadPaymentsForInvoice(new CInvoiceData()));

                Part.Amount = 99m;
                Part.Date = DateTime.Today;
                // Reload restores the stored amount and date over the in-memory changes, and keeps
                // the parent link.
                Access.Reload(Part);
                Assert.Equal(30m, Part.Amount);
                Assert.Equal(new DateTime(2026, 3, 5), Part.Date);
                Assert.Equal(First.UniqueID, Part.UniqueParentID);

                // Deleting Part leaves First with only the 20 payment and doesn't touch Other's 5.
                Access.Delete(Part);
                Assert.Equal(new[] { 20m }, Access.LoadPaymentsForInvoice(First).Cast<CPayment>().Select(P => P.Amount).ToArray());
                Assert.Single(Access.LoadPaymentsForInvoice(Other));
                Access.Dispose();

                // An XML company file keeps no payment rows.
                Assert.Empty(CDataAccess.CreateDefaultAccessObject(Folder.Path + "/", "Company.xml").LoadPaymentsForInvoice(First));
            }
        }

        [Fact]
        public void J10_EveryPaymentKindSurvivesItsStorageKeyXmlAndRow()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CInvoiceData Invoice = Document(Access, CInvoiceData.T_KIND.INVOICE, "INV1", null, DateTime.Today, 1m, 100m);
                // Each payment kind is checked in three ways: through its string key, through an
                // XML element, and through a database row reloaded into an empty CPayment by ID
                // alone.
                foreach (CPayment.T_PAYMENT_KIND Kind in Enum.GetValues(typeof(CPayment.T_PAYMENT_KIND)))
                {
                    Assert.Equal(Kind, CPayment.PaymentKindFromString(CPayment.PaymentKindToString(Kind)));

                    CPayment Paid = Payment(Access, Invoice, 12.5m, new DateTime(2026, 3, 5), Kind);
                    // A reference that includes the kind makes each XML round trip carry a
                    // different value.
                    Paid.UniqueReference = "REF-" + Kind;
                    CSimpleXmlElement Element = new CSimpleXmlElement("Payment");
                    Assert.True(Paid.AddToData(Element));
                    CPayment FromXml = new CPayment();
                    Assert.True(FromXml.LoadFromData(Element));
                    Assert.Equal(Kind, FromXml.Kind);
                    Assert.Equal(new DateTime(2026, 3, 5), FromXml.Date);
                    Assert.Equal(12.5m, FromXml.Amount);
                    Assert.Equal("REF-" + Kind, FromXml.UniqueReference);

                    CPayment FromRow = new CPayment();
                    FromRow.SetID(Paid.GetID());
                    Access.Reload(FromRow);
                    Assert.Equal(Kind, FromRow.Kind);
                }
                // An unknown key reads as cash.
                Assert.Equal(CPayment.T_PAYMENT_KIND.Cash, CPayment.PaymentKindFromString("no such kind"));
                Access.Dispose();
            }
        }

        [Fact]
        public void J10_PaymentNotesAndDescriptionShowTheDescriptionOrTheKindAndTheReference()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CInvoiceData Invoice = Document(Access, CInvoiceData.T_KIND.INVOICE, "INV1", null, DateTime.Today, 1m, 100m);
                CInvoiceData Credit = Document(Access, CInvoiceData.T_KIND.INVOICE, "CN7", null, DateTime.Today, -1m, 30m);
                // The expected strings below put this value between the kind or description text
                // and the reference.
                string Separator = A.b.av(6794);

                CPayment Cheque = new CPayment { Kind = CPayment.T_PAYMENT_KIND.Cheque };
                // With no reference and no description, both methods give just the kind's resource
                // text.
                Assert.Equal(Resource.PAYMENT_KIND_CHEQUE, Cheque.PaymentDescriptionOrKind(Invoice));
                Assert.Equal(Resource.PAYMENT_KIND_CHEQUE, CPayment.PaymentNotes(Cheque, Invoice, Access));
                Cheque.UniqueReference = "000123";
                Assert.Equal(Resource.PAYMENT_KIND_CHEQUE + Separator + "000123", CPayment.PaymentNotes(Cheque, Invoice, Access));
                // A description takes the place of the kind text in both methods. The reference is
                // still added after the separator.
                Cheque.PaymentDescription = "Cheque from head office";
                Assert.Equal("Cheque from head office", Cheque.PaymentDescriptionOrKind(Invoice));
                Assert.Equal("Cheque from head office" + Separator + "000123", CPayment.PaymentNotes(Cheque, Invoice, Access));

                // A credit-note payment's reference is the other document's UniqueID, shown as its number.
                CPayment Against = new CPayment { Kind = CPayment.T_PAYMENT_KIND.CreditNote, UniqueReference = Credit.UniqueID };
                // The payment's reference is Credit.UniqueID, and the notes show the number of the
                // document it names, CN7.
                Assert.Equal(Resource.PAYMENT_KIND_AGAINST_CREDIT_NOTE + Separator + "CN7", CPayment.PaymentNotes(Against, Invoice, Access));
                // Described from the credit note's side, the same kind reads as a payment against
                // an invoice.
                Assert.Equal(Resource.PAYMENT_KIND_AGAINST_INVOICE, Against.PaymentDescriptionOrKind(Credit));
                Against.UniqueReference = "424242";
                // A reference that matches no document leaves only the kind text, with no
                // separator.
                Assert.Equal(Resource.PAYMENT_KIND_AGAINST_CREDIT_NOTE, CPayment.PaymentNotes(Against, Invoice, Access));
                Access.Dispose();
            }
        }

        [Fact]
        public void J11_EnsureAllInvoiceDataLoadedAttachesPaymentsAndItemsOnce()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CInvoiceData Invoice = Document(Access, CInvoiceData.T_KIND.INVOICE, "INV1", null, DateTime.Today, 1m, 100m);
                // This second item is saved but not added to Invoice.Items. Only the reload below
                // sees it: 100 + 20 = 120 net, less 30 + 10 paid, leaves 80 outstanding.
                Access.Save(Line(Invoice, 1m, 20m, 0m));
                Payment(Access, Invoice, 30m, DateTime.Today);
                Payment(Access, Invoice, 10m, DateTime.Today);
                CInvoiceData Quote = Document(Access, CInvoiceData.T_KIND.QUOTE, "QUO1", null, DateTime.Today, 1m, 7m);
                CInvoiceData Order = Document(Access, CInvoiceData.T_KIND.PURCHASE_ORDER, "PO1", null, DateTime.Today, 1m, 8m);
                // Bare is stored with no items and no payments. It checks that loading attaches
                // nothing to an empty document.
                CInvoiceData Bare = new CInvoiceData(Access, CInvoiceData.T_KIND.INVOICE);
                Access.SaveInvoice(Bare);

                Access = Folder.Reopen(Access);
                // A reopened file starts with the flag off, before any items or payments are
                // attached.
                Assert.False(Access.InvoiceItemsAndPaymentsLoaded);
                // The second pass checks that a repeated call doesn't add items or payments again:
                // the counts must stay at 2.
                for (int Pass = 0; Pass < 2; Pass++)
                {
                    Access.EnsureAllInvoiceDataLoaded();
                    Assert.True(Access.InvoiceItemsAndPaymentsLoaded);
                    CInvoiceData Stored = Access.InvoiceDataList.InvoiceWithUniqueID(Invoice.UniqueID);
                    Assert.Equal(2, Stored.Items.Count);
                    Assert.Equal(2, Stored.Payments.Count);
                    Assert.Equal(80m, Stored.Outstanding);
                    Assert.Single(Access.QuoteDataList.InvoiceWithUniqueID(Quote.UniqueID).Items);
                    Assert.Single(Access.OrdersDataList.InvoiceWithUniqueID(Order.UniqueID).Items);
                    CInvoiceData StoredBare = Access.InvoiceDataList.InvoiceWithUniqueID(Bare.UniqueID);
                    Assert.Empty(StoredBare.Items);
                    Assert.Empty(StoredBare.Payments);
                }
                Access.Dispose();
            }
        }

        // A file of the old model: round-up off and the model check not yet done.
        static CDataAccess OldModelFile(TestFolder Folder, string Name, decimal UnitPrice)
        {
            // Writes the old-model flags into the company record. The optional invoice uses VAT at
            // 10%, and a UnitPrice of 0 means no invoice. The file is then reopened so the flags
            // are read back as an existing file's settings.
            CDataAccess Access = Folder.CreateCompanyFile(Name);
            CCompanyData Company = Access.CompanyData;
            Company.RoundUp = false;
            Company.NewModelCheckDone = false;
            Access.Save(Company);
            if (UnitPrice != 0m)
            {
                Document(Access, CInvoiceData.T_KIND.INVOICE, "INV1", null, DateTime.Today, 1m, UnitPrice, 10m);
            }
            return Folder.Reopen(Access, Name);
        }

        [Fact]
        public void J11_ModelCheckKeepsRoundUpOnlyWhereBothModesGiveTheSameTotals()
        {
            using (TestFolder Folder = new TestFolder())
            {
                // 10.10 at 10% is 1.01 under both modes: round-up is turned on.
                NumericConversions.SetRoundEven();
                // The static mode starts at round-to-even. 10.10 × 10% = 1.01 exactly, with no
                // midpoint, so both modes agree and the check turns RoundUp on, marks the check
                // done and switches the static mode to AwayFromZero.
                CDataAccess Agrees = OldModelFile(Folder, "Agrees.db5", 10.10m);
                Agrees.EnsureAllInvoiceDataLoaded();
                Assert.True(Agrees.CompanyData.RoundUp);
                Assert.True(Agrees.CompanyData.NewModelCheckDone);
                Assert.Equal(MidpointRounding.AwayFromZero, NumericConversions.RoundUpValue());
                Agrees.Dispose();

                // 0.05 at 10% is a half-penny of VAT: 0.06 rounded up, 0.05 rounded to even.
                CDataAccess Differs = OldModelFile(Folder, "Differs.db5", 0.05m);
                // 0.05 × 10% = 0.005: away from zero gives 0.01 VAT (total 0.06), to even gives
                // 0.00 (total 0.05). Because they differ, RoundUp stays off and the static mode
                // stays ToEven.
                Differs.EnsureAllInvoiceDataLoaded();
                Assert.False(Differs.CompanyData.RoundUp);
                Assert.Equal(MidpointRounding.ToEven, NumericConversions.RoundUpValue());
                Assert.Equal(0.05m, Differs.InvoiceDataList.InvoiceAtIndex(0).TotalIncVAT);
                Differs.Dispose();

                CDataAccess Empty = OldModelFile(Folder, "Empty.db5", 0m);
                // With no invoices there is nothing to disagree on, so PerformModelCheck picks
                // AwayFromZero and turns RoundUp on.
                Assert.Equal(MidpointRounding.AwayFromZero, Empty.PerformModelCheck());
                Assert.True(Empty.CompanyData.RoundUp);
                Empty.Dispose();

                // A file already on round-up is not checked again.
                NumericConversions.SetRoundUp();
                CDataAccess New = Folder.CreateCompanyFile("New.db5");
                // The same 0.05 invoice in a new round-up file stays at 0.06 after loading, so the
                // check doesn't switch it to even.
                Document(New, CInvoiceData.T_KIND.INVOICE, "INV1", null, DateTime.Today, 1m, 0.05m, 10m);
                New = Folder.Reopen(New, "New.db5");
                New.EnsureAllInvoiceDataLoaded();
                Assert.True(New.CompanyData.RoundUp);
                Assert.Equal(0.06m, New.InvoiceDataList.InvoiceAtIndex(0).TotalIncVAT);
                New.Dispose();
            }
        }

        [Fact]
        public void J12_RecurringDocumentsAreSavedToTheirOwnTableListedAndDeleted()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerData Monthly = Party(Access, "Monthly Ltd");
                CCustomerData Once = Party(Access, "Once Ltd");
                // Marked IsRecurring, this document goes to the recurring table through
                // SaveInvoice and is not listed among invoices after the reopen.
                CInvoiceData Recurring = new CInvoiceData(Access, CInvoiceData.T_KIND.INVOICE);
                Recurring.InvoiceID = "REC1";
                Recurring.CustomerData = Monthly;
                Recurring.IsRecurring = true;
                Access.SaveInvoice(Recurring);
                Document(Access, CInvoiceData.T_KIND.INVOICE, "INV1", Once, DateTime.Today, 1m, 5m);
                // AddRecurringTransactions writes REC2, which has no customer. It is listed with
                // REC1 in stored order.
                Access.AddRecurringTransactions(new List<CInvoiceData> { new CInvoiceData(Access, CInvoiceData.T_KIND.INVOICE) { InvoiceID = "REC2", IsRecurring = true } });

                Access = Folder.Reopen(Access);
                Assert.Equal(new[] { "INV1" }, Numbers(Access.InvoiceDataList));
                List<CInvoiceData> Listed = Access.GetRecurringTransactions();
                Assert.Equal(new[] { "REC1", "REC2" }, Listed.Select(R => R.InvoiceID).ToArray());
                // Each listed document has this file as its data access, which finds its customer.
                CCustomerData StoredMonthly = Access.CustomerDataList.CustomerRecord("Monthly Ltd");
                // Assert.Same requires that the listed document resolves its customer to the exact
                // object held in the reopened CustomerDataList, not to a copy.
                Assert.Same(StoredMonthly, Listed[0].CustomerData);
                Assert.Same(Listed[0], CDataAccess.GetInvoiceWithCustomer(Listed, StoredMonthly));
                Assert.True(Access.RecurringInvoiceForCustomer(StoredMonthly));
                // Once Ltd has only an ordinary invoice, so it has no recurring document.
                Assert.False(Access.RecurringInvoiceForCustomer(Access.CustomerDataList.CustomerRecord("Once Ltd")));

                // Deleting REC1 leaves REC2 and removes Monthly Ltd's recurring match.
                Access.DeleteRecurringTransaction(Listed[0]);
                Assert.Equal(new[] { "REC2" }, Access.GetRecurringTransactions().Select(R => R.InvoiceID).ToArray());
                Assert.False(Access.RecurringInvoiceForCustomer(StoredMonthly));
                Access.Dispose();

                // An XML company file has no recurring documents.
                Assert.False(CDataAccess.CreateDefaultAccessObject(Folder.Path + "/", "Company.xml").RecurringInvoiceForCustomer(StoredMonthly));
            }
        }
    }
}
