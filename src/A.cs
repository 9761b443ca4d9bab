// Stand-in for the hidden-string helper of the first commit. A.b.av(N) gives back an opaque key
// made from N alone (it decodes nothing), the same for every call, so rows and XML written through
// these keys come back through the same keys. A.q holds named texts, and A.s.xg is the cache that
// CPayment.PaymentKindFromString fills on its first call.
using System.Collections.Generic;

public static class A
{
    public static class b
    {
        public static string av(int index)
        {
            return "av" + index;
        }
    }

    /// <summary>
    /// Display names of the payment kinds.
    /// </summary>
    public static class q
    {
        public static string PAYMENT_KIND_AGAINST_CREDIT_NOTE
        {
            get { return "Against credit note"; }
        }

        public static string PAYMENT_KIND_AGAINST_INVOICE
        {
            get { return "Against invoice"; }
        }

        public static string PAYMENT_KIND_BACS
        {
            get { return "BACS"; }
        }

        public static string PAYMENT_KIND_CASH
        {
            get { return "Cash"; }
        }

        public static string PAYMENT_KIND_CHEQUE
        {
            get { return "Cheque"; }
        }

        public static string PAYMENT_KIND_CREDIT_CARD
        {
            get { return "Credit card"; }
        }

        public static string PAYMENT_KIND_DIRECT_DEBIT
        {
            get { return "Direct debit"; }
        }

        public static string PAYMENT_KIND_OTHER
        {
            get { return "Other"; }
        }
    }

    public static class s
    {
        // Storage key of a payment kind -> case number of the switch in PaymentKindFromString.
        public static Dictionary<string, int> xg;
    }
}
