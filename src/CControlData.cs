/*
 * Holds one settings record (tax naming, currency symbol, report line shading, an inventory
 * switch, three customer age thresholds and a default rate index) and maps it to and from a
 * DataRow. Field initialisers give the values in use before any row is read. GetFromRow replaces
 * them, passing the same defaults as fallbacks for age, rate index and shading, and restoring
 * language defaults when the stored currency symbol or tax name is empty. AddToRow writes every
 * field except ID, which is set only by GetFromRow or SetID.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using System.Drawing;
using PelviMexDatabaseUtilities;
using PelviMexUtilities;

namespace TelraDor
{
	public sealed class CControlData : InterfaceData
	{
		int mID = -1;
		public int ID
		{
			get {return mID;}
			set {mID = value;}
		}

		/// <summary>
		/// -1 is held until a default rate is chosen, and GetFromRow passes the same -1 as its
		/// fallback.
		/// </summary>
		int mDefaultRateIndex = -1;
		public int DefaultRateIndex
		{
			get {return mDefaultRateIndex;}
			set {mDefaultRateIndex = value;}
		}

		int mAge1 = 30;
		public int Age1
		{
			get {return mAge1;}
			set {mAge1 = value;}
		}

		int mAge2 = 60;
		public int Age2
		{
			get {return mAge2;}
			set {mAge2 = value;}
		}

		int mAge3 = 90;
		public int Age3
		{
			get {return mAge3;}
			set {mAge3 = value;}
		}
		
		string mVersion = "";
		public string Version
		{
			get {return mVersion;}
			set {mVersion = value;}
		}
		
		string mExtra = "";
		public string Extra
		{
			get {return mExtra;}
			set {mExtra = value;}
		}
		
		string mTaxName = CLanguageLookup.MiscText.TAX;
		public string TaxName
		{
			get {return mTaxName;}
			set {mTaxName = value;}
		}
		
		bool mEnableInventory;
		public bool EnableInventory
		{
			get {return mEnableInventory;}
			set {mEnableInventory = value;}
		}
		
		/// <summary>
		/// The name is compared case-insensitively with the language's default tax word. A match in
		/// any capitalisation returns that word as written in the language table, while any custom
		/// name returns DEFAULT_TAX_LABEL_NAME rather than the custom name itself.
		/// </summary>
		public string TaxNameForLabels
		{
			get 
			{
				if (mTaxName.ToLower().Equals(CLanguageLookup.MiscText.TAX.ToLower()))
				{
					return CLanguageLookup.MiscText.TAX;
				}
				else
				{
					return CLanguageLookup.MiscText.DEFAULT_TAX_LABEL_NAME;
				}
			}
		}
		
		bool mOnlyShowPriceInfoOnSubDisc;
		public bool OnlyShowPriceInfoOnSubDisc
		{
			get {return mOnlyShowPriceInfoOnSubDisc;}
			set {mOnlyShowPriceInfoOnSubDisc = value;}
		}
		
		public string TaxInclusivePricesLabelName
		{
			// The label joins TaxNameForLabels, CHelpText.NameSpaceChar and the inclusive-prices
			// text, so it follows the same custom-name rule.
			get {return TaxNameForLabels + CHelpText.NameSpaceChar + CLanguageLookup.MiscText.INCLUSIVE_PRICES;}
		}
		
		string mCurrencySymbol = CLanguageLookup.MiscText.GetDefaultCurrencySymbol();
		public string CurrencySymbol
		{
			get {return mCurrencySymbol;}
			set {mCurrencySymbol = value;}
		}

		Color mAlternateReportLineColor = Color.AliceBlue;
		public Color AlternateReportLineColor
		{
			get {return mAlternateReportLineColor;}
			set {mAlternateReportLineColor = value;}
		}

		bool mAlternateReportLines = true;
		public bool AlternateReportLines
		{
			get {return mAlternateReportLines;}
			set {mAlternateReportLines = value;}
		}
		
		public CControlData()
		{
			ID = -1;
		}
		
		public bool GetFromRow(DataRow Row)
		{
			ID						= DataGetterSetters.GetInt32(DBFieldName.ID, Row);
			mDefaultRateIndex		= DataGetterSetters.GetInt32(DBFieldName.DEFAULT_RATE_INDEX, Row, -1);
			mVersion				= DataGetterSetters.GetString(DBFieldName.VERSION, Row);
			mExtra					= DataGetterSetters.GetString(DBFieldName.EXTRA, Row);
			mTaxName				= DataGetterSetters.GetString(DBFieldName.TAX_NAME, Row);
			mCurrencySymbol			= DataGetterSetters.GetString(DBFieldName.CURRENCY_SYMBOL, Row);
			mAlternateReportLines	= DataGetterSetters.GetBool(DBFieldName.ALTERNATE_REPORT_LINES, Row, true);
			// The colour is stored as its 32-bit ARGB integer, written by ToArgb in AddToRow and
			// rebuilt here with Color.FromArgb, so alpha is kept as well.
			mAlternateReportLineColor = Color.FromArgb(DataGetterSetters.GetInt32(DBFieldName.ALTERNATE_REPORT_LINE_COLOR, Row));
			mEnableInventory		= DataGetterSetters.GetBool(DBFieldName.ENABLE_INVENTORY, Row);
			mAge1					= DataGetterSetters.GetInt32(DBFieldName.CUSTOMER_AGE_1, Row, 30);
			mAge2					= DataGetterSetters.GetInt32(DBFieldName.CUSTOMER_AGE_2, Row, 60);
			mAge3					= DataGetterSetters.GetInt32(DBFieldName.CUSTOMER_AGE_3, Row, 90);
			
			// An empty stored symbol or tax name would leave blank labels, so both revert to the
			// language defaults, and a later AddToRow writes those defaults back.
			if (mCurrencySymbol.Equals(""))
			{
				mCurrencySymbol = CLanguageLookup.MiscText.GetDefaultCurrencySymbol();
			}
			
			if (mTaxName.Equals(""))
			{
				mTaxName = CLanguageLookup.MiscText.TAX;
			}

			return true;
		}
		
		public bool AddToRow(DataRow Row)
		{
			Row[DBFieldName.VERSION]				= Version;
			Row[DBFieldName.EXTRA]					= Extra;
			Row[DBFieldName.TAX_NAME]				= TaxName;
			Row[DBFieldName.CURRENCY_SYMBOL]		= CurrencySymbol;
			Row[DBFieldName.ALTERNATE_REPORT_LINES]	= mAlternateReportLines;
			Row[DBFieldName.ALTERNATE_REPORT_LINE_COLOR] = mAlternateReportLineColor.ToArgb();
			Row[DBFieldName.ENABLE_INVENTORY]		= mEnableInventory;
			Row[DBFieldName.CUSTOMER_AGE_1]			= mAge1;
			Row[DBFieldName.CUSTOMER_AGE_2]			= mAge2;
			Row[DBFieldName.CUSTOMER_AGE_3]			= mAge3;
			Row[DBFieldName.DEFAULT_RATE_INDEX]		= mDefaultRateIndex;
			return true;
		}

		public void SetID(int TheID)
		{ID = TheID;}
		
		public int GetID()
		{return ID;}
	}
}
