/*
 * Plain holder grouping a customer with its owed status, invoices and statement.
 */
using System.Collections.Generic;

namespace TelraDor
{
    public sealed class CCustomerStatus
    {
        public T_OWED_STATUS Status;
        public CCustomerData Customer;
        public List<CInvoiceData> Invoices;
        public CCustomerStatement Statement;
    }
}
