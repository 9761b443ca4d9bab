/*
 * Keeps the product catalogue in memory with lookups by item code, ignoring case, and by unique
 * ID, and moves it to and from XML. Products enter only through AddProduct, which refuses any
 * whose code or ID is already present, so both loaders drop duplicates as well as products with an
 * empty ItemCode. Position-based access, enumeration and XML output follow the upper-cased
 * ItemCode order of the sorted list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using PelviMexUtilities;
using DataUtilities;

namespace TelraDor
{
    /// <summary>
    /// Each product is indexed twice: by upper-cased ItemCode in aSortedProducts and by UniqueID in
    /// ProductsByUniqueID. AddProduct and Delete keep the two in step.
    /// </summary>
    public sealed class ProductDataList : IDisposable
    {
        public enum T_UPDATE_STATUS
        {
            Ok,
            ItemCodeWithSameNameExistsAlready
        }

        SortedList aSortedProducts = new SortedList(100);
        SortedDictionary<string, ProductData> ProductsByUniqueID = new SortedDictionary<string, ProductData>();
        public ProductDataList()
        {
        }

        public SortedList SortedProducts => aSortedProducts;

        /// <summary>
        /// Draws new GUIDs until one is not already a key in ProductsByUniqueID.
        /// </summary>
        public string UniqueProductID()
        {
            string result = Guid.NewGuid().ToString();

            while (ProductsByUniqueID.ContainsKey(result))
            {
                result = Guid.NewGuid().ToString();
            }

            return result;
        }

        public ProductData ProductWithID(string GUID)
        {
            ProductData aData;

            if (ProductsByUniqueID.TryGetValue(GUID, out aData))
            {
                return aData;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds to whatever is already loaded, without clearing. With CreateNewUniqueID each
        /// product gets a fresh GUID before AddProduct, so only an ItemCode clash can reject it.
        /// </summary>
        public bool LoadFromData(CSimpleXmlElement Element, bool CreateNewUniqueID)
        {
            List<CSimpleXmlElement> products = Element.GetSimpleXmlElements(SQ.ProductElementName);

            if (products != null)
            {
                foreach (CSimpleXmlElement productElement in products)
                {
                    ProductData product = new ProductData();
                    product.LoadFromData(productElement);

                    if (product.ItemCode != "")
                    {
                        if (CreateNewUniqueID)
                        {
                            product.SetUniqueID(UniqueProductID());
                        }

                        AddProduct(product);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike the XML overload, this replaces the contents: both indexes are cleared first, and
        /// a null list leaves them empty.
        /// </summary>
        public bool LoadFromData(List<ProductData> DataList)
        {
            aSortedProducts.Clear();
            ProductsByUniqueID.Clear();

            if (DataList != null)
            {
                foreach (ProductData product in DataList)
                {
                    if (product.ItemCode != "")
                    {
                        AddProduct(product);
                    }
                }
            }

            return true;
        }

        public bool AddToData(CSimpleXmlElement Element)
        {
            // The list element and every product element are added as children of Element, the
            // product elements after the list element rather than inside it.
            Element.AddChildElement(SQ.ProductListElementName, "Format1");

            foreach (ProductData product in aSortedProducts.Values)
            {
                //create a product element for each product data item
                CSimpleXmlElement productElement = Element.AddChildElement(SQ.ProductElementName);
                product.AddToData(productElement);
            }

            return true;
        }

        public int NumberOfProducts => aSortedProducts.Count;

        public bool ProductExists(string Name)
        {
            string ProductName = Name.ToUpper();
            return aSortedProducts.Contains(ProductName);
        }

        /// <summary>
        /// Both kinds of clash, including a duplicate UniqueID, report
        /// ItemCodeWithSameNameExistsAlready and add nothing. Example: with "abc" stored, "ABC" is
        /// refused.
        /// </summary>
        public T_UPDATE_STATUS AddProduct(ProductData Data)
        {
            string ProductName = Data.ItemCode.ToUpper();

            if (ProductsByUniqueID.ContainsKey(Data.UniqueID) || aSortedProducts.Contains(ProductName))
            {
                return T_UPDATE_STATUS.ItemCodeWithSameNameExistsAlready;
            }

            aSortedProducts.Add(ProductName, Data);
            ProductsByUniqueID.Add(Data.UniqueID, Data);
            return T_UPDATE_STATUS.Ok;
        }

        /// <summary>
        /// Index is a position in ItemCode order; an index out of range gives null instead of an
        /// exception.
        /// </summary>
        public ProductData ProductAtIndex(int Index)
        {
            try
            {
                return (ProductData)aSortedProducts.GetByIndex(Index);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Matches by reference, removes the product from both indexes and returns the one that
        /// followed it in ItemCode order, or null when it was last or not found.
        /// </summary>
        public ProductData Delete(ProductData Product)
        {
            ProductData ProductToSelect = null;
            int Index = 0;
            int DeleteAtIndex = -1;
            bool FoundMatch = false;

            foreach (ProductData Item in aSortedProducts.Values)
            {
                if (FoundMatch)
                {
                    ProductToSelect = Item;
                    break;
                }

                if (Item == Product)
                {
                    DeleteAtIndex = Index;
                    FoundMatch = true;
                }
                Index++;
            }

            if (DeleteAtIndex != -1)
            {
                aSortedProducts.RemoveAt(DeleteAtIndex);
                ProductsByUniqueID.Remove(Product.UniqueID);
            }

            return ProductToSelect;
        }

        /// <summary>
        /// Scans every product and returns true only when a different object already has Name as
        /// its code, ignoring case, so giving a product its own code is not a clash.
        /// </summary>
        public bool ProductNameClash(ProductData Product, string Name)
        {
            string ProductName = Name.ToUpper();

            foreach (ProductData Item in aSortedProducts.Values)
            {
                if (Item.ItemCode.ToUpper().Equals(ProductName))
                {
                    if (Item != Product)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #region CONVENIENCE_METHODS

        /// <summary>
        /// Case-insensitive lookup by item code; null if absent.
        /// </summary>
        public ProductData ProductRecord(string Product)
        {
            string theProduct = Product.ToUpper();

            if (aSortedProducts.ContainsKey(theProduct))
            {
                int Index = aSortedProducts.IndexOfKey(theProduct);
                return (ProductData)aSortedProducts.GetByIndex(Index);
            }

            return null;
        }
        #endregion

        public void Dispose()
        {
            aSortedProducts.Clear();
            ProductsByUniqueID.Clear();
        }
    }
}
