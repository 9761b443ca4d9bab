/*
 * Opens, upgrades and seeds the application's VistaDB database and repairs stored invoice totals.
 * PrepareDBAccess creates the access object, runs UpdateDatabase and reports the outcome as a
 * T_DB_STATUS, and SynchToTempDB does the same on a copy of the file placed in a temporary folder.
 * FixInvoiceCurrencies recomputes net, gross and balance for the invoices, quotes and orders in
 * memory, then writes them straight into the file's tables through the direct data access API,
 * unlocking the database around those writes. CreateRecurringInvoices copies each invoice flagged
 * as recurring into a new saved invoice, and CreateDefaultAccessObject builds an XML-backed access
 * object with default VAT rates, payment terms and company settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;
using DataUtilities;
using System.IO;

using VistaDB;
using VistaDB.Provider;
using VistaDB.DDA;

namespace TelraDor
{
    public sealed partial class CDataAccess : IDisposable
    {
        /// <summary>
        /// Outcome codes from PrepareDBAccess and SynchToTempDB; only the two UP_TO_DATE values
        /// come with a usable access object.
        /// </summary>
        public enum T_DB_STATUS
        {
            NO_DB_EXISTS,
            DB_EXISTS_BUT_CANT_OPEN,
            UP_TO_DATE_DB_EXISTS,
            UNABLE_TO_UPDATE_DB_STRUCTURE,
            UP_TO_DATE_DB_EXISTS_BUT_NEEDS_PACKING,
        }

        public static CDataAccess SynchToTempDB
        (
            string TempPath,
            string CurrentFileName,
            out T_DB_STATUS DBStatus
        )
        {
            string fileName = Path.GetFileName(CurrentFileName);
            string tempLocation = Path.Combine(TempPath, fileName);

            // Preset so that a failed copy returns null with UNABLE_TO_UPDATE_DB_STRUCTURE; after
            // a successful copy PrepareDBAccess overwrites it.
            DBStatus = T_DB_STATUS.UNABLE_TO_UPDATE_DB_STRUCTURE;

            if (CFileUtilities.CopyFile(CurrentFileName, tempLocation))
            {
                //create and return an instance of the new data access object
                CDataAccess Access = PrepareDBAccess(TempPath, Path.GetFileName(tempLocation), out DBStatus);
                return Access;
            }
            return null;
        }

        public static CDataAccess PrepareDBAccess
        (
            string ThePath,
            string FileName,
            out T_DB_STATUS DBStatus
        )
        {
            CDataAccess Access = CreateDBAccessObject(ThePath, FileName, true);
            // A null access object is classified by whether the file exists: present but
            // unopenable, or absent.
            if (Access == null)
            {
                if (File.Exists(Path.Combine(ThePath, FileName)))
                {
                    DBStatus = T_DB_STATUS.DB_EXISTS_BUT_CANT_OPEN;
                }
                else
                {
                    DBStatus = T_DB_STATUS.NO_DB_EXISTS;
                }

                return null;
            }

            FileName = Path.Combine(ThePath, FileName);
            // NeedsPacking is set only through UpdateDatabase's ref argument and picks between the
            // two success statuses.
            bool NeedsPacking = false;

            //create/upgrade database objects
            bool ok = UpdateDatabase(Access, ref NeedsPacking);

            if (!ok)
            {
                if (Access != null)
                {
                    // The caller receives null and has no reference to dispose, so the instance is
                    // disposed here before being dropped.
                    Access.Dispose();
                }
                Access = null;
                DBStatus = T_DB_STATUS.UNABLE_TO_UPDATE_DB_STRUCTURE;
            }
            else
            {
                if (NeedsPacking)
                {
                    DBStatus = T_DB_STATUS.UP_TO_DATE_DB_EXISTS_BUT_NEEDS_PACKING;
                }
                else
                {
                    DBStatus = T_DB_STATUS.UP_TO_DATE_DB_EXISTS;
                }
            }

            return Access;
        }

        static void UpdateCurrencies
        (
            List<CInvoiceData> Invoices,
            string FileName
        )
        {
            try
            {
                // Walks the table from its first record, moving one record per invoice, so the
                // invoice at position n is matched against the record at position n. Values are
                // written only when that record's stored ID is an Int32 equal to the invoice's ID;
                // other pairs are passed over.
                using (IVistaDBDDA dda = VistaDBEngine.Connections.OpenDDA())
                {
                    // Opens the file directly in exclusive read-write mode, through its own DDA
                    // connection rather than the CDataAccess one.
                    IVistaDBDatabase db = dda.OpenDatabase(FileName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);
                    IVistaDBTable tbl = db.OpenTable("TblInvoiceList", true, false);
                    tbl.First();
                    foreach (CInvoiceData Invoice in Invoices)
                    {
                        var StoredID = tbl.Get(FN.InvoiceUniqueID).Value;
                        if (StoredID is Int32)
                        {
                            int ID = (int)StoredID;

                            if (ID == Invoice.GetID())
                            {
                                tbl.PutDecimal(FN.NetTotal, Invoice.NetTotal);
                                tbl.PutDecimal(FN.GrossTotal, Invoice.GrossTotal);
                                tbl.PutDecimal(FN.Balance, Invoice.Balance);
                                // Post commits the three changed decimals of the current record
                                // before Next moves on.
                                tbl.Post();
                            }
                        }
                        tbl.Next();
                    }

                    tbl.Close();

                    db.Close();
                    db.Dispose();
                }
            }
            catch (Exception ex)
            {
            }
        }

        static void UpdateQuoteCurrencies
        (
            List<CInvoiceData> Invoices,
            string FileName
        )
        {
            try
            {
                // Same positional matching as UpdateCurrencies, applied to TblQuoteList.
                using (IVistaDBDDA dda = VistaDBEngine.Connections.OpenDDA())
                {
                    IVistaDBDatabase db = dda.OpenDatabase(FileName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);
                    IVistaDBTable tbl = db.OpenTable("TblQuoteList", true, false);
                    tbl.First();
                    foreach (CInvoiceData Invoice in Invoices)
                    {
                        var StoredID = tbl.Get(FN.InvoiceUniqueID).Value;
                        if (StoredID is Int32)
                        {
                            int ID = (int)StoredID;

                            if (ID == Invoice.GetID())
                            {
                                tbl.PutDecimal(FN.NetTotal, Invoice.NetTotal);
                                tbl.PutDecimal(FN.GrossTotal, Invoice.GrossTotal);
                                tbl.PutDecimal(FN.Balance, Invoice.Balance);
                                tbl.Post();
                            }
                        }
                        tbl.Next();
                    }

                    tbl.Close();

                    db.Close();
                    db.Dispose();
                }
            }
            catch (Exception ex)
            {
            }
        }

        static void UpdateOrderCurrencies
        (
            List<CInvoiceData> Invoices,
            string FileName
        )
        {
            try
            {
                // Same positional matching as UpdateCurrencies, applied to TblOrdersList.
                using (IVistaDBDDA dda = VistaDBEngine.Connections.OpenDDA())
                {
                    IVistaDBDatabase db = dda.OpenDatabase(FileName, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);
                    IVistaDBTable tbl = db.OpenTable("TblOrdersList", true, false);
                    tbl.First();
                    foreach (CInvoiceData Invoice in Invoices)
                    {
                        var StoredID = tbl.Get(FN.InvoiceUniqueID).Value;
                        if (StoredID is Int32)
                        {
                            int ID = (int)StoredID;

                            if (ID == Invoice.GetID())
                            {
                                tbl.PutDecimal(FN.NetTotal, Invoice.NetTotal);
                                tbl.PutDecimal(FN.GrossTotal, Invoice.GrossTotal);
                                tbl.PutDecimal(FN.Balance, Invoice.Balance);
                                tbl.Post();
                            }
                        }
                        tbl.Next();
                    }

                    tbl.Close();

                    db.Close();
                    db.Dispose();
                }
            }
            catch (Exception ex)
            {
            }
        }

        static CInvoiceData CreateRecurringInvoice
        (
            CDataAccess DataAccess,
            CInvoiceData aDataItem
        )
        {
            CInvoiceData NewInvoice = new CInvoiceData(DataAccess, aDataItem.Kind);
            // Attachments are read under the source's UniqueID before the copy and saved again
            // under the copy's new UniqueID once the copy has been saved.
            List<FileAttachment> saveAttachments = DataAccess.GetAttachments(aDataItem.UniqueID);

            aDataItem.CopyInto(NewInvoice);
            NewInvoice.InvoiceID = "NEXT_INVOICE_ID";
            NewInvoice.DeliveryNoteID = "NEXT_DELIVERY_NOTE_ID";
            // A fresh GUID from the invoice list gives the copy its own identity; payments, sent
            // flag, reference, status and reminder date are then reset so it starts as a new
            // document with no payments.
            NewInvoice.SetUniqueID(DataAccess.InvoiceDataList.UniqueInvoiceGUID());
            NewInvoice.Payments.Clear();
            NewInvoice.Sent = false;
            NewInvoice.RefUniqueID = "";
            NewInvoice.Status = 0;
            NewInvoice.ReminderDate = new DateTime(2000, 1, 1);

            // A copy of a void invoice is made live again, but with its recurrence switched off.
            if (NewInvoice.Void)
            {
                NewInvoice.Void = false;
                NewInvoice.RecurringDetails.Enabled = false;
            }

            DataAccess.SaveRecurringTransaction(NewInvoice);
            DataAccess.SaveAttachments(saveAttachments, NewInvoice.UniqueID);

            //update the currencies.
            NewInvoice.UpdateAllItems();

            return NewInvoice;
        }

        static void CreateRecurringInvoices(CDataAccess DataAccess)
        {
            CInvoiceDataList InvoiceList;

            InvoiceList = DataAccess.InvoiceDataList;

            for (int i = 0; i < InvoiceList.NumberOfInvoices; i++)
            {
                CInvoiceData InvoiceData = InvoiceList.InvoiceAtIndex(i);

                // Each recurring invoice produces one copy, after which its own IsRecurring flag
                // is cleared and the source invoice saved.
                if (InvoiceData.IsRecurring)
                {
                    //create new invoice
                    CreateRecurringInvoice(DataAccess, InvoiceData);
                    InvoiceData.IsRecurring = false;
                    DataAccess.SaveInvoice(InvoiceData);
                }
            }
        }

        static void FixInvoiceCurrencies(CDataAccess DataAccess)
        {
            DataAccess.EnsureAllInvoiceDataLoaded();

            //update invoices
            CInvoiceDataList InvoiceList = DataAccess.InvoiceDataList;
            // Invoices, quotes and orders are gathered into separate lists, one for each table
            // written below.
            List<CInvoiceData> InvoicesToChange = new List<CInvoiceData>();
            for (int i = 0; i < InvoiceList.NumberOfInvoices; i++)
            {
                CInvoiceData Invoice = InvoiceList.InvoiceAtIndex(i);
                InvoicesToChange.Add(Invoice);
            }
            CInvoiceDataList QuoteList = DataAccess.QuoteDataList;
            List<CInvoiceData> QuotesToChange = new List<CInvoiceData>();
            for (int i = 0; i < QuoteList.NumberOfInvoices; i++)
            {
                CInvoiceData Invoice = QuoteList.InvoiceAtIndex(i);
                QuotesToChange.Add(Invoice);
            }
            CInvoiceDataList OrderList = DataAccess.OrdersDataList;

            List<CInvoiceData> OrdersToChange = new List<CInvoiceData>();
            for (int i = 0; i < OrderList.NumberOfInvoices; i++)
            {
                CInvoiceData Invoice = OrderList.InvoiceAtIndex(i);
                OrdersToChange.Add(Invoice);
            }

            foreach (CInvoiceData Invoice in InvoicesToChange)
            {
                // Void documents keep their stored figures. Otherwise, for example, Total 100,
                // TotalIncVAT 120 and payments of 50 give NetTotal 100, GrossTotal 120 and Balance
                // 70.
                if (!Invoice.Void)
                {
                    Invoice.NetTotal = Invoice.Total;
                    Invoice.GrossTotal = Invoice.TotalIncVAT;
                    Invoice.Balance = Invoice.GrossTotal - Invoice.SumOfPayments;
                }
            }

            // The writers below open the file in exclusive read-write mode, so the database is
            // unlocked before each of them and locked again only after the last one.
            DataAccess.UnLockDB();

            UpdateCurrencies(InvoicesToChange, DataAccess.DataPath);

            InvoicesToChange.Clear();

            foreach (CInvoiceData Invoice in QuotesToChange)
            {
                if (!Invoice.Void)
                {
                    Invoice.NetTotal = Invoice.Total;
                    Invoice.GrossTotal = Invoice.TotalIncVAT;
                    Invoice.Balance = Invoice.GrossTotal - Invoice.SumOfPayments;
                }
            }

            DataAccess.UnLockDB();

            UpdateQuoteCurrencies(QuotesToChange, DataAccess.DataPath);

            foreach (CInvoiceData Invoice in OrdersToChange)
            {
                if (!Invoice.Void)
                {
                    Invoice.NetTotal = Invoice.Total;
                    Invoice.GrossTotal = Invoice.TotalIncVAT;
                    Invoice.Balance = Invoice.GrossTotal - Invoice.SumOfPayments;
                }
            }

            DataAccess.UnLockDB();

            UpdateOrderCurrencies(OrdersToChange, DataAccess.DataPath);

            DataAccess.LockDB();
        }

        #region constructors
        /// <summary>
        /// Builds the XML document in memory with three VAT rates (0, 5 and 20), default payment
        /// terms and company flags, saves it to Path + DataFileFolderName + FileName and creates a
        /// CDataAccess from that document and path.
        /// </summary>
        public static CDataAccess CreateDefaultAccessObject(string Path, string FileName)
        {
            CSimpleXmlElement aXML = new CSimpleXmlElement(SQ.strQBFileFormatToken);
            CSimpleXmlElement aVATRates = aXML.AddChildElement(SQ.VATRatesElementName);
            CSimpleXmlElement aPaymentTerms = aXML.AddChildElement(SQ.PaymentTermsElementName);
            CSimpleXmlElement aCompanyInfo = aXML.AddChildElement(SQ.CompanyInfoElementName);

            CVATRates rates = new CVATRates();
            CVATRate rate = new CVATRate();
            rate.VATRateValue = 0.0m;
            rates.Add(rate);
            rate = new CVATRate();
            rate.VATRateValue = 5.0m;
            rates.Add(rate);
            rate = new CVATRate();
            rate.VATRateValue = 20.0m;
            rates.Add(rate);

            //save the rates to the file
            rates.AddToData(aVATRates);

            CPaymentTerms terms = new CPaymentTerms();
            terms.Default();
            terms.AddToData(aPaymentTerms);

            CCompanyData company = new CCompanyData();
            company.ShowTaxRateColumn = true;
            company.RoundUp = true;
            company.NewModel = true;
            bool done = company.AddToData(aCompanyInfo);

            // With FileName empty, as in the one-argument overload, the path ends at the folder
            // name.
            string normalizedFileName = Path + DB_UTILS.DataFileFolderName + FileName;

            if (normalizedFileName != "" && normalizedFileName != null)
            {
                try
                {
                    aXML.SaveTo(normalizedFileName, true);
                }
                catch (Exception ex)
                {
                }
            }

            CDataAccess Access = new CDataAccess(aXML, normalizedFileName, false);

            return Access;
        }

        public static CDataAccess CreateDefaultAccessObject(string Path)
        {
            return CreateDefaultAccessObject(Path, "");
        }

        #endregion
        #region properties
        public bool ReadOnly
        {
            get => m_ReadOnlyData;
        }
        #endregion
        public void Dispose()
        {
            ReloadDB();

            DisposeOfConnection();

        }
    }

}
