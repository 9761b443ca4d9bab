#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using PelviMexUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// The invoices, the quotes or the purchase orders of a data file, in the order they were
    /// loaded (table row order, or element order in an XML file), with an index by UniqueID. In an
    /// XML file the list is one element holding an "InitialNumber" child and one "Invoice" child
    /// per document.
    /// </summary>
    public sealed class CInvoiceDataList : IDisposable
    {
        const string INVOICE_ELEMENT_NAME = "Invoice";
        const string INITIALNUMBER_NAME = "InitialNumber";

        List<CInvoiceData> m_Invoices = new List<CInvoiceData>();
        // Built as documents are added; the first document with a given UniqueID wins.
        Dictionary<string, CInvoiceData> m_ByUniqueID = new Dictionary<string, CInvoiceData>();
        int m_InitialNumber = 1;

        public CInvoiceDataList()
        {
        }

        public int NumberOfInvoices
        {
            get { return m_Invoices.Count; }
        }

        /// <summary>
        /// The number the next document of this list gets: the stored initial number (1 unless
        /// an XML file gave one), raised past every number already used in the list.
        /// </summary>
        public int InitialNumber
        {
            get { return NextFreeID( m_InitialNumber ); }
        }

        public CInvoiceData InvoiceAtIndex( int Index )
        {
            return m_Invoices[Index];
        }

        /// <summary>
        /// Null when no document of this list has the UniqueID (or it is null).
        /// </summary>
        public CInvoiceData InvoiceWithUniqueID( string UniqueID )
        {
            CInvoiceData Invoice;
            if( ( UniqueID != null ) && m_ByUniqueID.TryGetValue( UniqueID, out Invoice ) )
            {
                return Invoice;
            }
            return null;
        }

        /// <summary>
        /// A new digits-only unique ID (see CInvoiceData.NewUniqueID) that no document of this
        /// list holds.
        /// </summary>
        public string UniqueInvoiceGUID()
        {
            string UniqueID = CInvoiceData.NewUniqueID();
            while( m_ByUniqueID.ContainsKey( UniqueID ) )
            {
                UniqueID = CInvoiceData.NewUniqueID();
            }
            return UniqueID;
        }

        /// <summary>
        /// The smallest number at or above InitialNumber that is above the number of every
        /// document in the list. A document's number is the run of digits that ends its InvoiceID,
        /// so "INV0041" counts as 41 and an ID without trailing digits is passed over. Example:
        /// documents INV0003 and INV0041 with 10 give 42; with 100 they give 100.
        /// </summary>
        public int NextFreeID( int InitialNumber )
        {
            int Next = InitialNumber;
            foreach( CInvoiceData Invoice in m_Invoices )
            {
                int Number;
                if( TrailingNumber( Invoice.InvoiceID, out Number ) && ( Number >= Next ) )
                {
                    Next = Number + 1;
                }
            }
            return Next;
        }

        static bool TrailingNumber( string InvoiceID, out int Number )
        {
            Number = 0;
            if( InvoiceID == null )
            {
                return false;
            }
            int Start = InvoiceID.Length;
            while( ( Start > 0 ) && char.IsDigit( InvoiceID[Start - 1] ) )
            {
                Start--;
            }
            return int.TryParse( InvoiceID.Substring( Start ), NumberStyles.None, CultureInfo.InvariantCulture, out Number );
        }

        /// <summary>
        /// Sorts the given documents by Date, earliest first. The sort is stable, so documents of
        /// the same date keep their order.
        /// </summary>
        public static void SortIntoDateOrder( List<CInvoiceData> Invoices )
        {
            List<CInvoiceData> Sorted = Invoices.OrderBy( Invoice => Invoice.Date ).ToList();
            Invoices.Clear();
            Invoices.AddRange( Sorted );
        }

        //------------------------------------------------------------
        #region Loading and saving
        //------------------------------------------------------------

        /// <summary>
        /// Replaces the contents with the invoices read from table "b"; each gets the data access
        /// and the kind INVOICE. Null gives an empty list.
        /// </summary>
        public bool LoadInvoicesFromData( List<CInvoiceData> Items, CDataAccess DataAccess )
        {
            return LoadFromData( Items, DataAccess, CInvoiceData.T_KIND.INVOICE );
        }

        /// <summary>
        /// As LoadInvoicesFromData, for the quotes of table "l" (kind QUOTE).
        /// </summary>
        public bool LoadQuotesFromData( List<CInvoiceData> Items, CDataAccess DataAccess )
        {
            return LoadFromData( Items, DataAccess, CInvoiceData.T_KIND.QUOTE );
        }

        /// <summary>
        /// As LoadInvoicesFromData, for the purchase orders of table "i" (kind PURCHASE_ORDER).
        /// </summary>
        public bool LoadOrdersFromData( List<CInvoiceData> Items, CDataAccess DataAccess )
        {
            return LoadFromData( Items, DataAccess, CInvoiceData.T_KIND.PURCHASE_ORDER );
        }

        bool LoadFromData( List<CInvoiceData> Items, CDataAccess DataAccess, CInvoiceData.T_KIND Kind )
        {
            RemoveAll();
            if( Items != null )
            {
                foreach( CInvoiceData Invoice in Items )
                {
                    Invoice.DataAccess = DataAccess;
                    Invoice.Kind = Kind;
                    AddInvoiceToLists( Invoice );
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces the contents with the "Invoice" children of Element, each a document of the
        /// given kind with its lines and payments. A missing or unreadable "InitialNumber" leaves
        /// the initial number at 1.
        /// </summary>
        public bool LoadFromData( CSimpleXmlElement Element, CDataAccess DataAccess, CInvoiceData.T_KIND Kind )
        {
            RemoveAll();
            int Number;
            if( int.TryParse( Element.GetElement( INITIALNUMBER_NAME, "" ), NumberStyles.Integer, CultureInfo.InvariantCulture, out Number ) )
            {
                m_InitialNumber = Number;
            }

            List<CSimpleXmlElement> InvoiceElements = Element.GetSimpleXmlElements( INVOICE_ELEMENT_NAME );
            if( InvoiceElements != null )
            {
                foreach( CSimpleXmlElement InvoiceElement in InvoiceElements )
                {
                    CInvoiceData Invoice = new CInvoiceData( DataAccess, Kind );
                    bool Success = Invoice.LoadFromData( InvoiceElement );
                    AddInvoiceToLists( Invoice );
                }
            }
            return true;
        }

        /// <summary>
        /// Writes InitialNumber and then every document in list order.
        /// </summary>
        public bool AddToData( CSimpleXmlElement Element )
        {
            Element.AddChildElement( INITIALNUMBER_NAME, InitialNumber.ToString( CultureInfo.InvariantCulture ) );
            foreach( CInvoiceData Invoice in m_Invoices )
            {
                CSimpleXmlElement InvoiceElement = Element.AddChildElement( INVOICE_ELEMENT_NAME );
                bool Success = Invoice.AddToData( InvoiceElement );
            }
            return true;
        }

        void AddInvoiceToLists( CInvoiceData Invoice )
        {
            m_Invoices.Add( Invoice );
            string UniqueID = Invoice.UniqueID ?? "";
            if( !m_ByUniqueID.ContainsKey( UniqueID ) )
            {
                m_ByUniqueID.Add( UniqueID, Invoice );
            }
        }

        #endregion Loading and saving
        //------------------------------------------------------------

        /// <summary>
        /// Empties the list; the initial number goes back to 1.
        /// </summary>
        public void RemoveAll()
        {
            m_Invoices.Clear();
            m_ByUniqueID.Clear();
            m_InitialNumber = 1;
        }

        public void Dispose()
        {
            RemoveAll();
        }
    }
}
