using System.Collections.Generic;
using System.Data;

using PelviMexDatabaseUtilities;

namespace TelraDor
{
    /// <summary>
    /// A named list of text values (payment options, message titles, ...). The pair of names given
    /// to the constructor is the list's key: its values are the rows of table "ListValues" whose
    /// TableName and ListName columns hold those names, in ID order.
    /// </summary>
    public sealed class CListValues
    {
        const string LIST_VALUES_TABLE_NAME = "ListValues";

        CDataAccess m_DataAccess;
        string m_TableName;
        string m_ListName;

        public CListValues(CDataAccess DataAccess, string TableName, string ListName)
        {
            m_DataAccess = DataAccess;
            m_TableName = TableName;
            m_ListName = ListName;
        }

        /// <summary>
        /// Replaces the stored values of this list with Values, kept in their order.
        /// </summary>
        public void SetValues(List<string> Values)
        {
            TableData<ListValue> Table = new TableData<ListValue>(m_DataAccess.Connection, LIST_VALUES_TABLE_NAME, "");

            List<ListValue> OldValues = Table.GetItems("ListName", m_ListName);
            if (OldValues != null)
            {
                foreach (ListValue Old in OldValues)
                {
                    if (Old.TableName == m_TableName)
                    {
                        Table.DeleteItem(Old);
                    }
                }
            }

            List<ListValue> NewValues = new List<ListValue>();
            foreach (string Value in Values)
            {
                ListValue Entry = new ListValue();
                Entry.TableName = m_TableName;
                Entry.ListName = m_ListName;
                Entry.Value = Value;
                NewValues.Add(Entry);
            }
            Table.AddItems(NewValues);
        }

        /// <summary>
        /// One stored value of one list.
        /// </summary>
        sealed class ListValue : InterfaceData
        {
            int m_ID = -1;
            public string TableName = "";
            public string ListName = "";
            public string Value = "";

            public bool GetFromRow(DataRow Row)
            {
                m_ID = DataGetterSetters.GetInt32("ID", Row);
                TableName = DataGetterSetters.GetString("TableName", Row, "");
                ListName = DataGetterSetters.GetString("ListName", Row, "");
                Value = DataGetterSetters.GetString("Value", Row, "");
                return true;
            }

            public bool AddToRow(DataRow Row)
            {
                Row["TableName"] = TableName;
                Row["ListName"] = ListName;
                Row["Value"] = Value;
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
        }
    }
}
