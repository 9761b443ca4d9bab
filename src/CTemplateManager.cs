#region Using directives

using System;

#endregion

namespace TelraDor
{
    /// <summary>
    /// Holds the document templates chosen while the company file is open and hands them to the
    /// company data when the file is saved. A caller gives it to CDataAccess.TemplateManager, and
    /// SaveTo calls SaveData before it writes the company data.
    /// </summary>
    public sealed class CTemplateManager
    {
        CTemplateSelection m_Selection;

        /// <summary>
        /// Selection is the object the caller edits; SaveData reads it as it stands then.
        /// </summary>
        public CTemplateManager( CTemplateSelection Selection )
        {
            m_Selection = Selection;
        }

        /// <summary>
        /// Copies the selection into the company data of DataAccess. An XML file writes it with
        /// the company data that SaveTo writes next; a database file gets the company row saved
        /// at once.
        /// </summary>
        public void SaveData( CDataAccess DataAccess )
        {
            CCompanyData CompanyData = DataAccess.CompanyData;
            CompanyData.TemplateSelection.CopyFrom( m_Selection );
            if ( DataAccess.UsingADO )
            {
                DataAccess.SaveItemAsFirstEntry( CompanyData );
            }
        }
    }
}
