/*
 * Checks customer statements, their age bands and owed filters, and the invoice report with its
 * filter, against a real company file. Each database test makes a TestFolder and creates a company
 * file. It adds parties, documents and payments through the DocumentTests helpers Party, Document
 * and Payment. It then reopens the file, so the statements and reports read only what was stored.
 * Amounts are chosen so each total shows which invoices it holds, and every date is an offset from
 * one captured day. The last test exercises the filter object alone, with no file.
 */
using System;
using System.IO;
using System.Linq;
using PelviMexUtilities;
using TelraDor;
using Xunit;
using static TelraDor.Tests.DocumentTests;

namespace TelraDor.Tests
{
    /// <summary>
    /// Customer statements (J13) and the invoice report with its filter (J14).
    /// </summary>
    public class StatementTests
    {
        /// <summary>
        /// Read once, so every offset and every expected statement date in these tests comes from
        /// the same day.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;

        /// <summary>
        /// Makes an invoice dated DaysAgo days before Today; with the default PaymentTerm of 0 it
        /// falls due on its own date, so DaysAgo is also its days overdue.
        /// </summary>
        static CInvoiceData Invoice(CDataAccess Access, string Number, CCustomerData Customer, int DaysAgo, decimal Amount, int PaymentTerm = 0)
        {
            return Document(Access, CInvoiceData.T_KIND.INVOICE, Number, Customer, Today.AddDays(-DaysAgo), 1m, Amount, 0m, PaymentTerm);
        }

        /// <summary>
        /// Keeps the enumeration order, so assertions on the result check order as well as
        /// membership.
        /// </summary>
        static string[] Numbers(System.Collections.Generic.IEnumerable<CInvoiceData> Invoices)
        {
            return Invoices.Select(I => I.InvoiceID).ToArray();
        }

