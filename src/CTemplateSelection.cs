#region Using directives

using System;
using System.Data;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// The document templates chosen for a company: one template file for invoices, statements,
    /// quotes and credit notes, and whether a remittance slip is printed on invoices and on
    /// statements. The company data holds one of these and saves it with its own row or element;
    /// old XML company files keep the same values in an element of their own.
    /// </summary>
    public sealed class CTemplateSelection
    {
        string m_TemplateFileName = "";
        string m_StatementTemplateFileName = "";
        string m_QuoteTemplateFileName = "";
        string m_CreditNoteTemplateFileName = "";
        bool m_RemittanceOnInvoice = false;
        bool m_RemittanceOnStatement = false;

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------

        /// <summary>
        /// The invoice template file.
        /// </summary>
        public string TemplateFileName
        {
            get { return m_TemplateFileName; }
            set { m_TemplateFileName = value; }
        }

        public string StatementTemplateFileName
        {
            set { m_StatementTemplateFileName = value; }
        }

        public string QuoteTemplateFileName
        {
            set { m_QuoteTemplateFileName = value; }
        }

        public string CreditNoteTemplateFileName
        {
            set { m_CreditNoteTemplateFileName = value; }
        }

        public bool RemittanceOnInvoice
        {
            get { return m_RemittanceOnInvoice; }
        }

        public bool RemittanceOnStatement
        {
            get { return m_RemittanceOnStatement; }
        }

        #endregion properties

        //------------------------------------------------------------
        #region Element Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// Reads the selection from an element. A missing value keeps what this object holds, so
        /// an old element that has only the invoice template and the remittance flags loads the
        /// other file names as empty.
        /// </summary>
        public bool LoadFromData( CSimpleXmlElement Element )
        {
            m_TemplateFileName = Element.GetElement( "TemplateFileName", m_TemplateFileName );
            m_StatementTemplateFileName = Element.GetElement( "StatementTemplateFileName", m_StatementTemplateFileName );
            m_QuoteTemplateFileName = Element.GetElement( "QuoteTemplateFileName", m_QuoteTemplateFileName );
            m_CreditNoteTemplateFileName = Element.GetElement( "CreditNoteTemplateFileName", m_CreditNoteTemplateFileName );
            // Flags are written as lowercase "true" or "false", and only "true" sets one.
            m_RemittanceOnInvoice = Element.GetElement( "RemittanceOnInvoice", m_RemittanceOnInvoice ? "true" : "false" ) == "true";
            m_RemittanceOnStatement = Element.GetElement( "RemittanceOnStatement", m_RemittanceOnStatement ? "true" : "false" ) == "true";
            return true;
        }

        /// <summary>
        /// Writes the selection as child elements of Element, in the form LoadFromData reads.
        /// Used by the company data when it writes itself.
        /// </summary>
        internal bool AddToData( CSimpleXmlElement Element )
        {
            Element.AddChildElement( "TemplateFileName", m_TemplateFileName );
            Element.AddChildElement( "StatementTemplateFileName", m_StatementTemplateFileName );
            Element.AddChildElement( "QuoteTemplateFileName", m_QuoteTemplateFileName );
            Element.AddChildElement( "CreditNoteTemplateFileName", m_CreditNoteTemplateFileName );
            Element.AddChildElement( "RemittanceOnInvoice", m_RemittanceOnInvoice ? "true" : "false" );
            Element.AddChildElement( "RemittanceOnStatement", m_RemittanceOnStatement ? "true" : "false" );
            return true;
        }

        /// <summary>
        /// Reads the selection from the company data row, which carries these columns.
        /// </summary>
        internal bool GetFromRow( DataRow Row )
        {
            m_TemplateFileName = DataGetterSetters.GetString( "TemplateFileName", Row );
            m_StatementTemplateFileName = DataGetterSetters.GetString( "StatementTemplateFileName", Row );
            m_QuoteTemplateFileName = DataGetterSetters.GetString( "QuoteTemplateFileName", Row );
            m_CreditNoteTemplateFileName = DataGetterSetters.GetString( "CreditNoteTemplateFileName", Row );
            m_RemittanceOnInvoice = DataGetterSetters.GetBool( "RemittanceOnInvoice", Row, false );
            m_RemittanceOnStatement = DataGetterSetters.GetBool( "RemittanceOnStatement", Row, false );
            return true;
        }

        internal bool AddToRow( DataRow Row )
        {
            Row["TemplateFileName"] = m_TemplateFileName;
            Row["StatementTemplateFileName"] = m_StatementTemplateFileName;
            Row["QuoteTemplateFileName"] = m_QuoteTemplateFileName;
            Row["CreditNoteTemplateFileName"] = m_CreditNoteTemplateFileName;
            Row["RemittanceOnInvoice"] = m_RemittanceOnInvoice;
            Row["RemittanceOnStatement"] = m_RemittanceOnStatement;
            return true;
        }

        /// <summary>
        /// Takes over every value of Other, so this object (the one the company data saves) ends
        /// up with the same selection.
        /// </summary>
        internal void CopyFrom( CTemplateSelection Other )
        {
            m_TemplateFileName = Other.m_TemplateFileName;
            m_StatementTemplateFileName = Other.m_StatementTemplateFileName;
            m_QuoteTemplateFileName = Other.m_QuoteTemplateFileName;
            m_CreditNoteTemplateFileName = Other.m_CreditNoteTemplateFileName;
            m_RemittanceOnInvoice = Other.m_RemittanceOnInvoice;
            m_RemittanceOnStatement = Other.m_RemittanceOnStatement;
        }

        #endregion Element Getting and Setting Functionality
    }
}
