using System.Data;

using PelviMexDatabaseUtilities;

namespace TelraDor
{
    /// <summary>
    /// One named price band of a user. Stored in table "g"; CDataAccess selects the bands of the
    /// current options user with " WHERE UserName = '...'", so each row carries its UserName.
    /// </summary>
    public sealed class PriceBand : InterfaceData
    {
        int m_ID;
        string m_Name = "";
        string m_UserName = "";

        public PriceBand()
        {
            // -1 marks a band that has not been stored yet.
            m_ID = -1;
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        #region InterfaceData Members

        public bool GetFromRow(DataRow Row)
        {
            m_ID = DataGetterSetters.GetInt32("ID", Row);
            m_Name = DataGetterSetters.GetString("Name", Row, "");
            m_UserName = DataGetterSetters.GetString("UserName", Row, "");
            return true;
        }

        public bool AddToRow(DataRow Row)
        {
            Row["Name"] = m_Name;
            Row["UserName"] = m_UserName;
            return true;
        }

        public void SetID(int TheID)
        {
            m_ID = TheID;
        }

        public int GetID()
        {
            return m_ID;
        }

        #endregion
    }
}
