// Stand-in for the VistaDB database engine, namespace VistaDB.DDA (direct data access): the
// interfaces and members that the callers use, handed on to SQLite through Mono.Data.Sqlite. A
// VistaDB database file is an SQLite file here; the classes behind these interfaces are in
// VistaDB.Provider.cs.
using System;
using System.Collections.Generic;
using VistaDB.Provider;

namespace VistaDB.DDA
{
    /// <summary>
    /// The engine. Connections.OpenDDA() gives the object that opens database files.
    /// </summary>
    public sealed class VistaDBEngine
    {
        public static readonly VistaDBEngine Connections = new VistaDBEngine();

        private VistaDBEngine()
        {
        }

        public IVistaDBDDA OpenDDA()
        {
            return new SqliteDDA();
        }
    }

    /// <summary>
    /// Opens database files. Disposing it closes every database it opened that is still open.
    /// </summary>
    public interface IVistaDBDDA : IDisposable
    {
        /// <summary>
        /// Opens an existing SQLite file. A missing file or one that is not an SQLite database
        /// throws. The mode is informational and no encryption key is used.
        /// </summary>
        IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string encryptionKeyString);
    }

    /// <summary>
    /// An open database file. Schema changes work on the real tables of the file: TableSchema
    /// reads a table's columns, AlterTable rebuilds the table from a changed schema (rows kept),
    /// NewTable and CreateTable make a new one. Close (or Dispose) releases the file.
    /// </summary>
    public interface IVistaDBDatabase : IDisposable
    {
        /// <summary>Page size of the file in kilobytes (SQLite's page_size / 1024).</summary>
        int PageSize { get; }

        void AlterTable(string oldName, IVistaDBTableSchema schema);

        bool ContainsTable(string tableName);

        IVistaDBTable CreateTable(IVistaDBTableSchema schema, bool exclusive, bool readOnly);

        IVistaDBTableSchema NewTable(string name);

        IVistaDBTable OpenTable(string name, bool exclusive, bool readOnly);

        IVistaDBTableSchema TableSchema(string name);

        void Close();
    }

    /// <summary>
    /// The columns, identity and indexes of one table. Changes stay in this object until they
    /// are handed to IVistaDBDatabase.AlterTable or CreateTable. The indexer gives null for a
    /// column the table does not have.
    /// </summary>
    public interface IVistaDBTableSchema
    {
        string Name { get; set; }

        IEnumerable<IVistaDBIdentityInformation> Identities { get; }

        IVistaDBColumnAttributes this[string columnName] { get; }

        IVistaDBColumnAttributes AddColumn(string name, VistaDBType type);

        IVistaDBColumnAttributes AddColumn(string name, VistaDBType type, int maxLen);

        IVistaDBColumnAttributes AlterColumnType(string name, VistaDBType newType, int newMaxLen, int newCodePage);

        IVistaDBColumnAttributes DefineColumnAttributes(string name, bool allowNull, bool readOnly, bool encrypted, bool packed, string caption, string description);

        void DefineIdentity(string columnName, string seedValue, string stepExpression);

        IVistaDBIndexInformation DefineIndex(string name, string keyExpression, bool primary, bool unique);
    }

    /// <summary>
    /// One column of a table schema: its length (from the declared type, "NVARCHAR(40)" gives 40)
    /// and the code page of its text.
    /// </summary>
    public interface IVistaDBColumnAttributes
    {
        int CodePage { get; }

        int MaxLength { get; }
    }

    /// <summary>
    /// The identity of a table: its column and the next value it hands out.
    /// </summary>
    public interface IVistaDBIdentityInformation
    {
        string ColumnName { get; }

        string SeedValue { get; }
    }

    /// <summary>
    /// An index defined on a table schema (DefineIndex).
    /// </summary>
    public interface IVistaDBIndexInformation
    {
    }

    /// <summary>
    /// The rows of a table, read when the table is opened, with a current row: First, Next and
    /// EndOfTable move through them, Get reads a column of the current row, PutDecimal and Post
    /// write columns of the current row to the file.
    /// </summary>
    public interface IVistaDBTable : IDisposable
    {
        bool EndOfTable { get; }

        void Close();

        void First();

        IVistaDBValue Get(string columnName);

        void Next();

        void Post();

        void PutDecimal(string columnName, decimal value);
    }

    /// <summary>
    /// A column value of the current row; null when the column holds NULL. A column that holds a
    /// VistaDB Int gives an Int32.
    /// </summary>
    public interface IVistaDBValue
    {
        object Value { get; }
    }
}
