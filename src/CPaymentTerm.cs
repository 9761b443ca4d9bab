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
    /// One payment term: a description such as "30 days" and the number of days after the
    /// document date by which payment is due. Kept as a row of table "n" or as a "PaymentTerm"
    /// element inside the "PaymentTerms" element of an XML company file.
    /// </summary>
    public sealed class CPaymentTerm : InterfaceData
    {
        int m_ID;
        string m_Description = "";
        int m_Days = 0;

        public CPaymentTerm( )
        {
            // -1 marks a term that has not been stored yet.
            m_ID = -1;
        }

        /// <summary>
        /// Used by CPaymentTerms to build its default terms.
        /// </summary>
        internal CPaymentTerm( string Description, int Days )
        {
            m_ID = -1;
            m_Description = Description;
            m_Days = Days;
        }

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public int ID
        {
            set { m_ID = value; }
        }

        public string Description
        {
            set { m_Description = value; }
        }

        public int Days
        {
            set { m_Days = value; }
        }

        #endregion properties

        /// <summary>
        /// A separate object with the same ID and values, so changing it leaves this term as it
        /// is.
        /// </summary>
        public CPaymentTerm Copy( )
        {
            CPaymentTerm Result = new CPaymentTerm( m_Description, m_Days );
            Result.m_ID = m_ID;
            return Result;
        }

        //------------------------------------------------------------
        #region Element Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// Reads the term from a "PaymentTerm" element. Days that are not a whole number read as
        /// 0.
        /// </summary>
        internal bool LoadFromData( CSimpleXmlElement Element )
        {
            m_Description = Element.GetElement( "Description", "" );
            int Days;
            if ( !int.TryParse( Element.GetElement( "Days", "0" ), NumberStyles.Integer, CultureInfo.InvariantCulture, out Days ) )
            {
                Days = 0;
            }
            m_Days = Days;
            return true;
        }

        internal bool AddToData( CSimpleXmlElement Element )
        {
            Element.AddChildElement( "Description", m_Description );
            Element.AddChildElement( "Days", m_Days.ToString( CultureInfo.InvariantCulture ) );
            return true;
        }

        #endregion Element Getting and Setting Functionality

        //------------------------------------------------------------
        #region Data Getting and Setting Functionality
        //------------------------------------------------------------
        public bool GetFromRow( DataRow Row )
        {
            m_ID = DataGetterSetters.GetInt32( "ID", Row );
            m_Description = DataGetterSetters.GetString( "Description", Row );
            m_Days = DataGetterSetters.GetInt32( "Days", Row );
            return true;
        }

        /// <summary>
        /// Writes the values; the ID is kept by the table.
        /// </summary>
        public bool AddToRow( DataRow Row )
        {
            Row["Description"] = m_Description;
            Row["Days"] = m_Days;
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
