// Stand-in for the maker's database utility library: the connection to a company file. A company
// file (.db5) is an SQLite file here, opened through Mono.Data.Sqlite.
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace PelviMexDatabaseUtilities
{
    /// <summary>
    /// A connection to one company file. Opening fails when the file does not exist, as it
    /// would with the database engine this stands in for.
    /// </summary>
    public class CSliQConnection : IDisposable
    {
        private SqliteConnection m_Connection;

        public CSliQConnection(string DatabasePath)
        {
            m_Connection = new SqliteConnection("Data Source=" + DatabasePath + ";FailIfMissing=True");
        }

        public ConnectionState State
        {
            get
            {
                return m_Connection.State;
            }
        }

        /// <summary>
        /// The SQLite connection underneath, for code that runs its own SQL on the company file.
        /// </summary>
        public SqliteConnection Connection
        {
            get
            {
                return m_Connection;
            }
        }

        public void Open()
        {
            m_Connection.Open();
        }

        public void Close()
        {
            m_Connection.Close();
        }

        public void Dispose()
        {
            m_Connection.Dispose();
        }
    }
}
