// Stand-in for the VistaDB database engine, namespace VistaDB.Provider: here, the classes behind
// the VistaDB.DDA interfaces, which hand every call on to SQLite through Mono.Data.Sqlite. The
// callers only import this namespace; nothing in it is public.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;
using SliQDB;
using VistaDB.DDA;

namespace VistaDB.Provider
{
    /// <summary>
    /// Opens SQLite files as VistaDB databases and closes them again when disposed.
    /// </summary>
    internal sealed class SqliteDDA : IVistaDBDDA
    {
        private readonly List<SqliteDatabase> m_Databases = new List<SqliteDatabase>();

        public IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string encryptionKeyString)
        {
            SqliteDatabase Database = new SqliteDatabase(fileName);
            m_Databases.Add(Database);
            return Database;
        }

        public void Dispose()
        {
            foreach (SqliteDatabase Database in m_Databases)
            {
                Database.Close();
            }
            m_Databases.Clear();
        }
    }

    /// <summary>
    /// One SQLite file, open through one connection until Close. No statement or reader is left
    /// open between calls and every change is committed at once, so other connections to the
    /// file are never blocked by this one.
    /// </summary>
    internal sealed class SqliteDatabase : IVistaDBDatabase
    {
        private SqliteConnection m_Connection;
        private readonly int m_CodePage;

        internal SqliteDatabase(string FileName)
        {
            SqliteConnectionStringBuilder Builder = new SqliteConnectionStringBuilder();
            Builder.DataSource = FileName;
            Builder.FailIfMissing = true;
            m_Connection = new SqliteConnection(Builder.ConnectionString);
            try
            {
                m_Connection.Open();
                // SQLite reads the file only at the first statement: a file that is not an SQLite
                // database throws here.
                Scalar("SELECT COUNT(*) FROM sqlite_master");
                m_CodePage = SqliteDeclaredTypes.CodePage(Convert.ToString(Scalar("PRAGMA encoding"), CultureInfo.InvariantCulture));
            }
            catch
            {
                m_Connection.Dispose();
                m_Connection = null;
                throw;
            }
        }

        public int PageSize
        {
            get
            {
                return Convert.ToInt32(Scalar("PRAGMA page_size"), CultureInfo.InvariantCulture) / 1024;
            }
        }

        public bool ContainsTable(string tableName)
        {
            return Convert.ToInt64(Scalar("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @Name COLLATE NOCASE", "@Name", tableName), CultureInfo.InvariantCulture) > 0;
        }

        public IVistaDBTableSchema NewTable(string name)
        {
            return new SqliteTableSchema(name);
        }

        /// <summary>
        /// Reads the table's columns (PRAGMA table_info), its identity (a sole INTEGER primary
        /// key, whose seed is one past the highest value handed out so far) and its indexes.
        /// </summary>
        public IVistaDBTableSchema TableSchema(string name)
        {
            SqliteTableSchema Schema = new SqliteTableSchema(name);
            using (SqliteCommand Command = NewCommand("SELECT name, type, \"notnull\", dflt_value, pk FROM pragma_table_info(@Table) ORDER BY cid", "@Table", name))
            using (SqliteDataReader Reader = Command.ExecuteReader())
            {
                while (Reader.Read())
                {
                    SqliteColumn Column = new SqliteColumn(Reader.GetString(0), Convert.ToString(Reader.GetValue(1), CultureInfo.InvariantCulture), m_CodePage);
                    Column.AllowNull = Convert.ToInt64(Reader.GetValue(2), CultureInfo.InvariantCulture) == 0;
                    Column.DefaultValue = Reader.IsDBNull(3) ? null : Convert.ToString(Reader.GetValue(3), CultureInfo.InvariantCulture);
                    Column.PrimaryKeyOrder = Convert.ToInt32(Reader.GetValue(4), CultureInfo.InvariantCulture);
                    Schema.Columns.Add(Column);
                }
            }
            if (Schema.Columns.Count == 0)
            {
                throw new ArgumentException("The database has no table " + name, "name");
            }
            List<SqliteColumn> KeyColumns = Schema.Columns.Where(Column => Column.PrimaryKeyOrder > 0).ToList();
            if (KeyColumns.Count == 1 && KeyColumns[0].DeclaredType.Trim().Equals("INTEGER", StringComparison.OrdinalIgnoreCase))
            {
                Schema.DefineIdentity(KeyColumns[0].Name, NextIdentity(name, KeyColumns[0].Name).ToString(CultureInfo.InvariantCulture), "1");
            }
            ReadIndexes(Schema, name);
            return Schema;
        }

        /// <summary>
        /// Rebuilds the table from the schema: a new table is created, the rows are copied into
        /// the columns that the old table already had, the old table is dropped and the new one
        /// takes the schema's name. Added columns read NULL in the old rows. All in one
        /// transaction, so a failure leaves the table as it was.
        /// </summary>
        public void AlterTable(string oldName, IVistaDBTableSchema schema)
        {
            SqliteTableSchema Schema = (SqliteTableSchema)schema;
            List<string> OldColumns = new List<string>();
            using (SqliteCommand Command = NewCommand("SELECT name FROM pragma_table_info(@Table)", "@Table", oldName))
            using (SqliteDataReader Reader = Command.ExecuteReader())
            {
                while (Reader.Read())
                {
                    OldColumns.Add(Reader.GetString(0));
                }
            }
            string Copied = string.Join(", ", Schema.Columns
                .Where(Column => OldColumns.Contains(Column.Name, StringComparer.OrdinalIgnoreCase))
                .Select(Column => Quote(Column.Name)));
            string NewName = Schema.Name + "_AlterTable";
            using (SqliteTransaction Transaction = m_Connection.BeginTransaction())
            {
                Execute(Schema.CreateTableSql(NewName));
                if (Copied.Length > 0)
                {
                    Execute("INSERT INTO " + Quote(NewName) + " (" + Copied + ") SELECT " + Copied + " FROM " + Quote(oldName));
                }
                Execute("DROP TABLE " + Quote(oldName));
                Execute("ALTER TABLE " + Quote(NewName) + " RENAME TO " + Quote(Schema.Name));
                CreateIndexes(Schema);
                ApplySeed(Schema);
                Transaction.Commit();
            }
        }

        /// <summary>
        /// Creates the table of the schema (no rows) and gives it back open.
        /// </summary>
        public IVistaDBTable CreateTable(IVistaDBTableSchema schema, bool exclusive, bool readOnly)
        {
            SqliteTableSchema Schema = (SqliteTableSchema)schema;
            using (SqliteTransaction Transaction = m_Connection.BeginTransaction())
            {
                Execute(Schema.CreateTableSql(Schema.Name));
                CreateIndexes(Schema);
                ApplySeed(Schema);
                Transaction.Commit();
            }
            return OpenTable(Schema.Name, exclusive, readOnly);
        }

        /// <summary>
        /// The rows of the table as they are now, first row current. Exclusive is informational;
        /// a table opened read-only refuses Post.
        /// </summary>
        public IVistaDBTable OpenTable(string name, bool exclusive, bool readOnly)
        {
            return new SqliteTable(this, name, readOnly);
        }

        public void Close()
        {
            if (m_Connection != null)
            {
                m_Connection.Dispose();
                m_Connection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        internal static string Quote(string Identifier)
        {
            return "\"" + Identifier.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// A command on this database's connection; NameValuePairs gives parameter names and
        /// values in turn.
        /// </summary>
        internal SqliteCommand NewCommand(string Sql, params object[] NameValuePairs)
        {
            SqliteCommand Command = m_Connection.CreateCommand();
            Command.CommandText = Sql;
            for (int n = 0; n + 1 < NameValuePairs.Length; n += 2)
            {
                Command.Parameters.Add(new SqliteParameter((string)NameValuePairs[n], NameValuePairs[n + 1]));
            }
            return Command;
        }

        private object Scalar(string Sql, params object[] NameValuePairs)
        {
            using (SqliteCommand Command = NewCommand(Sql, NameValuePairs))
            {
                return Command.ExecuteScalar();
            }
        }

        private void Execute(string Sql, params object[] NameValuePairs)
        {
            using (SqliteCommand Command = NewCommand(Sql, NameValuePairs))
            {
                Command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// One past the highest value of the key column or of the table's AUTOINCREMENT counter,
        /// whichever is higher; 1 for an empty table.
        /// </summary>
        private long NextIdentity(string Table, string Column)
        {
            long Highest = 0;
            object MaxValue = Scalar("SELECT MAX(" + Quote(Column) + ") FROM " + Quote(Table));
            if (!(MaxValue is DBNull) && MaxValue != null)
            {
                Highest = Convert.ToInt64(MaxValue, CultureInfo.InvariantCulture);
            }
            if (ContainsTable("sqlite_sequence"))
            {
                object Sequence = Scalar("SELECT seq FROM sqlite_sequence WHERE name = @Name COLLATE NOCASE", "@Name", Table);
                if (!(Sequence is DBNull) && Sequence != null)
                {
                    Highest = Math.Max(Highest, Convert.ToInt64(Sequence, CultureInfo.InvariantCulture));
                }
            }
            return Highest + 1;
        }

        /// <summary>
        /// The indexes of the table other than its primary key, with their columns.
        /// </summary>
        private void ReadIndexes(SqliteTableSchema Schema, string Table)
        {
            List<SqliteIndex> Indexes = new List<SqliteIndex>();
            using (SqliteCommand Command = NewCommand("SELECT name, \"unique\" FROM pragma_index_list(@Table) WHERE origin <> 'pk' ORDER BY seq", "@Table", Table))
            using (SqliteDataReader Reader = Command.ExecuteReader())
            {
                while (Reader.Read())
                {
                    Indexes.Add(new SqliteIndex(Reader.GetString(0), new List<string>(), false, Convert.ToInt64(Reader.GetValue(1), CultureInfo.InvariantCulture) != 0));
                }
            }
            foreach (SqliteIndex Index in Indexes)
            {
                using (SqliteCommand Command = NewCommand("SELECT name FROM pragma_index_info(@Index) ORDER BY seqno", "@Index", Index.Name))
                using (SqliteDataReader Reader = Command.ExecuteReader())
                {
                    while (Reader.Read())
                    {
                        Index.Columns.Add(Reader.GetString(0));
                    }
                }
                Schema.Indexes.Add(Index);
            }
        }

        /// <summary>
        /// Creates the schema's indexes on its table. A primary index is the table's primary key
        /// (CreateTableSql) unless the identity is on other columns; then it becomes a unique
        /// index. An index name that the file already uses (index names are file-wide in SQLite)
        /// or that SQLite reserves gets the table name in front.
        /// </summary>
        private void CreateIndexes(SqliteTableSchema Schema)
        {
            foreach (SqliteIndex Index in Schema.Indexes)
            {
                if (Index.Primary && Schema.PrimaryKeyColumns().SequenceEqual(Index.Columns, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }
                string IndexName = Index.Name;
                if (IndexName.StartsWith("sqlite_", StringComparison.OrdinalIgnoreCase))
                {
                    IndexName = Schema.Name + "_" + string.Join("_", Index.Columns);
                }
                if (Convert.ToInt64(Scalar("SELECT COUNT(*) FROM sqlite_master WHERE type = 'index' AND name = @Name COLLATE NOCASE", "@Name", IndexName), CultureInfo.InvariantCulture) > 0)
                {
                    IndexName = Schema.Name + "_" + IndexName;
                }
                Execute("CREATE " + (Index.Unique || Index.Primary ? "UNIQUE " : "") + "INDEX " + Quote(IndexName) + " ON " + Quote(Schema.Name) + " (" + string.Join(", ", Index.Columns.Select(Quote)) + ")");
            }
        }

        /// <summary>
        /// Makes the identity hand out its seed next: SQLite's AUTOINCREMENT counter is raised to
        /// seed - 1 when it is lower. SQLite always steps by 1.
        /// </summary>
        private void ApplySeed(SqliteTableSchema Schema)
        {
            long Seed;
            if (Schema.Identity == null || !long.TryParse(Schema.Identity.SeedValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out Seed) || Seed <= 1)
            {
                return;
            }
            Execute("UPDATE sqlite_sequence SET seq = @Seq WHERE name = @Name AND seq < @Seq", "@Seq", Seed - 1, "@Name", Schema.Name);
            Execute("INSERT INTO sqlite_sequence (name, seq) SELECT @Name, @Seq WHERE NOT EXISTS (SELECT 1 FROM sqlite_sequence WHERE name = @Name)", "@Seq", Seed - 1, "@Name", Schema.Name);
        }
    }

    /// <summary>
    /// A table schema: columns with their SQLite declared types, at most one identity (SQLite has
    /// one AUTOINCREMENT column per table) and indexes.
    /// </summary>
    internal sealed class SqliteTableSchema : IVistaDBTableSchema
    {
        internal readonly List<SqliteColumn> Columns = new List<SqliteColumn>();
        internal readonly List<SqliteIndex> Indexes = new List<SqliteIndex>();
        internal SqliteIdentity Identity;

        internal SqliteTableSchema(string TableName)
        {
            Name = TableName;
        }

        public string Name { get; set; }

        public IEnumerable<IVistaDBIdentityInformation> Identities
        {
            get
            {
                List<IVistaDBIdentityInformation> Result = new List<IVistaDBIdentityInformation>();
                if (Identity != null)
                {
                    Result.Add(Identity);
                }
                return Result;
            }
        }

        public IVistaDBColumnAttributes this[string columnName]
        {
            get
            {
                return Columns.FirstOrDefault(Column => Column.Name.Equals(columnName, StringComparison.OrdinalIgnoreCase));
            }
        }

        public IVistaDBColumnAttributes AddColumn(string name, VistaDBType type)
        {
            return AddColumn(name, type, 0);
        }

        /// <summary>
        /// A new column that allows NULL. maxLen is kept by NVarChar only.
        /// </summary>
        public IVistaDBColumnAttributes AddColumn(string name, VistaDBType type, int maxLen)
        {
            SqliteColumn Column = new SqliteColumn(name, SqliteDeclaredTypes.FromVistaDBType(type, maxLen), 0);
            Columns.Add(Column);
            return Column;
        }

        /// <summary>
        /// Gives the column a new type and length; the code page is kept in the schema only (an
        /// SQLite file has one text encoding).
        /// </summary>
        public IVistaDBColumnAttributes AlterColumnType(string name, VistaDBType newType, int newMaxLen, int newCodePage)
        {
            SqliteColumn Column = ExistingColumn(name);
            Column.DeclaredType = SqliteDeclaredTypes.FromVistaDBType(newType, newMaxLen);
            Column.CodePage = newCodePage;
            return Column;
        }

        /// <summary>
        /// Sets whether the column allows NULL (NOT NULL otherwise). Read-only, encrypted, packed,
        /// caption and description have no SQLite counterpart and are not kept.
        /// </summary>
        public IVistaDBColumnAttributes DefineColumnAttributes(string name, bool allowNull, bool readOnly, bool encrypted, bool packed, string caption, string description)
        {
            SqliteColumn Column = ExistingColumn(name);
            Column.AllowNull = allowNull;
            return Column;
        }

        /// <summary>
        /// Makes the column the table's identity: INTEGER PRIMARY KEY AUTOINCREMENT when the table
        /// is created or rebuilt, handing out seedValue next. It replaces any earlier identity.
        /// SQLite always steps by 1, so stepExpression is not kept.
        /// </summary>
        public void DefineIdentity(string columnName, string seedValue, string stepExpression)
        {
            Identity = new SqliteIdentity(columnName, seedValue);
        }

        /// <summary>
        /// Defines (or redefines) an index on the columns of keyExpression, separated by ';'.
        /// </summary>
        public IVistaDBIndexInformation DefineIndex(string name, string keyExpression, bool primary, bool unique)
        {
            Indexes.RemoveAll(Index => Index.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
            List<string> KeyColumns = keyExpression.Split(';').Select(Key => Key.Trim()).Where(Key => Key.Length > 0).ToList();
            SqliteIndex NewIndex = new SqliteIndex(name, KeyColumns, primary, unique);
            Indexes.Add(NewIndex);
            return NewIndex;
        }

        /// <summary>
        /// The primary key: the identity column; otherwise the columns of a primary index;
        /// otherwise the key columns the table was read with.
        /// </summary>
        internal List<string> PrimaryKeyColumns()
        {
            if (Identity != null)
            {
                return new List<string> { Identity.ColumnName };
            }
            SqliteIndex PrimaryIndex = Indexes.FirstOrDefault(Index => Index.Primary);
            if (PrimaryIndex != null)
            {
                return PrimaryIndex.Columns;
            }
            return Columns.Where(Column => Column.PrimaryKeyOrder > 0).OrderBy(Column => Column.PrimaryKeyOrder).Select(Column => Column.Name).ToList();
        }

        internal string CreateTableSql(string TableName)
        {
            List<string> Definitions = new List<string>();
            foreach (SqliteColumn Column in Columns)
            {
                if (Identity != null && Column.Name.Equals(Identity.ColumnName, StringComparison.OrdinalIgnoreCase))
                {
                    Definitions.Add(SqliteDatabase.Quote(Column.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT");
                }
                else
                {
                    Definitions.Add(Column.Definition());
                }
            }
            List<string> KeyColumns = PrimaryKeyColumns();
            if (Identity == null && KeyColumns.Count > 0)
            {
                Definitions.Add("PRIMARY KEY (" + string.Join(", ", KeyColumns.Select(SqliteDatabase.Quote)) + ")");
            }
            return "CREATE TABLE " + SqliteDatabase.Quote(TableName) + " (" + string.Join(", ", Definitions) + ")";
        }

        private SqliteColumn ExistingColumn(string Name)
        {
            SqliteColumn Column = (SqliteColumn)this[Name];
            if (Column == null)
            {
                throw new ArgumentException("The table " + this.Name + " has no column " + Name, "name");
            }
            return Column;
        }
    }

    /// <summary>
    /// A column: name, SQLite declared type, NULL allowed, default (SQL text as SQLite reports
    /// it) and place in the primary key (0 for none).
    /// </summary>
    internal sealed class SqliteColumn : IVistaDBColumnAttributes
    {
        internal readonly string Name;
        internal string DeclaredType;
        internal bool AllowNull = true;
        internal string DefaultValue;
        internal int PrimaryKeyOrder;

        internal SqliteColumn(string ColumnName, string Declared, int TextCodePage)
        {
            Name = ColumnName;
            DeclaredType = Declared;
            CodePage = TextCodePage;
        }

        public int CodePage { get; set; }

        public int MaxLength
        {
            get
            {
                return SqliteDeclaredTypes.MaxLength(DeclaredType);
            }
        }

        internal string Definition()
        {
            string Result = SqliteDatabase.Quote(Name) + " " + DeclaredType;
            if (!AllowNull)
            {
                Result += " NOT NULL";
            }
            if (DefaultValue != null)
            {
                Result += " DEFAULT (" + DefaultValue + ")";
            }
            return Result;
        }
    }

    internal sealed class SqliteIdentity : IVistaDBIdentityInformation
    {
        internal SqliteIdentity(string Column, string Seed)
        {
            ColumnName = Column;
            SeedValue = Seed;
        }

        public string ColumnName { get; private set; }

        public string SeedValue { get; private set; }
    }

    internal sealed class SqliteIndex : IVistaDBIndexInformation
    {
        internal readonly string Name;
        internal readonly List<string> Columns;
        internal readonly bool Primary;
        internal readonly bool Unique;

        internal SqliteIndex(string IndexName, List<string> KeyColumns, bool IsPrimary, bool IsUnique)
        {
            Name = IndexName;
            Columns = KeyColumns;
            Primary = IsPrimary;
            Unique = IsUnique;
        }
    }

    /// <summary>
    /// The rows of a table, read in full when it is opened (so no reader stays open on the
    /// file), each with its rowid. PutDecimal keeps values for the current row until Post writes
    /// them; moving to another row drops values not posted.
    /// </summary>
    internal sealed class SqliteTable : IVistaDBTable
    {
        private const string ROWID_COLUMN = "VistaDBStandInRowID";

        private SqliteDatabase m_Database;
        private readonly string m_Name;
        private readonly bool m_ReadOnly;
        private readonly List<string> m_ColumnNames = new List<string>();
        private readonly List<string> m_DeclaredTypes = new List<string>();
        private readonly List<object[]> m_Rows = new List<object[]>();
        private readonly Dictionary<int, object> m_Pending = new Dictionary<int, object>();
        private int m_Position;

        internal SqliteTable(SqliteDatabase Database, string Name, bool ReadOnly)
        {
            m_Database = Database;
            m_Name = Name;
            m_ReadOnly = ReadOnly;
            using (SqliteCommand Command = Database.NewCommand("SELECT rowid AS " + SqliteDatabase.Quote(ROWID_COLUMN) + ", * FROM " + SqliteDatabase.Quote(Name)))
            using (SqliteDataReader Reader = Command.ExecuteReader())
            {
                for (int n = 0; n < Reader.FieldCount; n++)
                {
                    m_ColumnNames.Add(Reader.GetName(n));
                    m_DeclaredTypes.Add(Reader.GetDataTypeName(n));
                }
                while (Reader.Read())
                {
                    object[] Row = new object[Reader.FieldCount];
                    Reader.GetValues(Row);
                    m_Rows.Add(Row);
                }
            }
        }

        public bool EndOfTable
        {
            get
            {
                return m_Position >= m_Rows.Count;
            }
        }

        public void First()
        {
            m_Position = 0;
            m_Pending.Clear();
        }

        public void Next()
        {
            if (m_Position < m_Rows.Count)
            {
                m_Position++;
            }
            m_Pending.Clear();
        }

        /// <summary>
        /// The column's value in the current row (a value put but not posted included).
        /// </summary>
        public IVistaDBValue Get(string columnName)
        {
            int Index = ColumnIndex(columnName);
            object Value = m_Pending.ContainsKey(Index) ? m_Pending[Index] : m_Rows[m_Position][Index];
            if (Value is DBNull)
            {
                Value = null;
            }
            else if (Value is long && SqliteDeclaredTypes.HoldsInt(m_DeclaredTypes[Index]))
            {
                Value = Convert.ToInt32(Value, CultureInfo.InvariantCulture);
            }
            return new SqliteValue(Value);
        }

        public void PutDecimal(string columnName, decimal value)
        {
            m_Pending[ColumnIndex(columnName)] = value;
        }

        /// <summary>
        /// Writes the values put on the current row to the file (by its rowid).
        /// </summary>
        public void Post()
        {
            if (m_Pending.Count == 0)
            {
                return;
            }
            if (m_ReadOnly)
            {
                throw new InvalidOperationException("Table " + m_Name + " was opened read-only");
            }
            List<object> Parameters = new List<object>();
            List<string> Assignments = new List<string>();
            foreach (KeyValuePair<int, object> Pending in m_Pending)
            {
                string Parameter = "@p" + Pending.Key.ToString(CultureInfo.InvariantCulture);
                Assignments.Add(SqliteDatabase.Quote(m_ColumnNames[Pending.Key]) + " = " + Parameter);
                Parameters.Add(Parameter);
                Parameters.Add(Pending.Value);
            }
            Parameters.Add("@RowID");
            Parameters.Add(m_Rows[m_Position][0]);
            using (SqliteCommand Command = m_Database.NewCommand("UPDATE " + SqliteDatabase.Quote(m_Name) + " SET " + string.Join(", ", Assignments) + " WHERE rowid = @RowID", Parameters.ToArray()))
            {
                Command.ExecuteNonQuery();
            }
            foreach (KeyValuePair<int, object> Pending in m_Pending)
            {
                m_Rows[m_Position][Pending.Key] = Pending.Value;
            }
            m_Pending.Clear();
        }

        public void Close()
        {
            m_Rows.Clear();
            m_Pending.Clear();
            m_Position = 0;
            m_Database = null;
        }

        public void Dispose()
        {
            Close();
        }

        private int ColumnIndex(string ColumnName)
        {
            // Index 0 is the rowid, not a column of the table.
            for (int n = 1; n < m_ColumnNames.Count; n++)
            {
                if (m_ColumnNames[n].Equals(ColumnName, StringComparison.OrdinalIgnoreCase))
                {
                    return n;
                }
            }
            throw new ArgumentException("The table " + m_Name + " has no column " + ColumnName, "columnName");
        }
    }

    internal sealed class SqliteValue : IVistaDBValue
    {
        internal SqliteValue(object TheValue)
        {
            Value = TheValue;
        }

        public object Value { get; private set; }
    }
}
