/*
 * A tax rate value with an optional name, mapped to and from both a DataRow and a
 * CSimpleXmlElement. Display text falls back to the formatted rate whenever the name is empty.
 * Equality ignores the name entirely, so two rates with the same value but different names compare
 * equal.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using PelviMexDatabaseUtilities;
using PelviMexUtilities;

namespace TelraDor
{
	public sealed class CVATRate : InterfaceData
	{
	    // data
		int mID = -1;
		public int ID
		{
			get {return mID;}
			set {mID = value;}
		}
		
		public string VATRateString
		{
			// The rate is formatted with 0 and 3 passed as the minimum and maximum decimal places.
			get {return NumericConversions.DecimalToStringIntBetweenMinAndMaxDP(mVATRateValue, 0, 3);}
		}
		
		public string Name
		{
		    // if our name is empty, return our value as a string
			get
			{
				if ((mName == "") || (mName == null))
				{
					return VATRateString;
				}
				else
				{
					return mName;
				}
			}
			
			// Null becomes an empty name and other values are trimmed. GetFromRow goes through
			// this setter, but LoadFromData assigns mName directly and keeps it untrimmed.
			set
			{
				if (value == null)
				{
					mName = "";
					return;
				}
				
				mName = value.Trim();
			}
		}
		
		decimal mVATRateValue = NumericConversions.ZeroDecimalValue;
		public decimal VATRateValue
		{
			get {return mVATRateValue;}
			set {mVATRateValue = value;}
		}
		
		string mName = "";
			
		public override string ToString()
		{
			return VATRateString;
		}
		
		/// <summary>
		/// With a name, the rate text, CHelpText.NameAndValueChar and the name are joined; without
		/// one, only the rate text is returned.
		/// </summary>
		public string ToLongString()
		{
			if ((mName == "") || (mName == null))
			{
				return VATRateString;
			}
			else
			{
				return VATRateString + CHelpText.NameAndValueChar + mName;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
		    {
				return false;
		    }
			
			CVATRate Other = obj as CVATRate;
			if (Other == null)
			{
				return false;
		    }
		    
		    return VATRateValue.Equals(Other.VATRateValue);
		}

        public bool Equals(CVATRate Other)
        {
			if (Other == null)
			{
				return false;
		    }

		    return VATRateValue.Equals(Other.VATRateValue);
        }
        
		public bool LoadFromData(CSimpleXmlElement Element)
		{
		    try
		    {
				// A read failure falls back to a zero rate instead of failing the load.
				mVATRateValue = Element.GetElementAsDecimal(DBFieldName.VAT_RATE, NumericConversions.ZeroDecimalValue);
			}
			catch (Exception)
			{
				mVATRateValue = NumericConversions.ZeroDecimalValue;
			}
			
			mName = Element.GetElement(DBFieldName.NAME, "");
			return true;
		}

		public bool AddToData(CSimpleXmlElement Element)
		{
			// Written with as many decimal places as the value holds, using the BritishFormat
			// number format.
			Element.AddChildElement(DBFieldName.VAT_RATE, 
									mVATRateValue.ToString(NumericConversions.DigitsAfterDecimalPoint(mVATRateValue), 
														   CNumericGlobalization.BritishFormat()));
			Element.AddChildElement(DBFieldName.NAME, mName);
			return true;
		}
		
		public bool GetFromRow(DataRow Row)
		{
			ID				= DataGetterSetters.GetInt32(DBFieldName.ID, Row);
			mVATRateValue	= DataGetterSetters.GetDecimal(DBFieldName.VAT_RATE, Row);
			Name			= DataGetterSetters.GetString(DBFieldName.NAME, Row, "");
			return true;
		}
		
		public bool AddToRow(DataRow Row)
		{
			Row[DBFieldName.VAT_RATE]	= mVATRateValue;
			// The raw mName is stored, so an empty name stays empty rather than becoming the rate
			// text that Name returns.
			Row[DBFieldName.NAME]		= mName;
			return true;
		}
		
		public void SetID(int TheID)
		{ID = TheID;}
		
		public int GetID()
		{return ID;}
	}
}
