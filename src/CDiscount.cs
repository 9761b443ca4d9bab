/*
 * Represents a discount as either a percentage or a fixed amount with a description, works out how
 * much it takes off a total, and stores itself as child elements of a CSimpleXmlElement. Every
 * assignment to Value passes through ValidDiscount using the type already set, so the type must be
 * assigned before the value. ToString needs a CDataAccess to put the currency symbol in front of
 * amounts, and without one amounts show bare. CDiscountComparer orders percentage discounts before
 * amounts, then by value, then by description.
 */
using System;
using PelviMexUtilities;
using System.Collections.Generic;

namespace TelraDor
{
	public sealed class CDiscount
	{
		public enum T_DISCOUNT {PERCENTAGE = 0, AMOUNT = 1};
		T_DISCOUNT mDiscountType;
		decimal mValue = NumericConversions.ZeroDecimalValue;
		CDataAccess mDataAccess;

		public CDiscount(CDataAccess DataAccess)
		{
			mDataAccess = DataAccess;
		}

		public CDiscount()
		{
			mDataAccess = null;
		}
		
		/// <summary>
		/// Negative values become zero for both types. Only percentages are also capped at 100, so
		/// 150 becomes 100 while an amount of 150 stays 150.
		/// </summary>
		public static decimal ValidDiscount(T_DISCOUNT DiscountType, decimal Value)
		{
			if (Value < NumericConversions.ZeroDecimalValue)
			{
				Value = NumericConversions.ZeroDecimalValue;
			}

			if (DiscountType == T_DISCOUNT.PERCENTAGE)
			{
				if (Value > 100.0m)
				{
					Value = 100.0m;
				}
			}
			
			return Value;
		}
		
		public decimal Value
		{
			get {return mValue;}
			// Validated against the current mDiscountType. Assigning 150 while the type is AMOUNT
			// keeps 150, and switching to PERCENTAGE afterwards does not clamp it again.
			set {mValue = ValidDiscount(mDiscountType, value);}
		}
	
		public T_DISCOUNT DiscountType
		{
			get {return mDiscountType;}
			set {mDiscountType = value;}
		}
		
		public static CDiscount NoDiscount(CDataAccess DataAccess)
		{
			CDiscount Result = new CDiscount(DataAccess);
			Result.DiscountType = T_DISCOUNT.PERCENTAGE;
			Result.Value = NumericConversions.ZeroDecimalValue;
			Result.DiscountDescription = CLanguageLookup.MiscText.NO_DISCOUNT_DESCRIPTION;
			return Result;
		}
		
		/// <summary>
		/// For a percentage, 15 on a total of 200 gives 200 * 15 / 100 = 30. For an amount, the
		/// value itself is used and capped at FromTotal, so an amount of 50 on a total of 30 gives
		/// 30.
		/// </summary>
		public decimal DiscountAmount(decimal FromTotal)
		{
			decimal Result;
			if (DiscountType == T_DISCOUNT.PERCENTAGE)
			{
				Result = FromTotal * Value / 100.0m;
			}
			else
			{
				Result = Value;
			}
			
			if (Result > FromTotal)
			{
				Result = FromTotal;
			}

			return Result;
		}
		
		string mDiscountDescription = "";
		
		public string DiscountDescription
		{
			get {return mDiscountDescription;}
			set {mDiscountDescription = value;}
		}
				
		public bool LoadFromData(CSimpleXmlElement Element)
		{
		    if (Element == null)
		    {
				// A null element resets the discount to a zero percentage and leaves the
				// description unchanged.
				mDiscountType = T_DISCOUNT.PERCENTAGE;
				Value = NumericConversions.ZeroDecimalValue;
		    }
		    else
		    {
				// Any type text other than the percentage marker, unknown text included, loads as
				// AMOUNT. The type is set before Value so that the clamp uses the loaded type.
				string ElementValue = Element.GetElement(DBFieldName.DISCOUNT_TYPE, DBFieldName.DISCOUNT_TYPE_PERCENTAGE);
				if (ElementValue == DBFieldName.DISCOUNT_TYPE_PERCENTAGE)
				{
					mDiscountType = T_DISCOUNT.PERCENTAGE;
				}
				else
				{
					mDiscountType = T_DISCOUNT.AMOUNT;
				}
				Value = Element.GetElementAsDecimal(DBFieldName.DISCOUNT_VALUE, NumericConversions.ZeroDecimalValue);
				mDiscountDescription = Element.GetElement(DBFieldName.DISCOUNT_DESCRIPTION);
			}
			
			return true;
		}

