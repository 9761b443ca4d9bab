-- Schema of a new company file. The build turns this into the reference database
-- (Resource.VAT_RATE_DB, VATRates.db5) with the sqlite3 tool; CreateDefaultDBAccessObject copies it.
-- Single-letter tables are the names the data access code gives them.
-- Pages of 16 KB: RePackNeeded reports a file with pages under 10 KB (SQLite's default is 4 KB) as
-- needing a repack, which a new company file does not.
PRAGMA page_size = 16384;

-- Invoicing options (first row), invoices, quotes, purchase orders, recurring transactions and their items
CREATE TABLE "a" (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserName TEXT, PDFFileNamePrefix TEXT, DefaultPaymentTermIndex INTEGER);
CREATE TABLE "b" (ID INTEGER PRIMARY KEY AUTOINCREMENT, UniqueID NVARCHAR(40), Kind INTEGER, InvoiceID NVARCHAR(50), DeliveryNoteID NVARCHAR(50), CustomerUniqueID NVARCHAR(40), "Date" DATETIME, DueDate DATETIME, PaymentTerm INTEGER, TermType INTEGER, QuoteTerm NTEXT, Notes NTEXT, RefUniqueID NVARCHAR(40), Sent BIT, Status INTEGER, ReminderDate DATETIME, "Void" BIT, IsRecurring BIT, RecurringEnabled BIT, NetTotal DECIMAL(19,4), GrossTotal DECIMAL(19,4), Balance DECIMAL(19,4));
CREATE TABLE "l" (ID INTEGER PRIMARY KEY AUTOINCREMENT, UniqueID NVARCHAR(40), Kind INTEGER, InvoiceID NVARCHAR(50), DeliveryNoteID NVARCHAR(50), CustomerUniqueID NVARCHAR(40), "Date" DATETIME, DueDate DATETIME, PaymentTerm INTEGER, TermType INTEGER, QuoteTerm NTEXT, Notes NTEXT, RefUniqueID NVARCHAR(40), Sent BIT, Status INTEGER, ReminderDate DATETIME, "Void" BIT, IsRecurring BIT, RecurringEnabled BIT, NetTotal DECIMAL(19,4), GrossTotal DECIMAL(19,4), Balance DECIMAL(19,4));
CREATE TABLE "i" (ID INTEGER PRIMARY KEY AUTOINCREMENT, UniqueID NVARCHAR(40), Kind INTEGER, InvoiceID NVARCHAR(50), DeliveryNoteID NVARCHAR(50), CustomerUniqueID NVARCHAR(40), "Date" DATETIME, DueDate DATETIME, PaymentTerm INTEGER, TermType INTEGER, QuoteTerm NTEXT, Notes NTEXT, RefUniqueID NVARCHAR(40), Sent BIT, Status INTEGER, ReminderDate DATETIME, "Void" BIT, IsRecurring BIT, RecurringEnabled BIT, NetTotal DECIMAL(19,4), GrossTotal DECIMAL(19,4), Balance DECIMAL(19,4));
CREATE TABLE "r" (ID INTEGER PRIMARY KEY AUTOINCREMENT, UniqueID NVARCHAR(40), Kind INTEGER, InvoiceID NVARCHAR(50), DeliveryNoteID NVARCHAR(50), CustomerUniqueID NVARCHAR(40), "Date" DATETIME, DueDate DATETIME, PaymentTerm INTEGER, TermType INTEGER, QuoteTerm NTEXT, Notes NTEXT, RefUniqueID NVARCHAR(40), Sent BIT, Status INTEGER, ReminderDate DATETIME, "Void" BIT, IsRecurring BIT, RecurringEnabled BIT, NetTotal DECIMAL(19,4), GrossTotal DECIMAL(19,4), Balance DECIMAL(19,4));
CREATE TABLE "k" (ID INTEGER PRIMARY KEY AUTOINCREMENT, UniqueParentID NVARCHAR(40), Description NTEXT, Quantity DECIMAL(19,4), UnitPrice DECIMAL(19,4), VATRate DECIMAL(19,4), DiscountType INTEGER, DiscountValue DECIMAL(19,4), DiscountDescription NVARCHAR(255));
-- Payments: the columns are named by the keys the payment row uses
CREATE TABLE "o" (ID INTEGER PRIMARY KEY AUTOINCREMENT, av6892 DATETIME, av6814 DECIMAL(19,4), av6915 TEXT, av6946 TEXT, av6969 NVARCHAR(40), av6846 TEXT);

-- Customers and suppliers, their addresses, contacts and messages
CREATE TABLE "Customers" (UniqueID TEXT, ID INTEGER PRIMARY KEY AUTOINCREMENT, CompanyName TEXT, AccountNumber TEXT, EmailAddress TEXT, Address TEXT, DeliveryAddress TEXT);
CREATE TABLE "s" (UniqueID TEXT, ID INTEGER PRIMARY KEY AUTOINCREMENT, CompanyName TEXT, AccountNumber TEXT, EmailAddress TEXT, Address TEXT, DeliveryAddress TEXT);
CREATE TABLE "AddressData" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Value TEXT, ForCustomer BIT, IsMain BIT, ParentID INTEGER, IsDefault BIT);
CREATE TABLE "ContactDetails" (ID INTEGER PRIMARY KEY AUTOINCREMENT, ParentID INTEGER, ForCustomer BIT, ContactName TEXT, Title TEXT, FirstName TEXT, LastName TEXT);
CREATE TABLE "e" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Title TEXT, Message TEXT, "Default" BIT, DefaultQuote BIT, DefaultCreditNote BIT);
CREATE TABLE "f" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Title TEXT, Message TEXT, "Default" BIT, DefaultQuote BIT, DefaultCreditNote BIT);
CREATE TABLE "Passwords" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Value TEXT, DefaultMask INTEGER);

