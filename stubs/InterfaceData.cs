// Stand-in for the maker's database utility library: the contract between a row class and
// TableData<T>.
using System.Data;

namespace PelviMexDatabaseUtilities
{
    /// <summary>
    /// A class whose objects are stored one per row of a table. AddToRow sets the columns it
    /// knows in a row that has all the columns of the table; GetFromRow reads them back.
    /// </summary>
    public interface InterfaceData
    {
        bool GetFromRow(DataRow Row);
        bool AddToRow(DataRow Row);
        void SetID(int TheID);
        int GetID();
    }
}
