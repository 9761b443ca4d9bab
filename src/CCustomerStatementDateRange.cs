/*
 * Builds one customer's statement for a date range from a CCustomerStatus. The constructor turns
 * each invoice and its listed payments into statement items, ages each unpaid invoice's
 * outstanding amount into a current balance or one of four overdue bands, then sorts the items by
 * date. Items dated before StartDate are folded into a balance forward and dropped, and items
 * after EndDate are dropped, leaving only the range to list. All results are computed once in the
 * constructor and read back through the properties.
 */
using System;
using System.Collections.Generic;

using PelviMexUtilities;

namespace TelraDor
{
    public sealed class CCustomerStatementDateRange
    {
        DateTime mStatementDate;
        DateTime mStartDate;
        DateTime mEndDate;
        CCustomerData mCustomer;
        decimal mBalanceForward = 0.0m;
        decimal mCurrentBalance = 0.0m;
        decimal m0to30DaysOwed = 0.0m;
        decimal m31to60DaysOwed = 0.0m;
        decimal m61to90DaysOwed = 0.0m;
        decimal mOver90daysOwed = 0.0m;

        List<CStatementItem> mItems = new List<CStatementItem>();

        /// <summary>
        /// ToDate decides which invoices are aged, EndDate decides which payments are listed and
        /// where the list is cut, and the ControlData values Age1 to Age3 set the band limits.
        /// </summary>
        public CCustomerStatementDateRange(CDataAccess DataAccess, CCustomerStatus CustomerStatus, DateTime ToDate, DateTime StartDate, DateTime EndDate)
        {
            mStatementDate = ToDate; 
            mStartDate = StartDate; 
            mEndDate = EndDate; 
            mCustomer = CustomerStatus.Customer;

            CControlData CD = DataAccess.ControlData;

            //results
            mItems = new List<CStatementItem>();

            //go through all invoices making 
            foreach (CInvoiceData Invoice in CustomerStatus.Invoices)
            {
                //add payments as well
                CStatementItem item = new CStatementItem(Invoice);
                mItems.Add(item);

                //make sure we reset the invoices for our purposes. The invoices may not have been updated after payments've been added with invoice window open
                if (!Invoice.PaidinFull)
                {
                    // Only unpaid invoices dated on or before ToDate add to any balance; later
                    // ones still appear as items.
                    if (Invoice.Date <= ToDate)
                    {
                        DateTime theDate = Invoice.Date;
                        TimeSpan diff = ToDate - theDate;
                        int age = diff.Days;
                        if (age < 0)
                        {
                            age = 0;
                        }
                        // Bands use DaysOverdue, not the age at ToDate. With Age1 30, Age2 60 and
                        // Age3 90: 30 days goes to 0-30, 60 to 31-60, 90 to 61-90 and 91 to over
                        // 90. Credit notes and invoices not yet overdue go to the current balance.
                        if (!Invoice.IsCreditNote && Invoice.DaysOverdue>0)
                        {
                            //calc age
                            int DaysOverdue = Invoice.DaysOverdue;

                            //allocate to age bands
                            if (DaysOverdue <= CD.Age1)
                            {
                                //30 days owed
                                m0to30DaysOwed = m0to30DaysOwed + Invoice.Outstanding;
                                
                            }
                            else if (DaysOverdue <= CD.Age2)
                            {
                                //60 days
                                m31to60DaysOwed = m31to60DaysOwed + Invoice.Outstanding;
                                
                            }
                            else if (DaysOverdue <= CD.Age3)
                            {
                                //90 days
                                m61to90DaysOwed = m61to90DaysOwed + Invoice.Outstanding;
                            }
                            else
                            {
                                //> 90 days
                                mOver90daysOwed = mOver90daysOwed + Invoice.Outstanding;
                            }
                        }
                        else
                        {
                            //add to current balance
                            mCurrentBalance += Invoice.Outstanding;
                        }
                    }
                }
     
                // Payments of credit-note invoices are never listed, and on any invoice payments
                // of kind CreditNote, or dated after EndDate, are skipped.
                if (!Invoice.IsCreditNote)
                {
                    //only process if we actually have payments
                    foreach (CPayment Payment in Invoice.Payments)
                    {
                        if (Payment.Date <= mEndDate)
                        {
                            if (Payment.Kind != CPayment.T_PAYMENT_KIND.CreditNote)
                            {
                                item = new CStatementItem(Payment);
                                mItems.Add(item);                                
                            }
                        }
                    }
                }
            }

            // Both trimming loops below stop at the first item that crosses a boundary, so they
            // depend on this date order.
            CSortRoutines.InsertionSort(mItems, CompareItems);

            //work out the balance forward
            mBalanceForward = 0.0m;
            // Starting at Count means that if every item is before StartDate, the loop never
            // breaks and the whole list is removed.
            int removestart = mItems.Count;
            //remove items from start upto start and from end to end

            //get the balance forward
            for (int i = 0; i < mItems.Count; i++)
            {
                CStatementItem item = mItems[i];
                if (item.Date < StartDate)
                {
                    // Items with no Payment are invoices, credit notes included, and add their
                    // total; payments subtract. Example: an invoice of 120 and a payment of 50,
                    // both before StartDate, give a balance forward of 70.
                    if (item.Payment == null)
                    {
                        mBalanceForward += item.Data.TotalIncVAT;
                    }
                    else
                    {
                        mBalanceForward -= item.Payment.Amount;
                    }
                }
                else
                {
                    removestart = i;
                    break;
                }
            }

            //remove the items
            mItems.RemoveRange(0, removestart);

            //remove the ones at the end
            int removeend = -1;
            // Runs on the already shortened list, so index 0 is the first item on or after
            // StartDate; everything from the first item after EndDate onward is cut.
            for (int i = 0; i < mItems.Count; i++)
            {
                CStatementItem item = mItems[i];
                if (item.Date > EndDate)
                {
                    removeend = i;
                    break;
                }
            }
            if (removeend != -1)
            {
                mItems.RemoveRange(removeend, mItems.Count - removeend);
            }
        }

        /// <summary>
        /// Orders by Date alone, so items on the same date compare equal.
        /// </summary>
        static int CompareItems(CStatementItem First, CStatementItem Second)
        {
            //compare sales items by date
            return First.Date.CompareTo(Second.Date);
        }

        #region properties
        public CCustomerData Customer => mCustomer;
        public decimal GetCurrentBalance => mCurrentBalance;
        public decimal BalanceForward => mBalanceForward;
        public decimal Get0to30DaysOverdue => m0to30DaysOwed;
        public decimal Get31to60daysOverdue => m31to60DaysOwed;
        public decimal Get61to90daysOverdue => m61to90DaysOwed;
        public decimal GetOver90daysOverdue => mOver90daysOwed;
        /// <summary>
        /// Sums the current balance and the four bands, so AmountOverdue equals the bands alone.
        /// Example: current 100 and a 0-30 band of 50 give a total of 150 and 50 overdue.
        /// </summary>
        public decimal TotalBalanceOutstanding => mCurrentBalance + m0to30DaysOwed + m31to60DaysOwed + m61to90DaysOwed + mOver90daysOwed;
        public decimal AmountOverdue => TotalBalanceOutstanding - GetCurrentBalance;
        #endregion

        public List<CStatementItem> StatementItems => mItems;
        public DateTime StatementDate => mStatementDate;
        public DateTime StartDate => mStartDate;
        public DateTime EndDate => mEndDate;
    }
}
