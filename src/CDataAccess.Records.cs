using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using PelviMexUtilities;
using PelviMexDatabaseUtilities;
using PelviMexFormTemplateControls;

namespace TelraDor
{
	/// <summary>
	/// business Data is either loaded from a database by ADO.Net or another mechanism
	/// based on an xml document
	/// The global object that encapsulates the data used in PelviMexInvoicing etc.
	/// There is one instance of this per PelviMexInvoicing instance 
	/// This is an implementation detail that the CBusinessEngine doesn't want to know
	/// </summary>
	public sealed partial class CDataAccess : IDisposable
	{
		/// <summary>
		/// Writes into table "a", the table the PelviMexInvoicingOptions property reads, and that
		/// property uses only its first row.
		/// </summary>
		public void SaveItemAsFirstEntry ( CPelviMexInvoicingOptions Data )
		{
			TableData <CPelviMexInvoicingOptions > TD = new TableData <CPelviMexInvoicingOptions >( m_Connection , "a" , "" ) ;  
			//For some reason the rows do not have unique keys
			bool SaveOK = TD.SaveItemAsFirstEntry ( Data ) ;
		}

		/// <summary>
		/// Retrieve the logo
		/// </summary>
		/// <returns>Image as defined earlier in SaveLogo</returns>
		public Image Logo ( )
		{
			TableData <LogosData >	TD = new TableData <LogosData >( m_Connection , "d" , "" ) ;
			List <LogosData > TheLogos = TD.GetItems ( ) ;
			// GetItems may return null as well as an empty list. Both mean there is no logo, so
			// callers must handle a null Image.
			if ( TheLogos == null || TheLogos.Count == 0 ) return null ;
			return TheLogos [ 0 ].TheImage ;

		}

		/// <param name="FileName"> the file name of the image (BMP or PNG) to be saved</param>
		/// <returns>true if write ok</returns>
		public bool SaveLogo ( string FileName )
		{
			// Any exception, including one from reading the file, becomes false with no detail
			// passed on.
			try
			{
				LogosData Data = new LogosData ( FileName ) ;
				// Every saved logo gets the same name. Logo() returns the first row regardless of
				// name.
				Data.Name = "myLogo";
				Save ( Data ) ;
			}
			catch ( Exception )
			{
				return false ;
			}
			return true ;

		}

		/// <summary>
		/// Clears every row in the logo table, not only entries named myLogo.
		/// </summary>
		public bool DeleteLogo ( )
		{
			try
			{
				TableData <LogosData >	TD = new TableData <LogosData >( m_Connection , "d" , "" ) ;
				TD.DeleteAllItems ( ) ;
			}
			catch ( Exception )
			{
				return false ;
			}
			return true ;
		}

		/// <summary>
		/// Save/Update the product data to the database
		/// </summary>
		/// <param name="Data"></param>
		public void Save ( ProductData Data )
		{
			TableData <ProductData > TD = new TableData <ProductData >( m_Connection , "z" , "" ) ;
			bool SaveOK = TD.SaveItem ( Data ) ;
		}

		public void AddProducts ( List <ProductData > Data )
		{
			TableData <ProductData > TD = new TableData <ProductData >( m_Connection , "z" , "" ) ;
			TD.AddItems ( Data ) ;
		}

	
		/// <summary>
		/// Delete the address data from the database
		/// </summary>
		public void Delete ( AddressData Data )
		{
			TableData <AddressData > TD = new TableData <AddressData > ( m_Connection , PelviMexDatabaseUtilities.TableName.tn_ADDRESSDATA , "" ) ;
			TD.DeleteItem ( Data ) ;
		}

		/// <summary>
		/// Delete the product data from the database
		/// </summary>
		public void Delete ( ProductData Data )
		{
			TableData <ProductData > TD = new TableData <ProductData > ( m_Connection , "z" , "" ) ;
			bool DeleteOK = TD.DeleteItem ( Data ) ;
		}
		/// <summary>
		/// Delete the products from the database
		/// </summary>
		public void Delete ( List <ProductData > Data )
		{
			TableData <ProductData > TD = new TableData <ProductData > ( m_Connection , "z" , "" ) ;
			// Products are deleted one at a time through one TableData. A false result for one
			// entry does not stop the loop.
			foreach ( ProductData P in Data )
			{
				bool DeleteOK = TD.DeleteItem ( P ) ;
			}
		}

		/// <summary>
		/// Reload the raw payment Data
		/// </summary>
		public void Reload ( CPayment Data )
		{
			TableData <CPayment > TD = new TableData <CPayment > ( m_Connection , "o" , "" ) ;
			bool ReloadOK = TD.GetItem ( Data ) ;
		}

		/// <summary>
		/// Delete the payment Data from the database
		/// </summary>
		public void Delete ( CPayment Data )
		{
			TableData <CPayment > TD = new TableData <CPayment > ( m_Connection , "o" , "" ) ;
			bool DeleteOK = TD.DeleteItem ( Data ) ;
		}

