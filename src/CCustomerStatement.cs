using System;
using System.Collections.Generic;

using VistaDB.DDA;

using PelviMexUtilities;


//-------------------------------------------------------------------------------
namespace TelraDor
   {
   /// <summary>
   /// Snapshot of one customer's unpaid invoices, split into a current balance and four overdue
   /// bands. All the figures are fixed when the object is built, so a later change to an invoice is
   /// not reflected until a new statement is built.
   /// </summary>
   public sealed class
   CCustomerStatement
   {
   private
   DateTime
   statementDate;


   private
   CCustomerData
   customerData = null;


   private
   List<CInvoiceData>
   listInvoices = null;

   
   private
   decimal
   currentBalance = 0.0M;


   private
   decimal
   Age1DaysOverdue =
   0.0M;


   private
   decimal
   Age2DaysOverdue =
   0.0M;


   private
   decimal
   Age3DaysOverdue =
   0.0M;


   private
   decimal
   Age4DaysOverdue =
   0.0M;
   

   //-----------------------------
   public
   CCustomerStatement( CDataAccess DataAccess,
                       CCustomerData Customer )
      {
      //Get the invoices for the customer
      //and extract the info.
      listInvoices = new List<CInvoiceData>();
      
      
      //Get the current date.
      statementDate = DateTime.Today;
      // The statement holds the caller's customer object, not a copy of it.
      customerData = Customer;
      
      
      // Age1, Age2 and Age3 come from the control data and are the upper day limits of the first
      // three bands. They are read once for the whole scan.
      CControlData
      Control = DataAccess.ControlData;


      //10 May 2008: Condition this function upon the
      //criteria that in version 3.3f would be checked.
      //Just in case people want to use that criteria.
      int
      NumberOfInvoices = DataAccess.InvoiceDataList.NumberOfInvoices;
      //
      //Get an invoice.
      CInvoiceData
      TheInvoice;

      // This scans every invoice in the system, so the cost grows with the total number of
      // invoices, not with this customer's invoices.
      for( int I = 0; I < NumberOfInvoices; I++ )
         {
         //Get an invoice.
         TheInvoice =
         DataAccess.InvoiceDataList.InvoiceAtIndex( I );
         //------------------

         if( TheInvoice.CustomerData != null )
            {
            // The match is by UniqueID, not by company name, so two customers with the same name
            // are kept apart here. Invoices with no customer are skipped by the null check above.
            if( TheInvoice.CustomerData.UniqueID.Equals( Customer.UniqueID ) )
               {
               //3.3g: An invoice may have been paid in full
               //or overpaid, in which case it should be
               //ignored.  Methinks this was a bug in this
               //location that has gone away.
               if( !TheInvoice.PaidinFull )
                  {
                  //This is required now in the
                  //printing of statements and the
                  //listing of outstanding invoices.
                  listInvoices.Add( TheInvoice );

                  //20 Jul 2007: There is now another category of overdue
                  //in addition to Current, Overdue, and Bad debts.
                  //The ageing buckets are now:  0-30 days, 31-60 days,
                  //61-90 days, and greater than 90 days.
                  //
                  //09Sep07: Credit notes now do not count as
                  //outstanding balance, and this should really
                  //only be shown as CURRENT, according to the
                  //old reporting scheme of the old database.
                  if( !TheInvoice.IsCreditNote )
                     {
                     //31 May 07: So if the days overdue is 0, then
                     //this is definitely not overdue.  Otherwise it is.
                     if( TheInvoice.DaysOverdue > 0 )
                        {
                        //So, what ageing bucket does this fall into?
                        int
                        DaysOverdue = TheInvoice.DaysOverdue;
                        // The first limit the days reach picks the band. With limits of 30, 60 and
                        // 90, an invoice 45 days overdue goes in the second band and one 91 days
                        // overdue goes in the fourth. This assumes Age1 <= Age2 <= Age3.
                        if( DaysOverdue <= Control.Age1 )
                           {
                           Age1DaysOverdue += TheInvoice.Outstanding;
                           }
                        else if( DaysOverdue <= Control.Age2 )
                           {
                           Age2DaysOverdue += TheInvoice.Outstanding;
                           }
                        else if( DaysOverdue <= Control.Age3 )
                           {
                           Age3DaysOverdue += TheInvoice.Outstanding;
                           }
                        else
                           {
                           Age4DaysOverdue += TheInvoice.Outstanding;
                           }
                        // This skips the current balance below, so each invoice is counted in
                        // exactly one of the five totals.
                        continue;
                        }
                     }
                  //Get here if the invoice is a credit note, OR
                  //it is simply not overdue at all.
                  //Setting an invoice to cp (cash paid) gives zero
                  //outstanding, and will put it in this current balance.

                  //This will have no effect if the invoice is paid.
                  currentBalance += TheInvoice.Outstanding;
                  }
               }
            }
         }
      }


   //---------------------------------------------
   public
   CCustomerStatement( CDataAccess DataAccess,
                       CCustomerStatus CustomerStatus,
                       DateTime ToDate )
      {
      //Get the invoices for the customer
      //and extract the info.
      listInvoices = new List<CInvoiceData>();
      
      
      //This could be in the past.
      statementDate = ToDate;
      // Same banding rules as the other constructor, but it uses the invoices already grouped in
      // CustomerStatus instead of scanning the whole invoice list.
      CControlData
      Control = DataAccess.ControlData;
      customerData = CustomerStatus.Customer;
      foreach( CInvoiceData TheInvoice in CustomerStatus.Invoices )
         {
         if( !TheInvoice.PaidinFull )
            {
            // Invoices dated after ToDate are left off the statement entirely. Those on ToDate are
            // kept.
            if( TheInvoice.Date <= ToDate )
               {
               //This is required now in the
               //printing of statements and the
               //listing of outstanding invoices.
               listInvoices.Add( TheInvoice );

               //20 Jul 2007: There is now another category of overdue
               //in addition to Current, Overdue, and Bad debts.
               //The ageing buckets are now:  0-30 days, 31-60 days,
               //61-90 days, and greater than 90 days.
               //
               //09Sep07: Credit notes now do not count as
               //outstanding balance, and this should really
               //only be shown as CURRENT, according to the
               //old reporting scheme of the old database.
               if( !TheInvoice.IsCreditNote )
                  {
                  //31 May 07: So if the days overdue is 0, then
                  //this is definitely not overdue.  Otherwise it is.
                  if( TheInvoice.DaysOverdue > 0 )
                     {
                     //So, what ageing bucket does this fall into?
                     int
                     DaysOverdue = TheInvoice.DaysOverdue;
                     // The band is chosen from DaysOverdue as the invoice reports it; ToDate only
                     // decides which invoices are included.
                     if( DaysOverdue <= Control.Age1 )
                        {
                        Age1DaysOverdue += TheInvoice.Outstanding;
                        }
                     else if( DaysOverdue <= Control.Age2 )
                        {
                        Age2DaysOverdue += TheInvoice.Outstanding;
                        }
                     else if( DaysOverdue <= Control.Age3 )
                        {
                        Age3DaysOverdue += TheInvoice.Outstanding;
                        }
                     else
                        {
                        Age4DaysOverdue += TheInvoice.Outstanding;
                        }
                     // This keeps an overdue invoice out of the current balance.
                     continue;
                     }
                  }
               //Get here if the invoice is a credit note, OR
               //it is simply not overdue at all.
               //Setting an invoice to cp (cash paid) gives zero
               //outstanding, and will put it in this current balance.

               //This will have no effect if the invoice is paid.
               currentBalance += TheInvoice.Outstanding;
               }
            }
         }
      }

   
   //-----------------------------------------
   public
   CCustomerData
   Customer
      {
      get
         {
         return( customerData );
         }
      }
   

   //---------------------------
   public
   DateTime
   StatementDate
      {
      get
         {
         return( statementDate );
         }
      }


   //------------------------------------
   public
   decimal
   GetCurrentBalance
      {
      get
         {
         return( currentBalance );
         }
      }


   //------------------------------------
   public
   decimal
   Get0to30DaysOverdue
      {
      get
         {
         return( Age1DaysOverdue );
         }
      }


   //----------------------------------------
   public
   decimal
   Get31to60daysOverdue
      {
      get
         {
         return( Age2DaysOverdue );
         }
      }


   //-----------------------------------
   public
   decimal
   Get61to90daysOverdue
      {
      get
         {
         return( Age3DaysOverdue );
         }
      }


   //---------------------------------
   public
   decimal
   GetOver90daysOverdue
      {
      get
         {
         return( Age4DaysOverdue );
         }
      }


   //----------------------------------------
   public
   decimal
   TotalBalanceOutstanding
      {
      get
         {
         decimal
         TheTotal = 0.0M;

         // Example: a current balance of 100 with bands of 50, 0, 20 and 0 gives 170.
         TheTotal = TheTotal + currentBalance;
         TheTotal = TheTotal + Age1DaysOverdue;
         TheTotal = TheTotal + Age2DaysOverdue;
         TheTotal = TheTotal + Age3DaysOverdue;
         TheTotal = TheTotal + Age4DaysOverdue;
         //
         return( TheTotal );
         }
      }
   
   
   //---------------------------
   public
   decimal
   AmountOverdue
      {
      get
         {
         // This equals the sum of the four overdue bands. In the example above it is 170 - 100 =
         // 70.
         return( TotalBalanceOutstanding - GetCurrentBalance );
         }
      }


   //-------------------------------------------------
   public
   List<CInvoiceData>
   Invoices
      {
      get
         {
         // This returns the internal list itself, so changes a caller makes to it show up in later
         // calls.
         return( listInvoices );
         }
      }

   
   //----------------------------------------------
   public
   List<CInvoiceData>
   SortedInvoices
      {
      get
         {
         //5th Jan 2007: Else if the Outstanding
         //field in the CInvoiceData class is the
         //core data, then the sorting process will
         //sort by the outstanding amount!
         List<CInvoiceData>
         SortedInvoices = new List<CInvoiceData>( this.listInvoices );
         // The sort works on a copy, so the order of Invoices is never changed by reading this
         // property.
         CInvoiceDataList.SortIntoDateOrder( SortedInvoices );
         return( SortedInvoices );
         }
      }
   }
}
