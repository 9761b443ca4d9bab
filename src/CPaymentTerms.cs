#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;

using PelviMexUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// The payment terms of a company, in stored order. The invoicing options pick the default
    /// one by its position, counting from 1.
    /// </summary>
    public sealed class CPaymentTerms : IEnumerable<CPaymentTerm>
    {
        /// <summary>
        /// Name of the element that holds one term inside the payment terms element.
        /// </summary>
        const string TERM_ELEMENT_NAME = "PaymentTerm";

        List<CPaymentTerm> m_Terms = new List<CPaymentTerm>( );

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public int Count
        {
            get { return m_Terms.Count; }
        }

        /// <summary>
        /// The term at a position counted from 0. A position outside the list throws, as a list
        /// does.
        /// </summary>
        public CPaymentTerm this[int Index]
        {
            get { return m_Terms[Index]; }
        }

        #endregion properties

        /// <summary>
        /// Replaces the list with the terms a new company file starts with: due on receipt, 7, 14,
        /// 30 and 60 days.
        /// </summary>
        public void Default( )
        {
            m_Terms.Clear( );
            m_Terms.Add( new CPaymentTerm( "Due on receipt", 0 ) );
            m_Terms.Add( new CPaymentTerm( "7 days", 7 ) );
            m_Terms.Add( new CPaymentTerm( "14 days", 14 ) );
            m_Terms.Add( new CPaymentTerm( "30 days", 30 ) );
            m_Terms.Add( new CPaymentTerm( "60 days", 60 ) );
        }

        public void Clear( )
        {
            m_Terms.Clear( );
        }

        //------------------------------------------------------------
        #region Data Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// Replaces the list with the given rows. A null list, which the table gives when it has
        /// nothing to return, leaves the list empty.
        /// </summary>
        public bool LoadFromData( List<CPaymentTerm> Terms )
        {
            m_Terms.Clear( );
            if ( Terms != null )
            {
                m_Terms.AddRange( Terms );
            }
            return true;
        }

        /// <summary>
        /// Adds every term to the payment terms table of the data file as a new row.
        /// </summary>
        public bool AddToData( CDataAccess DataAccess )
        {
            DataAccess.AddPaymentTerms( new List<CPaymentTerm>( m_Terms ) );
            return true;
        }

        #endregion Data Getting and Setting Functionality

        //------------------------------------------------------------
        #region Element Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// Replaces the list with the "PaymentTerm" children of Element.
        /// </summary>
        public bool LoadFromData( CSimpleXmlElement Element )
        {
            m_Terms.Clear( );
            List<CSimpleXmlElement> Elements = Element.GetSimpleXmlElements( TERM_ELEMENT_NAME );
            if ( Elements != null )
            {
                foreach ( CSimpleXmlElement TermElement in Elements )
                {
                    CPaymentTerm Term = new CPaymentTerm( );
                    Term.LoadFromData( TermElement );
                    m_Terms.Add( Term );
                }
            }
            return true;
        }

        /// <summary>
        /// Writes one "PaymentTerm" child of Element per term, in list order.
        /// </summary>
        public bool AddToData( CSimpleXmlElement Element )
        {
            foreach ( CPaymentTerm Term in m_Terms )
            {
                CSimpleXmlElement TermElement = Element.AddChildElement( TERM_ELEMENT_NAME );
                Term.AddToData( TermElement );
            }
            return true;
        }

        #endregion Element Getting and Setting Functionality

        //------------------------------------------------------------
        #region IEnumerable Methods
        //------------------------------------------------------------
        public IEnumerator<CPaymentTerm> GetEnumerator( )
        {
            return m_Terms.GetEnumerator( );
        }

        IEnumerator IEnumerable.GetEnumerator( )
        {
            return m_Terms.GetEnumerator( );
        }

        #endregion
    }
}
