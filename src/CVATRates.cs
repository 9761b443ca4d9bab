#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using PelviMexUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// The tax rates of a company, in stored order, with the index of the default rate as the
    /// control data keeps it (-1 for none). In a database the index is kept in the control data
    /// and handed in on loading; an XML company file keeps it in the rates element.
    /// </summary>
    public sealed class CVATRates : IEnumerable<CVATRate>
    {
        /// <summary>
        /// Name of the element that holds one rate inside the rates element.
        /// </summary>
        const string RATE_ELEMENT_NAME = "VATCode";

        /// <summary>
        /// Name of the element that holds the index of the default rate inside the rates element.
        /// </summary>
        const string DEFAULT_RATE_INDEX_ELEMENT_NAME = "DefaultRateIndex";

        List<CVATRate> m_Rates = new List<CVATRate>( );
        int m_DefaultRateIndex = -1;

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public int Count
        {
            get { return m_Rates.Count; }
        }

        #endregion properties

        public void Add( CVATRate Rate )
        {
            m_Rates.Add( Rate );
        }

        /// <summary>
        /// Empties the list; no rate is the default any more.
        /// </summary>
        public void Clear( )
        {
            m_Rates.Clear( );
            m_DefaultRateIndex = -1;
        }

        //------------------------------------------------------------
        #region Data Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// Replaces the list with the given rows and takes DefaultRateIndex as the index of the
        /// default rate. A null list, which the table gives when it has nothing to return, leaves the
        /// list empty.
        /// </summary>
        public bool LoadFromData( List<CVATRate> Rates, int DefaultRateIndex )
        {
            m_Rates.Clear( );
            if ( Rates != null )
            {
                m_Rates.AddRange( Rates );
            }
            m_DefaultRateIndex = DefaultRateIndex;
            return true;
        }

        #endregion Data Getting and Setting Functionality

        //------------------------------------------------------------
        #region Element Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// Replaces the list with the "VATCode" children of Element, and reads the index of
        /// the default rate (-1 when it is missing or not a whole number).
        /// </summary>
        public bool LoadFromData( CSimpleXmlElement Element )
        {
            m_Rates.Clear( );
            List<CSimpleXmlElement> Elements = Element.GetSimpleXmlElements( RATE_ELEMENT_NAME );
            if ( Elements != null )
            {
                foreach ( CSimpleXmlElement RateElement in Elements )
                {
                    CVATRate Rate = new CVATRate( );
                    Rate.LoadFromData( RateElement );
                    m_Rates.Add( Rate );
                }
            }

            int Index;
            if ( !int.TryParse( Element.GetElement( DEFAULT_RATE_INDEX_ELEMENT_NAME, "-1" ), NumberStyles.Integer, CultureInfo.InvariantCulture, out Index ) )
            {
                Index = -1;
            }
            m_DefaultRateIndex = Index;
            return true;
        }

        /// <summary>
        /// Writes one "VATCode" child of Element per rate, in list order, and the index of
        /// the default rate.
        /// </summary>
        public bool AddToData( CSimpleXmlElement Element )
        {
            foreach ( CVATRate Rate in m_Rates )
            {
                CSimpleXmlElement RateElement = Element.AddChildElement( RATE_ELEMENT_NAME );
                Rate.AddToData( RateElement );
            }
            Element.AddChildElement( DEFAULT_RATE_INDEX_ELEMENT_NAME, m_DefaultRateIndex.ToString( CultureInfo.InvariantCulture ) );
            return true;
        }

        #endregion Element Getting and Setting Functionality

        //------------------------------------------------------------
        #region IEnumerable Methods
        //------------------------------------------------------------
        public IEnumerator<CVATRate> GetEnumerator( )
        {
            return m_Rates.GetEnumerator( );
        }

        IEnumerator IEnumerable.GetEnumerator( )
        {
            return m_Rates.GetEnumerator( );
        }

        #endregion
    }
}
