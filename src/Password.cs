using System.Data;

using PelviMexDatabaseUtilities;

namespace TelraDor
{
    /// <summary>
    /// One access password with its holder's name. DefaultMask holds the bits of the areas this
    /// password is the default for (PasswordList.DefaultFor); bit 0 marks the super entry taken
    /// from the management data.
    /// </summary>
    public sealed class Password : InterfaceData
    {
        int m_ID;
        string m_Name = "";
        string m_Value = "";
        int m_DefaultMask;

        public Password()
        {
            // -1 marks a password that has not been stored yet.
            ID = -1;
        }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public int DefaultMask
        {
            get { return m_DefaultMask; }
            set { m_DefaultMask = value; }
        }

        #region InterfaceData Members

        public bool GetFromRow(DataRow Row)
        {
            ID = DataGetterSetters.GetInt32("ID", Row);
            m_Name = DataGetterSetters.GetString("Name", Row, "");
            m_Value = DataGetterSetters.GetString("Value", Row, "");
            m_DefaultMask = DataGetterSetters.GetInt32("DefaultMask", Row);
            return true;
        }

        public bool AddToRow(DataRow Row)
        {
            Row["Name"] = m_Name;
            Row["Value"] = m_Value;
            Row["DefaultMask"] = m_DefaultMask;
            return true;
        }

        public void SetID(int TheID)
        {
            ID = TheID;
        }

        public int GetID()
        {
            return ID;
        }

        #endregion
    }
}
