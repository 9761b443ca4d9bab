/*
 * Holds three money totals: the total including VAT, the total excluding VAT, and the VAT itself.
 * Each is set by the constructor and can be changed later through its property. Nothing checks
 * that they agree, so the including total need not equal the other two added together.
 */
using PelviMexUtilities;

namespace TelraDor
   {
   public sealed class
   CTotals
   {
   private
   decimal
   IncVATTotal = 0.0M;
   
   private
   decimal
   ExcVATTotal = 0.0M;

   private
   decimal
   VATTotal = 0.0M;


   //---------------------------------------------------------------
   public
   CTotals( decimal TheIncVat, decimal TheExcVat, decimal TheVat )
      {
      // Goes through the setters, which store each value unchanged.
      IncVat = TheIncVat;
      ExcVat = TheExcVat;
      Vat = TheVat;
      }


   //---------------------
   public
   decimal
   IncVat
      {
      get
         {
         return( IncVATTotal );
         }

      set
         {
         IncVATTotal = value;
         }
      }


   //---------------------
   public
   decimal
   ExcVat
      {
      get
         {
         return( ExcVATTotal );
         }

      set
         {
         ExcVATTotal = value;
         }
      }

      
   //--------------
   public
   decimal
   Vat
      {
      get
         {
         return( VATTotal );
         }

      set
         {
         VATTotal = value;
         }
      }
   }
   }
