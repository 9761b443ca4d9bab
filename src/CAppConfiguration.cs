#region Using directives

using System;
using System.Drawing;
using System.Globalization;

using PelviMexUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// Display settings kept in the "AppConfiguration" element of an XML company file: whether
    /// report lines are shaded alternately, and the colour of the shaded lines. Copying an XML
    /// file into a database moves both into the control data.
    /// </summary>
    public sealed class CAppConfiguration
    {
        /// <summary>
        /// The same starting values as CControlData, so a file without this element copies the
        /// same shading a new database has.
        /// </summary>
        Color m_AlternateReportLineColor = Color.AliceBlue;
        bool m_AlternateReportLines = true;

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public Color AlternateReportLineColor
        {
            get { return m_AlternateReportLineColor; }
        }

        public bool AlternateReportLines
        {
            get { return m_AlternateReportLines; }
        }

        #endregion properties

        //------------------------------------------------------------
        #region Element Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// Reads both settings. A missing or unreadable value keeps the one this object holds.
        /// </summary>
        public bool LoadFromData( CSimpleXmlElement Element )
        {
            m_AlternateReportLines = Element.GetElement( "AlternateReportLines", m_AlternateReportLines ? "true" : "false" ) == "true";

            // The colour is kept as an ARGB integer, as in the control data row, so alpha survives
            // the round trip.
            int Argb;
            if ( int.TryParse( Element.GetElement( "AlternateReportLineColor", "" ), NumberStyles.Integer, CultureInfo.InvariantCulture, out Argb ) )
            {
                m_AlternateReportLineColor = Color.FromArgb( Argb );
            }
            return true;
        }

        public bool AddToData( CSimpleXmlElement Element )
        {
            Element.AddChildElement( "AlternateReportLines", m_AlternateReportLines ? "true" : "false" );
            Element.AddChildElement( "AlternateReportLineColor", m_AlternateReportLineColor.ToArgb( ).ToString( CultureInfo.InvariantCulture ) );
            return true;
        }

        #endregion Element Getting and Setting Functionality
    }
}
