/*
 * Tests the product list and stock handling, both against a real company file and on lists held in
 * memory. The nested Row type and AddRow write raw rows into any table, which lets the supplier,
 * customer and purchase lookups be tested on tables that no product class writes. NewProduct and
 * Codes are shared helpers: one builds a product with an ID from the list, the other reads the
 * list's item codes in index order. Stock tests check in memory, then after a reopen, which
 * changes were saved.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PelviMexDatabaseUtilities;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class ProductTests
    {
        /// <summary>
        /// Test input: a row of any table, written column by column (rows that no class of the
        /// program writes, such as the suppliers and open purchases of a product).
        /// </summary>
        public sealed class Row : InterfaceData
        {
            /// <summary>
            /// Maps column names to values. AddToRow writes each entry into the column of the same
            /// name, so every key must be a column of the target table.
            /// </summary>
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            /// <summary>
            /// Starts at -1 until AddRow passes an "ID" pair.
            /// </summary>
            int m_ID = -1;

            /// <summary>
            /// Reading rows back is never needed by these tests, so nothing is loaded.
            /// </summary>
            public bool GetFromRow(DataRow Data) { return true; }

            public bool AddToRow(DataRow Data)
            {
                foreach (KeyValuePair<string, object> Value in Values)
                {
                    Data[Value.Key] = Value.Value;
                }
                return true;
            }

            public void SetID(int TheID) { m_ID = TheID; }

            public int GetID() { return m_ID; }
        }

        /// <summary>
        /// NamesAndValues holds name/value pairs. The name "ID" sets the row ID instead of a
        /// column; every other name becomes a column value. The save is asserted, so a failed
        /// insert fails the calling test.
        /// </summary>
        internal static void AddRow(CDataAccess Access, string Table, params object[] NamesAndValues)
        {
            Row Input = new Row();
            for (int n = 0; n < NamesAndValues.Length; n += 2)
            {
                if ((string)NamesAndValues[n] == "ID")
                    Input.SetID((int)NamesAndValues[n + 1]);
                else
                    Input.Values[(string)NamesAndValues[n]] = NamesAndValues[n + 1];
            }
            Assert.True(new TableData<Row>(Access.Connection, Table, "").SaveItem(Input));
        }

        /// <summary>
        /// The ID comes from the list's UniqueProductID before the product is added, so products
        /// made one after another in a test each get an ID from the list.
        /// </summary>
        static ProductData NewProduct(ProductDataList List, string Code, decimal Stock)
        {
            ProductData Product = new ProductData();
            Product.ItemCode = Code;
            Product.StockLevel = Stock;
            Product.SetUniqueID(List.UniqueProductID());
            return Product;
        }

        static string[] Codes(ProductDataList List)
        {
            // Reads products by index, from 0 to NumberOfProducts - 1, so the result shows the
            // list's sort order.
            return Enumerable.Range(0, List.NumberOfProducts).Select(n => List.ProductAtIndex(n).ItemCode).ToArray();
        }

        [Fact]
        public void J15_ProductsSavedAddedAndDeletedComeBackInItemCodeOrderAfterReopen()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                ProductDataList List = Access.ProductList;
                Assert.Equal(0, List.NumberOfProducts);
                ProductData Bolt = NewProduct(List, "bolt", 12.5m);
                // Bolt is saved twice, the second time with a new stock level. The four codes
                // after reopening show that the second save updated the row rather than adding
                // another.
                Access.Save(Bolt);
                Access.Save(NewProduct(List, "Axle", 3m));
                Access.AddProducts(new List<ProductData> { NewProduct(List, "cog", 1m), NewProduct(List, "Drum", 2m) });
                Bolt.StockLevel = 11m;
                Access.Save(Bolt);

                Access = Folder.Reopen(Access);
                List = Access.ProductList;
                // The order ignores case: "Axle", "bolt", "cog", "Drum".
                Assert.Equal(new[] { "Axle", "bolt", "cog", "Drum" }, Codes(List));
                // The lookup ignores case, so "BOLT" finds bolt, and it finds the stored level of
                // 11.
                Assert.Equal(11m, List.ProductRecord("BOLT").StockLevel);
                // Lookup by code and lookup by ID return the same object instance.
                Assert.Same(List.ProductRecord("bolt"), List.ProductWithID(Bolt.UniqueID));

                Access.Delete(List.ProductRecord("bolt"));
                // Deletes a list of products in one call; "drum" finds "Drum" because lookup
                // ignores case.
                Access.Delete(new List<ProductData> { List.ProductRecord("cog"), List.ProductRecord("drum") });

                Access = Folder.Reopen(Access);
                Assert.Equal(new[] { "Axle" }, Codes(Access.ProductList));
                Access.Dispose();
            }
        }

        [Fact]
        public void J15_ProductDataListRefusesCaseClashesSkipsEmptyCodesAndDeleteGivesTheNext()
        {
            ProductDataList List = new ProductDataList();
            ProductData Abc = NewProduct(List, "ABC", 0m);
            ProductData Xyz = NewProduct(List, "xyz", 0m);
            ProductData Empty = NewProduct(List, "", 0m);
            // Loading skips the product with an empty code and sorts the rest, so only "ABC" and
            // "xyz" are kept.
            List.LoadFromData(new List<ProductData> { Xyz, Empty, Abc });
            Assert.Equal(new[] { "ABC", "xyz" }, Codes(List));

            // "abc" clashes with "ABC" regardless of case, so it is refused and the count stays at
            // 2.
            Assert.Equal(ProductDataList.T_UPDATE_STATUS.ItemCodeWithSameNameExistsAlready, List.AddProduct(NewProduct(List, "abc", 0m)));
            Assert.Equal(2, List.NumberOfProducts);
            Assert.True(List.ProductExists("Abc"));
            // A clash is reported only against another product. Renaming ABC to "abc" does not
            // clash with itself.
            Assert.True(List.ProductNameClash(Xyz, "abc"));
            Assert.False(List.ProductNameClash(Abc, "abc"));

            // An index outside 0 to count - 1 gives null rather than throwing.
            Assert.Null(List.ProductAtIndex(2));
            Assert.Null(List.ProductAtIndex(-1));

            // Delete returns the product that follows the removed one. Removing the last product
            // returns null.
            Assert.Same(Xyz, List.Delete(Abc));
            Assert.Null(List.Delete(Xyz));
            Assert.Equal(0, List.NumberOfProducts);
            Assert.Null(List.ProductWithID(Abc.UniqueID));
        }

        static ProductCount Count(ProductData Product, decimal Number, decimal OnOrder = 0m)
        {
            ProductCount Result = new ProductCount();
            Result.Product = Product;
            Result.Count = Number;
            Result.NumAlreadyOnOrder = OnOrder;
            return Result;
        }

        [Fact]
        public void J15_ProductCountDifferencesAndMergesEntriesOfOneProduct()
        {
            ProductData Kept = new ProductData();
            ProductData Gone = new ProductData();
            // Each difference is the new count minus the old one: Kept 5 - 3 = 2. A product
            // missing from the new list gives a negative count: Gone 0 - 3 = -3.
            List<ProductCount> Diffs = ProductCount.Differences(
                new List<ProductCount> { Count(Kept, 3m), Count(Gone, 3m) },
                new List<ProductCount> { Count(Kept, 5m) });
            Assert.Equal(2, Diffs.Count);
            Assert.Equal(2m, Diffs.Single(D => D.Product == Kept).Count);
            Assert.Equal(-3m, Diffs.Single(D => D.Product == Gone).Count);
            // A null old list counts as empty, so the new count of 4 is the difference.
            Assert.Single(ProductCount.Differences(null, new List<ProductCount> { Count(Kept, 4m) }), D => D.Count == 4m);

            Dictionary<ProductData, ProductCount> Merged = ProductCount.UniqueProductCounts(
                new List<ProductCount> { Count(Kept, 1m, 2m), Count(Gone, 4m), Count(Kept, 2.5m, 1m) });
            Assert.Equal(2, Merged.Count);
            Assert.Equal(3.5m, Merged[Kept].Count);
            Assert.Equal(3m, Merged[Kept].NumAlreadyOnOrder);
            Assert.Equal(4m, Merged[Gone].Count);
        }

        [Fact]
        public void J15_StockLevelCallsChangeStockByTheNetAmountAndSaveTheProduct()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                ProductDataList List = Access.ProductList;
                ProductData Bolt = NewProduct(List, "bolt", 10m);
                ProductData Cog = NewProduct(List, "cog", 10m);
                ProductData Drum = NewProduct(List, "drum", 10m);
                Access.AddProducts(new List<ProductData> { Bolt, Cog, Drum });

                // Bolt 3 then 5 takes 2 more; cog 3 then gone gives 3 back.
                ProductCount.DecrementStockLevels(Access,
                    new List<ProductCount> { Count(Bolt, 3m), Count(Cog, 3m) },
                    new List<ProductCount> { Count(Bolt, 5m) });
                Assert.Equal(8m, Bolt.StockLevel);
                Assert.Equal(13m, Cog.StockLevel);
                // Drum ends at 10 - 4 + 1 = 7. The entry with a null product is skipped without
                // throwing.
                ProductCount.DecrementStockLevels(Access, new List<ProductCount> { Count(Drum, 4m), Count(null, 1m) });
                ProductCount.IncrementStockLevels(Access, new List<ProductCount> { Count(Drum, 1m) });
                Assert.Equal(7m, Drum.StockLevel);

                // Stock items change stock only when flagged Add with a quantity; the others are
                // neither changed nor saved.
                StockItem Taken = new StockItem { Add = true, Product = Bolt, Quantity = 2m };
                StockItem NotAdded = new StockItem { Add = false, Product = Cog, Quantity = 5m };
                StockItem NoQuantity = new StockItem { Add = true, Product = Drum, Quantity = 0m };
                // Only Taken changes stock, so bolt goes from 8 to 6.
                ProductCount.DecrementStockLevels(Access, new List<StockItem> { Taken, NotAdded, NoQuantity });
                Assert.Equal(new[] { 6m, 13m, 7m }, new[] { Bolt.StockLevel, Cog.StockLevel, Drum.StockLevel });
                // Drum is set to 100 only in memory. After reopening it reads 7, which shows that
                // NoQuantity in the next call did not save drum.
                Drum.StockLevel = 100m;
                ProductCount.IncrementStockLevels(Access, new List<StockItem> { new StockItem { Add = true, Product = Cog, Quantity = 0.5m }, NoQuantity });

                Access = Folder.Reopen(Access);
                List = Access.ProductList;
                // The values are read from the file, so each changed product was saved: cog is 13
                // + 0.5 = 13.5.
                Assert.Equal(new[] { 6m, 13.5m, 7m }, new[] { "bolt", "cog", "drum" }.Select(C => List.ProductRecord(C).StockLevel).ToArray());
                Access.Dispose();
            }
        }

        [Fact]
        public void J15_SupplierCustomerAndOnOrderLookUpsReadTheirTables()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                // These rows are written straight into the product link and purchase tables,
                // because no product class writes them.
                AddRow(Access, "ProductSuppliers", "SupplierUniqueID", "S1", "ProductUniqueID", "P1");
                AddRow(Access, "ProductSuppliers", "SupplierUniqueID", "S2", "ProductUniqueID", "P2");
                AddRow(Access, "ProductSuppliers", "SupplierUniqueID", "S3", "ProductUniqueID", "P1");
                AddRow(Access, "ProductCustomers", "CustomerUniqueID", "C-Harbour", "ProductUniqueID", "P1");
                AddRow(Access, "ProductCustomers", "CustomerUniqueID", "C-Quay", "ProductUniqueID", "P2");
                AddRow(Access, "PurchasesData", "Quantity", 3m, "ProductUniqueID", "P1", "OrderComplete", false);
                AddRow(Access, "PurchasesData", "Quantity", 2.5m, "ProductUniqueID", "P1", "OrderComplete", false);
                AddRow(Access, "PurchasesData", "Quantity", 7m, "ProductUniqueID", "P1", "OrderComplete", true);
                AddRow(Access, "PurchasesData", "Quantity", 4m, "ProductUniqueID", "P2", "OrderComplete", false);

                // Supplier IDs for P1 come back in the order the rows were inserted.
                Assert.Equal(new[] { "S1", "S3" }, Access.GetSupplierIDs("P1").Select(S => S.Data).ToArray());
                Assert.Equal(new[] { "C-Quay" }, Access.GetCustomerIDs("P2").Select(S => S.Data).ToArray());
                // An ID containing an apostrophe just finds nothing, without a query error.
                Assert.Empty(Access.GetSupplierIDs("O'Neil"));
                // Only open purchases count: 3 + 2.5 = 5.5. The completed 7 is left out, and a
                // product with no purchases gives 0.
                Assert.Equal(5.5m, Access.GetProductOnOrderCount("P1"));
                Assert.Equal(0m, Access.GetProductOnOrderCount("P3"));
                Access.Dispose();
            }
        }
    }
}
