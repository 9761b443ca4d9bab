/*
 * Keeps an in-memory set of customer records in two indexes that must stay in step. One is a
 * SortedList keyed by the upper-cased company name, which fixes the order used for indexing and
 * output. The other is a SortedDictionary keyed by each record's unique ID. Records enter through
 * the load methods, which empty both indexes first, or through AddCustomer, and each path goes
 * through AddCustomerToLists, which drops any record whose name or ID is already present. Delete
 * removes a record from both indexes, AddToData writes the name-ordered records back out as
 * Account elements, and the lookups other than CustomerWithID and CustomerExists scan the sorted
 * values one by one.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;

using PelviMexUtilities;

#endregion

namespace TelraDor
{
    public sealed class CCustomerDataList : IDisposable
    {
        /// <summary>
        /// Result of AddCustomer; a name clash is the only failure it reports.
        /// </summary>
        public enum T_UPDATE_STATUS
        {
             Ok,
             CustomerWithSameNameExistsAlready
        };

        /// <summary>
        /// Keyed by CompanyName.ToUpper(), so names differing only in case collide. Positions used
        /// by CustomerAtIndex and Delete follow this key order, and 100 is only the initial
        /// capacity.
        /// </summary>
        SortedList m_Customers = new SortedList( 100 );
        /// <summary>
        /// Second index keyed by UniqueID; it holds the same objects as m_Customers and is added to
        /// and removed from alongside it.
        /// </summary>
        SortedDictionary<string, CCustomerData> UniqueCompanyDetails = new SortedDictionary<string, CCustomerData>( );
        /// <summary>
        /// Raised by one each time AddCustomerToLists rejects a record.
        /// </summary>
        int CustomersNotLoaded = 0;
        /// <summary>
        /// Stamped onto every record that enters the list, so all held records share it.
        /// </summary>
        CCustomerData.T_TYPE m_Type;
        
        public CCustomerDataList( CCustomerData.T_TYPE TheType )
        {
            DataType = TheType;
        }
        
        public CCustomerData.T_TYPE DataType
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>
        /// Draws GUID strings until one is not already a key in UniqueCompanyDetails; a repeat is
        /// practically never hit, so the loop normally runs zero times.
        /// </summary>
        public string UniqueCustomerID( )
        {
            string UniqueID = Guid.NewGuid( ).ToString( );
            while( UniqueCompanyDetails.ContainsKey( UniqueID ) )
                UniqueID = Guid.NewGuid( ).ToString( );

            return UniqueID;
        }

        /// <summary>
        /// Dictionary lookup by unique ID; returns null rather than throwing when no record has
        /// that ID.
        /// </summary>
        public CCustomerData CustomerWithID( string ID )
        {
            CCustomerData Customer;
            if( UniqueCompanyDetails.TryGetValue( ID, out Customer ) )
                return Customer;
            return null;
        }

        /// <summary>
        /// Finds the record by reference, removes it from both indexes and returns the record that
        /// followed it in name order. With records A, B, C, deleting B returns C and deleting C
        /// returns null; a record not in the list is left alone and also gives null.
        /// </summary>
        public CCustomerData Delete( CCustomerData Customer )
        {
            CCustomerData NextCustomer = null;
            int Index = 0;
            int CustomerIndex = -1;
            bool GrabNext = false;
            // The position is only noted here; removal waits until after the loop because changing
            // a SortedList while enumerating its Values throws.
            foreach( CCustomerData Data in m_Customers.Values )
            {
                if( GrabNext )
                {
                    NextCustomer = Data;
                    break;
                }
                if( Data == Customer )
                {
                    CustomerIndex = Index;
                    GrabNext = true;
                }
                Index++;
            }

            if( CustomerIndex != -1 )
            {
                m_Customers.RemoveAt( CustomerIndex );
                UniqueCompanyDetails.Remove( Customer.UniqueID );
            }

            return NextCustomer;
        }

        /// <summary>
        /// Replaces the whole contents with the Account children of Element; a null Element or no
        /// Account children leaves the list empty. With CreateNewUniqueID set, each record gets a
        /// fresh GUID in place of the one it was loaded with. Records whose name or ID is already
        /// present are dropped silently, and true is returned in every case.
        /// </summary>
        public bool LoadFromData( CSimpleXmlElement Element, bool CreateNewUniqueID )
        {
            m_Customers.Clear( );
            UniqueCompanyDetails.Clear( );

            if( Element != null )
            {
                List<CSimpleXmlElement> Accounts = Element.GetSimpleXmlElements( "Account" );
                if( Accounts != null )
                {
                    foreach( CSimpleXmlElement Entry in Accounts )
                    {
                        CCustomerData Customer = new CCustomerData();
                        Customer.DataType = DataType;
                        Customer.LoadFromData( Entry );

                        // The new ID is drawn before the record is added, so UniqueCustomerID
                        // checks it against the records loaded so far.
                        if( CreateNewUniqueID )
                            Customer.SetUniqueID( UniqueCustomerID( ) );

                        AddCustomerToLists( Customer );
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Same steps as LoadFromData with CreateNewUniqueID set to true: every loaded record is
        /// given a new GUID.
        /// </summary>
        public bool LoadFromDataAssignUniqueID( CSimpleXmlElement Element )
        {
            m_Customers.Clear( );
            UniqueCompanyDetails.Clear( );

            if( Element != null )
            {
                List<CSimpleXmlElement> Accounts = Element.GetSimpleXmlElements( "Account" );
                if( Accounts != null )
                {
                    foreach( CSimpleXmlElement Entry in Accounts )
                    {
                        CCustomerData Customer = new CCustomerData( );
                        Customer.DataType = DataType;
                        Customer.LoadFromData( Entry );
                        Customer.SetUniqueID( UniqueCustomerID( ) );

                        AddCustomerToLists( Customer );
                    }
                }
            }

            return true;
        }
        
        /// <summary>
        /// Writes a KeepInSyncWithCentralAccounts flag of "true" first, then one Account child per
        /// record in upper-cased name order, each filled by the record's own AddToData.
        /// </summary>
        public bool AddToData( CSimpleXmlElement Element )
        {
            Element.AddChildElement( "KeepInSyncWithCentralAccounts", "true" );
            foreach( CCustomerData Customer in m_Customers.Values )
            {
                CSimpleXmlElement AccountElement = Element.AddChildElement( "Account" );
                Customer.AddToData( AccountElement );
            }

            return true;
        }

        public int NumberOfCustomers
        {
            get { return m_Customers.Count; }
        }

        public bool CustomerExists( string Name )
        {
            // Upper-casing before the key lookup makes the test case-insensitive, so "acme" finds
            // "ACME"; a null Name throws here.
            string UpperCaseName = Name.ToUpper( );
            return m_Customers.Contains( UpperCaseName );
        }

        /// <summary>
        /// The record is stamped with this list's DataType before the checks, then rejected (false
        /// returned, counter raised) if its UniqueID or upper-cased name is already present.
        /// Otherwise it goes into both indexes and its StatementDate is set to today's date.
        /// </summary>
        private bool AddCustomerToLists( CCustomerData Data )
        {
            string UpperCaseName = Data.CompanyName.ToUpper( );

            bool IDAlreadyExists = false ;
            bool NameAlreadyExists = false;
            Data.DataType = DataType;

            if( UniqueCompanyDetails.ContainsKey( Data.UniqueID ) )
                IDAlreadyExists = true;

            if( m_Customers.Contains( UpperCaseName ) )
                NameAlreadyExists = true;

            if( IDAlreadyExists || NameAlreadyExists )
            {
                CustomersNotLoaded++;
                return false;
            }
            m_Customers.Add( UpperCaseName, Data );
            UniqueCompanyDetails.Add( Data.UniqueID, Data );
            Data.StatementDate = DateTime.Today;
            return true;
        }

        /// <summary>
        /// Reports a name clash without touching the lists; otherwise hands the record to
        /// AddCustomerToLists.
        /// </summary>
        public T_UPDATE_STATUS AddCustomer( CCustomerData Data )
        {
            if( CustomerExists( Data.CompanyName ) )
                return T_UPDATE_STATUS.CustomerWithSameNameExistsAlready;
            AddCustomerToLists( Data );            
            return T_UPDATE_STATUS.Ok;
        }

        /// <summary>
        /// Index counts in upper-cased name order; an index at or past the count gives null.
        /// </summary>
        public CCustomerData CustomerAtIndex( int Index )
        {
            if( Index >= NumberOfCustomers )
                return null;
            return (CCustomerData) m_Customers.GetByIndex( Index );
        }

        /// <summary>
        /// Takes the caller's objects into the list directly; each is stamped with DataType and has
        /// FillBlankAccountNumber called before the duplicate checks.
        /// </summary>
        public bool LoadFromData( List<CCustomerData> Customers )
        {
            m_Customers.Clear( );
            UniqueCompanyDetails.Clear( );
            if( Customers != null )
            {
                foreach( CCustomerData Customer in Customers )
                {
                    Customer.DataType = DataType;
                    Customer.FillBlankAccountNumber();
                    AddCustomerToLists( Customer );
                }
            }
            return true;
        }

        /// <summary>
        /// Linear scan comparing upper-cased names, giving the same record a key lookup on
        /// m_Customers would; null when nothing matches.
        /// </summary>
        public CCustomerData CustomerRecord( string CompanyName )
        {
            string SearchString = CompanyName.ToUpper( );

            foreach( CCustomerData Customer in m_Customers.Values )
                if( Customer.CompanyName.ToUpper( ).Equals( SearchString ) )
                    return Customer;
            return null;
        }
        
        /// <summary>
        /// Matching ignores case, and a record with an empty AccountNumber is matched on its
        /// numeric ID instead: AccountNumber "" with ID 42 is found by "42". The first match in
        /// name order wins.
        /// </summary>
        public CCustomerData CustomerWithAccountNumber( string AccountNumber )
        {
            string SearchString = AccountNumber.ToUpper( );

            foreach( CCustomerData Customer in m_Customers.Values )
            {
                string CustomerAccountNumber;
                if (Customer.AccountNumber == "")
                    CustomerAccountNumber = Customer.GetID( ).ToString();
                else
                    CustomerAccountNumber = Customer.AccountNumber.ToUpper( );

                if (SearchString.Equals(CustomerAccountNumber))
                    return Customer;
            }
            return null;
        }
        /// <summary>
        /// Case-insensitive match on EmailAddress; returns the first record in name order, or null.
        /// </summary>
        public CCustomerData CustomerWithEmailAddress(string EmailAddress)
        {
            string SearchString = EmailAddress.ToUpper();

            foreach (CCustomerData Customer in m_Customers.Values)
            {
                string CustomerEmailAddress = Customer.EmailAddress.ToUpper();

                if (SearchString.Equals(CustomerEmailAddress))
                    return Customer;
            }
            return null;
        }

        /// <summary>
        /// Starts from 0, so an empty list or one holding only zero or negative IDs yields 0.
        /// </summary>
        public int HighestID( )
        {
            int HighestIDFound = 0;
            foreach( CCustomerData Customer in m_Customers.Values )
                if( Customer.ID > HighestIDFound )
                    HighestIDFound = Customer.ID;
            return HighestIDFound;
        }

        /// <summary>
        /// True only when some other record object already has Name, ignoring case; Customer itself
        /// is skipped, so keeping its own name is not a clash.
        /// </summary>
        public bool CustomerNameClash( CCustomerData Customer, string Name )
        {
            string SearchString = Name.ToUpper( );

            foreach( CCustomerData Data in m_Customers.Values )
                if( Data.CompanyName.ToUpper( ).Equals( SearchString ) )
                    if( Data != Customer )
                        return true;
            return false;
        }

        /// <summary>
        /// Compares ID against each other record's AccountNumber, ignoring case and skipping
        /// Customer itself.
        /// </summary>
        public bool CustomerIDClash( CCustomerData Customer, string ID )
        {
            string SearchString = ID.ToUpper( );

            foreach( CCustomerData Data in m_Customers.Values )
                if( Data.AccountNumber.ToUpper( ).Equals( SearchString ) )
                    if( Data != Customer )
                        return true;
            return false;
        }

        /// <summary>
        /// Empties both indexes; the records themselves are not disposed.
        /// </summary>
        public void Dispose( )
        {
            m_Customers.Clear( );
            UniqueCompanyDetails.Clear( );
        }
    }
}
