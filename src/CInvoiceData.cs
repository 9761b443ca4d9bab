#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// One invoice, credit note, quote or purchase order with its lines (Items) and, for invoices,
    /// its payments. Invoices are stored in table "b", quotes in "l", purchase orders in "i" and
    /// recurring transactions in "r", all with the same columns; the lines are in table "k" and the
    /// payments in "o", each linked to the document by its UniqueID. In an XML file a document is
    /// an "Invoice" element whose children carry the column names, with its lines under "Items"
    /// and its payments under "Payments".
    /// Total, TotalIncVAT, SumOfPayments and Outstanding are worked out from the lines and
    /// payments on every read, under the rounding mode NumericConversions holds at that moment.
    /// NetTotal, GrossTotal and Balance are stored copies of them that only change when set.
    /// </summary>
    public sealed class CInvoiceData : InterfaceData
    {
        public enum T_KIND
        {
            INVOICE = 0,
            QUOTE = 1,
            PURCHASE_ORDER = 2
        };

        const string ID_NAME = "ID";
        const string UNIQUEID_NAME = "UniqueID";
        const string KIND_NAME = "Kind";
        const string INVOICEID_NAME = "InvoiceID";
        const string DELIVERYNOTEID_NAME = "DeliveryNoteID";
        const string CUSTOMERUNIQUEID_NAME = "CustomerUniqueID";
        const string DATE_NAME = "Date";
        const string DUEDATE_NAME = "DueDate";
        const string PAYMENTTERM_NAME = "PaymentTerm";
        const string TERMTYPE_NAME = "TermType";
        const string QUOTETERM_NAME = "QuoteTerm";
        const string NOTES_NAME = "Notes";
        const string REFUNIQUEID_NAME = "RefUniqueID";
        const string SENT_NAME = "Sent";
        const string STATUS_NAME = "Status";
        const string REMINDERDATE_NAME = "ReminderDate";
        const string VOID_NAME = "Void";
        const string ISRECURRING_NAME = "IsRecurring";
        const string RECURRINGENABLED_NAME = "RecurringEnabled";
        const string NETTOTAL_NAME = "NetTotal";
        const string GROSSTOTAL_NAME = "GrossTotal";
        const string BALANCE_NAME = "Balance";
        const string ITEMS_ELEMENT_NAME = "Items";
        const string ITEM_ELEMENT_NAME = "Item";
        const string PAYMENTS_ELEMENT_NAME = "Payments";
        const string PAYMENT_ELEMENT_NAME = "Payment";
        // Dates in XML are written and read with this pattern in British format.
        const string XML_DATE_FORMAT = "dd/MM/yyyy";

        static readonly object m_UniqueIDLock = new object();
        static long m_LastUniqueNumber = 0;

        int m_ID;
        string m_UniqueID = "";
        T_KIND m_Kind = T_KIND.INVOICE;
        string m_InvoiceID = "";
        string m_DeliveryNoteID = "";
        string m_CustomerUniqueID = "";
        DateTime m_Date = DateTime.Today;
        DateTime m_DueDate = DateTime.Today;
        int m_PaymentTerm = 0;
        int m_TermType = 0;
        string m_QuoteTerm = "";
        string m_Notes = "";
        string m_RefUniqueID = "";
        bool m_Sent = false;
        int m_Status = 0;
        // The same "no reminder" date that a new recurring copy gets.
        DateTime m_ReminderDate = new DateTime( 2000, 1, 1 );
        bool m_Void = false;
        bool m_IsRecurring = false;
        CRecurringDetails m_RecurringDetails = new CRecurringDetails();
        decimal m_NetTotal = 0.0m;
        decimal m_GrossTotal = 0.0m;
        decimal m_Balance = 0.0m;
        // Null until they are loaded: a document read from a table gets them from
        // AddItemFromDB / AddPaymentFromDB or EnsureItemsNonNull / EnsurePaymentsNonNull.
        ArrayList m_Items = null;
        ArrayList m_Payments = null;
        CDataAccess m_DataAccess = null;

        /// <summary>
        /// The form TableData fills from a row. Items and Payments stay null until loaded.
        /// </summary>
        public CInvoiceData()
        {
            // -1 marks a document that has not been stored yet.
            m_ID = -1;
        }

        /// <summary>
        /// A new document of the given kind with its own UniqueID and empty lists of lines and
        /// payments.
        /// </summary>
        public CInvoiceData( CDataAccess DataAccess, T_KIND Kind )
        {
            m_ID = -1;
            m_DataAccess = DataAccess;
            m_Kind = Kind;
            m_UniqueID = NewUniqueID();
            m_Items = new ArrayList();
            m_Payments = new ArrayList();
        }

        /// <summary>
        /// A new unique ID made of digits only: the current UTC ticks, raised above the last ID
        /// given out in this process when needed, for example "638412345678901234". It is used
        /// unquoted in " WHERE UniqueParentID = ... " clauses, where SQLite compares it as text
        /// with the stored ID.
        /// </summary>
        internal static string NewUniqueID()
        {
            lock( m_UniqueIDLock )
            {
                long Next = DateTime.UtcNow.Ticks;
                if( Next <= m_LastUniqueNumber )
                {
                    Next = m_LastUniqueNumber + 1;
                }
                m_LastUniqueNumber = Next;
                return Next.ToString( CultureInfo.InvariantCulture );
            }
        }

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public int ID
        {
            set { m_ID = value; }
        }

        public string UniqueID
        {
            get { return m_UniqueID; }
        }

        /// <summary>
        /// Set by the constructor or the stored row; a list of invoices, quotes or orders sets it
        /// to its own kind when it loads.
        /// </summary>
        public T_KIND Kind
        {
            get { return m_Kind; }
            internal set { m_Kind = value; }
        }

        public bool IsQuote
        {
            get { return m_Kind == T_KIND.QUOTE; }
        }

        public bool IsOrder
        {
            get { return m_Kind == T_KIND.PURCHASE_ORDER; }
        }

        /// <summary>
        /// A credit note is an invoice whose total including VAT is below zero.
        /// </summary>
        public bool IsCreditNote
        {
            get { return TotalIncVAT < 0.0m; }
        }

        public CDataAccess DataAccess
        {
            set { m_DataAccess = value; }
        }

        /// <summary>
        /// The document number, for example "INV0012".
        /// </summary>
        public string InvoiceID
        {
            get { return m_InvoiceID; }
            set { m_InvoiceID = value; }
        }

        public string DeliveryNoteID
        {
            set { m_DeliveryNoteID = value; }
        }

        /// <summary>
        /// The account in the data access' customer list (for a purchase order, its supplier
        /// list) whose UniqueID the document holds, so it is the same object as the list's entry.
        /// Null without a data access or when no account has that UniqueID.
        /// </summary>
        public CCustomerData CustomerData
        {
            get
            {
                if( m_DataAccess == null )
                {
                    return null;
                }
                if( m_Kind == T_KIND.PURCHASE_ORDER )
                {
                    return m_DataAccess.SupplierDataList.CustomerWithID( m_CustomerUniqueID );
                }
                return m_DataAccess.CustomerDataList.CustomerWithID( m_CustomerUniqueID );
            }
            set { m_CustomerUniqueID = value.UniqueID; }
        }

        public DateTime Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }

        /// <summary>
        /// With TermType 0 the terms are PaymentTerm days from the document date; any other
        /// TermType uses the stored due date.
        /// </summary>
        public DateTime DueDate
        {
            get
            {
                if( m_TermType == 0 )
                {
                    return m_Date.AddDays( m_PaymentTerm );
                }
                return m_DueDate;
            }
        }

        /// <summary>
        /// Whole days from DueDate to today, or 0 when the due date is today or later.
        /// </summary>
        public int DaysOverdue
        {
            get
            {
                int Days = ( DateTime.Today - DueDate.Date ).Days;
                if( Days < 0 )
                {
                    Days = 0;
                }
                return Days;
            }
        }

        public int PaymentTerm
        {
            get { return m_PaymentTerm; }
            set { m_PaymentTerm = value; }
        }

        public int TermType
        {
            get { return m_TermType; }
        }

        public string QuoteTerm
        {
            get { return m_QuoteTerm; }
        }

        public string Notes
        {
            get { return m_Notes; }
        }

        public string RefUniqueID
        {
            set { m_RefUniqueID = value; }
        }

        public bool Sent
        {
            set { m_Sent = value; }
        }

        public int Status
        {
            set { m_Status = value; }
        }

        public DateTime ReminderDate
        {
            set { m_ReminderDate = value; }
        }

        public bool Void
        {
            get { return m_Void; }
            set { m_Void = value; }
        }

        public bool IsRecurring
        {
            get { return m_IsRecurring; }
            set { m_IsRecurring = value; }
        }

        public CRecurringDetails RecurringDetails
        {
            get { return m_RecurringDetails; }
        }

        public decimal NetTotal
        {
            get { return m_NetTotal; }
            set { m_NetTotal = value; }
        }

        public decimal GrossTotal
        {
            get { return m_GrossTotal; }
            set { m_GrossTotal = value; }
        }

        public decimal Balance
        {
            get { return m_Balance; }
            set { m_Balance = value; }
        }

        /// <summary>
        /// The lines (CInvoiceItem); null while not loaded.
        /// </summary>
        public ArrayList Items
        {
            get { return m_Items; }
        }

        /// <summary>
        /// The payments (CPayment); null while not loaded.
        /// </summary>
        public ArrayList Payments
        {
            get { return m_Payments; }
        }

        /// <summary>
        /// The sum of the lines after discount, each rounded to 2 places under the current mode.
        /// </summary>
        public decimal Total
        {
            get
            {
                decimal Sum = 0.0m;
                if( m_Items != null )
                {
                    foreach( CInvoiceItem Item in m_Items )
                    {
                        Sum += Item.NetAmount;
                    }
                }
                return Sum;
            }
        }

        /// <summary>
        /// Total plus the VAT of every line, each line's VAT rounded to 2 places under the current
        /// mode. Example: one line of 10.10 at 17.5% gives 10.10 + 1.77 = 11.87.
        /// </summary>
        public decimal TotalIncVAT
        {
            get
            {
                decimal Sum = 0.0m;
                if( m_Items != null )
                {
                    foreach( CInvoiceItem Item in m_Items )
                    {
                        Sum += Item.NetAmount + Item.VATAmount;
                    }
                }
                return Sum;
            }
        }

        /// <summary>
        /// The sum of all payment amounts, rounded to 2 places under the current mode. Payments
        /// of kind CreditNote count like any other.
        /// </summary>
        public decimal SumOfPayments
        {
            get
            {
                decimal Sum = 0.0m;
                if( m_Payments != null )
                {
                    foreach( CPayment Payment in m_Payments )
                    {
                        Sum += Payment.Amount;
                    }
                }
                return Math.Round( Sum, 2, NumericConversions.RoundUpValue() );
            }
        }

        /// <summary>
        /// TotalIncVAT less SumOfPayments. Below zero for an overpaid invoice and for a credit note
        /// that is not used up.
        /// </summary>
        public decimal Outstanding
        {
            get { return TotalIncVAT - SumOfPayments; }
        }

        /// <summary>
        /// Nothing is left to settle: an invoice has Outstanding at or below zero (paid or
        /// overpaid), a credit note at or above zero (used up).
        /// </summary>
        public bool PaidinFull
        {
            get
            {
                decimal Left = Outstanding;
                if( IsCreditNote )
                {
                    return Left >= 0.0m;
                }
                return Left <= 0.0m;
            }
        }

        /// <summary>
        /// Not paid in full and past its due date.
        /// </summary>
        public bool OverDue
        {
            get { return !PaidinFull && ( DaysOverdue > 0 ); }
        }

        #endregion properties
        //------------------------------------------------------------

        /// <summary>
        /// Takes a new UniqueID and moves the lines and payments held in memory to it.
        /// </summary>
        public void SetUniqueID( string UniqueID )
        {
            m_UniqueID = UniqueID;
            if( m_Items != null )
            {
                foreach( CInvoiceItem Item in m_Items )
                {
                    Item.UniqueParentID = UniqueID;
                }
            }
            if( m_Payments != null )
            {
                foreach( CPayment Payment in m_Payments )
                {
                    Payment.UniqueParentID = UniqueID;
                }
            }
        }

        public void AddItemFromDB( CInvoiceItem Item )
        {
            EnsureItemsNonNull();
            m_Items.Add( Item );
        }

        public void AddPaymentFromDB( CPayment Payment )
        {
            EnsurePaymentsNonNull();
            m_Payments.Add( Payment );
        }

        public void EnsureItemsNonNull()
        {
            if( m_Items == null )
            {
                m_Items = new ArrayList();
            }
        }

        public void EnsurePaymentsNonNull()
        {
            if( m_Payments == null )
            {
                m_Payments = new ArrayList();
            }
        }

        /// <summary>
        /// Copies everything but the identity (ID, UniqueID and data access) into Target. Lines
        /// and payments are copied as new, unstored entries (ID -1) that belong to Target.
        /// </summary>
        public void CopyInto( CInvoiceData Target )
        {
            Target.m_Kind = m_Kind;
            Target.m_InvoiceID = m_InvoiceID;
            Target.m_DeliveryNoteID = m_DeliveryNoteID;
            Target.m_CustomerUniqueID = m_CustomerUniqueID;
            Target.m_Date = m_Date;
            Target.m_DueDate = m_DueDate;
            Target.m_PaymentTerm = m_PaymentTerm;
            Target.m_TermType = m_TermType;
            Target.m_QuoteTerm = m_QuoteTerm;
            Target.m_Notes = m_Notes;
            Target.m_RefUniqueID = m_RefUniqueID;
            Target.m_Sent = m_Sent;
            Target.m_Status = m_Status;
            Target.m_ReminderDate = m_ReminderDate;
            Target.m_Void = m_Void;
            Target.m_IsRecurring = m_IsRecurring;
            Target.m_RecurringDetails.Enabled = m_RecurringDetails.Enabled;
            Target.m_NetTotal = m_NetTotal;
            Target.m_GrossTotal = m_GrossTotal;
            Target.m_Balance = m_Balance;

            Target.m_Items = new ArrayList();
            if( m_Items != null )
            {
                foreach( CInvoiceItem Item in m_Items )
                {
                    Target.m_Items.Add( Item.Copy( Target.m_UniqueID ) );
                }
            }

            Target.m_Payments = new ArrayList();
            if( m_Payments != null )
            {
                foreach( CPayment Payment in m_Payments )
                {
                    CPayment Copy = new CPayment();
                    Copy.Date = Payment.Date;
                    Copy.Amount = Payment.Amount;
                    Copy.UniqueReference = Payment.UniqueReference;
                    Copy.Kind = Payment.Kind;
                    Copy.PaymentDescription = Payment.PaymentDescription;
                    Copy.UniqueParentID = Target.m_UniqueID;
                    Target.m_Payments.Add( Copy );
                }
            }
        }

        /// <summary>
        /// Brings the lines and the stored totals in line with the document: every line gets this
        /// UniqueID and data access; unless the document is void, NetTotal, GrossTotal and Balance
        /// take the worked-out Total, TotalIncVAT and Outstanding. In a database the lines then
        /// replace the stored lines of this UniqueID, and the document is saved.
        /// </summary>
        public void UpdateAllItems()
        {
            EnsureItemsNonNull();
            List<CInvoiceItem> ItemList = new List<CInvoiceItem>();
            foreach( CInvoiceItem Item in m_Items )
            {
                Item.UniqueParentID = m_UniqueID;
                Item.DataAccess = m_DataAccess;
                ItemList.Add( Item );
            }

            if( !m_Void )
            {
                m_NetTotal = Total;
                m_GrossTotal = TotalIncVAT;
                m_Balance = m_GrossTotal - SumOfPayments;
            }

            if( ( m_DataAccess != null ) && m_DataAccess.UsingADO )
            {
                m_DataAccess.ReplaceItemsForParentID( m_UniqueID, ItemList );
                m_DataAccess.SaveInvoice( this );
            }
        }

        //------------------------------------------------------------
        #region Element Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// Reads the document with its lines and payments, which are given this UniqueID as their
        /// parent. Missing elements keep the values already held; a missing or unreadable date
        /// keeps its current value. The kind comes from the list that reads the element.
        /// </summary>
        public bool LoadFromData( CSimpleXmlElement Element )
        {
            m_UniqueID = Element.GetElement( UNIQUEID_NAME, m_UniqueID );
            m_InvoiceID = Element.GetElement( INVOICEID_NAME, m_InvoiceID );
            m_DeliveryNoteID = Element.GetElement( DELIVERYNOTEID_NAME, m_DeliveryNoteID );
            m_CustomerUniqueID = Element.GetElement( CUSTOMERUNIQUEID_NAME, m_CustomerUniqueID );
            m_Date = DateFromData( Element, DATE_NAME, m_Date );
            m_DueDate = DateFromData( Element, DUEDATE_NAME, m_DueDate );
            m_PaymentTerm = IntFromData( Element, PAYMENTTERM_NAME, m_PaymentTerm );
            m_TermType = IntFromData( Element, TERMTYPE_NAME, m_TermType );
            m_QuoteTerm = Element.GetElement( QUOTETERM_NAME, m_QuoteTerm );
            m_Notes = Element.GetElement( NOTES_NAME, m_Notes );
            m_RefUniqueID = Element.GetElement( REFUNIQUEID_NAME, m_RefUniqueID );
            // Only the exact lowercase text "true" sets a flag, as in CCustomerMessage.
            m_Sent = Element.GetElement( SENT_NAME, m_Sent ? "true" : "false" ) == "true";
            m_Status = IntFromData( Element, STATUS_NAME, m_Status );
            m_ReminderDate = DateFromData( Element, REMINDERDATE_NAME, m_ReminderDate );
            m_Void = Element.GetElement( VOID_NAME, m_Void ? "true" : "false" ) == "true";
            m_IsRecurring = Element.GetElement( ISRECURRING_NAME, m_IsRecurring ? "true" : "false" ) == "true";
            m_RecurringDetails.Enabled = Element.GetElement( RECURRINGENABLED_NAME, m_RecurringDetails.Enabled ? "true" : "false" ) == "true";
            m_NetTotal = Element.GetElementAsDecimal( NETTOTAL_NAME, m_NetTotal );
            m_GrossTotal = Element.GetElementAsDecimal( GROSSTOTAL_NAME, m_GrossTotal );
            m_Balance = Element.GetElementAsDecimal( BALANCE_NAME, m_Balance );

            m_Items = new ArrayList();
            CSimpleXmlElement ItemsElement = Element.GetSimpleXmlElement( ITEMS_ELEMENT_NAME );
            if( ItemsElement != null )
            {
                List<CSimpleXmlElement> ItemElements = ItemsElement.GetSimpleXmlElements( ITEM_ELEMENT_NAME );
                if( ItemElements != null )
                {
                    foreach( CSimpleXmlElement ItemElement in ItemElements )
                    {
                        CInvoiceItem Item = new CInvoiceItem();
                        bool Success = Item.LoadFromData( ItemElement );
                        Item.UniqueParentID = m_UniqueID;
                        Item.DataAccess = m_DataAccess;
                        m_Items.Add( Item );
                    }
                }
            }

            m_Payments = new ArrayList();
            CSimpleXmlElement PaymentsElement = Element.GetSimpleXmlElement( PAYMENTS_ELEMENT_NAME );
            if( PaymentsElement != null )
            {
                List<CSimpleXmlElement> PaymentElements = PaymentsElement.GetSimpleXmlElements( PAYMENT_ELEMENT_NAME );
                if( PaymentElements != null )
                {
                    foreach( CSimpleXmlElement PaymentElement in PaymentElements )
                    {
                        CPayment Payment = new CPayment();
                        bool Success = Payment.LoadFromData( PaymentElement );
                        Payment.UniqueParentID = m_UniqueID;
                        m_Payments.Add( Payment );
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the document, its lines (none when they are not loaded) and its payments.
        /// </summary>
        public bool AddToData( CSimpleXmlElement Element )
        {
            Element.AddChildElement( UNIQUEID_NAME, m_UniqueID );
            Element.AddChildElement( INVOICEID_NAME, m_InvoiceID );
            Element.AddChildElement( DELIVERYNOTEID_NAME, m_DeliveryNoteID );
            Element.AddChildElement( CUSTOMERUNIQUEID_NAME, m_CustomerUniqueID );
            Element.AddChildElement( DATE_NAME, m_Date.ToString( XML_DATE_FORMAT, CNumericGlobalization.BritishFormat() ) );
            Element.AddChildElement( DUEDATE_NAME, m_DueDate.ToString( XML_DATE_FORMAT, CNumericGlobalization.BritishFormat() ) );
            Element.AddChildElement( PAYMENTTERM_NAME, m_PaymentTerm.ToString( CultureInfo.InvariantCulture ) );
            Element.AddChildElement( TERMTYPE_NAME, m_TermType.ToString( CultureInfo.InvariantCulture ) );
            Element.AddChildElement( QUOTETERM_NAME, m_QuoteTerm );
            Element.AddChildElement( NOTES_NAME, m_Notes );
            Element.AddChildElement( REFUNIQUEID_NAME, m_RefUniqueID );
            Element.AddChildElement( SENT_NAME, m_Sent ? "true" : "false" );
            Element.AddChildElement( STATUS_NAME, m_Status.ToString( CultureInfo.InvariantCulture ) );
            Element.AddChildElement( REMINDERDATE_NAME, m_ReminderDate.ToString( XML_DATE_FORMAT, CNumericGlobalization.BritishFormat() ) );
            Element.AddChildElement( VOID_NAME, m_Void ? "true" : "false" );
            Element.AddChildElement( ISRECURRING_NAME, m_IsRecurring ? "true" : "false" );
            Element.AddChildElement( RECURRINGENABLED_NAME, m_RecurringDetails.Enabled ? "true" : "false" );
            Element.AddChildElement( NETTOTAL_NAME, m_NetTotal.ToString( CNumericGlobalization.BritishFormat() ) );
            Element.AddChildElement( GROSSTOTAL_NAME, m_GrossTotal.ToString( CNumericGlobalization.BritishFormat() ) );
            Element.AddChildElement( BALANCE_NAME, m_Balance.ToString( CNumericGlobalization.BritishFormat() ) );

            CSimpleXmlElement ItemsElement = Element.AddChildElement( ITEMS_ELEMENT_NAME );
            if( m_Items != null )
            {
                foreach( CInvoiceItem Item in m_Items )
                {
                    CSimpleXmlElement ItemElement = ItemsElement.AddChildElement( ITEM_ELEMENT_NAME );
                    bool Success = Item.AddToData( ItemElement );
                }
            }

            CSimpleXmlElement PaymentsElement = Element.AddChildElement( PAYMENTS_ELEMENT_NAME );
            if( m_Payments != null )
            {
                foreach( CPayment Payment in m_Payments )
                {
                    CSimpleXmlElement PaymentElement = PaymentsElement.AddChildElement( PAYMENT_ELEMENT_NAME );
                    bool Success = Payment.AddToData( PaymentElement );
                }
            }
            return true;
        }

        static DateTime DateFromData( CSimpleXmlElement Element, string Name, DateTime Default )
        {
            string Text = Element.GetElement( Name, "" );
            DateTime Result;
            if( DateTime.TryParseExact( Text, XML_DATE_FORMAT, CNumericGlobalization.BritishFormat(), DateTimeStyles.None, out Result ) )
            {
                return Result;
            }
            return Default;
        }

        static int IntFromData( CSimpleXmlElement Element, string Name, int Default )
        {
            string Text = Element.GetElement( Name, "" );
            int Result;
            if( int.TryParse( Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out Result ) )
            {
                return Result;
            }
            return Default;
        }

        /// <summary>
        /// Reads the document's own columns only; lines and payments held in memory are kept.
        /// </summary>
        public bool GetFromRow( DataRow Row )
        {
            m_ID = DataGetterSetters.GetInt32( ID_NAME, Row );
            m_UniqueID = DataGetterSetters.GetString( UNIQUEID_NAME, Row );
            m_Kind = (T_KIND)DataGetterSetters.GetInt32( KIND_NAME, Row );
            m_InvoiceID = DataGetterSetters.GetString( INVOICEID_NAME, Row );
            m_DeliveryNoteID = DataGetterSetters.GetString( DELIVERYNOTEID_NAME, Row );
            m_CustomerUniqueID = DataGetterSetters.GetString( CUSTOMERUNIQUEID_NAME, Row );
            m_Date = DataGetterSetters.GetDateTime( DATE_NAME, Row );
            m_DueDate = DataGetterSetters.GetDateTime( DUEDATE_NAME, Row );
            m_PaymentTerm = DataGetterSetters.GetInt32( PAYMENTTERM_NAME, Row );
            m_TermType = DataGetterSetters.GetInt32( TERMTYPE_NAME, Row );
            m_QuoteTerm = DataGetterSetters.GetString( QUOTETERM_NAME, Row );
            m_Notes = DataGetterSetters.GetString( NOTES_NAME, Row );
            m_RefUniqueID = DataGetterSetters.GetString( REFUNIQUEID_NAME, Row );
            m_Sent = DataGetterSetters.GetBool( SENT_NAME, Row, false );
            m_Status = DataGetterSetters.GetInt32( STATUS_NAME, Row );
            m_ReminderDate = DataGetterSetters.GetDateTime( REMINDERDATE_NAME, Row );
            m_Void = DataGetterSetters.GetBool( VOID_NAME, Row, false );
            m_IsRecurring = DataGetterSetters.GetBool( ISRECURRING_NAME, Row, false );
            m_RecurringDetails.Enabled = DataGetterSetters.GetBool( RECURRINGENABLED_NAME, Row, false );
            m_NetTotal = DataGetterSetters.GetDecimal( NETTOTAL_NAME, Row );
            m_GrossTotal = DataGetterSetters.GetDecimal( GROSSTOTAL_NAME, Row );
            m_Balance = DataGetterSetters.GetDecimal( BALANCE_NAME, Row );
            return true;
        }

        public bool AddToRow( DataRow Row )
        {
            Row[UNIQUEID_NAME] = m_UniqueID;
            Row[KIND_NAME] = (int)m_Kind;
            Row[INVOICEID_NAME] = m_InvoiceID;
            Row[DELIVERYNOTEID_NAME] = m_DeliveryNoteID;
            Row[CUSTOMERUNIQUEID_NAME] = m_CustomerUniqueID;
            Row[DATE_NAME] = m_Date;
            Row[DUEDATE_NAME] = m_DueDate;
            Row[PAYMENTTERM_NAME] = m_PaymentTerm;
            Row[TERMTYPE_NAME] = m_TermType;
            Row[QUOTETERM_NAME] = m_QuoteTerm;
            Row[NOTES_NAME] = m_Notes;
            Row[REFUNIQUEID_NAME] = m_RefUniqueID;
            Row[SENT_NAME] = m_Sent;
            Row[STATUS_NAME] = m_Status;
            Row[REMINDERDATE_NAME] = m_ReminderDate;
            Row[VOID_NAME] = m_Void;
            Row[ISRECURRING_NAME] = m_IsRecurring;
            Row[RECURRINGENABLED_NAME] = m_RecurringDetails.Enabled;
            Row[NETTOTAL_NAME] = m_NetTotal;
            Row[GROSSTOTAL_NAME] = m_GrossTotal;
            Row[BALANCE_NAME] = m_Balance;
            return true;
        }

        #endregion Element Getting and Setting Functionality

        //------------------------------------------------------------
        #region InterfaceData Methods
        //------------------------------------------------------------
        public void SetID( int TheID )
        {
            m_ID = TheID;
        }

        public int GetID()
        {
            return m_ID;
        }

        #endregion
    }

    /// <summary>
    /// The recurrence settings of a document; only whether recurrence is switched on is kept.
    /// </summary>
    public sealed class CRecurringDetails
    {
        bool m_Enabled = false;

        public bool Enabled
        {
            internal get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }
}
