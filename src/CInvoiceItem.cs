#region Using directives

using System;
using System.Data;

using PelviMexUtilities;
using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// One line of an invoice, quote or purchase order: a quantity at a unit price, less a
    /// discount, taxed at a VAT rate. A line belongs to its document through UniqueParentID, which
    /// holds the document's UniqueID. Stored in table "k"; in an XML file a line is an "Item"
    /// element inside its document, with children named as the columns.
    /// </summary>
    public sealed class CInvoiceItem : InterfaceData
    {
        const string ID_NAME = "ID";
        const string UNIQUEPARENTID_NAME = "UniqueParentID";
        const string DESCRIPTION_NAME = "Description";
        const string QUANTITY_NAME = "Quantity";
        const string UNITPRICE_NAME = "UnitPrice";
        const string VATRATE_NAME = "VATRate";
        const string DISCOUNTTYPE_NAME = "DiscountType";
        const string DISCOUNTVALUE_NAME = "DiscountValue";
        const string DISCOUNTDESCRIPTION_NAME = "DiscountDescription";
        const string DISCOUNT_ELEMENT_NAME = "Discount";

        int m_ID;
        string m_UniqueParentID = "";
        string m_Description = "";
        decimal m_Quantity = 0.0m;
        decimal m_UnitPrice = 0.0m;
        // A percentage, so 17.5 means 17.5%.
        decimal m_VATRate = 0.0m;
        CDiscount m_Discount = new CDiscount();
        CDataAccess m_DataAccess = null;

        public CInvoiceItem()
        {
            // -1 marks an item that has not been stored yet.
            m_ID = -1;
        }

        //------------------------------------------------------------
        #region properties
        //------------------------------------------------------------
        public int ID
        {
            set { m_ID = value; }
        }

        public string UniqueParentID
        {
            get { return m_UniqueParentID; }
            set { m_UniqueParentID = value; }
        }

        public CDataAccess DataAccess
        {
            set { m_DataAccess = value; }
        }

        public string Description
        {
            set { m_Description = value; }
        }

        public decimal Quantity
        {
            set { m_Quantity = value; }
        }

        public decimal UnitPrice
        {
            set { m_UnitPrice = value; }
        }

        public decimal VATRate
        {
            set { m_VATRate = value; }
        }

        public CDiscount Discount
        {
            set { m_Discount = value; }
        }

        /// <summary>
        /// Quantity times unit price, rounded to 2 places, less the discount, rounded to 2 places
        /// under the current rounding mode. The discount is taken from the size of the line and
        /// keeps its sign, so a negative (credit) line is reduced towards zero. Example: 3 at 9.99
        /// with 10% off gives 29.97 - 3.00 = 26.97.
        /// </summary>
        internal decimal NetAmount
        {
            get
            {
                decimal Line = RoundTo2DPs( m_Quantity * m_UnitPrice );
                decimal Discount = RoundTo2DPs( m_Discount.DiscountAmount( Math.Abs( Line ) ) );
                if( Line < 0.0m )
                {
                    Discount = -Discount;
                }
                return Line - Discount;
            }
        }

        /// <summary>
        /// The VAT of the line, rounded to 2 places under the current rounding mode. Example: 10.10
        /// at 17.5% is 1.7675, which gives 1.77.
        /// </summary>
        internal decimal VATAmount
        {
            get { return RoundTo2DPs( NetAmount * m_VATRate / 100.0m ); }
        }

        #endregion properties
        //------------------------------------------------------------

        /// <summary>
        /// A separate line with the same values, not yet stored (ID -1), for the document whose
        /// UniqueID is given.
        /// </summary>
        internal CInvoiceItem Copy( string NewParentID )
        {
            CInvoiceItem Item = new CInvoiceItem();
            Item.m_UniqueParentID = NewParentID;
            Item.m_Description = m_Description;
            Item.m_Quantity = m_Quantity;
            Item.m_UnitPrice = m_UnitPrice;
            Item.m_VATRate = m_VATRate;
            Item.m_DataAccess = m_DataAccess;
            Item.m_Discount.DiscountType = m_Discount.DiscountType;
            Item.m_Discount.Value = m_Discount.Value;
            Item.m_Discount.DiscountDescription = m_Discount.DiscountDescription;
            return Item;
        }

        // Midpoints go the way NumericConversions is set at the moment of the call, so the same
        // line can give two results under the two modes.
        static decimal RoundTo2DPs( decimal Value )
        {
            return Math.Round( Value, 2, NumericConversions.RoundUpValue() );
        }

        //------------------------------------------------------------
        #region Element Getting and Setting Functionality
        //------------------------------------------------------------

        /// <summary>
        /// The parent is not in the element; the document that holds the element sets it.
        /// </summary>
        public bool LoadFromData( CSimpleXmlElement Element )
        {
            m_Description = Element.GetElement( DESCRIPTION_NAME, "" );
            m_Quantity = Element.GetElementAsDecimal( QUANTITY_NAME, 0.0m );
            m_UnitPrice = Element.GetElementAsDecimal( UNITPRICE_NAME, 0.0m );
            m_VATRate = Element.GetElementAsDecimal( VATRATE_NAME, 0.0m );
            // A missing discount element loads as no discount (0%).
            m_Discount.LoadFromData( Element.GetSimpleXmlElement( DISCOUNT_ELEMENT_NAME ) );
            return true;
        }

        public bool AddToData( CSimpleXmlElement Element )
        {
            // Numbers are written in British format, as CPayment and CDiscount do, so the decimal
            // separator does not depend on the machine.
            Element.AddChildElement( DESCRIPTION_NAME, m_Description );
            Element.AddChildElement( QUANTITY_NAME, m_Quantity.ToString( CNumericGlobalization.BritishFormat() ) );
            Element.AddChildElement( UNITPRICE_NAME, m_UnitPrice.ToString( CNumericGlobalization.BritishFormat() ) );
            Element.AddChildElement( VATRATE_NAME, m_VATRate.ToString( CNumericGlobalization.BritishFormat() ) );
            CSimpleXmlElement DiscountElement = Element.AddChildElement( DISCOUNT_ELEMENT_NAME );
            bool Success = m_Discount.AddToData( DiscountElement );
            return true;
        }

        public bool GetFromRow( DataRow Row )
        {
            m_ID = DataGetterSetters.GetInt32( ID_NAME, Row );
            m_UniqueParentID = DataGetterSetters.GetString( UNIQUEPARENTID_NAME, Row );
            m_Description = DataGetterSetters.GetString( DESCRIPTION_NAME, Row );
            m_Quantity = DataGetterSetters.GetDecimal( QUANTITY_NAME, Row );
            m_UnitPrice = DataGetterSetters.GetDecimal( UNITPRICE_NAME, Row );
            m_VATRate = DataGetterSetters.GetDecimal( VATRATE_NAME, Row );
            // The type is set before the value so the value is clamped for the stored type.
            m_Discount.DiscountType = (CDiscount.T_DISCOUNT)DataGetterSetters.GetInt32( DISCOUNTTYPE_NAME, Row );
            m_Discount.Value = DataGetterSetters.GetDecimal( DISCOUNTVALUE_NAME, Row );
            m_Discount.DiscountDescription = DataGetterSetters.GetString( DISCOUNTDESCRIPTION_NAME, Row );
            return true;
        }

        public bool AddToRow( DataRow Row )
        {
            Row[UNIQUEPARENTID_NAME] = m_UniqueParentID;
            Row[DESCRIPTION_NAME] = m_Description;
            Row[QUANTITY_NAME] = m_Quantity;
            Row[UNITPRICE_NAME] = m_UnitPrice;
            Row[VATRATE_NAME] = m_VATRate;
            Row[DISCOUNTTYPE_NAME] = (int)m_Discount.DiscountType;
            Row[DISCOUNTVALUE_NAME] = m_Discount.Value;
            Row[DISCOUNTDESCRIPTION_NAME] = m_Discount.DiscountDescription;
            return true;
        }

        #endregion Element Getting and Setting Functionality

        //------------------------------------------------------------
        #region InterfaceData Methods
        //------------------------------------------------------------
        public void SetID( int TheID )
        {
            m_ID = TheID;
        }

        public int GetID()
        {
            return m_ID;
        }

        #endregion
    }
}