        /// <summary>
        /// Powers of two as amounts make each band total a unique sum: a 0-to-30 band of 2 means
        /// only the 30-day invoice is in it.
        /// </summary>
        [Fact]
        public void J13_StatementsPutEachUnpaidInvoiceInExactlyOneAgeBand()
        {
            using (TestFolder Folder = new TestFolder())
            {
                NumericConversions.SetRoundUp();
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerData Alpha = Party(Access, "Alpha");
                CCustomerData Beta = Party(Access, "Beta");
                // Due on their date; days overdue 0, 30, 31, 60, 61, 90, 91.
                int[] DaysOverdue = { 0, 30, 31, 60, 61, 90, 91 };
                for (int n = 0; n < DaysOverdue.Length; n++)
                {
                    // INV0 to INV6 get 1, 2, 4 and so on up to 64, so n picks both the age and the
                    // bit.
                    Invoice(Access, "INV" + n, Alpha, DaysOverdue[n], 1 << n);
                }
                // A credit note 100 days old; the assertions put its -128 in the current balance,
                // not in the over-90 band.
                Invoice(Access, "CN1", Alpha, 100, -128m);
                // Fully paid before the statement, so it is left out of the list and every band.
                CInvoiceData Paid = Invoice(Access, "PAID", Alpha, 45, 256m);
                Payment(Access, Paid, 256m, Today.AddDays(-40));
                // Belongs to another customer and must not reach Alpha's statement.
                Invoice(Access, "BETA", Beta, 10, 512m);
                // Reopening drops the in-memory objects, so Alpha is fetched again from the
                // reopened list; the old record belongs to the disposed access.
                Access = Folder.Reopen(Access);
                Access.EnsureAllInvoiceDataLoaded();
                Alpha = Access.CustomerDataList.CustomerRecord("Alpha");

                CCustomerStatement Statement = new CCustomerStatement(Access, Alpha);
                // The statement must hold this exact reopened record, not a copy.
                Assert.Same(Alpha, Statement.Customer);
                Assert.Equal(Today, Statement.StatementDate);
                Assert.Equal(new[] { "INV0", "INV1", "INV2", "INV3", "INV4", "INV5", "INV6", "CN1" }, Numbers(Statement.Invoices));
                // Current is 1 from INV0 plus -128 from CN1, which is -127. The 30-day invoice
                // still counts as 0-to-30 and the 31-day one as the next band, so each band
                // includes its top limit.
                Assert.Equal(1m - 128m, Statement.GetCurrentBalance);
                Assert.Equal(2m, Statement.Get0to30DaysOverdue);
                Assert.Equal(4m + 8m, Statement.Get31to60daysOverdue);
                Assert.Equal(16m + 32m, Statement.Get61to90daysOverdue);
                Assert.Equal(64m, Statement.GetOver90daysOverdue);
                // The five bands add to the total, -127 + 2 + 12 + 48 + 64 = -1, so no invoice is
                // counted twice or missed; AmountOverdue is the four overdue bands, 126.
                Assert.Equal(-1m, Statement.TotalBalanceOutstanding);
                Assert.Equal(126m, Statement.AmountOverdue);
                // SortedInvoices orders by date with the oldest first, so the 100-day credit note
                // leads, while Invoices keeps the stored order.
                Assert.Equal("CN1", Statement.SortedInvoices.First().InvoiceID);

                // The date-range statement bands the same invoices the same way.
                CCustomerStatementData Data = new CCustomerStatementData(Access, CCustomerStatementData.T_OWED_FILTER.ALL_CUSTOMERS);
                // After the customer entry come the statement date, then a range start 200 days
                // back that covers every invoice, and an end of today.
                CCustomerStatementDateRange Range = new CCustomerStatementDateRange(Access, Data["Alpha"], Today, Today.AddDays(-200), Today);
                Assert.Equal(
                    new[] { Statement.GetCurrentBalance, Statement.Get0to30DaysOverdue, Statement.Get31to60daysOverdue, Statement.Get61to90daysOverdue, Statement.GetOver90daysOverdue },
                    new[] { Range.GetCurrentBalance, Range.Get0to30DaysOverdue, Range.Get31to60daysOverdue, Range.Get61to90daysOverdue, Range.GetOver90daysOverdue });

                // The statement to a date leaves out invoices dated after it.
                CCustomerStatement ToDate = new CCustomerStatement(Access, Data["Alpha"], Today.AddDays(-60));
                // Only invoices dated 60 or more days back remain, oldest first.
                Assert.Equal(new[] { "CN1", "INV6", "INV5", "INV4", "INV3" }, Numbers(ToDate.SortedInvoices));
                // The bands still count days from today, not from the statement date: INV3, 60
                // days old, lands in 31-to-60, and only the credit note is current.
                Assert.Equal(-128m, ToDate.GetCurrentBalance);
                Assert.Equal(0m, ToDate.Get0to30DaysOverdue);
                Assert.Equal(8m, ToDate.Get31to60daysOverdue);

                // The band limits come from the control data.
                Access.ControlData.Age1 = 45;
                // With Age1 at 45 the first band takes the 30- and 31-day invoices, 2 + 4; the
                // 60-day one stays in the second band, whose top limit did not move.
                CCustomerStatement Wider = new CCustomerStatement(Access, Alpha);
                Assert.Equal(2m + 4m, Wider.Get0to30DaysOverdue);
                Assert.Equal(8m, Wider.Get31to60daysOverdue);
                // Disposed inside the using block, so the company file is closed before TestFolder
                // deletes the folder.
                Access.Dispose();
            }
        }

        /// <summary>
        /// Four customers cover each owed status: fully paid, owing within term, past term, and in
        /// credit.
        /// </summary>
        [Fact]
        public void J13_StatementDataKeepsCustomersByOwedFilterAndReusesItsStatement()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CInvoiceData Paid = Invoice(Access, "P1", Party(Access, "Paid Ltd"), 40, 100m);
                Payment(Access, Paid, 100m, Today);
                // Dated today with a 30-day term, so it is owed but not overdue.
                Invoice(Access, "O1", Party(Access, "Owing Ltd"), 0, 100m, 30);
                CCustomerData Late = Party(Access, "Late Ltd");
                // 40 days old with a 30-day term, so it fell due 10 days ago; L1 makes the account
                // overdue while L2 is only owed.
                Invoice(Access, "L1", Late, 40, 100m, 30);
                Invoice(Access, "L2", Late, 0, 100m, 30);
                // A negative balance counts as nothing owed, the same as a paid account.
                Invoice(Access, "Q1", Party(Access, "Quiet Ltd"), 40, -50m);
                Access = Folder.Reopen(Access);