-- Products, price bands, suppliers and customers of a product and open purchases (the quantity is column 0)
CREATE TABLE "z" (ID INTEGER PRIMARY KEY AUTOINCREMENT, UniqueID TEXT, ItemCode TEXT, StockLevel DECIMAL(19,4));
CREATE TABLE "g" (ID INTEGER PRIMARY KEY AUTOINCREMENT, UserName TEXT, Name TEXT);
CREATE TABLE "ProductSuppliers" (SupplierUniqueID TEXT, ProductUniqueID TEXT, ID INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE "ProductCustomers" (CustomerUniqueID TEXT, ProductUniqueID TEXT, ID INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE "PurchasesData" (Quantity DECIMAL(19,4), ID INTEGER PRIMARY KEY AUTOINCREMENT, ProductUniqueID TEXT, OrderComplete BIT);

-- Company settings, VAT rates, payment terms, prefixes, lists, logo, management, reports
CREATE TABLE "CompanyData" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Address TEXT, Website TEXT, EmailAddress TEXT, PhoneNumber TEXT, MobileNumber TEXT, FaxNumber TEXT, LogoName TEXT, DateFormat TEXT, InitialCustomerNumber INTEGER, InitialInvoiceNumber INTEGER, InitialQuoteNumber INTEGER, InitialOrderNumber INTEGER, UseSMTP BIT, UseSSL BIT, ShowTaxRateColumn BIT, RoundUp BIT, NewModel BIT, NewModelCheckDone BIT, TemplateFileName TEXT, StatementTemplateFileName TEXT, QuoteTemplateFileName TEXT, CreditNoteTemplateFileName TEXT, RemittanceOnInvoice BIT, RemittanceOnStatement BIT);
CREATE TABLE "p" (ID INTEGER PRIMARY KEY AUTOINCREMENT, DefaultRateIndex INTEGER, Version TEXT, Extra TEXT, TaxName TEXT, CurrencySymbol TEXT, AlternateReportLines BIT, AlternateReportLineColor INTEGER, EnableInventory BIT, CustomerAge1 INTEGER, CustomerAge2 INTEGER, CustomerAge3 INTEGER);
CREATE TABLE "m" (ID INTEGER PRIMARY KEY AUTOINCREMENT, VATRate DECIMAL(19,4), Name TEXT);
CREATE TABLE "n" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Description TEXT, Days INTEGER);
CREATE TABLE "Prefixes" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Prefix TEXT);
CREATE TABLE "FileNamePrefixes" (ID INTEGER PRIMARY KEY AUTOINCREMENT, FileKind INTEGER, Prefix TEXT, UseDefault BIT);
CREATE TABLE "ListValues" (ID INTEGER PRIMARY KEY AUTOINCREMENT, TableName TEXT, ListName TEXT, Value TEXT);
CREATE TABLE "d" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, ImageData BLOB);
CREATE TABLE "x" (ID INTEGER PRIMARY KEY AUTOINCREMENT, LastRemindTime DATETIME, CustomString1TitleInvoice TEXT, CustomString2TitleInvoice TEXT, CustomDate1TitleInvoice TEXT, CustomString1TitleCustomer TEXT, CustomString2TitleCustomer TEXT, CustomDate1TitleCustomer TEXT, CustomString1TitleOrder TEXT, CustomString2TitleOrder TEXT, CustomDate1TitleOrder TEXT, CustomString1TitleSupplier TEXT, CustomString2TitleSupplier TEXT, CustomDate1TitleSupplier TEXT, CustomString1TitleProduct TEXT, CustomString2TitleProduct TEXT, CustomDate1TitleProduct TEXT, Password TEXT, SuperName TEXT, SpellCheckLanguage TEXT, SpellCheckEnable BIT, RemindersEnabled BIT, ReminderIntervalDays INTEGER);
CREATE TABLE "u" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Definition TEXT);
CREATE TABLE "v" (ID INTEGER PRIMARY KEY AUTOINCREMENT, Version INTEGER, Definition TEXT);
CREATE TABLE "Attachments" (ID INTEGER PRIMARY KEY AUTOINCREMENT, UniqueID TEXT, Filename TEXT, Data BLOB, EmailOff BIT);
-- E-mail templates, a table per default template (the caller names the table a template is saved in)
CREATE TABLE "ReceiptEmailTemplate" (ID INTEGER PRIMARY KEY AUTOINCREMENT, CC TEXT, BCC TEXT, BodyText TEXT, Body TEXT, HTMLEnabled BIT, Subject TEXT, Attachment TEXT);
CREATE TABLE "ReminderEmailTemplate" (ID INTEGER PRIMARY KEY AUTOINCREMENT, CC TEXT, BCC TEXT, BodyText TEXT, Body TEXT, HTMLEnabled BIT, Subject TEXT, Attachment TEXT);
CREATE TABLE "InvoiceEmailTemplate" (ID INTEGER PRIMARY KEY AUTOINCREMENT, CC TEXT, BCC TEXT, BodyText TEXT, Body TEXT, HTMLEnabled BIT, Subject TEXT, Attachment TEXT);
CREATE TABLE "QuoteEmailTemplate" (ID INTEGER PRIMARY KEY AUTOINCREMENT, CC TEXT, BCC TEXT, BodyText TEXT, Body TEXT, HTMLEnabled BIT, Subject TEXT, Attachment TEXT);
CREATE TABLE "OrderEmailTemplate" (ID INTEGER PRIMARY KEY AUTOINCREMENT, CC TEXT, BCC TEXT, BodyText TEXT, Body TEXT, HTMLEnabled BIT, Subject TEXT, Attachment TEXT);
CREATE TABLE "CreditNoteEmailTemplate" (ID INTEGER PRIMARY KEY AUTOINCREMENT, CC TEXT, BCC TEXT, BodyText TEXT, Body TEXT, HTMLEnabled BIT, Subject TEXT, Attachment TEXT);
CREATE TABLE "StatementEmailTemplate" (ID INTEGER PRIMARY KEY AUTOINCREMENT, CC TEXT, BCC TEXT, BodyText TEXT, Body TEXT, HTMLEnabled BIT, Subject TEXT, Attachment TEXT);

-- The tables that UpdateDatabase requires, with just their key; opening the file brings them up to date
CREATE TABLE CaseInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE PartyInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE StatInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE CourtInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE CalendarInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE SchedulerInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE CodeInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE CourtroomInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE FeeInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE SheriffInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE CaseOptions (Code INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE PrintInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT);
