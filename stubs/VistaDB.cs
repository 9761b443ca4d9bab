// Stand-in for the VistaDB database engine, namespace VistaDB: the open mode and the column types
// that the callers name. The engine itself is not rebuilt; VistaDB.DDA hands every call on to
// SQLite (see VistaDB.DDA.cs and VistaDB.Provider.cs).
namespace VistaDB
{
    /// <summary>
    /// How a database is opened. SQLite locks per transaction, so the stand-in takes the mode as
    /// information only: another connection to the same file stays possible.
    /// </summary>
    public enum VistaDBDatabaseOpenMode
    {
        ExclusiveReadWrite,
    }

    /// <summary>
    /// Column types. Each is stored as an SQLite declared type that keeps the length
    /// (SliQDB.SqliteDeclaredTypes): NVarChar 40 is "NVARCHAR(40)", Int is "INTEGER".
    /// </summary>
    public enum VistaDBType
    {
        Bit,
        DateTime,
        Decimal,
        Int,
        NText,
        NVarChar,
        SmallDateTime,
        Text,
    }
}
