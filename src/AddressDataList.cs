/*
 * Keeps the list of stored addresses for one owner record, either its main addresses or its
 * delivery addresses as chosen by the Main flag. The list is loaded once through CDataAccess at
 * construction. The constructor makes sure the list holds a default entry whose Value matches the
 * owner's current Address or DeliveryAddress, creating or updating that entry as needed. Save, Add
 * and SetDefault stamp ParentID, Main and Customer from the owner and the flag before handing a
 * record to CDataAccess, so callers need not set them.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections.Generic;

using PelviMexDatabaseUtilities;
using PelviMexUtilities;

namespace TelraDor
{
	public sealed class AddressDataList
	{
		CDataAccess mDataAccess;
		bool mMain;
		CCustomerData mOwner;
		List<AddressData> mData = new List<AddressData>();
				
		public AddressDataList(CDataAccess DataAccess, CCustomerData TheOwner, bool Main)
		{
			mDataAccess = DataAccess;
			mOwner = TheOwner;
			mMain = Main;
			
			// The customer flag is true only when the owner's DataType is Customers, and Main
			// selects which kind of address is fetched.
			mData = DataAccess.GetAddresses(Owner.GetID(), Owner.DataType == CCustomerData.T_TYPE.Customers, Main);
			
			string OwnerAddress = "";
			if (Main)
			{
				OwnerAddress = Owner.Address;
			}
			else
			{
				OwnerAddress = Owner.DeliveryAddress;
			}
			
			// With no default yet, one is built from the owner's address and passed to Add, which
			// saves it and appends it to the list. Otherwise the stored default is saved again
			// only when its text differs from the owner's current address.
			AddressData AD = TheDefault;
			if (AD == null)
			{
				AD = new AddressData();
				AD.IsDefault = true;
				AD.Main = Main;
				AD.Customer = mOwner.DataType == CCustomerData.T_TYPE.Customers;
				AD.ParentID = Owner.GetID();
				AD.Value = OwnerAddress;
				Add(AD);
			}
			else
			if (!OwnerAddress.Equals(AD.Value))
			{
				AD.Value = OwnerAddress;
				AD.Main = Main;
				AD.Customer = mOwner.DataType == CCustomerData.T_TYPE.Customers;
				Save(AD);
			}			
		}
			
		public CCustomerData Owner
		{
			get {return mOwner;}
		}
		
		/// <summary>
		/// A linear scan that returns the first entry marked IsDefault, or null when no entry is.
		/// </summary>
		public AddressData TheDefault
		{
		    get 
		    {
			   	foreach (AddressData D in Addresses)
			   	{
			   		if (D.IsDefault)
			   		{
						return D;
					}		   		
				}
				
				return null;
			}
		}
		
		public List<AddressData> Addresses
		{
			get {return mData;}
		}
		
		/// <summary>
		/// With IncDefault false the default entry is skipped, so the result holds only the other
		/// addresses.
		/// </summary>
		public List<String> AddressesAsText(bool IncDefault)
		{
			List<String> Result = new List<String>();
			foreach (AddressData D in Addresses)
			{
				if (!IncDefault)
				{
					if (D.IsDefault)
					{
						continue;
					}
				}
				Result.Add(D.Value);
			}

			return Result;
		}
		
		/// <summary>
		/// The first existing default is cleared and saved before Data is marked and saved. If Data
		/// was already the default, it is saved twice and ends as the default.
		/// </summary>
		public void SetDefault(AddressData Data)
		{
			foreach (AddressData D in Addresses)
			{
				if (D.IsDefault)
				{
					D.IsDefault = false;
					D.Main = mMain;
					D.Customer = mOwner.DataType == CCustomerData.T_TYPE.Customers;
					Save(D);
					break;
				}
			}
			
			Data.IsDefault = true;
			Data.Main = mMain;
			Data.Customer = mOwner.DataType == CCustomerData.T_TYPE.Customers;
			Save(Data);
		}
		
		public void AddAddresses(List<string> Addresses)
		{
			List<AddressData> AData = new List<AddressData>();
			
			foreach (string A in Addresses)
			{
				AddressData AD = new AddressData();
				AD.ParentID = mOwner.GetID();
				AD.Main = mMain;
				AD.Customer = mOwner.DataType == CCustomerData.T_TYPE.Customers;
				AD.Value = A;
				AData.Add(AD);
			}
			
			if (AData.Count > 0)
			{
				mDataAccess.AddData(AData);
			}
		}
		
		public void Save(AddressData Data)
		{
			Data.ParentID = mOwner.GetID();
			Data.Main = mMain;
			Data.Customer = mOwner.DataType == CCustomerData.T_TYPE.Customers;
			mDataAccess.Save(Data);
		}
		
		public void Add(AddressData Data)
		{
			Data.ParentID = mOwner.GetID();
			Data.Main = mMain;
			Data.Customer = mOwner.DataType == CCustomerData.T_TYPE.Customers;
			mDataAccess.Save(Data);
			mData.Add(Data);
		}
		
		/// <summary>
		/// The record is removed from storage first and then from the in-memory list.
		/// </summary>
		public void Delete(AddressData Data)
		{
			Data.ParentID = mOwner.GetID();
			mDataAccess.Delete(Data);
			mData.Remove(Data);
		}
	}
}
