#region Using directives

using System;
using System.Data;

using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// The text put in front of the file names made for one kind of document, kept as a row of
    /// table "FileNamePrefixes". UseDefault is true while the prefix is the built-in one for its
    /// kind and false once it has been changed.
    /// </summary>
    public sealed class FileNamePrefixData : InterfaceData
    {
        /// <summary>
        /// The kinds of document that get files; stored in the table as their numbers.
        /// </summary>
        public enum T_FILE_KIND
        {
            Invoice = 0,
            CreditNote = 1,
            PurchaseOrder = 2,
            Quote = 3,
            Receipt = 4,
            DeliveryNote = 5
        }

        int m_ID;
        T_FILE_KIND m_FileKind = T_FILE_KIND.Invoice;
        string m_Prefix = "";
        bool m_UseDefault = true;

        public FileNamePrefixData( )
        {
            // -1 marks a prefix that has not been stored yet.
            m_ID = -1;
        }

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public T_FILE_KIND FileKind
        {
            get { return m_FileKind; }
        }

        public string Prefix
        {
            get { return m_Prefix; }
            set { m_Prefix = value; }
        }

        public bool UseDefault
        {
            set { m_UseDefault = value; }
        }

        #endregion properties

        /// <summary>
        /// Makes this the built-in prefix of FileKind, for example "INV" for invoices.
        /// </summary>
        public void Default( T_FILE_KIND FileKind )
        {
            m_FileKind = FileKind;
            m_UseDefault = true;
            m_Prefix = DefaultPrefix( FileKind );
        }

        private static string DefaultPrefix( T_FILE_KIND FileKind )
        {
            switch ( FileKind )
            {
                case T_FILE_KIND.Invoice:
                    return "INV";
                case T_FILE_KIND.CreditNote:
                    return "CRN";
                case T_FILE_KIND.PurchaseOrder:
                    return "PO";
                case T_FILE_KIND.Quote:
                    return "QUO";
                case T_FILE_KIND.Receipt:
                    return "REC";
                case T_FILE_KIND.DeliveryNote:
                    return "DLN";
            }
            return "";
        }

        //------------------------------------------------------------
        #region Data Getting and Setting Functionality
        //------------------------------------------------------------
        public bool GetFromRow( DataRow Row )
        {
            m_ID = DataGetterSetters.GetInt32( "ID", Row );
            m_FileKind = (T_FILE_KIND)DataGetterSetters.GetInt32( "FileKind", Row );
            m_Prefix = DataGetterSetters.GetString( "Prefix", Row );
            m_UseDefault = DataGetterSetters.GetBool( "UseDefault", Row, true );
            return true;
        }

        /// <summary>
        /// Writes the values; the ID is kept by the table.
        /// </summary>
        public bool AddToRow( DataRow Row )
        {
            Row["FileKind"] = (int)m_FileKind;
            Row["Prefix"] = m_Prefix;
            Row["UseDefault"] = m_UseDefault;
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
