#region Using directives

using System;
using System.Data;

using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// One standard document number prefix, kept as a row of table "Prefixes". The rows are read
    /// in order, and the position says which kind of document the prefix is for: invoice, quote,
    /// credit note, delivery note, purchase order.
    /// </summary>
    public sealed class PrefixData : InterfaceData
    {
        int m_ID;
        string m_Prefix = "";

        public PrefixData( )
        {
            // -1 marks a prefix that has not been stored yet; the text starts empty, which the
            // data access reads as "not set".
            m_ID = -1;
        }

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public string Prefix
        {
            get { return m_Prefix; }
            set { m_Prefix = value; }
        }

        #endregion properties

        //------------------------------------------------------------
        #region Data Getting and Setting Functionality
        //------------------------------------------------------------
        public bool GetFromRow( DataRow Row )
        {
            m_ID = DataGetterSetters.GetInt32( "ID", Row );
            m_Prefix = DataGetterSetters.GetString( "Prefix", Row );
            return true;
        }

        /// <summary>
        /// Writes the prefix; the ID is kept by the table.
        /// </summary>
        public bool AddToRow( DataRow Row )
        {
            Row["Prefix"] = m_Prefix;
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