                CCustomerStatementData All = new CCustomerStatementData(Access, CCustomerStatementData.T_OWED_FILTER.ALL_CUSTOMERS);
                // Keys come back in name order, not creation order.
                Assert.Equal(new[] { "Late Ltd", "Owing Ltd", "Paid Ltd", "Quiet Ltd" }, All.Keys.ToArray());
                Assert.Equal(T_OWED_STATUS.MONEY_OVERDUE, All["Late Ltd"].Status);
                Assert.Equal(T_OWED_STATUS.MONEY_OWED, All["Owing Ltd"].Status);
                Assert.Equal(T_OWED_STATUS.NOTHING_OWED, All["Paid Ltd"].Status);
                Assert.Equal(T_OWED_STATUS.NOTHING_OWED, All["Quiet Ltd"].Status);
                Assert.Equal(new[] { "L1", "L2" }, Numbers(All["Late Ltd"].Invoices));
                // OWING_ANYTHING drops the paid and in-credit customers; OVERDUE then keeps only
                // the one with an invoice past due.
                Assert.Equal(new[] { "Late Ltd", "Owing Ltd" },
                    new CCustomerStatementData(Access, CCustomerStatementData.T_OWED_FILTER.OWING_ANYTHING).Keys.ToArray());
                CCustomerStatementData Overdue = new CCustomerStatementData(Access, CCustomerStatementData.T_OWED_FILTER.OVERDUE);
                Assert.Equal(new[] { "Late Ltd" }, Overdue.Keys.ToArray());

                CCustomerData StoredLate = Access.CustomerDataList.CustomerRecord("Late Ltd");
                CCustomerStatement First = Overdue.CustomerStatement(Access, StoredLate, Today);
                // 200 is both invoices; the overdue 100 is L1 alone.
                Assert.Equal(200m, First.TotalBalanceOutstanding);
                Assert.Equal(100m, First.AmountOverdue);
                // The same customer and date return the cached statement; a different date builds
                // a new one.
                Assert.Same(First, Overdue.CustomerStatement(Access, StoredLate, Today));
                CCustomerStatement Earlier = Overdue.CustomerStatement(Access, StoredLate, Today.AddDays(-1));
                Assert.NotSame(First, Earlier);
                Assert.Equal(Today.AddDays(-1), Earlier.StatementDate);
                // Returns null for a customer the filter left out.
                Assert.Null(Overdue.CustomerStatement(Access, Access.CustomerDataList.CustomerRecord("Quiet Ltd"), Today));
                // The file names below come from a static method that needs no open file.
                Access.Dispose();