		public bool AddToData(CSimpleXmlElement Element)
		{
			if (mDiscountType == T_DISCOUNT.PERCENTAGE)
			{
				Element.AddChildElement(DBFieldName.DISCOUNT_TYPE, DBFieldName.DISCOUNT_TYPE_PERCENTAGE);
			}
			else
			{
				Element.AddChildElement(DBFieldName.DISCOUNT_TYPE, DBFieldName.DISCOUNT_TYPE_AMOUNT);
			}
			
			// The value is written through CNumericGlobalization.BritishFormat rather than the
			// current culture.
			CSimpleXmlElement ValueElement = Element.AddChildElement(DBFieldName.DISCOUNT_VALUE, 
																mValue.ToString(CNumericGlobalization.BritishFormat()));
			CSimpleXmlElement NameElement = Element.AddChildElement(DBFieldName.DISCOUNT_DESCRIPTION, mDiscountDescription);
			return true;
		}
		
		public override string ToString()
		{
			string Result = "";
			
			try
			{
				// Whole values print as integers, so 10 gives "10", while others such as 12.5 use
				// the two-decimal formatter. If the conversion throws, as for a whole value
				// outside the int range, Result stays empty and only the suffix or symbol is
				// shown.
				decimal TruncValue = Math.Truncate(Value);
				if (TruncValue == Value)
				{
					Result = NumericConversions.IntegerToString(Convert.ToInt32(TruncValue));
				}
				else
				{
					Result = NumericConversions.FormattedDecimalToStringInt2DP(Value);
				}
			}
			catch (Exception)
			{
			
			}
			
			if (DiscountType == T_DISCOUNT.PERCENTAGE)
			{
				Result = Result + CLanguageLookup.MiscText.PERCENTAGE;
			}
			else
			{
				if (mDataAccess != null)
				{
					Result = mDataAccess.ControlData.CurrencySymbol + Result;
				}
			}
			
			return Result;
		}
		
		public override bool Equals(object obj)
		{
            if (obj == null)
		    {
				return false;
		    }

			CDiscount Other = obj as CDiscount;
			if (Other == null)
			{
				return false;
		    }
		    
		    // Two discounts are equal only when type, value and description all match, and the
		    // description comparison is case-sensitive.
		    if (DiscountType == Other.DiscountType)
		    {
		    	if (Value == Other.Value)
		    	{
		    		return DiscountDescription == Other.DiscountDescription;
		    	}
		    }
		    
		    return false;
		}

        public bool Equals(CDiscount Other)
        {
            if (Other == null)
            {
                return false;
            }
 		     
		    if (DiscountType == Other.DiscountType)
		    {
		    	if (Value == Other.Value)
		    	{
		    		return DiscountDescription == Other.DiscountDescription;
		    	}
		    }
		    
		    return false;
        }
	}
	
	public sealed class CDiscountComparer : IComparer<CDiscount>
	{
	    int IComparer<CDiscount>.Compare(CDiscount i, CDiscount p)
	    {
	    	// Returns -1 whenever either argument is null.
	    	if ((i == null) || (p == null))
	    	{
	    		return -1;
	    	}
	    
	        // values equal if their discount types and values match
	        if (i.DiscountType == p.DiscountType)
	        {
	        	if (i.Value == p.Value)
	        	{
	            	return i.DiscountDescription.CompareTo(p.DiscountDescription);
				}
				else
				{
					if (i.Value < p.Value)
					{
						return -1;
					}
					else
					{
						return 1;
					}
				}
			}
			else
			{
				// When the types differ, the percentage discount sorts first.
				if (i.DiscountType == CDiscount.T_DISCOUNT.PERCENTAGE)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
	    }
	}
}
