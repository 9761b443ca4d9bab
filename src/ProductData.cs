using System;
using System.Data;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;

namespace TelraDor
{
    /// <summary>
    /// One product: its item code, its stock level and the UniqueID that ProductDataList indexes
    /// it by. Stored in table "z"; in an XML file each product is one element whose children carry
    /// the same names as the columns. Equality is by reference (ProductCount keys on it).
    /// </summary>
    public sealed class ProductData : InterfaceData
    {
        const string ID_NAME = "ID";
        const string UNIQUEID_NAME = "UniqueID";
        const string ITEMCODE_NAME = "ItemCode";
        const string STOCKLEVEL_NAME = "StockLevel";

        int m_ID;
        string m_UniqueID = "";
        string m_ItemCode = "";
        decimal m_StockLevel = NumericConversions.ZeroDecimalValue;

        public ProductData()
        {
            // -1 marks a product that has not been stored yet.
            ID = -1;
        }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public string UniqueID
        {
            get { return m_UniqueID; }
        }

        public string ItemCode
        {
            get { return m_ItemCode; }
            set { m_ItemCode = value; }
        }

        public decimal StockLevel
        {
            get { return m_StockLevel; }
            set { m_StockLevel = value; }
        }

        public void SetUniqueID(string uniqueID)
        {
            m_UniqueID = uniqueID;
        }

        #region Element Getting and Setting Functionality

        public bool LoadFromData(CSimpleXmlElement Element)
        {
            m_UniqueID = Element.GetElement(UNIQUEID_NAME, "");
            m_ItemCode = Element.GetElement(ITEMCODE_NAME, "");
            m_StockLevel = Element.GetElementAsDecimal(STOCKLEVEL_NAME, NumericConversions.ZeroDecimalValue);
            return true;
        }

        public bool AddToData(CSimpleXmlElement Element)
        {
            Element.AddChildElement(UNIQUEID_NAME, m_UniqueID);
            Element.AddChildElement(ITEMCODE_NAME, m_ItemCode);
            // Written in British numeric format, as CVATRate writes its rate.
            Element.AddChildElement(STOCKLEVEL_NAME, m_StockLevel.ToString(CNumericGlobalization.BritishFormat()));
            return true;
        }

        public bool GetFromRow(DataRow Row)
        {
            ID = DataGetterSetters.GetInt32(ID_NAME, Row);
            m_UniqueID = DataGetterSetters.GetString(UNIQUEID_NAME, Row, "");
            m_ItemCode = DataGetterSetters.GetString(ITEMCODE_NAME, Row, "");
            m_StockLevel = DataGetterSetters.GetDecimal(STOCKLEVEL_NAME, Row);
            return true;
        }

        public bool AddToRow(DataRow Row)
        {
            Row[UNIQUEID_NAME] = m_UniqueID;
            Row[ITEMCODE_NAME] = m_ItemCode;
            Row[STOCKLEVEL_NAME] = m_StockLevel;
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
