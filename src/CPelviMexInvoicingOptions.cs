#region Using directives

using System;
using System.Data;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// The invoicing options of a company file, kept in the first row of table "a": the user whose
    /// price bands are in use, the prefix put before the names of PDF files, and which payment
    /// term is the default.
    /// </summary>
    public sealed class CPelviMexInvoicingOptions : InterfaceData
    {
        int m_ID;
        string m_UserName = "";
        string m_PDFFileNamePrefix = "";
        /// <summary>
        /// Counts from 1, so a new set of options picks the first payment term.
        /// </summary>
        int m_DefaultPaymentTermIndex = 1;

        public CPelviMexInvoicingOptions( )
        {
            // -1 marks options that have not been stored yet.
            m_ID = -1;
        }

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------

        /// <summary>
        /// The user the price bands belong to; the price band table is read and written only for
        /// this name.
        /// </summary>
        public string UserName
        {
            get { return m_UserName; }
        }

        /// <summary>
        /// Text put in front of the names of PDF files; empty for none.
        /// </summary>
        public string PDFFileNamePrefix
        {
            get { return m_PDFFileNamePrefix; }
        }

        /// <summary>
        /// Position of the default payment term, counting from 1.
        /// </summary>
        public int DefaultPaymentTermIndex
        {
            get { return m_DefaultPaymentTermIndex; }
            set { m_DefaultPaymentTermIndex = value; }
        }

        #endregion properties

        //------------------------------------------------------------
        #region Data Getting and Setting Functionality
        //------------------------------------------------------------
        public bool GetFromRow( DataRow Row )
        {
            m_ID = DataGetterSetters.GetInt32( "ID", Row );
            m_UserName = DataGetterSetters.GetString( "UserName", Row );
            m_PDFFileNamePrefix = DataGetterSetters.GetString( "PDFFileNamePrefix", Row );
            m_DefaultPaymentTermIndex = DataGetterSetters.GetInt32( "DefaultPaymentTermIndex", Row, 1 );
            return true;
        }

        /// <summary>
        /// Writes the values; the ID is kept by the table.
        /// </summary>
        public bool AddToRow( DataRow Row )
        {
            Row["UserName"] = m_UserName;
            Row["PDFFileNamePrefix"] = m_PDFFileNamePrefix;
            Row["DefaultPaymentTermIndex"] = m_DefaultPaymentTermIndex;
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
