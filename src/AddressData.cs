/*
 * Holds one address book entry and moves it to and from a DataRow. GetFromRow fills every property
 * from the row's columns, AddToRow writes them back except the ID, and SetID/GetID expose the ID
 * for the object manager.
 */
using System.Data;
using PelviMexUtilities;
using PelviMexDatabaseUtilities;

namespace TelraDor
{
    public sealed class AddressData : InterfaceData
    {
        bool mIsDefault;
        int mID;

        string mValue = "";
        bool mCustomer = true;    //whether its customer or client
        bool mMain = true;    //whether its business or personal
        int mParentID = -1;  //very important

        /// <summary>
        /// A new entry starts with ID -1, matching ParentID's default, until SetID or GetFromRow
        /// assigns a real value.
        /// </summary>
        public AddressData()
        {
            ID = -1;
        }

        public int ID { get => mID; set => mID = value; }
        public bool IsDefault { get => mIsDefault; set => mIsDefault = value; }
        public string Value { get => mValue; set => mValue = value; }
        public bool Customer { get => mCustomer; set => mCustomer = value; }
        public bool Main { get => mMain; set => mMain = value; }
        public int ParentID { get => mParentID; set => mParentID = value; }

        #region InterfaceData Members

        /// <summary>
        /// Reads six columns, the unique ID among them, and always returns true.
        /// </summary>
        public bool GetFromRow(DataRow Row)
        {
            ID = DataGetterSetters.GetInt32(FN.AddressBookUniqueID, Row);
			Value = DataGetterSetters.GetString(FN.AddressBookValue, Row);
			Customer = DataGetterSetters.GetBool(FN.AddressBookForCustomer, Row);
			Main = DataGetterSetters.GetBool(FN.AddressBookInBusinessField1, Row);
			ParentID = DataGetterSetters.GetInt32(FN.AddressBookValueLinkedToCustomerId, Row);
			IsDefault = DataGetterSetters.GetBool(FN.AddressBookISDefault, Row);
			
            return true;
        }

        /// <summary>
        /// Writes five columns and leaves the unique ID column untouched, so the row's own key is
        /// not overwritten. Always returns true.
        /// </summary>
        public bool AddToRow(DataRow Row)
        {
            Row[FN.AddressBookValue] = Value;
            Row[FN.AddressBookForCustomer] = Customer;
            Row[FN.AddressBookInBusinessField1] = Main;
            Row[FN.AddressBookValueLinkedToCustomerId] = ParentID;
            Row[FN.AddressBookISDefault] = IsDefault;

            return true;
        }
        #endregion
        #region ObjectManagerItem members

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
