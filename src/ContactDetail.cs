/*
 * Carries one contact between a table row and the program: GetFromRow fills every field, including
 * the ID, from the row's columns, and AddToRow writes every field back except the ID, so the
 * stored ID reaches the object only through GetFromRow or SetID. The ID property, SetID and GetID
 * all read and write the same field.
 */
using System.Data;

using PelviMexDatabaseUtilities;

namespace TelraDor
{
    /// <summary>
    /// One contact person of a customer or supplier, linked to it through ParentID (the account's
    /// ID) and ForCustomer (true for a customer, false for a supplier), the two columns that
    /// CDataAccess.GetContactDetails selects on.
    /// </summary>
    public sealed class ContactDetail : InterfaceData
    {
        int m_ID;
        /// <summary>
        /// Stays -1 until a caller sets the account this contact belongs to; AddToRow writes it as
        /// it stands.
        /// </summary>
        int m_ParentID = -1;
        /// <summary>
        /// A new contact counts as a customer's until this is set to false.
        /// </summary>
        bool m_ForCustomer = true;
        string m_ContactName = "";
        string m_Title = "";
        string m_FirstName = "";
        string m_LastName = "";

        public ContactDetail()
        {
            // -1 marks a contact that has not been stored yet.
            ID = -1;
        }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public int ParentID
        {
            get { return m_ParentID; }
            set { m_ParentID = value; }
        }

        public bool ForCustomer
        {
            get { return m_ForCustomer; }
            set { m_ForCustomer = value; }
        }

        public string ContactName
        {
            get { return m_ContactName; }
            set { m_ContactName = value; }
        }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }

        public string LastName
        {
            get { return m_LastName; }
            set { m_LastName = value; }
        }

        #region InterfaceData Members

        /// <summary>
        /// The four text columns are read with "" as the fallback, the same value the fields start
        /// with; ID, ParentID and ForCustomer are read with no fallback given.
        /// </summary>
        public bool GetFromRow(DataRow Row)
        {
            ID = DataGetterSetters.GetInt32("ID", Row);
            m_ParentID = DataGetterSetters.GetInt32("ParentID", Row);
            m_ForCustomer = DataGetterSetters.GetBool("ForCustomer", Row);
            m_ContactName = DataGetterSetters.GetString("ContactName", Row, "");
            m_Title = DataGetterSetters.GetString("Title", Row, "");
            m_FirstName = DataGetterSetters.GetString("FirstName", Row, "");
            m_LastName = DataGetterSetters.GetString("LastName", Row, "");
            return true;
        }

        /// <summary>
        /// Column names match those GetFromRow reads, so a row written here reads back to the same
        /// values, ID aside.
        /// </summary>
        public bool AddToRow(DataRow Row)
        {
            Row["ParentID"] = m_ParentID;
            Row["ForCustomer"] = m_ForCustomer;
            Row["ContactName"] = m_ContactName;
            Row["Title"] = m_Title;
            Row["FirstName"] = m_FirstName;
            Row["LastName"] = m_LastName;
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