		/// <summary>
		/// Save/Update the product items data to the database
		/// </summary>
		/// <param name="Data"></param>
		public void Save ( CInvoiceItem Data )
		{
			TableData <CInvoiceItem > TD = new TableData <CInvoiceItem > ( m_Connection , "k" , "" ) ;
			bool SaveOK = TD.SaveItem ( Data ) ;
		}

		/// <summary>
		/// Add the product items data to the database
		/// </summary>
		/// <param name="Data"></param>
		public void AddData ( List <CInvoiceItem > Data )
		{
			TableData <CInvoiceItem > TD = new TableData <CInvoiceItem > ( m_Connection , "k" , "" ) ;
			TD.AddItems ( Data ) ;
		}

		/// <summary>
		/// Delete all items associated with a given invoice
		/// </summary>
		/// <param name="ParentID">The parent's unique ID</param>
		public void DeleteItemsForParentID ( string ParentID )
		{
			TableData <CInvoiceItem > TD = new TableData <CInvoiceItem > ( m_Connection , "k" , "" ) ;
			bool DeleteOK = TD.DeleteItems ( "UniqueParentID" , ParentID ) ;
		}

		/// <summary>
		/// Replace all items associated with a given invoice
		/// </summary>
		/// <param name="ParentID">The parent's unique ID</param>
		/// <param name="NewItems">The new invoice items</param>
		public void ReplaceItemsForParentID ( string ParentID , List <CInvoiceItem > NewItems )
		{
			TableData <CInvoiceItem > TD = new TableData <CInvoiceItem > ( m_Connection , "k" , "" ) ;
			// The same UniqueParentID match as DeleteItemsForParentID, so the new list replaces
			// the rows that would be deleted there.
			TD.Replace ( NewItems , "UniqueParentID" , ParentID ) ;
		}

