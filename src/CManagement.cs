/*
 * Holds the management settings in a single record: the last pack time, titles for two custom
 * string fields and one custom date field on each of invoices, customers, orders, suppliers and
 * products, a password and super name, spell-check settings and a nested reminder schedule.
 * GetFromRow and AddToRow map each field to a column of one DataRow, and hand that same row to the
 * nested ReminderScheduleData so it reads and writes its own values there. The Custom...FieldNames
 * methods turn one entity's three titles into a dictionary keyed by the invoice column names for
 * every entity, so callers can use one set of keys whichever entity they show.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    public sealed class CManagement : InterfaceData
    {
        /// <summary>
        /// -1 until loaded from a row or set through SetID.
        /// </summary>
        int m_ID;
        /// <summary>
        /// Defaults to fifteen days before the date the object is created, at midnight, since
        /// DateTime.Today has no time part.
        /// </summary>
        DateTime m_LastPackTime = DateTime.Today.AddDays( -15 );
        /// <summary>
        /// Each custom title below starts empty; there are three per entity (two strings, one date)
        /// for invoices, customers, orders, suppliers and products.
        /// </summary>
        string m_InvoiceCustomString1Title = "";
        string m_InvoiceCustomString2Title = "";
        string m_InvoiceCustomDate1Title = "";
        string m_CustomerCustomString1Title = "";
        string m_CustomerCustomString2Title = "";
        string m_CustomerCustomDate1Title = "";
        string m_OrderCustomString1Title = "";
        string m_OrderCustomString2Title = "";
        string m_OrderCustomDate1Title = "";
        string m_SupplierCustomString1Title = "";
        string m_SupplierCustomString2Title = "";
        string m_SupplierCustomDate1Title = "";
        string m_ProductCustomString1Title = "";
        string m_ProductCustomString2Title = "";
        string m_ProductCustomDate1Title = "";
        /// <summary>
        /// Read from and written to the Password column as the same plain string.
        /// </summary>
        string m_Password = "";
        string m_SuperName = "";
        string m_SpellCheckLanguage = "";
        /// <summary>
        /// True by default here, and GetFromRow also passes true as its fallback, so spell checking
        /// stays on unless a row holds false.
        /// </summary>
        bool m_SpellCheckEnable = true;
        /// <summary>
        /// Created with the object so GetFromRow and AddToRow can always delegate to it; setting
        /// ReminderData to null would make those calls throw.
        /// </summary>
        ReminderScheduleData m_ReminderData = new ReminderScheduleData( );

        public CManagement( )
        {
            ID = -1;
        }
        
        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }
        /// <summary>
        /// Backed by the LastRemindTime column in GetFromRow and AddToRow, not by a column of its
        /// own name.
        /// </summary>
        public DateTime LastPackTime
        {
            get { return m_LastPackTime; }
            set { m_LastPackTime = value; }
        }
        public string SpellCheckLanguage
        {
            get { return m_SpellCheckLanguage; }
            set { m_SpellCheckLanguage = value; }
        }
        public bool SpellCheckEnable
        {
            get { return m_SpellCheckEnable; }
            set { m_SpellCheckEnable = value; }
        }
        public string InvoiceCustomString1Title
        {
            get { return m_InvoiceCustomString1Title; }
            set { m_InvoiceCustomString1Title = value; }
        }
        public string InvoiceCustomString2Title
        {
            get { return m_InvoiceCustomString2Title; }
            set { m_InvoiceCustomString2Title = value; }
        }
        /// <summary>
        /// Replaces the whole nested schedule; the new object is then the one read and written by
        /// the row methods.
        /// </summary>
        public ReminderScheduleData ReminderData
        {
            get { return m_ReminderData; }
            set { m_ReminderData = value; }
        }
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }
        public string SuperName
        {
            get { return m_SuperName; }
            set { m_SuperName = value; }
        }
        public string InvoiceCustomDate1Title
        {
            get { return m_InvoiceCustomDate1Title; }
            set { m_InvoiceCustomDate1Title = value; }
        }
        public string CustomerCustomString1Title
        {
            get { return m_CustomerCustomString1Title; }
            set { m_CustomerCustomString1Title = value; }
        }
        public string CustomerCustomString2Title
        {
            get { return m_CustomerCustomString2Title; }
            set { m_CustomerCustomString2Title = value; }
        }
        public string CustomerCustomDate1Title
        {
            get { return m_CustomerCustomDate1Title; }
            set { m_CustomerCustomDate1Title = value; }
        }
        public string SupplierCustomString1Title
        {
            get { return m_SupplierCustomString1Title; }
            set { m_SupplierCustomString1Title = value; }
        }
        public string SupplierCustomString2Title
        {
            get { return m_SupplierCustomString2Title; }
            set { m_SupplierCustomString2Title = value; }
        }
        public string SupplierCustomDate1Title
        {
            get { return m_SupplierCustomDate1Title; }
            set { m_SupplierCustomDate1Title = value; }
        }
        public string ProductCustomString1Title
        {
            get { return m_ProductCustomString1Title; }
            set { m_ProductCustomString1Title = value; }
        }
        public string ProductCustomString2Title
        {
            get { return m_ProductCustomString2Title; }
            set { m_ProductCustomString2Title = value; }
        }
        public string ProductCustomDate1Title
        {
            get { return m_ProductCustomDate1Title; }
            set { m_ProductCustomDate1Title = value; }
        }
        public string OrderCustomString1Title
        {
            get { return m_OrderCustomString1Title; }
            set { m_OrderCustomString1Title = value; }
        }
        public string OrderCustomString2Title
        {
            get { return m_OrderCustomString2Title; }
            set { m_OrderCustomString2Title = value; }
        }
        public string OrderCustomDate1Title
        {
            get { return m_OrderCustomDate1Title; }
            set { m_OrderCustomDate1Title = value; }
        }
        #endregion properties
        
        /// <summary>
        /// Builds a new dictionary on each call, so changes a caller makes to it do not reach this
        /// object; keys are the invoice column names.
        /// </summary>
        public Dictionary<string, string> CustomInvoiceFieldNames( )
        {
            Dictionary<string, string> ReturnList = new Dictionary<string, string>( );
            ReturnList.Add( "CustomString1TitleInvoice", InvoiceCustomString1Title );
            ReturnList.Add( "CustomString2TitleInvoice", InvoiceCustomString2Title );
            ReturnList.Add( "CustomDate1TitleInvoice", InvoiceCustomDate1Title );
            return ReturnList;
        }
        
        /// <summary>
        /// Uses the same invoice-style keys as CustomInvoiceFieldNames; only the values come from
        /// the order titles. With OrderCustomDate1Title "Due", the key "CustomDate1TitleInvoice"
        /// maps to "Due".
        /// </summary>
        public Dictionary<string, string> CustomOrderFieldNames( )
        {
            Dictionary<string, string> ReturnList = new Dictionary<string, string>( );
            ReturnList.Add( "CustomString1TitleInvoice", OrderCustomString1Title );
            ReturnList.Add( "CustomString2TitleInvoice", OrderCustomString2Title );
            ReturnList.Add( "CustomDate1TitleInvoice", OrderCustomDate1Title );
            return ReturnList;
        }
        
        /// <summary>
        /// Customer titles under the shared invoice-style keys.
        /// </summary>
        public Dictionary<string, string> CustomCustomerFieldNames( )
        {
            Dictionary<string, string> ReturnList = new Dictionary<string, string>( );
            ReturnList.Add( "CustomString1TitleInvoice", CustomerCustomString1Title );
            ReturnList.Add( "CustomString2TitleInvoice", CustomerCustomString2Title );
            ReturnList.Add( "CustomDate1TitleInvoice", CustomerCustomDate1Title );
            return ReturnList;
        }
        
        /// <summary>
        /// Supplier titles under the shared invoice-style keys.
        /// </summary>
        public Dictionary<string, string> CustomSupplierFieldNames( )
        {
            Dictionary<string, string> ReturnList = new Dictionary<string, string>( );
            ReturnList.Add( "CustomString1TitleInvoice", SupplierCustomString1Title );
            ReturnList.Add( "CustomString2TitleInvoice", SupplierCustomString2Title );
            ReturnList.Add( "CustomDate1TitleInvoice", SupplierCustomDate1Title );
            return ReturnList;
        }
        
        /// <summary>
        /// Product titles under the shared invoice-style keys, in a new dictionary on each call.
        /// </summary>
        public Dictionary<string, string> CustomProductFieldNames( )
        {
            Dictionary<string, string> ReturnList = new Dictionary<string, string>( );
            ReturnList.Add( "CustomString1TitleInvoice", ProductCustomString1Title );
            ReturnList.Add( "CustomString2TitleInvoice", ProductCustomString2Title );
            ReturnList.Add( "CustomDate1TitleInvoice", ProductCustomDate1Title );
            return ReturnList;
        }
        
        //------------------------------------------------------------
        #region Data Getting and Setting Functionality
        //------------------------------------------------------------
        public bool GetFromRow( DataRow Row )
        {
            // Each custom title column is named by field, slot and entity; for example
            // CustomString2TitleSupplier feeds SupplierCustomString2Title.
            ID = DataGetterSetters.GetInt32( "ID", Row );
            // LastPackTime is loaded from the LastRemindTime column.
            m_LastPackTime = DataGetterSetters.GetDateTime( "LastRemindTime", Row );
            m_InvoiceCustomString1Title = DataGetterSetters.GetString("CustomString1TitleInvoice",Row);
            m_InvoiceCustomString2Title = DataGetterSetters.GetString("CustomString2TitleInvoice",Row);
            m_InvoiceCustomDate1Title = DataGetterSetters.GetString( "CustomDate1TitleInvoice", Row );
            m_CustomerCustomString1Title = DataGetterSetters.GetString("CustomString1TitleCustomer",Row);
            m_CustomerCustomString2Title = DataGetterSetters.GetString("CustomString2TitleCustomer",Row);
            m_CustomerCustomDate1Title = DataGetterSetters.GetString( "CustomDate1TitleCustomer", Row );
            m_OrderCustomString1Title = DataGetterSetters.GetString("CustomString1TitleOrder",Row);
            m_OrderCustomString2Title = DataGetterSetters.GetString("CustomString2TitleOrder",Row);
            m_OrderCustomDate1Title = DataGetterSetters.GetString( "CustomDate1TitleOrder", Row );
            m_SupplierCustomString1Title = DataGetterSetters.GetString("CustomString1TitleSupplier",Row);
            m_SupplierCustomString2Title = DataGetterSetters.GetString("CustomString2TitleSupplier",Row);
            m_SupplierCustomDate1Title = DataGetterSetters.GetString( "CustomDate1TitleSupplier", Row );
            m_ProductCustomString1Title = DataGetterSetters.GetString("CustomString1TitleProduct",Row);
            m_ProductCustomString2Title = DataGetterSetters.GetString("CustomString2TitleProduct",Row);
            m_ProductCustomDate1Title = DataGetterSetters.GetString( "CustomDate1TitleProduct", Row );
            m_Password = DataGetterSetters.GetString( "Password", Row );
            m_SuperName = DataGetterSetters.GetString( "SuperName", Row );
            m_SpellCheckLanguage = DataGetterSetters.GetString( "SpellCheckLanguage", Row );
            // True is passed as the fallback, matching the field's initial value.
            m_SpellCheckEnable = DataGetterSetters.GetBool( "SpellCheckEnable", Row, true );
            // Passes the same row on to the reminder schedule, which reads its values from it
            // after the other fields are set.
            m_ReminderData.GetFromRow( Row );
            return true;
        }

        /// <summary>
        /// Mirrors GetFromRow with the same column names; ID is not written, and the reminder
        /// schedule adds its values last.
        /// </summary>
        public bool AddToRow( DataRow Row )
        {
            Row["LastRemindTime"] = m_LastPackTime;
            Row["CustomString1TitleInvoice"] = m_InvoiceCustomString1Title;
            Row["CustomString2TitleInvoice"] = m_InvoiceCustomString2Title;
            Row["CustomDate1TitleInvoice"] = m_InvoiceCustomDate1Title;
            Row["CustomString1TitleCustomer"] = m_CustomerCustomString1Title;
            Row["CustomString2TitleCustomer"] = m_CustomerCustomString2Title;
            Row["CustomDate1TitleCustomer"] = m_CustomerCustomDate1Title;
            Row["CustomString1TitleOrder"] = m_OrderCustomString1Title;
            Row["CustomString2TitleOrder"] = m_OrderCustomString2Title;
            Row["CustomDate1TitleOrder"] = m_OrderCustomDate1Title;
            Row["CustomString1TitleSupplier"] = m_SupplierCustomString1Title;
            Row["CustomString2TitleSupplier"] = m_SupplierCustomString2Title;
            Row["CustomDate1TitleSupplier"] = m_SupplierCustomDate1Title;
            Row["CustomString1TitleProduct"] = m_ProductCustomString1Title;
            Row["CustomString2TitleProduct"] = m_ProductCustomString2Title;
            Row["CustomDate1TitleProduct"] = m_ProductCustomDate1Title;
            Row["Password"] = m_Password;
            Row["SuperName"] = m_SuperName;
            Row["SpellCheckLanguage"] = m_SpellCheckLanguage;
            Row["SpellCheckEnable"] = m_SpellCheckEnable;
            m_ReminderData.AddToRow( Row );
            return true;
        }

        #endregion Data Getting and Setting Functionality

        //------------------------------------------------------------
        #region InterfaceData Methods
        //------------------------------------------------------------
        public void SetID(int TheID)
        {
            // SetID and GetID forward to the ID property for the InterfaceData interface.
            ID = TheID;
        }

        public int GetID()
        {
            return ID;
        }

        #endregion
    }
}
