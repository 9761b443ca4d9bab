/*
 * Tests that an XML company file created with defaults keeps its customers, messages, products,
 * invoices, quotes, currency symbol and tax name through Save and reopen. They also check that
 * Reload drops unsaved in-memory changes, that a read-only object's Save writes nothing, and that
 * CopyXmlIntoAccessDB carries each section into a database company file. Each test works inside a
 * TestFolder that its using block disposes. The private helpers fill an access object with one
 * fixed set of records and read back message texts, so the reopen and copy tests check the same
 * expected values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PelviMexUtilities;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class XmlCompanyFileTests
    {
        [Fact]
        public void J04_XmlCompanyFileKeepsItsSectionsAcrossSaveAndReopen()
        {
            using (TestFolder Folder = new TestFolder())
            {
                // The returned object is discarded, and the next line opens Company.xml from a
                // Data subfolder of the path passed here, so the test relies on the default file
                // being written there.
                CDataAccess.CreateDefaultAccessObject(Folder.Path + "/", "Company.xml");
                CDataAccess Access = CDataAccess.CreateAccessObject(Path.Combine(Folder.Path, "Data"), "Company.xml");
                // A freshly written default file is expected to be XML-backed and flagged Default,
                // with VAT rates 0, 5 and 20 in that order, five payment terms and rounding up.
                Assert.False(Access.UsingADO);
                Assert.True(Access.Default);
                Assert.Equal(new[] { 0m, 5m, 20m }, Access.VATRates.Select(R => R.VATRateValue).ToArray());
                Assert.Equal(5, Access.PaymentTerms.Count);
                Assert.True(Access.CompanyData.RoundUp);

                FillXmlCompanyFile(Access);
                Assert.True(Access.Save());

                CDataAccess Reopened = CDataAccess.CreateAccessObject(Path.Combine(Folder.Path, "Data"), "Company.xml");
                // After a save with data, the reopened file is no longer flagged Default, while
                // its three default VAT rates remain.
                Assert.False(Reopened.Default);
                Assert.Equal(3, Reopened.VATRates.Count);
                Assert.NotNull(Reopened.CustomerDataList.CustomerRecord("Harbour Supplies"));
                Assert.Contains("Pay within the month", Messages(Reopened));
                Assert.Equal(1, Reopened.ProductList.NumberOfProducts);
                Assert.Equal("QUO0003", Reopened.QuoteDataList.InvoiceAtIndex(0).InvoiceID);
                CInvoiceData Invoice = Reopened.InvoiceDataList.InvoiceAtIndex(0);
                Assert.Equal("INV0007", Invoice.InvoiceID);
                Assert.Single(Invoice.Items);
                Assert.Single(Invoice.Payments);
                Assert.Equal("€", Reopened.CurrencySymbol);
                Assert.Equal("GST", Reopened.TaxName);
            }
        }

        [Fact]
        public void J04_ReloadDropsCachedListsAndAReadOnlySaveWritesNothing()
        {
            using (TestFolder Folder = new TestFolder())
            {
                // A file name that does not exist in the folder gives null rather than an access
                // object.
                Assert.Null(CDataAccess.CreateAccessObject(Folder.Path, "Missing.xml"));
                CDataAccess Access = CDataAccess.CreateDefaultAccessObject(Folder.Path + "/", "Company.xml");
                CCustomerData Customer = new CCustomerData();
                Customer.CompanyName = "Not Saved";
                Access.CustomerDataList.AddCustomer(Customer);
                Access.TaxName = "GST";
                // Reload is handed the object's own root element, yet the asserts below expect the
                // unsaved customer and the changed tax name to be gone.
                Access.Reload(Access.RootElement);
                Assert.Equal(0, Access.CustomerDataList.NumberOfCustomers);
                Assert.NotEqual("GST", Access.TaxName);

                // No factory hands out a read-only object, so the private constructor is used.
                ConstructorInfo Constructor = typeof(CDataAccess).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance,
                    null, new[] { typeof(CSimpleXmlElement), typeof(string), typeof(bool) }, null);
                string Target = Path.Combine(Folder.Path, "ReadOnly.xml");
                // The third argument set to true gives an object whose Save returns true but
                // leaves no file at Target.
                CDataAccess ReadOnly = (CDataAccess)Constructor.Invoke(new object[] { Access.RootElement, Target, true });
                Assert.True(ReadOnly.Save());
                Assert.False(File.Exists(Target));
            }
        }

        [Fact]
        public void J05_CopyXmlIntoAccessDBMovesEverySection()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Xml = CDataAccess.CreateDefaultAccessObject(Folder.Path + "/", "Company.xml");
                FillXmlCompanyFile(Xml);
                Xml.Save();
                // Reopening from disk makes the copy read the saved file rather than the object
                // filled in memory.
                Xml = CDataAccess.CreateAccessObject(Path.Combine(Folder.Path, "Data"), "Company.xml");
                CDataAccess Database = Folder.CreateCompanyFile();

                CDataAccess.CopyXmlIntoAccessDB(Xml, Database);
                // The database is disposed before the copy is reopened from Company.db5 in the
                // same folder.
                Database.Dispose();

                CDataAccess Copy = CDataAccess.CreateDBAccessObject(Folder.Path, "Company.db5", true);
                // Invoice data is loaded before InvoiceAtIndex is used on the invoice and quote
                // lists below.
                Copy.EnsureAllInvoiceDataLoaded();
                // The copied VAT rates are sorted before comparing, so only the set of values is
                // checked, not their order.
                Assert.Equal(new[] { 0m, 5m, 20m }, Copy.VATRates.Select(R => R.VATRateValue).OrderBy(V => V).ToArray());
                Assert.Equal(5, Copy.PaymentTerms.Count);
                Assert.Equal("€", Copy.ControlData.CurrencySymbol);
                Assert.Equal("GST", Copy.ControlData.TaxName);
                Assert.NotNull(Copy.CustomerDataList.CustomerRecord("Harbour Supplies"));
                Assert.Contains("Pay within the month", Messages(Copy));
                Assert.Equal("WIDGET", Copy.ProductList.ProductAtIndex(0).ItemCode);

                CInvoiceData Invoice = Copy.InvoiceDataList.InvoiceAtIndex(0);
                Assert.Equal("INV0007", Invoice.InvoiceID);
                Assert.Single(Invoice.Items);
                // The item holds 2 at 10, giving 20; its 20 VAT rate does not show in the expected
                // total.
                Assert.Equal(20m, Invoice.Total);
                // Single also fails unless exactly one payment was copied.
                Assert.Equal(5m, Invoice.Payments.Cast<CPayment>().Single().Amount);
                CInvoiceData Quote = Copy.QuoteDataList.InvoiceAtIndex(0);
                Assert.Equal("QUO0003", Quote.InvoiceID);
                Assert.Single(Quote.Items);
                // The quote's single item is 1 at 99, giving 99.
                Assert.Equal(99m, Quote.Total);
                Copy.Dispose();
            }
        }

        // Adds a customer, a message, a product, an invoice with an item and a payment, a quote
        // with an item, a currency symbol and a tax name to an XML company file held in memory.
        private static void FillXmlCompanyFile(CDataAccess Access)
        {
            CCustomerData Customer = new CCustomerData();
            Customer.CompanyName = "Harbour Supplies";
            Access.CustomerDataList.AddCustomer(Customer);
            CCustomerMessage Message = new CCustomerMessage();
            Message.Message = "Pay within the month";
            Access.CustomerMessageList.Add(Message);
            ProductData Product = new ProductData();
            Product.ItemCode = "WIDGET";
            Access.ProductList.AddProduct(Product);

            CInvoiceData Invoice = new CInvoiceData(Access, CInvoiceData.T_KIND.INVOICE);
            Invoice.InvoiceID = "INV0007";
            Invoice.Items.Add(NewItem(2m, 10m));
            CPayment Payment = new CPayment();
            Payment.Amount = 5m;
            Invoice.Payments.Add(Payment);
            // The invoice is passed as a one-element list, and both the reopen and copy tests
            // expect it at index 0.
            Access.InvoiceDataList.LoadInvoicesFromData(new List<CInvoiceData> { Invoice }, Access);

            CInvoiceData Quote = new CInvoiceData(Access, CInvoiceData.T_KIND.QUOTE);
            Quote.InvoiceID = "QUO0003";
            Quote.Items.Add(NewItem(1m, 99m));
            Access.QuoteDataList.LoadQuotesFromData(new List<CInvoiceData> { Quote }, Access);

            Access.CurrencySymbol = "€";
            Access.TaxName = "GST";
        }

        /// <summary>
        /// Builds an item described as Widgets with a fixed VAT rate of 20, so only the quantity
        /// and unit price passed in vary between the invoice and the quote.
        /// </summary>
        private static CInvoiceItem NewItem(decimal Quantity, decimal UnitPrice)
        {
            CInvoiceItem Item = new CInvoiceItem();
            Item.Description = "Widgets";
            Item.Quantity = Quantity;
            Item.UnitPrice = UnitPrice;
            Item.VATRate = 20m;
            return Item;
        }

        private static List<string> Messages(CDataAccess Access)
        {
            // Reads each message text by index from 0 to NumberOfMessages minus one so tests can
            // use Assert.Contains; with no messages the list is empty.
            return Enumerable.Range(0, Access.CustomerMessageList.NumberOfMessages)
                .Select(n => Access.CustomerMessageList.MessageAtIndex(n).Message).ToList();
        }
    }
}