                string Out = Path.Combine(Folder.Path, "out");
                CCustomerData Slashed = new CCustomerData { CompanyName = "A/B Traders" };
                // The name is lower-cased, the slash becomes a hyphen and _statement.pdf is
                // appended; with no customer the name is just statement.pdf.
                Assert.Equal(Path.Combine(Out, "a-b traders_statement.pdf"), CCustomerStatementData.StatementFileName(Slashed, Out));
                Assert.Equal(Path.Combine(Out, "statement.pdf"), CCustomerStatementData.StatementFileName(null, Out));
            }
        }

        /// <summary>
        /// The range runs from 30 to 5 days back, with today as the statement date.
        /// </summary>
        [Fact]
        public void J13_DateRangeStatementCarriesEarlierItemsForwardAndListsPaymentsInRange()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerData Gamma = Party(Access, "Gamma");
                CInvoiceData Old = Invoice(Access, "OLD", Gamma, 60, 100m);
                // Paid before the range starts, so only the 60 left on OLD is carried forward.
                Payment(Access, Old, 40m, Today.AddDays(-50));
                CInvoiceData InRange = Invoice(Access, "MID", Gamma, 20, 50m);
                Payment(Access, InRange, 10m, Today.AddDays(-10));
                // A credit-note payment dated inside the range; the assertion shows it is not
                // listed as an item.
                Payment(Access, InRange, 5m, Today.AddDays(-9), CPayment.T_PAYMENT_KIND.CreditNote);
                // Dated after the range ends, so it is not listed.
                Payment(Access, InRange, 1m, Today.AddDays(-1));
                CInvoiceData Credit = Invoice(Access, "CN", Gamma, 15, -30m);
                // The -30 applied to the credit note falls inside the range but is not listed
                // either.
                Payment(Access, Credit, -30m, Today.AddDays(-12));
                // Dated after the range ends, so it appears neither as an item nor in the balance
                // forward.
                Invoice(Access, "NEW", Gamma, 2, 70m);
                Access = Folder.Reopen(Access);

                CCustomerStatementData Data = new CCustomerStatementData(Access, CCustomerStatementData.T_OWED_FILTER.ALL_CUSTOMERS);
                CCustomerStatementDateRange Range = new CCustomerStatementDateRange(Access, Data["Gamma"], Today, Today.AddDays(-30), Today.AddDays(-5));
                // 100 less the 40 paid gives 60; MID and CN fall inside the range, so they are
                // listed rather than carried forward.
                Assert.Equal(60m, Range.BalanceForward);
                // Invoices show by number and payments by amount, in date order: MID at 20 days
                // back, CN at 15, then the 10 paid 10 days back.
                Assert.Equal(new object[] { "MID", "CN", 10m },
                    Range.StatementItems.Select(I => I.Payment == null ? (object)I.Data.InvoiceID : I.Payment.Amount).ToArray());
                // A payment item carries the payment's date, not its invoice's.
                Assert.Equal(Today.AddDays(-10), Range.StatementItems[2].Date);
                Assert.Same(Access.CustomerDataList.CustomerRecord("Gamma"), Range.Customer);
                Access.Dispose();
            }
        }

        /// <summary>
        /// INV-003 is new and within a 30-day term, INV-001 is three months old, INV-002 is a month
        /// old and paid, and the quote must never appear.
        /// </summary>
        [Fact]
        public void J14_InvoiceReportListsInvoicesInDateOrderNarrowedByItsFilter()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                CCustomerData Alpha = Party(Access, "Alpha Marine");
                CCustomerData Beta = Party(Access, "Beta Boats");
                Invoice(Access, "INV-003", Alpha, 0, 20m, 30);
                CInvoiceData Overdue = Document(Access, CInvoiceData.T_KIND.INVOICE, "INV-001", Alpha, Today.AddMonths(-3), 1m, 100m);
                CInvoiceData Paid = Document(Access, CInvoiceData.T_KIND.INVOICE, "INV-002", Beta, Today.AddMonths(-1), 1m, 50m);
                Payment(Access, Paid, 50m, Today);
                Document(Access, CInvoiceData.T_KIND.QUOTE, "QUO-001", Alpha, Today, 1m, 5m);
                Access = Folder.Reopen(Access);

                // A null filter lists every invoice but not the quote, ordered by date rather than
                // creation order.
                Assert.Equal(new[] { "INV-001", "INV-002", "INV-003" }, Numbers(new CInvoiceReportData(Access, null)));
                // Each call starts from a fresh defaulted filter and applies one change, so each
                // assertion tests one criterion alone.
                Func<Action<CInvoiceReportFilter>, string[]> Report = Set =>
                {
                    CInvoiceReportFilter Filter = new CInvoiceReportFilter();
                    Filter.Default();
                    Set(Filter);
                    return Numbers(new CInvoiceReportData(Access, Filter));
                };
                Assert.Equal(new[] { "INV-001", "INV-002", "INV-003" }, Report(F => { }));
                // The customer match ignores case and surrounding spaces.
                Assert.Equal(new[] { "INV-001", "INV-003" }, Report(F => F.SpecificCustomer = " alpha marine "));
                Assert.Equal(new[] { "INV-003" }, Report(F => F.DateCriterion = CInvoiceReportFilter.T_DATE_SPECIFIER.ThisMonth));
                // LastMonth picks the invoice one calendar month back; the three-month-old one is
                // in neither month.
                Assert.Equal(new[] { "INV-002" }, Report(F => F.DateCriterion = CInvoiceReportFilter.T_DATE_SPECIFIER.LastMonth));
                Assert.Equal(new[] { "INV-002" }, Report(F =>
                {
                    F.DateCriterion = CInvoiceReportFilter.T_DATE_SPECIFIER.SpecifiedDates;
                    // The 15-hour time on FromDate does not exclude INV-002, dated at midnight
                    // that day, so the start compares by date; a ToDate of yesterday drops
                    // INV-003.
                    F.FromDate = Today.AddMonths(-1).AddHours(15);
                    F.ToDate = Today.AddDays(-1);
                }));
                Assert.Equal(new[] { "INV-002" }, Report(F => F.PaidFilter = CInvoiceReportFilter.T_PAID_FILTER.PaidOnly));
                Assert.Equal(new[] { "INV-001", "INV-003" }, Report(F => F.PaidFilter = CInvoiceReportFilter.T_PAID_FILTER.UnPaidOnly));
                // Only INV-001 is past due; INV-003 is unpaid but still within its term.
                Assert.Equal(new[] { "INV-001" }, Report(F => F.PaidFilter = CInvoiceReportFilter.T_PAID_FILTER.OverdueOnly));
                // The search ignores case and also looks at the customer name.
                Assert.Equal(new[] { "INV-002" }, Report(F => F.SearchString = "BOATS"));
                // Part of an invoice number is enough to match.
                Assert.Equal(new[] { "INV-003" }, Report(F => F.SearchString = "v-003"));
                // The criteria combine, so Beta's only invoice, being paid, leaves nothing.
                Assert.Empty(Report(F => { F.SpecificCustomer = "Beta Boats"; F.PaidFilter = CInvoiceReportFilter.T_PAID_FILTER.UnPaidOnly; }));
                Access.Dispose();
            }
        }

        /// <summary>
        /// Needs no company file: the filter is checked as a plain object.
        /// </summary>
        [Fact]
        public void J14_FilterDefaultCopyAndMatches()
        {
            CInvoiceReportFilter Filter = new CInvoiceReportFilter();
            Filter.SpecificCustomer = "Alpha Marine";
            Filter.SearchString = "Rope";
            Filter.DateCriterion = CInvoiceReportFilter.T_DATE_SPECIFIER.SpecifiedDates;
            Filter.FromDate = new DateTime(2026, 1, 1);
            Filter.ToDate = new DateTime(2026, 2, 1);
            Filter.PaidFilter = CInvoiceReportFilter.T_PAID_FILTER.OverdueOnly;
            Filter.POFilter = CInvoiceReportFilter.T_PO_FILTER.OpenOnly;
            // Naming a customer turns AnyCustomer off.
            Assert.False(Filter.AnyCustomer);

            CInvoiceReportFilter Copy = Filter.Copy();
            Assert.True(Copy.Matches(Filter));
            Assert.True(Filter.Matches(Copy));
            Assert.False(Copy.AnyCustomer);
            // The search string comes back lower-cased.
            Assert.Equal("rope", Copy.SearchString);
            // Matches compares ToDate including its time, so one hour's difference fails.
            Copy.ToDate = Copy.ToDate.AddHours(1);
            Assert.False(Copy.Matches(Filter));
            Copy = Filter.Copy();
            Copy.POFilter = CInvoiceReportFilter.T_PO_FILTER.All;
            Assert.False(Copy.Matches(Filter));
            // Copy carries the supplier and AnySupplier too, and Matches compares the supplier.
            Filter.SpecificSupplier = "Rope Works";
            Copy = Filter.Copy();
            Assert.Equal(new object[] { false, "Rope Works" }, new object[] { Copy.AnySupplier, Copy.SpecificSupplier });
            Copy.SpecificSupplier = "Sail Loft";
            Assert.False(Copy.Matches(Filter));

            // Default clears the names and search text, sets ToDate to today and FromDate to a
            // fixed early date, and leaves the filter equal to a new one.
            Filter.Default();
            Assert.Equal(new object[] { true, "" }, new object[] { Filter.AnySupplier, Filter.SpecificSupplier });
            Assert.True(Filter.AnyCustomer);
            Assert.Equal("", Filter.SpecificCustomer);
            Assert.Equal("", Filter.SearchString);
            Assert.Equal(new DateTime(2007, 1, 1), Filter.FromDate);
            Assert.Equal(DateTime.Today, Filter.ToDate);
            Assert.True(Filter.Matches(new CInvoiceReportFilter()));
            // A customer of only spaces counts as any customer.
            Filter.SpecificCustomer = "  ";
            Assert.True(Filter.AnyCustomer);
        }
    }
}
