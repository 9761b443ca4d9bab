#region Using directives

using System;
using System.Data;
using System.Globalization;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// The company's own details (name, address and contact numbers, logo file, date format), the
    /// first numbers for customers and documents, the e-mail sending switches, the rounding model
    /// flags and the chosen document templates. One record per company file: the first row of
    /// table "CompanyData", or the "CompanyData" element of an XML company file.
    /// </summary>
    public sealed class CCompanyData : InterfaceData
    {
        /// <summary>
        /// The date format used when no other is stored: day, month, four-digit year.
        /// </summary>
        const string DEFAULT_DATE_FORMAT = "dd/MM/yyyy";

        int m_ID;
        string m_Name;
        string m_Address;
        string m_Website;
        string m_EmailAddress;
        string m_PhoneNumber;
        string m_MobileNumber;
        string m_FaxNumber;
        string m_LogoName;
        string m_DateFormat;
        int m_InitialCustomerNumber;
        int m_InitialInvoiceNumber;
        int m_InitialQuoteNumber;
        int m_InitialOrderNumber;
        bool m_UseSMTP;
        bool m_UseSSL;
        bool m_ShowTaxRateColumn;
        bool m_RoundUp;
        bool m_NewModel;
        bool m_NewModelCheckDone;
        CTemplateSelection m_TemplateSelection;

        /// <summary>
        /// A new record holds the default values; -1 marks it as not stored yet.
        /// </summary>
        public CCompanyData( )
        {
            m_ID = -1;
            Default( );
        }

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Address
        {
            get { return m_Address; }
        }

        public string Website
        {
            get { return m_Website; }
        }

        public string EmailAddress
        {
            get { return m_EmailAddress; }
        }

        public string PhoneNumber
        {
            get { return m_PhoneNumber; }
        }

        public string MobileNumber
        {
            get { return m_MobileNumber; }
        }

        public string FaxNumber
        {
            get { return m_FaxNumber; }
        }

        /// <summary>
        /// The image file of the company logo; empty when there is none.
        /// </summary>
        public string LogoName
        {
            get { return m_LogoName; }
        }

        /// <summary>
        /// The format passed to CDateFormatter for every date the company writes, for example
        /// "dd/MM/yyyy".
        /// </summary>
        public string DateFormat
        {
            get { return m_DateFormat; }
        }

        public int InitialCustomerNumber
        {
            set { m_InitialCustomerNumber = value; }
        }

        public int InitialInvoiceNumber
        {
            get { return m_InitialInvoiceNumber; }
            set { m_InitialInvoiceNumber = value; }
        }

        public int InitialQuoteNumber
        {
            get { return m_InitialQuoteNumber; }
            set { m_InitialQuoteNumber = value; }
        }

        public int InitialOrderNumber
        {
            get { return m_InitialOrderNumber; }
            set { m_InitialOrderNumber = value; }
        }

        public bool UseSMTP
        {
            get { return m_UseSMTP; }
        }

        public bool UseSSL
        {
            set { m_UseSSL = value; }
        }

        public bool ShowTaxRateColumn
        {
            set { m_ShowTaxRateColumn = value; }
        }

        /// <summary>
        /// True when the company's totals round halves away from zero, false when they round
        /// halves to even.
        /// </summary>
        public bool RoundUp
        {
            get { return m_RoundUp; }
            set { m_RoundUp = value; }
        }

        /// <summary>
        /// True for a company file made after the round-up option came in.
        /// </summary>
        public bool NewModel
        {
            set { m_NewModel = value; }
        }

        /// <summary>
        /// True once the check of the rounding model has been run on this company's documents.
        /// </summary>
        public bool NewModelCheckDone
        {
            get { return m_NewModelCheckDone; }
            set { m_NewModelCheckDone = value; }
        }

        public CTemplateSelection TemplateSelection
        {
            get { return m_TemplateSelection; }
        }

        #endregion properties

        /// <summary>
        /// Puts every value back to its default: empty texts, the default date format, first
        /// numbers of 1, every switch off and an empty template selection. The ID is kept.
        /// </summary>
        public void Default( )
        {
            m_Name = "";
            m_Address = "";
            m_Website = "";
            m_EmailAddress = "";
            m_PhoneNumber = "";
            m_MobileNumber = "";
            m_FaxNumber = "";
            m_LogoName = "";
            m_DateFormat = DEFAULT_DATE_FORMAT;
            m_InitialCustomerNumber = 1;
            m_InitialInvoiceNumber = 1;
            m_InitialQuoteNumber = 1;
            m_InitialOrderNumber = 1;
            m_UseSMTP = false;
            m_UseSSL = false;
            m_ShowTaxRateColumn = false;
            m_RoundUp = false;
            m_NewModel = false;
            m_NewModelCheckDone = false;
            m_TemplateSelection = new CTemplateSelection( );
        }

        //------------------------------------------------------------
        #region Element Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// Reads the values from the child elements of Element. A missing element keeps the
        /// value this object holds, and an empty date format keeps the current one.
        /// </summary>
        public bool LoadFromData( CSimpleXmlElement Element )
        {
            m_Name = Element.GetElement( "Name", m_Name );
            m_Address = Element.GetElement( "Address", m_Address );
            m_Website = Element.GetElement( "Website", m_Website );
            m_EmailAddress = Element.GetElement( "EmailAddress", m_EmailAddress );
            m_PhoneNumber = Element.GetElement( "PhoneNumber", m_PhoneNumber );
            m_MobileNumber = Element.GetElement( "MobileNumber", m_MobileNumber );
            m_FaxNumber = Element.GetElement( "FaxNumber", m_FaxNumber );
            m_LogoName = Element.GetElement( "LogoName", m_LogoName );

            string StoredFormat = Element.GetElement( "DateFormat", m_DateFormat );
            if ( StoredFormat != "" )
            {
                m_DateFormat = StoredFormat;
            }

            m_InitialCustomerNumber = ElementAsInt( Element, "InitialCustomerNumber", m_InitialCustomerNumber );
            m_InitialInvoiceNumber = ElementAsInt( Element, "InitialInvoiceNumber", m_InitialInvoiceNumber );
            m_InitialQuoteNumber = ElementAsInt( Element, "InitialQuoteNumber", m_InitialQuoteNumber );
            m_InitialOrderNumber = ElementAsInt( Element, "InitialOrderNumber", m_InitialOrderNumber );

            m_UseSMTP = ElementAsBool( Element, "UseSMTP", m_UseSMTP );
            m_UseSSL = ElementAsBool( Element, "UseSSL", m_UseSSL );
            m_ShowTaxRateColumn = ElementAsBool( Element, "ShowTaxRateColumn", m_ShowTaxRateColumn );
            m_RoundUp = ElementAsBool( Element, "RoundUp", m_RoundUp );
            m_NewModel = ElementAsBool( Element, "NewModel", m_NewModel );
            m_NewModelCheckDone = ElementAsBool( Element, "NewModelCheckDone", m_NewModelCheckDone );

            CSimpleXmlElement SelectionElement = Element.GetSimpleXmlElement( "TemplateSelection" );
            if ( SelectionElement != null )
            {
                m_TemplateSelection.LoadFromData( SelectionElement );
            }
            return true;
        }

        /// <summary>
        /// Writes every value as a child element of Element, in the form LoadFromData reads.
        /// </summary>
        public bool AddToData( CSimpleXmlElement Element )
        {
            Element.AddChildElement( "Name", m_Name );
            Element.AddChildElement( "Address", m_Address );
            Element.AddChildElement( "Website", m_Website );
            Element.AddChildElement( "EmailAddress", m_EmailAddress );
            Element.AddChildElement( "PhoneNumber", m_PhoneNumber );
            Element.AddChildElement( "MobileNumber", m_MobileNumber );
            Element.AddChildElement( "FaxNumber", m_FaxNumber );
            Element.AddChildElement( "LogoName", m_LogoName );
            Element.AddChildElement( "DateFormat", m_DateFormat );
            Element.AddChildElement( "InitialCustomerNumber", m_InitialCustomerNumber.ToString( CultureInfo.InvariantCulture ) );
            Element.AddChildElement( "InitialInvoiceNumber", m_InitialInvoiceNumber.ToString( CultureInfo.InvariantCulture ) );
            Element.AddChildElement( "InitialQuoteNumber", m_InitialQuoteNumber.ToString( CultureInfo.InvariantCulture ) );
            Element.AddChildElement( "InitialOrderNumber", m_InitialOrderNumber.ToString( CultureInfo.InvariantCulture ) );
            // Flags are written as lowercase "true" or "false", and only "true" reads back as set.
            Element.AddChildElement( "UseSMTP", m_UseSMTP ? "true" : "false" );
            Element.AddChildElement( "UseSSL", m_UseSSL ? "true" : "false" );
            Element.AddChildElement( "ShowTaxRateColumn", m_ShowTaxRateColumn ? "true" : "false" );
            Element.AddChildElement( "RoundUp", m_RoundUp ? "true" : "false" );
            Element.AddChildElement( "NewModel", m_NewModel ? "true" : "false" );
            Element.AddChildElement( "NewModelCheckDone", m_NewModelCheckDone ? "true" : "false" );

            CSimpleXmlElement SelectionElement = Element.AddChildElement( "TemplateSelection" );
            m_TemplateSelection.AddToData( SelectionElement );
            return true;
        }

        private static int ElementAsInt( CSimpleXmlElement Element, string Name, int DefaultValue )
        {
            // Text that is not a whole number keeps the default.
            int Value;
            if ( int.TryParse( Element.GetElement( Name, "" ), NumberStyles.Integer, CultureInfo.InvariantCulture, out Value ) )
            {
                return Value;
            }
            return DefaultValue;
        }

        private static bool ElementAsBool( CSimpleXmlElement Element, string Name, bool DefaultValue )
        {
            return Element.GetElement( Name, DefaultValue ? "true" : "false" ) == "true";
        }

        #endregion Element Getting and Setting Functionality

        //------------------------------------------------------------
        #region Data Getting and Setting Functionality
        //------------------------------------------------------------

        public bool GetFromRow( DataRow Row )
        {
            m_ID = DataGetterSetters.GetInt32( "ID", Row );
            m_Name = DataGetterSetters.GetString( "Name", Row );
            m_Address = DataGetterSetters.GetString( "Address", Row );
            m_Website = DataGetterSetters.GetString( "Website", Row );
            m_EmailAddress = DataGetterSetters.GetString( "EmailAddress", Row );
            m_PhoneNumber = DataGetterSetters.GetString( "PhoneNumber", Row );
            m_MobileNumber = DataGetterSetters.GetString( "MobileNumber", Row );
            m_FaxNumber = DataGetterSetters.GetString( "FaxNumber", Row );
            m_LogoName = DataGetterSetters.GetString( "LogoName", Row );
            m_DateFormat = DataGetterSetters.GetString( "DateFormat", Row );
            // An empty stored format would print dates in the general format, so the default
            // takes its place, as CControlData does for its empty texts.
            if ( m_DateFormat == "" )
            {
                m_DateFormat = DEFAULT_DATE_FORMAT;
            }
            m_InitialCustomerNumber = DataGetterSetters.GetInt32( "InitialCustomerNumber", Row, 1 );
            m_InitialInvoiceNumber = DataGetterSetters.GetInt32( "InitialInvoiceNumber", Row, 1 );
            m_InitialQuoteNumber = DataGetterSetters.GetInt32( "InitialQuoteNumber", Row, 1 );
            m_InitialOrderNumber = DataGetterSetters.GetInt32( "InitialOrderNumber", Row, 1 );
            m_UseSMTP = DataGetterSetters.GetBool( "UseSMTP", Row, false );
            m_UseSSL = DataGetterSetters.GetBool( "UseSSL", Row, false );
            m_ShowTaxRateColumn = DataGetterSetters.GetBool( "ShowTaxRateColumn", Row, false );
            m_RoundUp = DataGetterSetters.GetBool( "RoundUp", Row, false );
            m_NewModel = DataGetterSetters.GetBool( "NewModel", Row, false );
            m_NewModelCheckDone = DataGetterSetters.GetBool( "NewModelCheckDone", Row, false );
            // The template selection lives in the same row.
            m_TemplateSelection.GetFromRow( Row );
            return true;
        }

        /// <summary>
        /// Writes every value except ID, which the table keeps itself.
        /// </summary>
        public bool AddToRow( DataRow Row )
        {
            Row["Name"] = m_Name;
            Row["Address"] = m_Address;
            Row["Website"] = m_Website;
            Row["EmailAddress"] = m_EmailAddress;
            Row["PhoneNumber"] = m_PhoneNumber;
            Row["MobileNumber"] = m_MobileNumber;
            Row["FaxNumber"] = m_FaxNumber;
            Row["LogoName"] = m_LogoName;
            Row["DateFormat"] = m_DateFormat;
            Row["InitialCustomerNumber"] = m_InitialCustomerNumber;
            Row["InitialInvoiceNumber"] = m_InitialInvoiceNumber;
            Row["InitialQuoteNumber"] = m_InitialQuoteNumber;
            Row["InitialOrderNumber"] = m_InitialOrderNumber;
            Row["UseSMTP"] = m_UseSMTP;
            Row["UseSSL"] = m_UseSSL;
            Row["ShowTaxRateColumn"] = m_ShowTaxRateColumn;
            Row["RoundUp"] = m_RoundUp;
            Row["NewModel"] = m_NewModel;
            Row["NewModelCheckDone"] = m_NewModelCheckDone;
            m_TemplateSelection.AddToRow( Row );
            return true;
        }

        #endregion Data Getting and Setting Functionality

        //------------------------------------------------------------
        #region InterfaceData Methods
        //------------------------------------------------------------
        public void SetID( int TheID )
        {
            m_ID = TheID;
        }

        public int GetID( )
        {
            return m_ID;
        }

        #endregion
    }
}
