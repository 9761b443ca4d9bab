using System;




using VistaDB.DDA;

using System.Data.OleDb;

using PelviMexUtilities;


//------------------------------------------------------------------------------
namespace TelraDor
   {
   //The filter to be used with the invoice collection.  Normal use 
   //is to construct the invoice collection, then instantiate with default
   //filter, then adjust the defaults appropriately, and then request the
   //collection a second time.  Then the default sort sequence will
   //exclude the invoices which don not match the filter conditions.
   public sealed class
   CInvoiceReportFilter
   {
   /// <summary>
   /// FromDate and ToDate are documented on the fields as an inclusive range.
   /// </summary>
   public
   enum
   T_DATE_SPECIFIER
      {
      AllDates,
      SpecifiedDates,
      ThisMonth,
      LastMonth
      }


   public
   enum
   T_PAID_FILTER
      {
      All,
      PaidOnly,
      UnPaidOnly,
      //Added 15 Sep 2007.
      OverdueOnly,
      };


   //===============================
   public
   enum
   T_PO_FILTER
      {
      All,
      OpenOnly,
      ReceivedOnly,
      CancelledOnly
      }
   //===============================


   private
   bool
   anyCustomer = true;


   private
   string
   specificCustomer = "";

   
   //The invoices can be filtered for
   //invoices within a date range.
   private
   T_DATE_SPECIFIER
   dateCriterion;


   private
   T_PAID_FILTER
   paidFilter;


   private
   T_PO_FILTER
   poFilter;


   private
   bool
   anySupplier = true;


   private
   string
   specificSupplier = "";

   
   //All invoices between these two dates inclusive.
   private
   DateTime
   fromDate = new DateTime( 2007, 1, 1 );


   /// <summary>
   /// This is evaluated when the filter is constructed, so a filter kept across midnight keeps the
   /// earlier day until Default() is called.
   /// </summary>
   private
   DateTime
   toDate = DateTime.Today;


   private
   string
   searchString = "";


   //--------------------
   public
   CInvoiceReportFilter()
      {
      }


   //----------------------
   public
   void
   SetAnyCustomer()
      {
      anyCustomer = true;
      }

   
   //----------------------
   //Set true or false.
   public
   bool
   AnyCustomer
      {
      get
         {
         return( anyCustomer );
         }

      set
         {
         anyCustomer = value;
         }
      }


   //--------------------------------------
   public
   string
   SpecificCustomer
      {
      get
         {
         return( specificCustomer );
         }


      set
         {
         // A null value would throw here, because Trim is called on it. A blank or whitespace-only
         // name switches the filter back to any customer.
         specificCustomer = value.Trim();
         if( specificCustomer == "" )
            {
            SetAnyCustomer();
            }
         else
            {
            anyCustomer = false;
            }
         }
      }


   //----------------------
   public
   void
   SetAnySupplier()
      {
      anySupplier = true;
      }

   
   //----------------------
   public
   bool
   AnySupplier
      {
      get
         {
         return( anySupplier );
         }
      }


   //--------------------------------------
   public
   string
   SpecificSupplier
      {
      get
         {
         return( specificSupplier );
         }


      set
         {
         specificSupplier = value.Trim();
         if( specificSupplier == "" )
            {
            SetAnySupplier();
            }
         else
            {
            anySupplier = false;
            }
         }
      }


   //----------------------------------------
   public
   string
   SearchString
      {
      get
         {
         return( searchString );
         }

      set
         {
         // This is stored lower case, so any comparison against it must lower the other side too.
         // A null value throws.
         searchString = value.ToLower();
         }
      }


   //-----
   public
   T_DATE_SPECIFIER
   DateCriterion
      {
      get
         {
         return( dateCriterion );
         }


      set
         {
         dateCriterion = value;
         }
      }


   //-----
   public
   T_PAID_FILTER
   PaidFilter
      {
      get
         {
         return( paidFilter );
         }


      set
         {
         paidFilter = value;
         }
      }


   //-----
   public
   T_PO_FILTER
   POFilter
      {
      get
         {
         return( poFilter );
         }


      set
         {
         poFilter = value;
         }
      }


   //--------------------
   public
   DateTime
   FromDate
      {
      get
         {
         return( fromDate );
         }


      set
         {
         fromDate = value;
         }
      }


   //------------------
   public
   DateTime
   ToDate
      {
      get
         {
         return( toDate );
         }


      set
         {
         toDate = value;
         }
      }


   //-----------------------
   public
   void
   Default()
      {
      searchString = "";
      anyCustomer = true;
      specificCustomer = "";
      // This resets to the same start date as the field initializer. ToDate is taken again from
      // the current day.
      fromDate = new DateTime( 2007, 1, 1 );
      toDate = DateTime.Today;
      dateCriterion = T_DATE_SPECIFIER.AllDates;
      paidFilter = T_PAID_FILTER.All;
      poFilter = T_PO_FILTER.All;
      }


   //-----------------------------------------
   public
   CInvoiceReportFilter
   Copy()
      {
      // SpecificCustomer is set after AnyCustomer, so its setter decides the copy's AnyCustomer. A
      // blank name gives true, and any other name gives false.
      CInvoiceReportFilter ReturnedFilter = new CInvoiceReportFilter();

      ReturnedFilter.SearchString = this.SearchString;
      ReturnedFilter.AnyCustomer = this.AnyCustomer;
      ReturnedFilter.SpecificCustomer = this.SpecificCustomer;
      ReturnedFilter.FromDate = this.FromDate;
      ReturnedFilter.ToDate = this.ToDate;
      ReturnedFilter.DateCriterion = this.DateCriterion;
      ReturnedFilter.PaidFilter = this.PaidFilter;
      ReturnedFilter.POFilter = this.POFilter;

      return( ReturnedFilter );
      }


   //-------------------------------------------------------
   public
   bool
   Matches( CInvoiceReportFilter Filter )
      {
      // This returns true only when all eight fields compared here are equal. The date comparisons
      // include the time of day, and the string comparisons are ordinal.
      if( this.SearchString.Equals( Filter.SearchString ) )
         {
         if( this.AnyCustomer.Equals( Filter.AnyCustomer ) )
            {
            if( this.SpecificCustomer.Equals( Filter.SpecificCustomer ) )
               {
               if( this.FromDate.Equals( Filter.FromDate ) )
                  {
                  if( this.ToDate.Equals( Filter.ToDate ) )
                     {
                     if( this.DateCriterion.Equals( Filter.DateCriterion ) )
                        {
                        if( this.PaidFilter.Equals( Filter.PaidFilter ) )
                           {
                           if( this.POFilter.Equals( Filter.POFilter ) )
                              {
                              return( true );
                              }
                           }
                        }
                     }
                  }
               }
            }
         }

      return( false );
      }
   //---------------------
   }
   }
