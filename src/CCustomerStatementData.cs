using System;
using System.Collections.Generic;

using System.IO;

using PelviMexUtilities;


//-------------------------------------------------------------------------------
namespace TelraDor
   {
   /// <summary>
   /// Customer status keyed by company name, in sorted key order. Two customers with the same
   /// company name cannot both be added, because SortedDictionary.Add throws on a duplicate key.
   /// </summary>
   public sealed class
   CCustomerStatementData
   :
   SortedDictionary<string,CCustomerStatus>
   {
   /// <summary>
   /// ALL_CUSTOMERS keeps every entry, OWING_ANYTHING keeps entries that are owed or overdue, and
   /// OVERDUE keeps only overdue entries.
   /// </summary>
   public
   enum
   T_OWED_FILTER
         {
         ALL_CUSTOMERS,
         OWING_ANYTHING,
         OVERDUE
         };


   //----------------------------
   private
   CCustomerStatementData()
      {
      }


   //-------------------------
   public
   CCustomerStatementData( CDataAccess DataAccess,
                           CCustomerData Customer )
      {
      }


   //-------------------------
   public
   CCustomerStatementData( CDataAccess DataAccess,
                           T_OWED_FILTER OwedFilter )
      {
      //Create an empty dictionary in which all the
      //customers are placed.  The problem is that
      //if no money is owing, and I do include every
      //customer, then the dictionary will be big and
      //sorting it will take much longer.  Get round
      //this by only including where money is either
      //owing or overdue.  The resultant dictionary will
      //be cut down in size at the end.
      CCustomerStatus
      TheCustomerStatus;
      //Get the data without any filters, i.e. all the
      //data is required.
      CCustomerDataList
      TheCustomers = DataAccess.CustomerDataList;

      //Load the empties into the dictionary.
      for( int I = 0; I < TheCustomers.NumberOfCustomers; I++ )
         {
         // Every listed customer gets an entry that starts at NOTHING_OWED, so with ALL_CUSTOMERS
         // a customer with no invoices still appears.
         CCustomerData
         TheCustomerData = TheCustomers.CustomerAtIndex( I );

         TheCustomerStatus = new CCustomerStatus();

         TheCustomerStatus.Customer = TheCustomerData;

         TheCustomerStatus.Invoices = new List<CInvoiceData>();

         TheCustomerStatus.Status = T_OWED_STATUS.NOTHING_OWED;

         TheCustomerStatus.Statement = null;

         this.Add( TheCustomerData.CompanyName, TheCustomerStatus );
         }


      //Pull out all the invoices from the database in their default order.
      CInvoiceReportData
      TheInvoices = new CInvoiceReportData( DataAccess, null );


      //Sort them into customer name order
      foreach( CInvoiceData AnInvoice in TheInvoices )
         {
         if( AnInvoice.CustomerData != null )
            {
            // A customer's status only ever moves up, from NOTHING_OWED to MONEY_OWED to
            // MONEY_OVERDUE. The owed branch needs NOTHING_OWED, so it cannot undo an earlier
            // overdue invoice. Credit notes are added to the list but never change the status.
            if( this.TryGetValue( AnInvoice.CustomerData.CompanyName, out TheCustomerStatus ) )
               {
               //There is already an entry for this customer.
               TheCustomerStatus.Invoices.Add( AnInvoice );
               //Check if money is owing.
               if( !AnInvoice.IsCreditNote )
                  {
                  if( AnInvoice.OverDue )
                     {
                     TheCustomerStatus.Status = T_OWED_STATUS.MONEY_OVERDUE;
                     }
                  else if( !AnInvoice.PaidinFull
                           &&
                           TheCustomerStatus.Status == T_OWED_STATUS.NOTHING_OWED )
                     {
                     TheCustomerStatus.Status = T_OWED_STATUS.MONEY_OWED;
                     }
                  }
               }
            else
               {
               // This handles an invoice whose company name was not among the listed customers. It
               // gets its own entry, built from the invoice's customer data.
               TheCustomerStatus = new CCustomerStatus();

               TheCustomerStatus.Customer = AnInvoice.CustomerData;

               TheCustomerStatus.Invoices = new List<CInvoiceData>();
               TheCustomerStatus.Invoices.Add( AnInvoice );

               //Sort out the status
               TheCustomerStatus.Status = T_OWED_STATUS.NOTHING_OWED;
               //Check if money is owing.
               if( !AnInvoice.IsCreditNote )
                  {
                  if( AnInvoice.OverDue )
                     {
                     TheCustomerStatus.Status = T_OWED_STATUS.MONEY_OVERDUE;
                     }
                  else if( !AnInvoice.PaidinFull )
                     {
                     TheCustomerStatus.Status = T_OWED_STATUS.MONEY_OWED;
                     }
                  else
                     {
                     TheCustomerStatus.Status = T_OWED_STATUS.NOTHING_OWED;
                     }
                  }
               //
               this.Add( AnInvoice.CustomerData.CompanyName, TheCustomerStatus );
               }
            }
         }

      //10th Jul 2007: The next piece of code cuts the size of this
      //dictionary down in size if required so that the statement
      //printing can do the printing quicker by having less customers
      //to sort out first.
      if( OwedFilter != T_OWED_FILTER.ALL_CUSTOMERS )
         {
         // The filtered entries go into a separate collection first, because a SortedDictionary
         // cannot be changed while its Keys are being enumerated.
         CCustomerStatementData
         FilteredCollection = new CCustomerStatementData();
         //First copy all the items that I want to keep in a temp collection.
         foreach( string Key in this.Keys )
            {
            if( this.TryGetValue( Key, out TheCustomerStatus ) )
               {
               // An overdue entry is kept under either filter. An owed entry is kept only for
               // OWING_ANYTHING.
               if( TheCustomerStatus.Status == T_OWED_STATUS.MONEY_OVERDUE )
                  {
                  //Copy this over to the new one.
                  FilteredCollection.Add( Key, TheCustomerStatus );
                  }
               else if( TheCustomerStatus.Status == T_OWED_STATUS.MONEY_OWED
                        &&
                        OwedFilter == T_OWED_FILTER.OWING_ANYTHING )
                  {
                  //Copy this over to the new one also
                  //because here I am after any money
                  //that is owed, no matter whether the
                  //amount is overdue or not.
                  FilteredCollection.Add( Key, TheCustomerStatus );
                  }
               }
            }
         //Now blitz the existing one.
         this.Clear();

         //and copy back the desired elements.
         foreach( string Key in FilteredCollection.Keys )
            {
            if( FilteredCollection.TryGetValue( Key, out TheCustomerStatus ) )
               {
               //Copy this over to this one.
               this.Add( Key, TheCustomerStatus );
               }
            }
         }
      }


   //---------------------------------------------------------
   public
   static
   string
   StatementFileName( CCustomerData Customer,
                      string ThePath )
      {
      string
      FileName = "";
      //
      //12-Jan-07: Check for a null customer
      //data argument and produce a default file name.
      if( Customer != null )
         {
         // Every occurrence of the invalid character is replaced before the name is checked for
         // validity.
         FileName = Customer.CompanyName.Replace( CGlobalConstants.INVALID_FILE_NAME_CHARACTER,
                                                  CGlobalConstants.VALID_FILE_NAME_CHARACTER );
         FileName = FileName.ToLower();
         FileName = FileName + CGlobalConstants.STATEMENT_FILE_NAME_POSTFIX;
         //
         if( !CFileUtilities.ValidFileName( FileName ) )
            {
            //This should never happen now, but if
            //manage to invent some unacceptable filename
            //characters, then the program will generate a
            //default file name here instead.
            FileName = CGlobalConstants.STATEMENT_FILE_NAME;
            }
         else
            {
            // ChangeExtension replaces whatever follows the last dot in the name, or appends the
            // extension if there is no dot.
            FileName = Path.ChangeExtension( FileName, CGlobalConstants.PDF_EXTENSION );
            }
         }
      else
         {
         // A null customer gets the default statement name. It is still placed under ThePath
         // below.
         FileName = CGlobalConstants.STATEMENT_FILE_NAME;
         }
      //
      FileName = Path.Combine( ThePath, FileName );


      return( FileName );
      }


   //------------------------------------------------------------------
   public
   CCustomerStatement
   CustomerStatement( CDataAccess DataAccess,
                      CCustomerData Customer,
                      DateTime ToDate )
      {
      CCustomerStatus
      TheCustomerStatus;
      CCustomerStatement
      TheCustomerStatement = null;


      // Customer must not be null. The result is null when the company name is not in the
      // dictionary, for example after the filter has dropped that customer.
      if( this.TryGetValue( Customer.CompanyName, out TheCustomerStatus ) )
         {
         // The cached statement is reused only for an equal ToDate. DateTime.Equals compares the
         // time of day too, so a ToDate with a time part forces a rebuild.
         if( TheCustomerStatus.Statement == null
             ||
             !( TheCustomerStatus.Statement.StatementDate.Equals( ToDate ) ) )
            {
            //A new statement needs to be created for the user.
            TheCustomerStatus.Statement = new CCustomerStatement( DataAccess, TheCustomerStatus, ToDate );
            }

         TheCustomerStatement = TheCustomerStatus.Statement;
         }


      return( TheCustomerStatement );
      }
   }
}
