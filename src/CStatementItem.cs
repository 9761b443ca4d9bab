using System;

namespace TelraDor
{
    /// <summary>
    /// One line of a date-range statement: either a document (Data set, Payment null) or a
    /// payment (Payment set, Data null). Date is the date of whichever it holds.
    /// </summary>
    public sealed class CStatementItem
    {
        CInvoiceData mData = null;
        CPayment mPayment = null;

        public CStatementItem(CInvoiceData Invoice)
        {
            mData = Invoice;
        }

        public CStatementItem(CPayment Payment)
        {
            mPayment = Payment;
        }

        public CInvoiceData Data => mData;
        public CPayment Payment => mPayment;
        public DateTime Date => (mPayment != null) ? mPayment.Date : mData.Date;
    }
}
