using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections.Generic;

using PelviMexDatabaseUtilities;
using PelviMexUtilities;

namespace TelraDor
{
	/// <summary>
	/// Stock methods treat Count as signed. A positive Count lowers stock when decremented, and a
	/// negative Count raises it.
	/// </summary>
	public sealed class ProductCount
	{
		// a product and it's count in a basket
				
		decimal mCount;
		ProductData mProduct;
		bool mOrder;
		decimal mCountToOrder;
		decimal mNumAlreadyOnOrder;
		public ProductCount()
		{
			Count = NumericConversions.ZeroDecimalValue;
			Product = null;
			Order = true;
			CountToOrder = NumericConversions.ZeroDecimalValue;
			NumAlreadyOnOrder = NumericConversions.ZeroDecimalValue;
		}

		public decimal Count
		{
			get {return mCount;}
			set {mCount = value;}
		}
		
		public ProductData Product
		{
			get {return mProduct;}
			set {mProduct = value;}
		}
		
		public bool Order
		{
			get {return mOrder;}
			set {mOrder = value;}
		}
		
		public decimal CountToOrder
		{
			get {return mCountToOrder;}
			set {mCountToOrder = value;}
		}
		
		public decimal NumAlreadyOnOrder
		{
			get {return mNumAlreadyOnOrder;}
			set {mNumAlreadyOnOrder = value;}
		}

        /// <summary>
        /// Merges entries for the same product by summing Count and NumAlreadyOnOrder. Merged
        /// entries are new objects, so the inputs are unchanged, and they keep the defaults Order =
        /// true and CountToOrder = 0. A null Product throws from the dictionary.
        /// </summary>
        public static Dictionary<ProductData, ProductCount> UniqueProductCounts(List<ProductCount> Counts)
        {
            var RetVal = new Dictionary<ProductData, ProductCount>();
            
            ProductCount TempPC;
            foreach (ProductCount PC in Counts)
            {
                if (RetVal.TryGetValue(PC.Product, out TempPC))
                {
                    TempPC.Count += PC.Count;
					TempPC.NumAlreadyOnOrder += PC.NumAlreadyOnOrder;
                }
                else
                {
					TempPC = new ProductCount();
                    TempPC.Product = PC.Product;
                    TempPC.Count = PC.Count;
                    TempPC.NumAlreadyOnOrder = PC.NumAlreadyOnOrder;						
                    RetVal.Add(TempPC.Product, TempPC);
                }
            }
            
            return RetVal;
        }

        /// <summary>
        /// Matches on Product using ==, returning the first match or null.
        /// </summary>
        public static ProductCount ListContains(List<ProductCount> Counts, ProductCount Count)
        {
            foreach (var Counted in Counts)
            {
                if (Counted.Product == Count.Product)
                {
                    return Counted;
                }
            }

            return null;
        }

        /// <summary>
        /// Only items flagged Add with a non-zero quantity change stock. Each changed product is
        /// saved on its own.
        /// </summary>
        public static void DecrementStockLevels(CDataAccess DataAccess, List<StockItem> StockItems)
        {
        	foreach (StockItem StItm in StockItems)
        	{
        		if (StItm.Add)
        		{
        			if (StItm.Quantity != NumericConversions.ZeroDecimalValue)
        			{
        				StItm.Product.StockLevel -= StItm.Quantity;
        				DataAccess.Save(StItm.Product);
        			}
				}
			}        	
        }

        public static void IncrementStockLevels(CDataAccess DataAccess, List<StockItem> StockItems)
        {
        	foreach (StockItem StItm in StockItems)
        	{
        		if (StItm.Add)
        		{
					if (StItm.Quantity != NumericConversions.ZeroDecimalValue)
					{
						StItm.Product.StockLevel += StItm.Quantity;
						DataAccess.Save(StItm.Product);
					}
				}
			}        	
        }
        		
        /// <summary>
        /// RetVal is a new list holding the same objects, so entries of both NowCounts and
        /// PreviousCounts are changed in place. Running this twice on the same lists subtracts
        /// again. For example, previous 3 and now 5 gives 2; previous 3 and now absent gives -3.
        /// </summary>
        public static List<ProductCount> Differences(List<ProductCount> PreviousCounts, List<ProductCount> NowCounts)
        {
        	// this relates the previous and now counts of products added to a basket
        	// the typical use of this is when the user has changed the number of an existing part
        	
        	// copy the NowCounts - i.e. this will be the return value
			List<ProductCount> RetVal = new List<ProductCount>(NowCounts);

			// With no previous counts, every current count is treated as new.
			if (PreviousCounts != null)
			{
				foreach (ProductCount PC in PreviousCounts)
				{
					// if this product exists in the Now list, reduce the NowCount value by PreviousCount.Count
					ProductCount NowCount = ListContains(RetVal, PC);
					if (NowCount != null)
					{
						// the user has added to the part, so reduce our Count value by PreviousCount.Count
						// i.e. don't touch the StockLevel figures in this part
						NowCount.Count -= PC.Count;
					}
					else
					{
						// the user has edited a bill down and the part is no longer here, so set the
						// PC.Count to -PC.Count so that the StockLevel figure is incremented (since we have 
						// added this count to our return value)
						PC.Count = -PC.Count;
						RetVal.Add(PC);
					}
				}
			}

			return RetVal;
        }
        
		/// <summary>
		/// Entries with a null product or a zero count are skipped.
		/// </summary>
		public static void DecrementStockLevels(CDataAccess DataAccess, List<ProductCount> NowCounts)
		{
			foreach (ProductCount NC in NowCounts)
			{
				if (NC.Product != null)
				{
					if (NC.Count != NumericConversions.ZeroDecimalValue)
					{
						NC.Product.StockLevel -= NC.Count;
						DataAccess.Save(NC.Product);
					}
				}
			}
		}

		/// <summary>
		/// Applies only the net change. Going from 3 to 5 lowers stock by 2, and removing a
		/// previous 3 raises it by 3.
		/// </summary>
		public static void DecrementStockLevels(CDataAccess DataAccess, List<ProductCount> PreviousCounts, List<ProductCount> NowCounts)
		{
			List<ProductCount> Diffs = Differences(PreviousCounts, NowCounts);

			foreach (ProductCount PC in Diffs)
			{
				if (PC.Product != null)
				{
					if (PC.Count != NumericConversions.ZeroDecimalValue)
					{
						PC.Product.StockLevel -= PC.Count;
						DataAccess.Save(PC.Product);
					}
				}
			}
        }
        
        /// <summary>
        /// This mirrors DecrementStockLevels and reverses the same counts.
        /// </summary>
        public static void IncrementStockLevels(CDataAccess DataAccess, List<ProductCount> NowCounts)
        {
			foreach (ProductCount NC in NowCounts)
			{
				if (NC.Product != null)
				{
					if (NC.Count != NumericConversions.ZeroDecimalValue)
					{
						NC.Product.StockLevel += NC.Count;
						DataAccess.Save(NC.Product);
					}
				}
			}
		}
    }
}