		/// <summary>
		/// Save/Update the customer Data to the database
		/// </summary>
		/// <param name="Data"></param>
		public void Save( CCustomerData Data )
		{
			// Any DataType other than Customers is stored in table "s". DeleteAllSuppliers, the
			// else branch of Delete(CCustomerData) and SupplierDataList use that same table.
			if ( Data.DataType == CCustomerData.T_TYPE.Customers )
			{
				TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "Customers" , "" ) ;
				bool SaveOK = TD.SaveItem ( Data ) ;
			}
			else
			{
				TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "s" , "" ) ;
				bool SaveOK = TD.SaveItem ( Data ) ;
			}
		}

		public void DeleteAllCustomers ( )
		{
			TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "Customers" , "" ) ;
			TD.DeleteAllItems ( ) ;
		}

		public void DeleteAllSuppliers ( )
		{
			TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "s" , "" ) ;
			TD.DeleteAllItems ( ) ;
		}

		public void AddCustomers ( List <CCustomerData > Data )
		{
			// An empty list does nothing. The first entry's DataType picks the table for the whole
			// list, so a mixed list lands entirely in one table.
			if ( Data.Count != 0 )
			{
				if ( Data [ 0 ].DataType == CCustomerData.T_TYPE.Customers )
				{
					TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "Customers" , "" ) ;
					bool AddedOK = TD.AddItems ( Data ) ;
				}
				else
				{
					TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "s" , "" ) ;
					bool AddedOK = TD.AddItems ( Data ) ;
				}
			}
		}

		/// <summary>
		/// Save/Update the customer message to the database
		/// </summary>
		/// <param name="Data"></param>
		public void SaveCustomerMessage ( CCustomerMessage Data )
		{
			TableData <CCustomerMessage > TD = new TableData <CCustomerMessage > ( m_Connection , "e" , "" ) ;
			bool SaveOK = TD.SaveItem ( Data ) ;
		}

		public void AddCustomerMessages ( List <CCustomerMessage > Data )
		{
			TableData <CCustomerMessage > TD = new TableData <CCustomerMessage > ( m_Connection , "e" , "" ) ;
			bool AddedOK = TD.AddItems ( Data ) ;
		}

		/// <summary>
		/// Save/Update the supplier message to the database
		/// </summary>
		/// <param name="Data"></param>
		public void SaveSupplierMessage( CCustomerMessage Data )
		{
			TableData <CCustomerMessage > TD = new TableData <CCustomerMessage > ( m_Connection , "f" , "" ) ;
			bool SaveOK = TD.SaveItem ( Data ) ;
		}

		public void AddSupplierMessages ( List <CCustomerMessage > Data )
		{
			TableData <CCustomerMessage > TD = new TableData <CCustomerMessage > ( m_Connection , "f" , "" ) ;
			TD.AddItems ( Data ) ;
		}

		public List<PriceBand> GetPriceBands()
		{
			// The price band methods all build the same UserName clause, so reading, saving and
			// deleting work on one consistent set of rows.
			TableData<PriceBand> TD = new TableData<PriceBand>(m_Connection, "g", " WHERE UserName = '" + SqlText(PelviMexInvoicingOptions.UserName) + "' ;");
			return TD.GetItems();
		}

		public void DeletePriceBand(PriceBand PB)
		{
			TableData<PriceBand> TD = new TableData<PriceBand>(m_Connection, "g", " WHERE UserName = '" + SqlText(PelviMexInvoicingOptions.UserName) + "' ;");
			bool DeleteOK = TD.DeleteItem(PB);
		}

		public void SavePriceBand(PriceBand PB)
		{
			TableData <PriceBand> TD = new TableData <PriceBand> ( m_Connection , "g" , " WHERE UserName = '" + SqlText ( PelviMexInvoicingOptions.UserName ) + "' ;"  ) ;
			TD.SaveItem ( PB ) ;
		}

		private static string SqlText ( string Value )
		{
			// A null value becomes an empty string. Each single quote is doubled so the text stays
			// inside the quoted literal, for example it's becomes it''s.
			return Value == null ? "" : Value.Replace ( "'" , "''" ) ;
		}

		/// <summary>
		/// Save/Update the transaction to the database
		/// </summary>
		/// <param name="Data"></param>
		public void SaveRecurringTransaction ( CInvoiceData Data )
		{
			TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "r" , "" ) ;
			TD.SaveItem ( Data ) ;
		}

		/// <summary>
		/// Delete the transaction data from the database
		/// </summary>
		public void DeleteRecurringTransaction ( CInvoiceData Data )
		{
			TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "r" , "" ) ;
			bool DeleteOK = TD.DeleteItem ( Data ) ;
		}

		/// <summary>
		/// Add the recurring transactions to the database
		/// </summary>
		/// <param name="Data"></param>
		public void AddRecurringTransactions ( List <CInvoiceData > Data )
		{
			TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "r" , "" ) ;
			bool AddOK = TD.AddItems ( Data ) ;
		}

		/// <summary>
		/// Check to see if there is a recurring invoice for a given customer
		/// </summary>
		/// <param name="Customer">the customer to check for</param>
		/// <returns>true if there is a recurring invoice for the customer</returns>
		public bool RecurringInvoiceForCustomer ( CCustomerData Customer )
		{
			//Invoice can be null if there are no recurring invoices
			CInvoiceData Invoice = GetInvoiceWithCustomer ( GetRecurringTransactions ( ) , Customer ) ;
			return Invoice != null ;
		}

		/// <summary>
		/// Look for the first invoice associated with a given customer
		/// </summary>
		/// <param name="Invoices">the invoices to search through</param>
		/// <param name="Customer">the customer to look for</param>
		/// <returns>null, if there are no invoices associated with the customer</returns>
		public static CInvoiceData GetInvoiceWithCustomer ( List <CInvoiceData > Invoices , CCustomerData Customer )
		{
			// Returns the first match in list order, or null when nothing matches or there is no
			// list.
			if ( Invoices == null )
			{
				return null ;
			}
			foreach ( CInvoiceData Invoice in Invoices )
			{
				if ( Invoice.CustomerData == Customer )
				{
					return Invoice ;
				}
			}
			return null ;
		}

		/// <summary>
		/// Get the recurring transactions from the database
		/// </summary>
		/// <returns>the recurring transactions</returns>
		public List<CInvoiceData> GetRecurringTransactions()
		{
			TableData<CInvoiceData> TD = new TableData<CInvoiceData>(m_Connection, "r", "");
			List <CInvoiceData > RecurringTransactions = TD.GetItems ( ) ;
			//Items may be null
			if ( RecurringTransactions != null )
			{
				foreach ( CInvoiceData RT in RecurringTransactions )
				{
					// Each call builds fresh objects, and each gets this instance as its
					// DataAccess.
					RT.DataAccess = this ;
				}
			}
			return RecurringTransactions ;
		}

		/// <summary>
		/// Save/Update the invoice Data to the database
		/// </summary>
		/// <param name="Data"></param>
		public void SaveInvoice ( CInvoiceData Data )
		{
			// Flags are tested in a fixed order: IsQuote, then IsOrder, then IsRecurring. A record
			// with more than one flag set goes to the first table that matches.
			// Delete(CInvoiceData) uses the same order, so a record must keep its flags between
			// save and delete to be found in the same table.
			if ( Data.IsQuote )
			{
				TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "l" , "" ) ;
				bool SaveOK = TD.SaveItem ( Data ) ;
			}
			else
			{ if ( Data.IsOrder)
				{
					TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "i" , "" ) ;
					bool SaveOK = TD.SaveItem ( Data ) ;
				}
				else
				{
					if ( Data.IsRecurring )
					{
						SaveRecurringTransaction ( Data ) ;
					}
					else
					{
						TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "b" , "" ) ;
						bool SaveOK = TD.SaveItem ( Data ) ;
					}
				}
			}
		}

		/// <summary>
		/// Add invoices to the database
		/// </summary>
		public void AddInvoices ( List <CInvoiceData > Data )
		{
			// Every entry goes to table "b" whatever its flags, so only plain invoices belong in
			// this list.
			TableData <CInvoiceData > TD = new TableData <CInvoiceData > (m_Connection , "b" , "" ) ;
			bool AddOK = TD.AddItems ( Data ) ;
		}

		/// <summary>
		/// Add quotes to the database
		/// </summary>
		public void AddQuotes ( List <CInvoiceData > Data )
		{
			TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "l" , "" ) ;
			bool AddOK = TD.AddItems ( Data ) ;
		}

		/// <summary>
		/// Save the invoice
		/// </summary>
		public void Save ( CInvoiceData Data )
		{
			// This overload routes by Kind rather than by IsQuote and IsOrder. IsRecurring is
			// checked only when Kind is neither QUOTE nor PURCHASE_ORDER.
			if ( Data.Kind == CInvoiceData.T_KIND.QUOTE )
			{
				TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "l" , "" ) ;
				bool SaveOK = TD.SaveItem ( Data ) ;
			}
			else
			{ if ( Data.Kind == CInvoiceData.T_KIND.PURCHASE_ORDER )
				{
					TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "i" , "" ) ;
					bool SaveOK = TD.SaveItem ( Data ) ;
				}
				else
				{
					if ( Data.IsRecurring )
					{
						SaveRecurringTransaction ( Data ) ;
					}
					else
					{
						TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "b" , "" ) ;
						bool SaveOK = TD.SaveItem ( Data ) ;
					}
				}
			}
		}

		/// <summary>
		/// Reload the raw items Data
		/// </summary>
		public void Reload ( CInvoiceItem Data )
		{
			TableData <CInvoiceItem > TD = new TableData <CInvoiceItem > ( m_Connection , "k" , "" ) ;
			bool ReloadOK = TD.GetItem ( Data ) ;
		}

		/// <summary>
		/// Reload the raw invoice Data
		/// </summary>
		public void ReloadInvoice ( CInvoiceData Data )
		{
			// Reads only from table "b", whatever the invoice's kind.
			TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "b" , "" ) ;
			bool ReloadOK = TD.GetItem ( Data ) ;
		}

		/// <summary>
		/// Delete the items Data from the database
		/// </summary>
		public void Delete ( CInvoiceItem Data )
		{
			TableData <CInvoiceItem > TD = new TableData <CInvoiceItem > ( m_Connection , "k" , "" ) ;
			bool DeleteOK = TD.DeleteItem ( Data ) ;
		}

		/// <summary>
		/// Delete the customer message Data from the database
		/// </summary>
		public void DeleteCustomerMessage ( CCustomerMessage Data )
		{
			TableData <CCustomerMessage > TD = new TableData <CCustomerMessage > ( m_Connection , "e" , "" ) ;
			bool DeleteOK = TD.DeleteItem ( Data ) ;
		}

		/// <summary>
		/// Delete the supplier message Data from the database
		/// </summary>
		public void DeleteSupplierMessage ( CCustomerMessage Data )
		{
			TableData <CCustomerMessage > TD = new TableData <CCustomerMessage > ( m_Connection , "f" , "" ) ;
			bool DeleteOK = TD.DeleteItem ( Data ) ;
		}

		/// <summary>
		/// Delete an invoice from the database
		/// </summary>
		public void Delete ( CInvoiceData Data )
		{
			if ( Data.IsQuote )
			{
				TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "l" , "" ) ;
				bool DeleteOK = TD.DeleteItem ( Data ) ;
			}
			else
			{ if ( Data.IsOrder)
				{
					TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "i" , "" ) ;
					bool DeleteOK = TD.DeleteItem ( Data ) ;
				}
				else
				{
					if ( Data.IsRecurring )
					{
						DeleteRecurringTransaction ( Data ) ;
					}
					else
					{
						TableData <CInvoiceData > TD = new TableData <CInvoiceData > ( m_Connection , "b" , "" ) ;
						bool DeleteOK = TD.DeleteItem ( Data ) ;
					}
				}
			}
		}

		/// <summary>
		/// Delete a customer or supplier
		/// </summary>
		public void Delete ( CCustomerData Data )
		{
			if ( Data.DataType == CCustomerData.T_TYPE.Customers )
			{
				TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "Customers" , "" ) ;
				TD.DeleteItem ( Data ) ;
			}
			else
			{
				TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "s" , "" ) ;
				bool DeleteOK = TD.DeleteItem ( Data ) ;
			}
		}

		/// <summary>
		/// Save the company Data
		/// </summary>
		/// <param name="Data">Business.Data in a convenient form</param>
		public void Save ( CCompanyData Data )
		{
			TableData <CCompanyData > TD = new TableData <CCompanyData > ( m_Connection , "CompanyData" , "" ) ;
			bool SaveOK = TD.SaveItem ( Data ) ;
		}

		/// <summary>
		/// The CompanyData property reads only the first row of this table, so writing the first
		/// entry keeps it in line with what is loaded.
		/// </summary>
		public void SaveItemAsFirstEntry ( CCompanyData Data )
		{
			TableData <CCompanyData > TD = new TableData <CCompanyData > ( m_Connection , "CompanyData" , "" ) ;
      TD.SaveItemAsFirstEntry(Data);
		}

		public void SaveItemAsFirstEntry ( CControlData Data )
		{
			TableData <CControlData > TD = new TableData <CControlData > ( m_Connection , "p" , "" ) ;  
			//For some reason the rows do not have unique keys
			bool SaveOK = TD.SaveItemAsFirstEntry ( Data ) ;
		}


		/// <summary>
		/// SaveItemAsFirstEntry and GetFirstEntry reach the same template only when given the same
		/// TableName.
		/// </summary>
		public void SaveItemAsFirstEntry ( CPelviMexEmailTemplate Data , string TableName )
		{
			TableData <CPelviMexEmailTemplate > TD = new TableData <CPelviMexEmailTemplate >( m_Connection , TableName , "" ) ;
			TD . SaveItemAsFirstEntry ( Data ) ;
		}

		public void GetFirstEntry ( CPelviMexEmailTemplate Data , string TableName )
		{
			TableData <CPelviMexEmailTemplate > TD = new TableData <CPelviMexEmailTemplate >( m_Connection , TableName , "" ) ;
			TD . GetFirstItem ( Data ) ;
		}

		public void Save ( CControlData Data )
		{
			TableData <CControlData > TD = new TableData <CControlData > ( m_Connection , "p" , "" ) ;  
			bool SaveOK = TD.SaveItem ( Data ) ;
		}

		/// <summary>
		/// Access the options that I use for invoicing out
		/// </summary>
		public CPelviMexInvoicingOptions PelviMexInvoicingOptions
		{
			get
			{
				// Built once. When UsingADO is false, or the table has no rows, the
				// default-constructed options are kept and nothing is saved.
				if ( m_Options == null )
				{
					m_Options = new CPelviMexInvoicingOptions ( ) ; 
          if(UsingADO)
          {
						TableData <CPelviMexInvoicingOptions > TD = new TableData <CPelviMexInvoicingOptions >( m_Connection , "a" , "" ) ;
						List <CPelviMexInvoicingOptions > InvoicingOptions = TD.GetItems ( ) ;
						//We are going to have only one of these, so we take the first one as what we need
						if (InvoicingOptions != null && InvoicingOptions.Count >= 1)
						{
							m_Options  = InvoicingOptions[0];
						}
          }
				}
				return  m_Options;
      }
		}

		public List <DatabaseReportDefinition > DatabaseReports
		{
			get
			{
        TableData <DatabaseReportDefinition > TD = new TableData <DatabaseReportDefinition >( m_Connection , "u" , "" ) ;
				return TD . GetItems ( ) ;
			}
		}

		public void SaveReport ( DatabaseReportDefinition Report )
		{
			TableData <DatabaseReportDefinition > TD = new TableData <DatabaseReportDefinition >( m_Connection , "u" , "" ) ;
			TD . SaveItem ( Report ) ;
		}

		public List <DatabaseListDefinition > DatabaseLists
		{
			get
			{
        TableData <DatabaseListDefinition > TD = new TableData <DatabaseListDefinition >( m_Connection , "v" , "" ) ;
				return TD . GetItems ( ) ;
			}
		}

		public void SaveList ( DatabaseListDefinition TheList )
		{
			TableData <DatabaseListDefinition > TD = new TableData <DatabaseListDefinition >( m_Connection , "v" , "" ) ;
			bool SaveOk = TD.SaveItem ( TheList ) ;
		}

		/// <summary>
		/// Delete a report
		/// </summary>
		/// <param name="Report">The report to delete</param>
		public void DeleteReport(DatabaseReportDefinition Report)
		{
			TableData <DatabaseReportDefinition > TD = new TableData <DatabaseReportDefinition >( m_Connection , "u" , "" ) ;
			bool DeleteOk = TD.DeleteItem ( Report ) ;
		}

		/// <summary>
		/// Access the company Data
		/// </summary>
		public CCompanyData CompanyData
		{
			get
			{
				// Built once on first read and kept afterwards. The ShowTaxRateColumn default is
				// lost when a database row replaces the object.
				if ( m_CompanyData == null )
				{
					m_CompanyData = new CCompanyData ( ) ;
					m_CompanyData . Default ( ) ;
					m_CompanyData.ShowTaxRateColumn = true;
					if (UsingADO)
					{
						// In the database path the NumericConversions rounding mode is not
						// touched. Only the XML path below sets it.
						TableData<CCompanyData > TD = new TableData<CCompanyData >( m_Connection , "CompanyData" , "" );
						List <CCompanyData > CompanyData = TD.GetItems ( ) ;
						if ( CompanyData != null && CompanyData.Count >= 1 )
						{
							//Just take the first one
							m_CompanyData = CompanyData [ 0 ] ;
						}
					}
					else
					{
						CSimpleXmlElement Element = RootElement . GetSimpleXmlElement ( "CompanyData" ) ;
						if ( Element != null )
						{
							bool WasOK = m_CompanyData . LoadFromData ( Element ) ;
							if ( m_CompanyData.RoundUp )
							{
								NumericConversions.SetRoundUp();
							}
							else
							{
								NumericConversions.SetRoundEven();
							}
						}
						else
						{
							m_CompanyData.ShowTaxRateColumn = true;
							m_CompanyData . RoundUp = true ;
							NumericConversions.SetRoundUp ( ) ;
						}
					}
				}
				return  m_CompanyData ;
			}
			// Assigning a new object leaves the NumericConversions rounding mode as it was.
			set { m_CompanyData  =  value ; }
		}

		/// <summary>
		/// Access the VAT Data in use
		/// </summary>
		public CVATRates VATRates
		{
			get
			{
				if ( m_VATRates == null )
				{
					m_VATRates = new CVATRates ( ) ;
					if (UsingADO)
					{
						// ControlData is read first because its DefaultRateIndex is passed to
						// LoadFromData, and reading it may load it from table "p".
						CControlData ControlData = this.ControlData ;

						TableData <CVATRate > TD = new TableData <CVATRate>( m_Connection , "m" , "" ) ;
						m_VATRates  . LoadFromData ( TD . GetItems ( ) , ControlData.DefaultRateIndex ) ;
					}
					else
					{
						CSimpleXmlElement Element = RootElement . GetSimpleXmlElement ( "VATRates" ) ;
						if ( Element != null )
						{
							m_VATRates  . LoadFromData ( Element ) ;
						}
					}
				}
				return  m_VATRates ;
			}
		}

		/// <summary>
		/// Access the AppConfiguration Data in use
		/// </summary>
		public CAppConfiguration AppConfiguration
		{
			get
			{
				if ( m_AppConfiguration == null )
				{
					m_AppConfiguration = new CAppConfiguration ( ) ;
					// Always read from RootElement, even when UsingADO is true.
					CSimpleXmlElement ThisElement = RootElement . GetSimpleXmlElement ( "AppConfiguration" ) ;
					if ( ThisElement != null )
					{
						m_AppConfiguration . LoadFromData ( ThisElement ) ;
					}
				}
				return  m_AppConfiguration ;
			}
		}

		/// <summary>
		/// Access the management Data
		/// </summary>
		public CManagement ManagementData
		{
			get
			{
				if ( m_Management == null )
				{
					TableData <CManagement> TD = new TableData <CManagement>( m_Connection, "x", "");
					List <CManagement > Mgt = TD . GetItems ( ) ;
					// A null or empty result gives a new CManagement that is kept in memory only,
					// not written back.
					if ( Mgt != null && Mgt . Count > 0 )
					{
						m_Management  =  Mgt [ 0 ] ;
					}
					else
					{
						m_Management  = new CManagement ( ) ;
					}
				}
				return  m_Management ;
			}
		}

		/// <summary>
		/// Access the master control Data
		/// </summary>
		public CControlData ControlData
		{
			get
			{
				if ( m_ControlData == null )
				{
					m_ControlData = new CControlData ( ) ;
					TableData <CControlData > TD = new TableData <CControlData > ( m_Connection , "p" , "" ) ;
					List <CControlData > ControlData = TD . GetItems ( ) ;

					//Items may well be null
					if ( ControlData != null && ControlData . Count > 0 )
					{
						m_ControlData = ControlData [ 0 ] ;
					}
				}
				return  m_ControlData ;
			}
		}

		/// <summary>
		/// Access the default payment term
		/// </summary>
		/// <returns>The default payment term</returns>
		public CPaymentTerm DefaultPaymentTerm
		{
			get
			{
				CPaymentTerms PaymentTermsL = PaymentTerms ;
				if ( PaymentTermsL == null || PaymentTermsL.Count == 0 )
				{
					return new CPaymentTerm ( ) ;
				}
				else
				{
					//1..Count
					int Index = PelviMexInvoicingOptions.DefaultPaymentTermIndex ;
					// DefaultPaymentTermIndex counts from 1, so an index of 2 with three terms
					// returns PaymentTermsL[1]. A copy is returned so caller edits do not change
					// the shared list.
					if ( Index >= 1 && Index <= PaymentTermsL.Count )
					{
						return PaymentTermsL [ Index - 1 ].Copy ( ) ;
					}
					else
					{
						//Bad index - take first one if we have any at all
						return PaymentTermsL [ 0 ].Copy ( ) ;
					}
				}
			}
		}

		/// <summary>
		/// Access the payment terms
		/// </summary>
		public CPaymentTerms PaymentTerms
		{
			get
			{
				if ( m_PaymentTerms == null )
				{
					m_PaymentTerms = new CPaymentTerms ( ) ;
					if (UsingADO)
					{
						TableData <CPaymentTerm > TD = new TableData <CPaymentTerm > ( m_Connection , "n" , "" ) ;
						m_PaymentTerms  . LoadFromData ( TD . GetItems ( ) ) ;
					}
					else
					{
						CSimpleXmlElement Element = RootElement . GetSimpleXmlElement ( "PaymentTerms" ) ;
						if ( Element != null )
						{
							m_PaymentTerms  . LoadFromData ( Element ) ;
						}
					}
				}
                //Payment terms can be empty
				return  m_PaymentTerms ;
			}
		}

		/// <summary>
		/// Get ContactsList for a given DataType
		/// </summary>
		/// <param name="DataType"></param>
		/// <returns></returns>
		public CCustomerDataList ContactsList ( CCustomerData.T_TYPE DataType )
		{
			// Any DataType other than Customers returns the supplier list.
			if ( DataType == CCustomerData.T_TYPE.Customers )
			{
				return CustomerDataList ;
			}
			else
			{
				return SupplierDataList ;
			}
		}

		/// <summary>
		/// Access the customer Data 
		/// </summary>
		public CCustomerDataList CustomerDataList
		{
			get
			{
				if ( m_CustomerDataList == null )
				{
					m_CustomerDataList = new CCustomerDataList ( CCustomerData.T_TYPE.Customers ) ;
					if(UsingADO)
					{
						TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "Customers" , "" ) ;
						m_CustomerDataList . LoadFromData ( TD . GetItems ( ) ) ;
					}
					else
					{
						CSimpleXmlElement Element = RootElement . GetSimpleXmlElement ( "Customers" ) ;
						if ( Element != null )
						{
							m_CustomerDataList  . LoadFromData ( Element , false ) ;
						}
					}
				}
				return  m_CustomerDataList ;
			}
		}

		/// <summary>
		/// Access the supplier Data 
		/// </summary>
		public CCustomerDataList SupplierDataList
		{
			get
			{
				if ( m_SupplierDataList == null )
				{
					m_SupplierDataList = new CCustomerDataList ( CCustomerData.T_TYPE.Suppliers ) ;
					// Read through TableData in both modes, unlike CustomerDataList, which uses
					// RootElement when UsingADO is false.
					TableData <CCustomerData > TD = new TableData <CCustomerData > ( m_Connection , "s" , "" ) ;
					m_SupplierDataList . LoadFromData ( TD . GetItems ( ) ) ;
				}
				return  m_SupplierDataList ;
			}
		}

		/// <summary>
		/// Access the CCustomerMessage Data 
		/// </summary>
		public CCustomerMessageList CustomerMessageList
		{
			get
			{
				if ( m_CustomerMessageList == null )
				{
					m_CustomerMessageList = new CCustomerMessageList ( ) ;
          if(UsingADO)
          {
						TableData <CCustomerMessage > TD = new TableData <CCustomerMessage > ( m_Connection , "e" , "" ) ;
						bool LoadOK = m_CustomerMessageList . LoadFromData ( TD . GetItems ( ) ) ;
          }
          else
          {
						CSimpleXmlElement Element = RootElement . GetSimpleXmlElement ( "CustomerMessages" ) ;
            if(Element != null)
            {
              bool LoadOK = m_CustomerMessageList . LoadFromData ( Element ) ;
            }
          }
					// An empty list always gets one default message. Under ADO it is also saved,
					// so later loads find it. Without ADO it lives only in memory and is rebuilt
					// each time this list is first built.
					if ( m_CustomerMessageList . NumberOfMessages == 0 )
					{
						CCustomerMessage M = new CCustomerMessage ( ) ;
						M . Message = Strings.BASIC_CUSTOMER_MESSAGE ;
						if ( UsingADO )
						{
							SaveCustomerMessage ( M ) ;
						}
						m_CustomerMessageList . Add( M ) ;
					}
				}
				return  m_CustomerMessageList ;
			}
		}

		/// <summary>
		/// Access the CSupplierMessage Data 
		/// </summary>
		public CCustomerMessageList SupplierMessageList
		{
			get
			{
				if ( m_SupplierMessageList == null )
				{
					m_SupplierMessageList = new CCustomerMessageList ( ) ;
					// Without ADO the supplier message list stays empty, and unlike
					// CustomerMessageList it gets no default entry.
					if (UsingADO)
					{
						TableData <CCustomerMessage > TD = new TableData <CCustomerMessage > ( m_Connection , "f" , "" ) ;
						m_SupplierMessageList . LoadFromData ( TD . GetItems ( ) ) ;
					}
				}
				return  m_SupplierMessageList ;
			}
		}

    /// <summary>
    /// Load the items for a given invoice
    /// </summary>
    /// <param name="Data"></param>
    public ArrayList LoadItemsForInvoice(CInvoiceData Data)
    {
      
			// An empty UniqueID returns an empty list without querying.
			if ( Data . UniqueID != "" )
			{
				TableData <CInvoiceItem > TD = new TableData <CInvoiceItem > ( m_Connection , "k" , "" ) ;
				List <CInvoiceItem > Items = TD.GetItems ( "UniqueParentID" , Data.UniqueID ) ;
				//The Items will be null if there were no entries
				if ( Items != null )
				{
					foreach ( CInvoiceItem Item in Items )
					{
						Item . DataAccess = this ;
					}
				}
				// The result is never null; a null from GetItems becomes an empty list.
				ArrayList ItemsList = new ArrayList ( ) ;
				if ( Items != null )
				{
					ItemsList . AddRange ( Items ) ;
				}
				return ItemsList ;
			}
			else
			{
				return new ArrayList ( ) ;
			}
    }

		/// <summary>
		/// Load the raw payments Data for a given invoice
		/// </summary>
		/// <param name="Data">the invoice</param>
		public ArrayList LoadPaymentsForInvoice ( CInvoiceData Data )
		{
			if ( Data . UniqueID != "" )
			{
				TableData <CPayment > TD = new TableData <CPayment > ( m_Connection , "o" , "" ) ;
				List <CPayment > Payments = TD.GetItems ( A.b.av(6969) , Data.UniqueID ) ;
				ArrayList PaymentsList = new ArrayList ( ) ;
				if ( Payments != null )
				{
					PaymentsList . AddRange ( Payments ) ;
				}
				return PaymentsList ;
			}
			else
			{
				return new ArrayList ( ) ;
			}
		}

		/// <summary>
		/// Payments are matched only through m_InvoiceDataList, while items are tried against
		/// m_InvoiceDataList, then m_QuoteDataList, then m_OrdersDataList. The first list holding
		/// the parent ID wins. A payment or item whose parent is in none
		/// of them is dropped without notice. This has to run after those lists are filled, or
		/// nothing gets attached.
		/// </summary>
		private void AttachPaymentsAndItemsToInvoices ( )
		{
			TableData <CPayment > TD = new TableData <CPayment > ( m_Connection , "o" , "" ) ;
			List <CPayment > Payments = TD.GetItems ( ) ;
			if ( Payments != null )
			{
				foreach ( CPayment Payment in Payments )
				{
					string UniqueInvoiceID = Payment . UniqueParentID ;
					CInvoiceData  Invoice = m_InvoiceDataList.InvoiceWithUniqueID ( UniqueInvoiceID ) ;
					if ( Invoice != null )
					{
						Invoice . Payments . Add ( Payment ) ;
					}
				}
			}

			TableData <CInvoiceItem > TD1 = new TableData <CInvoiceItem > ( m_Connection , "k" , "" ) ;
			List <CInvoiceItem > Items = TD1.GetItems ( ) ;
			if ( Items != null )
			{
				foreach ( CInvoiceItem Item in Items )
				{
					string UniqueInvoiceID = Item.UniqueParentID ;
					// DataAccess is set on every item, even one that ends up matching no parent.
					Item.DataAccess = this ;

					CInvoiceData Invoice = m_InvoiceDataList.InvoiceWithUniqueID ( UniqueInvoiceID ) ;
					if ( Invoice != null )
					{
						Invoice . Items . Add ( Item ) ;
						continue ;
					}

					//Maybe this is an item for a given quote
					CInvoiceData Quote = m_QuoteDataList.InvoiceWithUniqueID ( UniqueInvoiceID ) ;
					if ( Quote != null )
					{
						Quote . Items . Add ( Item ) ;
						continue ;
					}
					else
					{
						CInvoiceData Order = m_OrdersDataList.InvoiceWithUniqueID ( UniqueInvoiceID ) ;
						if ( Order != null )
						{
							Order . Items . Add ( Item ) ;
							continue ;
						}
					}
				}
			}
		}

		/// <summary>
		/// Whether or not the items and payments for invoices have been loaded
		/// </summary>
		public bool InvoiceItemsAndPaymentsLoaded
		{
			get
			{
				return m_InvoiceItemsAndPaymentsLoaded ;
			}
		}
	}
}
