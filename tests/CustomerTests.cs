/*
 * Checks customers and suppliers, their address lists, contacts and messages, both through a
 * company file and through a CCustomerDataList with no file. Customers and suppliers are kept in
 * separate tables and lists, so the first of each kind can share a numeric ID. Most file tests
 * read saved data back through TestFolder.Reopen. NewAccount draws a UniqueID from the list of the
 * account's kind. Listed draws one from a given list and sets ID, account number and email
 * directly. Values marks the default address with a star.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using PelviMexUtilities;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class CustomerTests
    {
        /// <summary>
        /// Builds an unsaved account of the given kind whose UniqueID comes from that kind's
        /// contacts list, so it does not collide with accounts already listed.
        /// </summary>
        static CCustomerData NewAccount(CDataAccess Access, string Name, CCustomerData.T_TYPE Kind)
        {
            CCustomerData Account = new CCustomerData();
            Account.CompanyName = Name;
            Account.DataType = Kind;
            Account.SetUniqueID(Access.ContactsList(Kind).UniqueCustomerID());
            return Account;
        }

        /// <summary>
        /// Sets the numeric ID by hand, because these list tests have no file to number rows.
        /// Account number and email default to empty.
        /// </summary>
        static CCustomerData Listed(CCustomerDataList List, string Name, int ID, string AccountNumber = "", string Email = "")
        {
            CCustomerData Account = new CCustomerData();
            Account.CompanyName = Name;
            Account.ID = ID;
            Account.AccountNumber = AccountNumber;
            Account.EmailAddress = Email;
            Account.SetUniqueID(List.UniqueCustomerID());
            return Account;
        }

        static string[] Values(List<AddressData> Addresses)
        {
            // Renders each address as its value, with a leading "*" on the default one, so both
            // order and default compare in one array.
            return Addresses.Select(A => (A.IsDefault ? "*" : "") + A.Value).ToArray();
        }

        [Fact]
        public void J06_CustomerAndSupplierComeBackInTheirOwnListsAndAreDeletedFromTheirOwnTables()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerData Customer = NewAccount(Access, "Acme", CCustomerData.T_TYPE.Customers);
                Customer.EmailAddress = "sales@acme.test";
                Access.Save(Customer);
                Access.Save(NewAccount(Access, "Bolts Ltd", CCustomerData.T_TYPE.Suppliers));
                Access = Folder.Reopen(Access);

                Assert.Equal(1, Access.CustomerDataList.NumberOfCustomers);
                Assert.Equal(1, Access.SupplierDataList.NumberOfCustomers);
                CCustomerData Acme = Access.ContactRecord("Acme", CCustomerData.T_TYPE.Customers);
                CCustomerData Bolts = Access.ContactRecord("Bolts Ltd", CCustomerData.T_TYPE.Suppliers);
                Assert.Equal("sales@acme.test", Acme.EmailAddress);
                Assert.Equal(CCustomerData.T_TYPE.Suppliers, Bolts.DataType);
                // Each table numbers its own rows, so the first customer and the first supplier
                // carry the same ID.
                Assert.Equal(Acme.ID, Bolts.ID);
                // ContactRecord matches the name exactly, unlike CustomerRecord further on, which
                // ignores case. It looks only in the list of the given kind.
                Assert.Null(Access.ContactRecord("acme", CCustomerData.T_TYPE.Customers));
                Assert.Null(Access.ContactRecord("Bolts Ltd", CCustomerData.T_TYPE.Customers));

                // Deleting the supplier goes to the supplier table, so the customer with the same
                // ID is untouched.
                Access.Delete(Bolts);
                Access = Folder.Reopen(Access);
                Assert.Equal(0, Access.SupplierDataList.NumberOfCustomers);
                Assert.NotNull(Access.CustomerDataList.CustomerRecord("Acme"));

                Access.Delete(Access.CustomerDataList.CustomerRecord("Acme"));
                Access = Folder.Reopen(Access);
                Assert.Equal(0, Access.CustomerDataList.NumberOfCustomers);
                Access.Dispose();
            }
        }

        [Fact]
        public void J06_AddCustomersUsesTheTableOfTheFirstEntryAndDeleteAllEmptiesOneTable()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                // AddCustomers writes the whole batch to the table of the first entry's kind. Both
                // accounts here go to suppliers, Customer Two included, and the next batch, which
                // starts with a customer, goes to customers.
                Access.AddCustomers(new List<CCustomerData>
                {
                    NewAccount(Access, "Supplier One", CCustomerData.T_TYPE.Suppliers),
                    NewAccount(Access, "Customer Two", CCustomerData.T_TYPE.Customers),
                });
                Access.AddCustomers(new List<CCustomerData> { NewAccount(Access, "Customer Three", CCustomerData.T_TYPE.Customers) });
                Access = Folder.Reopen(Access);
                Assert.Equal(2, Access.SupplierDataList.NumberOfCustomers);
                Assert.NotNull(Access.SupplierDataList.CustomerRecord("Customer Two"));
                Assert.Equal(1, Access.CustomerDataList.NumberOfCustomers);

                // DeleteAllSuppliers and DeleteAllCustomers each empty only their own table.
                Access.DeleteAllSuppliers();
                Access = Folder.Reopen(Access);
                Assert.Equal(0, Access.SupplierDataList.NumberOfCustomers);
                Assert.Equal(1, Access.CustomerDataList.NumberOfCustomers);
                Access.DeleteAllCustomers();
                Access = Folder.Reopen(Access);
                Assert.Equal(0, Access.CustomerDataList.NumberOfCustomers);
                Access.Dispose();
            }
        }

        [Fact]
        public void J06_CustomerListRefusesANameClashAndDeleteGivesTheNextInNameOrder()
        {
            CCustomerDataList List = new CCustomerDataList(CCustomerData.T_TYPE.Customers);
            // An empty list reports 0 as its highest ID.
            Assert.Equal(0, List.HighestID());
            CCustomerData Zeta = Listed(List, "Zeta", 5);
            CCustomerData Acme = Listed(List, "Acme", 3);
            CCustomerData Bolts = Listed(List, "Bolts", 7);
            foreach (CCustomerData Account in new[] { Zeta, Acme, Bolts })
            {
                Assert.Equal(CCustomerDataList.T_UPDATE_STATUS.Ok, List.AddCustomer(Account));
            }

            CCustomerData Shouting = Listed(List, "ACME", 9);
            // The name check ignores case, so ACME clashes with Acme. The refused account is
            // neither counted nor indexed by UniqueID, and the highest ID stays 7.
            Assert.Equal(CCustomerDataList.T_UPDATE_STATUS.CustomerWithSameNameExistsAlready, List.AddCustomer(Shouting));
            Assert.Equal(3, List.NumberOfCustomers);
            Assert.Null(List.CustomerWithID(Shouting.UniqueID));
            Assert.Equal(7, List.HighestID());

            // Delete returns the account after the deleted one in name order. With Acme, Bolts and
            // Zeta, deleting Acme gives Bolts, and deleting Zeta, the last one, gives null.
            Assert.Same(Bolts, List.Delete(Acme));
            Assert.Null(List.CustomerWithID(Acme.UniqueID));
            Assert.Null(List.Delete(Zeta));
            Assert.Equal(1, List.NumberOfCustomers);
            Assert.Same(Bolts, List.CustomerAtIndex(0));
        }

        [Fact]
        public void J06_CustomerListLoadedAgainHoldsTheNewAccountsInBothIndexes()
        {
            CCustomerDataList List = new CCustomerDataList(CCustomerData.T_TYPE.Customers);
            CCustomerData Acme = Listed(List, "Acme", 3);
            CCustomerData Bolts = Listed(List, "Bolts", 7);
            // Loading again replaces the contents, so Bolts leaves both the positional list and
            // the UniqueID index.
            List.LoadFromData(new List<CCustomerData> { Acme, Bolts });
            List.LoadFromData(new List<CCustomerData> { Acme });
            Assert.Same(Acme, List.CustomerAtIndex(0));
            Assert.Equal(1, List.NumberOfCustomers);
            Assert.Null(List.CustomerWithID(Bolts.UniqueID));

            CSimpleXmlElement Element = new CSimpleXmlElement("Customers");
            // After the round trip through XML, loading with false keeps the stored UniqueID,
            // while loading with true, or with LoadFromDataAssignUniqueID, gives new ones. Each
            // time the index follows the account at position 0.
            List.AddToData(Element);
            List.LoadFromData(Element, false);
            Assert.Equal("Acme", List.CustomerWithID(Acme.UniqueID).CompanyName);
            List.LoadFromData(Element, true);
            Assert.Null(List.CustomerWithID(Acme.UniqueID));
            string Assigned = List.CustomerAtIndex(0).UniqueID;
            List.LoadFromDataAssignUniqueID(Element);
            Assert.Null(List.CustomerWithID(Assigned));
            Assert.Same(List.CustomerAtIndex(0), List.CustomerWithID(List.CustomerAtIndex(0).UniqueID));
        }

        [Fact]
        public void J06_CustomerListLooksUpByIDAccountNumberEmailAndNameAndClashesIgnoreTheCustomerItself()
        {
            CCustomerDataList List = new CCustomerDataList(CCustomerData.T_TYPE.Customers);
            CCustomerData Acme = Listed(List, "Acme", 3, "AC-1", "sales@acme.test");
            CCustomerData Bolts = Listed(List, "Bolts", 42);
            List.AddCustomer(Acme);
            List.AddCustomer(Bolts);

            Assert.Same(Bolts, List.CustomerWithID(Bolts.UniqueID));
            // Account numbers match without regard to case. An account with no number is found by
            // its ID as text, 42 for Bolts, but Acme, which has a number, is not found by its ID,
            // 3.
            Assert.Same(Acme, List.CustomerWithAccountNumber("ac-1"));
            Assert.Same(Bolts, List.CustomerWithAccountNumber("42"));
            Assert.Null(List.CustomerWithAccountNumber("3"));
            // Lookups by email and by name also ignore case.
            Assert.Same(Acme, List.CustomerWithEmailAddress("SALES@ACME.TEST"));
            Assert.Same(Bolts, List.CustomerRecord("bolts"));

            // The clash checks skip the account passed in, so Acme does not clash with itself over
            // ACME or ac-1. Bolts clashes with Acme's name or number in any case.
            Assert.False(List.CustomerNameClash(Acme, "ACME"));
            Assert.True(List.CustomerNameClash(Bolts, "acme"));
            Assert.False(List.CustomerIDClash(Acme, "ac-1"));
            Assert.True(List.CustomerIDClash(Bolts, "AC-1"));
        }

        [Fact]
        public void J07_AddressListsKeepTheirDefaultInStepWithTheCustomersAddresses()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerData Customer = NewAccount(Access, "Acme", CCustomerData.T_TYPE.Customers);
                Customer.Address = "1 Quay Street";
                Customer.DeliveryAddress = "Dock 4";
                Access.Save(Customer);
                CCustomerData Supplier = NewAccount(Access, "Bolts", CCustomerData.T_TYPE.Suppliers);
                Supplier.Address = "Mill Lane";
                Access.Save(Supplier);

                // With no stored address rows yet, the list holds the account's own main address
                // (true) or delivery address (false) as its only, default entry.
                Assert.Equal(new[] { "*1 Quay Street" }, Values(new AddressDataList(Access, Customer, true).Addresses));
                Assert.Equal(new[] { "*Dock 4" }, Values(new AddressDataList(Access, Customer, false).Addresses));
                Assert.Equal(new[] { "*Mill Lane" }, Values(new AddressDataList(Access, Supplier, true).Addresses));
                Access = Folder.Reopen(Access);
                // GetAddresses takes the ID, whether it is a customer, and whether main addresses
                // are wanted. The supplier shares the customer's ID yet gets its own address.
                Assert.Equal(new[] { "*1 Quay Street" }, Values(Access.GetAddresses(Customer.ID, true, true)));
                Assert.Equal(new[] { "*Dock 4" }, Values(Access.GetAddresses(Customer.ID, true, false)));
                Assert.Equal(new[] { "*Mill Lane" }, Values(Access.GetAddresses(Supplier.ID, false, true)));

                // The account is changed but not saved. After a list is built from it,
                // GetAddresses also shows the new address as the default.
                Customer.Address = "2 Harbour Road";
                Assert.Equal(new[] { "*2 Harbour Road" }, Values(new AddressDataList(Access, Customer, true).Addresses));
                Assert.Equal(new[] { "*2 Harbour Road" }, Values(Access.GetAddresses(Customer.ID, true, true)));
                Access.Dispose();
            }
        }

        [Fact]
        public void J07_SetDefaultAddAddressesAndDeleteWorkOnTheAddressTable()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                string LogoFile = Path.Combine(Folder.Path, "logo.png");
                // Saving a logo adds a row that the address delete further on must leave in place.
                using (Bitmap Image = new Bitmap(2, 2))
                {
                    Image.Save(LogoFile, ImageFormat.Png);
                }
                Assert.True(Access.SaveLogo(LogoFile));
                CCustomerData Customer = NewAccount(Access, "Acme", CCustomerData.T_TYPE.Customers);
                Customer.Address = "Head Office";
                Access.Save(Customer);

                AddressDataList Main = new AddressDataList(Access, Customer, true);
                // AddAddresses stores the addresses but leaves this list object holding only its
                // default. A new list reads all three, with the default first.
                Main.AddAddresses(new List<string> { "Branch A", "Branch B" });
                Assert.Single(Main.Addresses);
                Main = new AddressDataList(Access, Customer, true);
                Assert.Equal(new[] { "*Head Office", "Branch A", "Branch B" }, Values(Main.Addresses));

                // SetDefault moves the default mark to Branch B in the stored addresses, not just
                // in this object.
                Main.SetDefault(Main.Addresses[2]);
                Assert.Equal(new[] { "Head Office", "Branch A", "*Branch B" }, Values(Access.GetAddresses(Customer.ID, true, true)));

                // The first address shares its ID with the logo row: only the address goes.
                AddressData First = Main.Addresses[0];
                Assert.Equal(1, First.ID);
                Main.Delete(First);
                Assert.Equal(new[] { "Branch A", "*Branch B" }, Values(Access.GetAddresses(Customer.ID, true, true)));
                Assert.NotNull(Access.Logo());
                Access.Dispose();
            }
        }

        [Fact]
        public void J07_CopyAddressesCopiesTheMainAndDeliveryAddressesToAnotherCustomer()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerData From = NewAccount(Access, "Acme", CCustomerData.T_TYPE.Customers);
                From.Address = "Head Office";
                From.DeliveryAddress = "Dock 4";
                Access.Save(From);
                CCustomerData To = NewAccount(Access, "Acme North", CCustomerData.T_TYPE.Customers);
                To.Address = "North Office";
                To.DeliveryAddress = "Dock 9";
                Access.Save(To);
                new AddressDataList(Access, From, true).AddAddresses(new List<string> { "Branch A" });
                new AddressDataList(Access, From, false).AddAddresses(new List<string> { "Yard B" });

                // Only the source's extra main and delivery addresses are copied. The target's own
                // default stays first and marked, and the source keeps its list.
                Access.CopyAddresses(From, To);
                Assert.Equal(new[] { "*North Office", "Branch A" }, Values(Access.GetAddresses(To.ID, true, true)));
                Assert.Equal(new[] { "*Dock 9", "Yard B" }, Values(Access.GetAddresses(To.ID, true, false)));
                Assert.Equal(new[] { "*Head Office", "Branch A" }, Values(Access.GetAddresses(From.ID, true, true)));
                Access.Dispose();
            }
        }

        [Fact]
        public void J07_ContactsOfACustomerStayApartFromASuppliersAndTheTopOneFillsTheStatementEmail()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerData Customer = NewAccount(Access, "Acme", CCustomerData.T_TYPE.Customers);
                Access.Save(Customer);
                CCustomerData Supplier = NewAccount(Access, "Bolts", CCustomerData.T_TYPE.Suppliers);
                Access.Save(Supplier);
                // With separate tables the first customer and first supplier share an ID, so
                // contacts are kept apart by ForCustomer as well as ParentID.
                Assert.Equal(Customer.ID, Supplier.ID);
                // TopContact counts from 1 and returns null when there is no contact at that
                // position.
                Assert.Null(Customer.TopContact(Access, 1));

                ContactDetail Ann = new ContactDetail { ParentID = Customer.ID, ForCustomer = true, ContactName = "Ann Smith", Title = "Ms", LastName = "Smith" };
                Access.Save(Ann);
                Access.AddData(new List<ContactDetail>
                {
                    new ContactDetail { ParentID = Customer.ID, ForCustomer = true, ContactName = "Bob Jones" },
                    new ContactDetail { ParentID = Supplier.ID, ForCustomer = false, ContactName = "Sam Lee" },
                });
                Assert.Equal(new[] { "Ann Smith", "Bob Jones" }, Access.GetContactDetails(Customer.ID, true).Select(C => C.ContactName).ToArray());
                Assert.Equal("Sam Lee", Supplier.TopContact(Access, 1).ContactName);
                Assert.Equal("Bob Jones", Customer.TopContact(Access, 2).ContactName);
                Assert.Null(Customer.TopContact(Access, 3));

                // The placeholders are filled from the top contact, Ann Smith: <contact> from her
                // contact name, <title> from Ms and <lastname> from Smith.
                CPelviMexEmailTemplate Email = CPelviMexEmailTemplate.Template(new CCustomerStatement(Access, Customer), Customer, Access,
                    new CPelviMexEmailTemplate("", "", "For <contact>", "Dear <title> <lastname>"),
                    CPelviMexEmailTemplate.StatementTemplateFields(), "StatementEmailTemplate");
                Assert.Equal("For Ann Smith", Email.GetSubject());
                Assert.Equal("Dear Ms Smith", Email.GetBody());

                Access.Delete(Ann);
                // With Ann deleted, Bob becomes number 1, and the supplier's single contact is
                // unaffected.
                Assert.Equal("Bob Jones", Customer.TopContact(Access, 1).ContactName);
                Assert.Single(Access.GetContactDetails(Supplier.ID, false));
                Access.Dispose();
            }
        }

        [Fact]
        public void J08_EmptyFileHoldsOneSavedDefaultMessageAndSupplierMessagesStayApart()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                // A new file holds one customer message, the basic one, and no supplier messages.
                // Reopening shows the basic one was saved to the file.
                Assert.Equal(1, Access.CustomerMessageList.NumberOfMessages);
                Assert.Equal(0, Access.SupplierMessageList.NumberOfMessages);
                Access = Folder.Reopen(Access);
                Assert.Equal(1, Access.CustomerMessageList.NumberOfMessages);
                Assert.Equal(Strings.BASIC_CUSTOMER_MESSAGE, Access.CustomerMessageList.MessageAtIndex(0).Message);

                // SaveCustomerMessage adds one message and AddCustomerMessages a batch, and the
                // supplier methods do the same on their own list. That gives 3 and 2 after
                // reopening.
                Access.SaveCustomerMessage(new CCustomerMessage { Title = "Quote", Message = "Valid for 30 days" });
                Access.AddCustomerMessages(new List<CCustomerMessage> { new CCustomerMessage { Title = "Late", Message = "Overdue" } });
                Access.SaveSupplierMessage(new CCustomerMessage { Title = "Order", Message = "Please confirm" });
                Access.AddSupplierMessages(new List<CCustomerMessage> { new CCustomerMessage { Title = "Chase", Message = "Still waiting" } });
                Access = Folder.Reopen(Access);
                Assert.Equal(3, Access.CustomerMessageList.NumberOfMessages);
                Assert.Equal(2, Access.SupplierMessageList.NumberOfMessages);

                // Deleting Quote at index 1 moves Late into its place, and deleting Order leaves
                // only Chase.
                Access.DeleteCustomerMessage(Access.CustomerMessageList.MessageAtIndex(1));
                Access.DeleteSupplierMessage(Access.SupplierMessageList.MessageAtIndex(0));
                Access = Folder.Reopen(Access);
                Assert.Equal("Late", Access.CustomerMessageList.MessageAtIndex(1).Title);
                Assert.Equal(1, Access.SupplierMessageList.NumberOfMessages);
                Assert.Equal("Chase", Access.SupplierMessageList.MessageAtIndex(0).Title);
                Access.Dispose();
            }
        }

        [Fact]
        public void J08_MessageKeepsItsThreeFlagsThroughXmlAndRowsAndFlattensToOneLine()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerMessage[] Messages =
                {
                    new CCustomerMessage { Title = "Invoice", Message = "Thanks", Default = true },
                    new CCustomerMessage { Title = "Quote", Message = "Valid", DefaultQuote = true },
                    new CCustomerMessage { Title = "Credit", Message = "Refund", DefaultCreditNote = true },
                };
                Access.AddSupplierMessages(Messages.ToList());
                // Xml is filled with the same three messages and reloaded from its own element, so
                // the XML path and the stored rows are checked the same way.
                CCustomerMessageList Xml = new CCustomerMessageList();
                Xml.LoadFromData(Messages.ToList());
                CSimpleXmlElement Element = new CSimpleXmlElement("CustomerMessages");
                Xml.AddToData(Element);
                Xml.LoadFromData(Element);
                Access = Folder.Reopen(Access);

                foreach (CCustomerMessageList List in new[] { Xml, Access.SupplierMessageList })
                {
                    Assert.Equal(3, List.NumberOfMessages);
                    for (int n = 0; n < 3; n++)
                    {
                        CCustomerMessage Message = List.MessageAtIndex(n);
                        Assert.Equal(Messages[n].Title + Messages[n].Message, Message.Title + Message.Message);
                        // Message n must carry only flag n, in the order Default, DefaultQuote,
                        // DefaultCreditNote, after both the XML and the row round trip.
                        Assert.Equal(new[] { n == 0, n == 1, n == 2 }, new[] { Message.Default, Message.DefaultQuote, Message.DefaultCreditNote });
                    }
                }
                Access.Dispose();
            }

            CCustomerMessage Lines = new CCustomerMessage { Message = "Line 1\r\nLine 2\nLine 3" };
            string Separator = CLists.DataItemSeparator;
            // Both \r\n and \n breaks become CLists.DataItemSeparator, giving three parts from the
            // three lines.
            Assert.Equal("Line 1" + Separator + "Line 2" + Separator + "Line 3", Lines.MessageOnOneLine);
        }
    }
}
