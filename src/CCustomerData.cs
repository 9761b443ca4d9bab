using System;
using System.Collections.Generic;
using System.Data;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;

namespace TelraDor
{
    /// <summary>
    /// One customer or supplier account. DataType tells which: customers are stored in table
    /// "Customers", suppliers in table "s", with the same columns. In an XML file each account is
    /// one "Account" element whose children carry the same names as the columns.
    /// </summary>
    public sealed class CCustomerData : InterfaceData
    {
        public enum T_TYPE
        {
            Customers,
            Suppliers
        };

        const string ID_NAME = "ID";
        const string UNIQUEID_NAME = "UniqueID";
        const string COMPANYNAME_NAME = "CompanyName";
        const string ACCOUNTNUMBER_NAME = "AccountNumber";
        const string EMAILADDRESS_NAME = "EmailAddress";
        const string ADDRESS_NAME = "Address";
        const string DELIVERYADDRESS_NAME = "DeliveryAddress";

        int m_ID;
        string m_UniqueID = "";
        string m_CompanyName = "";
        string m_AccountNumber = "";
        string m_EmailAddress = "";
        string m_Address = "";
        string m_DeliveryAddress = "";
        T_TYPE m_DataType = T_TYPE.Customers;
        DateTime m_StatementDate;

        public CCustomerData()
        {
            // -1 marks an account that has not been stored yet.
            ID = -1;
        }

        #region properties

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public T_TYPE DataType
        {
            get { return m_DataType; }
            set { m_DataType = value; }
        }

        public string UniqueID
        {
            get { return m_UniqueID; }
        }

        public string CompanyName
        {
            get { return m_CompanyName; }
            set { m_CompanyName = value; }
        }

        public string AccountNumber
        {
            get { return m_AccountNumber; }
            set { m_AccountNumber = value; }
        }

        public string EmailAddress
        {
            get { return m_EmailAddress; }
            set { m_EmailAddress = value; }
        }

        public string Address
        {
            get { return m_Address; }
            set { m_Address = value; }
        }

        public string DeliveryAddress
        {
            get { return m_DeliveryAddress; }
            set { m_DeliveryAddress = value; }
        }

        /// <summary>
        /// Held in memory only; the lists set it to today when the account joins them.
        /// </summary>
        public DateTime StatementDate
        {
            get { return m_StatementDate; }
            set { m_StatementDate = value; }
        }

        #endregion properties

        public void SetUniqueID(string uniqueID)
        {
            m_UniqueID = uniqueID;
        }

        /// <summary>
        /// A blank account number takes the ID as text, the same value that
        /// CCustomerDataList.CustomerWithAccountNumber falls back to.
        /// </summary>
        public void FillBlankAccountNumber()
        {
            if (m_AccountNumber == "")
            {
                m_AccountNumber = ID.ToString();
            }
        }

        /// <summary>
        /// The Count-th contact of this account (1 is the first), or null when there are fewer.
        /// </summary>
        public ContactDetail TopContact(CDataAccess DataAccess, int Count)
        {
            List<ContactDetail> Contacts = DataAccess.GetContactDetails(GetID(), DataType == T_TYPE.Customers);
            if (Contacts == null || Count < 1 || Count > Contacts.Count)
            {
                return null;
            }
            return Contacts[Count - 1];
        }

        #region Element Getting and Setting Functionality

        public bool LoadFromData(CSimpleXmlElement Element)
        {
            int TheID;
            if (!int.TryParse(Element.GetElement(ID_NAME, "-1"), out TheID))
            {
                TheID = -1;
            }
            ID = TheID;
            m_UniqueID = Element.GetElement(UNIQUEID_NAME, "");
            m_CompanyName = Element.GetElement(COMPANYNAME_NAME, "");
            m_AccountNumber = Element.GetElement(ACCOUNTNUMBER_NAME, "");
            m_EmailAddress = Element.GetElement(EMAILADDRESS_NAME, "");
            m_Address = Element.GetElement(ADDRESS_NAME, "");
            m_DeliveryAddress = Element.GetElement(DELIVERYADDRESS_NAME, "");
            return true;
        }

        public bool AddToData(CSimpleXmlElement Element)
        {
            Element.AddChildElement(ID_NAME, ID.ToString());
            Element.AddChildElement(UNIQUEID_NAME, m_UniqueID);
            Element.AddChildElement(COMPANYNAME_NAME, m_CompanyName);
            Element.AddChildElement(ACCOUNTNUMBER_NAME, m_AccountNumber);
            Element.AddChildElement(EMAILADDRESS_NAME, m_EmailAddress);
            Element.AddChildElement(ADDRESS_NAME, m_Address);
            Element.AddChildElement(DELIVERYADDRESS_NAME, m_DeliveryAddress);
            return true;
        }

        public bool GetFromRow(DataRow Row)
        {
            ID = DataGetterSetters.GetInt32(ID_NAME, Row);
            m_UniqueID = DataGetterSetters.GetString(UNIQUEID_NAME, Row, "");
            m_CompanyName = DataGetterSetters.GetString(COMPANYNAME_NAME, Row, "");
            m_AccountNumber = DataGetterSetters.GetString(ACCOUNTNUMBER_NAME, Row, "");
            m_EmailAddress = DataGetterSetters.GetString(EMAILADDRESS_NAME, Row, "");
            m_Address = DataGetterSetters.GetString(ADDRESS_NAME, Row, "");
            m_DeliveryAddress = DataGetterSetters.GetString(DELIVERYADDRESS_NAME, Row, "");
            return true;
        }

        /// <summary>
        /// ID is not written; TableData handles it. DataType is not a column: the table tells it.
        /// </summary>
        public bool AddToRow(DataRow Row)
        {
            Row[UNIQUEID_NAME] = m_UniqueID;
            Row[COMPANYNAME_NAME] = m_CompanyName;
            Row[ACCOUNTNUMBER_NAME] = m_AccountNumber;
            Row[EMAILADDRESS_NAME] = m_EmailAddress;
            Row[ADDRESS_NAME] = m_Address;
            Row[DELIVERYADDRESS_NAME] = m_DeliveryAddress;
            return true;
        }

        #endregion

        #region InterfaceData Methods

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
