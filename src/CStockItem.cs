/*
 * Holds one stock line as four settable values: a true/false flag, a product, a description and a
 * decimal quantity. Each property reads and writes its own field with no checks, so nothing ties
 * the description to the product.
 */
using VistaDB.DDA;

using System.Data.OleDb;


namespace TelraDor
   {
   public sealed class
   StockItem
   {
   private
   bool
   add;


   private
   ProductData
   productData;


   private
   string
   description;


   /// <summary>
   /// Decimal, so fractional and negative quantities are stored exactly as given.
   /// </summary>
   private
   decimal
   quantity;


   //--------------
   public
   StockItem()
      {
      }


   //------------
   public
   bool
   Add
      {
      get
         {
         return( add );
         }


      set
         {
         add = value;
         }
      }


   //---------------------
   public
   ProductData
   Product
      {
      get
         {
         return( productData );
         }


      set
         {
         productData = value;
         }
      }


   //-------------------
   public
   string
   Description
      {
      get
         {
         return( description );
         }


      set
         {
         description = value;
         }
      }


   //-------------------
   public
   decimal
   Quantity
      {
      get
         {
         return( quantity );
         }


      set
         {
         quantity = value;
         }
      }
   }
}
