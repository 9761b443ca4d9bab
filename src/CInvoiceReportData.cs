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
      anySupplier = true;
      specificSupplier = "";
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
      // blank name gives true, and any other name gives false. SpecificSupplier's setter decides
      // AnySupplier the same way.
      CInvoiceReportFilter ReturnedFilter = new CInvoiceReportFilter();

      ReturnedFilter.SearchString = this.SearchString;
      ReturnedFilter.AnyCustomer = this.AnyCustomer;
      ReturnedFilter.SpecificCustomer = this.SpecificCustomer;
      ReturnedFilter.SpecificSupplier = this.SpecificSupplier;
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
      // This returns true only when all ten fields compared here are equal. The date comparisons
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
                              if( this.AnySupplier.Equals( Filter.AnySupplier ) && this.SpecificSupplier.Equals( Filter.SpecificSupplier ) )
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
         }

      return( false );
      }
   //---------------------
   }
   }


//------------------------------------------------------------------------------
namespace TelraDor
   {
   /// <summary>
   /// The invoices (and credit notes) of a data file in their default order: by date, earliest
   /// first, and for one date in the order of the invoice list (table row order). With a filter,
   /// only the invoices that meet all its conditions are kept; without one (null), all of them.
   /// A database file has all its documents loaded first, with their lines and payments, so that
   /// the paid and overdue tests see complete invoices.
   /// </summary>
   public sealed class
   CInvoiceReportData
   :
   System.Collections.Generic.IEnumerable<CInvoiceData>
   {
   private
   System.Collections.Generic.List<CInvoiceData>
   listInvoices = new System.Collections.Generic.List<CInvoiceData>();


   //--------------------
   public
   CInvoiceReportData( CDataAccess DataAccess,
                       CInvoiceReportFilter Filter )
      {
      if( DataAccess.UsingADO )
         {
         DataAccess.EnsureAllInvoiceDataLoaded();
         }

      CInvoiceDataList
      TheInvoices = DataAccess.InvoiceDataList;

      for( int I = 0; I < TheInvoices.NumberOfInvoices; I++ )
         {
         CInvoiceData
         TheInvoice = TheInvoices.InvoiceAtIndex( I );

         if( Filter == null || Passes( TheInvoice, Filter ) )
            {
            listInvoices.Add( TheInvoice );
            }
         }

      CInvoiceDataList.SortIntoDateOrder( listInvoices );
      }


   //-----------------------------------------
   // The customer test compares the customer's company name with SpecificCustomer, ignoring
   // case. The dates are compared without the time of day: SpecifiedDates keeps FromDate to
   // ToDate inclusive, ThisMonth and LastMonth the calendar month of today and the one before.
   // The search string (held lower case) must occur in the lower-cased invoice number, customer
   // name or notes. The purchase order and supplier settings do not apply to invoices.
   private
   static
   bool
   Passes( CInvoiceData TheInvoice,
           CInvoiceReportFilter Filter )
      {
      CCustomerData
      Customer = TheInvoice.CustomerData;

      if( !Filter.AnyCustomer )
         {
         if( Customer == null
             ||
             !string.Equals( Customer.CompanyName.Trim(), Filter.SpecificCustomer, StringComparison.CurrentCultureIgnoreCase ) )
            {
            return( false );
            }
         }

      DateTime
      TheDate = TheInvoice.Date.Date;

      switch( Filter.DateCriterion )
         {
         case CInvoiceReportFilter.T_DATE_SPECIFIER.SpecifiedDates:
            if( TheDate < Filter.FromDate.Date || TheDate > Filter.ToDate.Date )
               {
               return( false );
               }
            break;

         case CInvoiceReportFilter.T_DATE_SPECIFIER.ThisMonth:
            if( TheDate.Year != DateTime.Today.Year || TheDate.Month != DateTime.Today.Month )
               {
               return( false );
               }
            break;

         case CInvoiceReportFilter.T_DATE_SPECIFIER.LastMonth:
            DateTime
            LastMonth = DateTime.Today.AddMonths( -1 );
            if( TheDate.Year != LastMonth.Year || TheDate.Month != LastMonth.Month )
               {
               return( false );
               }
            break;
         }

      switch( Filter.PaidFilter )
         {
         case CInvoiceReportFilter.T_PAID_FILTER.PaidOnly:
            if( !TheInvoice.PaidinFull )
               {
               return( false );
               }
            break;

         case CInvoiceReportFilter.T_PAID_FILTER.UnPaidOnly:
            if( TheInvoice.PaidinFull )
               {
               return( false );
               }
            break;

         case CInvoiceReportFilter.T_PAID_FILTER.OverdueOnly:
            if( !TheInvoice.OverDue )
               {
               return( false );
               }
            break;
         }

      if( Filter.SearchString != "" )
         {
         string
         CustomerName = ( Customer == null ) ? "" : Customer.CompanyName;

         if( !TheInvoice.InvoiceID.ToLower().Contains( Filter.SearchString )
             &&
             !CustomerName.ToLower().Contains( Filter.SearchString )
             &&
             !TheInvoice.Notes.ToLower().Contains( Filter.SearchString ) )
            {
            return( false );
            }
         }

      return( true );
      }


   //-----------------------------------------
   public
   System.Collections.Generic.IEnumerator<CInvoiceData>
   GetEnumerator()
      {
      return( listInvoices.GetEnumerator() );
      }


   //-----------------------------------------
   System.Collections.IEnumerator
   System.Collections.IEnumerable.GetEnumerator()
      {
      return( GetEnumerator() );
      }
   }
   }
