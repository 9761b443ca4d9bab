/*
 * Builds a small company file from scratch in the folder named on the command line, then reads it
 * back and prints it. Any file of the same name is deleted first, so each run starts empty. A
 * customer, an invoice with two items and a part payment are saved through one access object. That
 * object is disposed, and the file is reopened with PrepareDBAccess. The program then prints the
 * VAT rates, the invoice totals and the customer's statement balances.
 */
using System;
using System.IO;
using TelraDor;

namespace TelraDor.Example
{
    // A caller's part: makes a company file in the folder given on the command line, adds a
    // customer, an invoice with two items and a part payment, reopens the file and prints what
    // it holds.
    public static class Program
    {
        public static int Main(string[] Args)
        {
            // The exit code is 2 for wrong arguments, 1 when no company file could be made and 0
            // on success.
            if (Args.Length != 1)
            {
                Console.Error.WriteLine("usage: Example.exe <folder>");
                return 2;
            }
            // An absolute path makes the combined file path and the printed messages independent
            // of the working directory.
            string Folder = Path.GetFullPath(Args[0]);
            const string FileName = "Example.db5";
            // StartupPath is set before any access object is created; it points at the folder
            // holding this assembly.
            CDataAccess.StartupPath = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            if (File.Exists(Path.Combine(Folder, FileName)))
            {
                File.Delete(Path.Combine(Folder, FileName));
            }

            CDataAccess Access = CDataAccess.CreateDefaultDBAccessObject(Folder, FileName);
            if (Access == null)
            {
                Console.Error.WriteLine("could not make a company file in " + Folder);
                return 1;
            }

            CCustomerData Customer = new CCustomerData();
            Customer.CompanyName = "Harbour Supplies Ltd";
            Customer.Address = "1 Quay Street, Portsmouth";
            // The unique ID comes from the customer list of this access object before the customer
            // is saved.
            Customer.SetUniqueID(Access.CustomerDataList.UniqueCustomerID());
            Access.Save(Customer);

            CInvoiceData Invoice = new CInvoiceData(Access, CInvoiceData.T_KIND.INVOICE);
            Invoice.InvoiceID = "INV-0001";
            Invoice.CustomerData = Customer;
            Invoice.Date = DateTime.Today.AddDays(-10);
            // Quantity times price gives 2 × 24.50 = 49.00 and 4 × 3.25 = 13.00, so 62.00 before
            // VAT.
            Invoice.Items.Add(Item(Invoice, "Rope, 50 m", 2m, 24.50m));
            Invoice.Items.Add(Item(Invoice, "Shackle", 4m, 3.25m));
            CPayment Payment = new CPayment();
            Payment.Amount = 30m;
            Payment.Date = DateTime.Today;
            // Like the items built by Item, the payment refers to its invoice through the
            // invoice's UniqueID.
            Payment.UniqueParentID = Invoice.UniqueID;
            // The invoice is saved first, then its two items as one list, then the payment.
            Access.SaveInvoice(Invoice);
            Access.AddData(new System.Collections.Generic.List<CInvoiceItem>
                { (CInvoiceItem)Invoice.Items[0], (CInvoiceItem)Invoice.Items[1] });
            Access.Save(Payment);
            Access.Dispose();

            CDataAccess.T_DB_STATUS Status;
            // A new access object reads the file back, so the figures printed below come from what
            // was stored.
            Access = CDataAccess.PrepareDBAccess(Folder, FileName, out Status);
            Console.WriteLine("Company file: " + Path.Combine(Folder, FileName) + " (" + Status + ")");
            Console.Write("VAT rates:");
            foreach (CVATRate Rate in Access.VATRates)
            {
                Console.Write(" " + Rate.ToLongString() + ";");
            }
            Console.WriteLine();
            // This call comes before InvoiceAtIndex and the statement read the invoice list.
            Access.EnsureAllInvoiceDataLoaded();
            CCustomerData Reloaded = Access.CustomerDataList.CustomerRecord("Harbour Supplies Ltd");
            Console.WriteLine("Customer: " + Reloaded.CompanyName + ", " + Reloaded.Address);
            CInvoiceData Stored = Access.InvoiceDataList.InvoiceAtIndex(0);
            Console.WriteLine("Invoice " + Stored.InvoiceID + ": net " + Stored.Total + ", with VAT " + Stored.TotalIncVAT
                + ", paid " + Stored.SumOfPayments + ", outstanding " + Stored.Outstanding);
            CCustomerStatement Statement = new CCustomerStatement(Access, Reloaded);
            Console.WriteLine("Statement for " + Statement.Customer.CompanyName + " on " + Statement.StatementDate.ToString("yyyy-MM-dd")
                + ": current " + Statement.GetCurrentBalance + ", 0-30 days overdue " + Statement.Get0to30DaysOverdue
                + ", total outstanding " + Statement.TotalBalanceOutstanding);
            Access.Dispose();
            return 0;
        }

        static CInvoiceItem Item(CInvoiceData Invoice, string Description, decimal Quantity, decimal UnitPrice)
        {
            CInvoiceItem Item = new CInvoiceItem();
            Item.UniqueParentID = Invoice.UniqueID;
            Item.Description = Description;
            Item.Quantity = Quantity;
            Item.UnitPrice = UnitPrice;
            // Every item gets a 20 VAT rate.
            Item.VATRate = 20m;
            return Item;
        }
    }
}
