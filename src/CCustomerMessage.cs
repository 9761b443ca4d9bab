/*
 * Holds one customer message: a title, a body text and three default flags (Default, DefaultQuote,
 * DefaultCreditNote). Its values move through two paired routes, LoadFromData and AddToData for
 * XML elements and GetFromRow and AddToRow for DataRows, each pair using the same element or
 * column names. The InterfaceData methods expose the ID, which stays -1 until a row or SetID
 * supplies one.
 */
#region Using directives

using System;
using System.Data;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    public sealed class CCustomerMessage : InterfaceData
    {
        int m_ID;
        string m_Title = "";
        string m_Message = "";
        bool m_Default = false;
        bool m_DefaultQuote = false;
        bool m_DefaultCreditNote = false;

        public CCustomerMessage( )
        {
            ID = -1;
        }
        
        /// <summary>
        /// The CDataAccess argument is not used; this constructor leaves the object just as the
        /// parameterless one does.
        /// </summary>
        public CCustomerMessage( CDataAccess DataAccess )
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

        public bool Default
        {
            get { return m_Default; }
            set { m_Default = value; }
        }

        public bool DefaultQuote
        {
            get { return m_DefaultQuote; }
            set { m_DefaultQuote = value; }
        }

        public bool DefaultCreditNote
        {
            get { return m_DefaultCreditNote; }
            set { m_DefaultCreditNote = value; }
        }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; }
        }
        
        /// <summary>
        /// Flattens Message for single-line use: carriage returns are dropped and each line feed
        /// becomes CLists.DataItemSeparator, so "a\r\nb" becomes "a", the separator, "b".
        /// </summary>
        public string MessageOnOneLine
        {
            get
            {
                string Data = Message;
                Data = Data.Replace( "\r", "" );
                Data = Data.Replace( "\n", CLists.DataItemSeparator );
                return Data;
            }
        }

        #endregion properties
        //------------------------------------------------------------
        #region Element Getting and Setting Functionality
        //------------------------------------------------------------

        public bool LoadFromData( CSimpleXmlElement Element )
        {
            // Title and Message are trimmed on load. Each flag is true only for the exact text
            // "true" and falls back to "false" when absent, matching what AddToData writes.
            Title = Element.GetElement( "Title" ).Trim();
            Message = Element.GetElement( "Message" ).Trim();
            Default = Element.GetElement( "Default", "false" ) == "true";
            DefaultQuote = Element.GetElement( "DefaultQuote", "false" ) == "true";
            DefaultCreditNote = Element.GetElement( "DefaultCreditNote", "false" ) == "true";
            return true;
        }

        public bool AddToData( CSimpleXmlElement Element )
        {
            Element.AddChildElement( "Title", Title );
            Element.AddChildElement( "Message", Message );

            // Written as lowercase "true"/"false" so the exact comparison in LoadFromData reads
            // them back.
            Element.AddChildElement( "Default", Default ? "true" : "false" );
            Element.AddChildElement( "DefaultQuote", DefaultQuote ? "true" : "false" );
            Element.AddChildElement( "DefaultCreditNote", DefaultCreditNote ? "true" : "false" );

            return true;
        }

        public bool GetFromRow( DataRow Row )
        {
            // Column names match those AddToRow writes, and each flag is read with false as the
            // fallback argument. ID is read here but AddToRow does not write it.
            ID = DataGetterSetters.GetInt32( "ID", Row );
            m_Title = DataGetterSetters.GetString( "Title", Row );
            m_Message = DataGetterSetters.GetString( "Message", Row );
            m_Default = DataGetterSetters.GetBool( "Default", Row, false );
            m_DefaultQuote = DataGetterSetters.GetBool( "DefaultQuote", Row, false );
            m_DefaultCreditNote = DataGetterSetters.GetBool( "DefaultCreditNote", Row, false );
            return true;
        }

        public bool AddToRow( DataRow Row )
        {
            Row["Title"] = m_Title;
            Row["Message"] = m_Message;
            Row["Default"] = m_Default;
            Row["DefaultQuote"] = m_DefaultQuote;
            Row["DefaultCreditNote"] = m_DefaultCreditNote;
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
