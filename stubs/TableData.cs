// Stand-in for the maker's database utility library: reads and writes the rows of one table of a
// company file (SQLite through Mono.Data.Sqlite) as objects of a row class.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace PelviMexDatabaseUtilities
{
    /// <summary>
    /// The rows of one table as objects of T. The where clause given to the constructor (SQL text
    /// starting with WHERE, or "") narrows GetItems, GetFirstItem, SaveItemAsFirstEntry and
    /// DeleteAllItems; the single-item calls go by the row's ID alone. The key column is "ID"
    /// (INTEGER PRIMARY KEY AUTOINCREMENT): after GetFromRow an object gets the ID of its row, and
    /// an object saved with an ID of 0 or less gets the ID the table assigns.
    /// Without a connection (an XML company file) nothing is read or written: GetItems gives null
    /// and the other calls false.
    /// </summary>
    public class TableData<T> where T : InterfaceData, new()
    {
        private const string ID_COLUMN = "ID";

        private CSliQConnection m_Connection;
        private string m_TableName;
        private string m_WhereClause;

        public TableData(CSliQConnection Connection, string TableName, string WhereClause)
        {
            m_Connection = Connection;
            m_TableName = TableName;
            m_WhereClause = WhereClause;
        }

        #region Reading

        /// <summary>
        /// The rows matching the constructor's where clause, in ID order; null when the table
        /// cannot be read (no connection, no such table, a failing query).
        /// </summary>
        public List<T> GetItems()
        {
            return GetItems(m_WhereClause);
        }

        /// <summary>
        /// As GetItems(), with the given where clause instead of the constructor's.
        /// </summary>
        public List<T> GetItems(string WhereClause)
        {
            if (m_Connection == null)
            {
                return null;
            }
            using (SqliteCommand Command = NewCommand(SelectText(WhereClause) + " ORDER BY rowid", null))
            {
                return ReadItems(Command);
            }
        }

        /// <summary>
        /// The rows whose column holds the value, in ID order.
        /// </summary>
        public List<T> GetItems(string ColumnName, string Value)
        {
            if (m_Connection == null)
            {
                return null;
            }
            using (SqliteCommand Command = NewCommand("SELECT * FROM " + Bracket(m_TableName) + " WHERE " +
                Bracket(ColumnName) + " = @Value ORDER BY rowid", null))
            {
                Command.Parameters.AddWithValue("@Value", Value);
                return ReadItems(Command);
            }
        }

        /// <summary>
        /// Reloads the item from the row with its ID; false when there is no such row.
        /// </summary>
        public bool GetItem(T Item)
        {
            if (m_Connection == null)
            {
                return false;
            }
            using (SqliteCommand Command = NewCommand("SELECT * FROM " + Bracket(m_TableName) + " WHERE " +
                Bracket(ID_COLUMN) + " = @ID", null))
            {
                Command.Parameters.AddWithValue("@ID", Item.GetID());
                return LoadFirstRow(Command, Item);
            }
        }

        /// <summary>
        /// Loads the item from the first row (in ID order) matching the constructor's where
        /// clause; false when there is none.
        /// </summary>
        public bool GetFirstItem(T Item)
        {
            if (m_Connection == null)
            {
                return false;
            }
            using (SqliteCommand Command = NewCommand(SelectText(m_WhereClause) + " ORDER BY rowid LIMIT 1", null))
            {
                return LoadFirstRow(Command, Item);
            }
        }

        #endregion

        #region Writing

        /// <summary>
        /// Updates the row with the item's ID, or inserts the item when its ID is 0 or less or no
        /// row has it.
        /// </summary>
        public bool SaveItem(T Item)
        {
            if (m_Connection == null)
            {
                return false;
            }
            if (Item.GetID() > 0 && RowExists(Item.GetID()))
            {
                return Update(Item, null);
            }
            return Insert(Item, null);
        }

        /// <summary>
        /// Writes the item over the first row (in ID order) matching the constructor's where
        /// clause, the item taking that row's ID; inserts it when there is no such row.
        /// </summary>
        public bool SaveItemAsFirstEntry(T Item)
        {
            if (m_Connection == null)
            {
                return false;
            }
            object FirstID;
            using (SqliteCommand Command = NewCommand("SELECT " + Bracket(ID_COLUMN) + " FROM " +
                Bracket(m_TableName) + " " + WithoutEndingSemicolon(m_WhereClause) + " ORDER BY rowid LIMIT 1", null))
            {
                FirstID = Command.ExecuteScalar();
            }
            if (FirstID == null || FirstID == DBNull.Value)
            {
                return Insert(Item, null);
            }
            Item.SetID(Convert.ToInt32(FirstID, CultureInfo.InvariantCulture));
            return Update(Item, null);
        }

        /// <summary>
        /// Inserts every item, in one transaction.
        /// </summary>
        public bool AddItems(List<T> Items)
        {
            if (m_Connection == null)
            {
                return false;
            }
            bool Inserted = true;
            using (SqliteTransaction Transaction = m_Connection.Connection.BeginTransaction())
            {
                foreach (T Item in Items)
                {
                    Inserted = Insert(Item, Transaction) && Inserted;
                }
                Transaction.Commit();
            }
            return Inserted;
        }

        /// <summary>
        /// Deletes the rows of the where clause (SQL text starting with WHERE), then inserts the
        /// items, in one transaction.
        /// </summary>
        public bool Replace(List<T> Items, string WhereClause)
        {
            return ReplaceRows(Items, WhereClause, null);
        }

        /// <summary>
        /// As Replace, for the rows whose column holds the value (a parameter of the query).
        /// </summary>
        public bool Replace(List<T> Items, string ColumnName, string Value)
        {
            return ReplaceRows(Items, ValueWhereClause(ColumnName), Value);
        }

        private bool ReplaceRows(List<T> Items, string WhereClause, string Value)
        {
            if (m_Connection == null)
            {
                return false;
            }
            bool Inserted = true;
            using (SqliteTransaction Transaction = m_Connection.Connection.BeginTransaction())
            {
                Delete(WhereClause, Value, Transaction);
                foreach (T Item in Items)
                {
                    Inserted = Insert(Item, Transaction) && Inserted;
                }
                Transaction.Commit();
            }
            return Inserted;
        }

        /// <summary>
        /// Deletes the row with the item's ID; false when there is no such row.
        /// </summary>
        public bool DeleteItem(T Item)
        {
            if (m_Connection == null)
            {
                return false;
            }
            using (SqliteCommand Command = NewCommand("DELETE FROM " + Bracket(m_TableName) + " WHERE " +
                Bracket(ID_COLUMN) + " = @ID", null))
            {
                Command.Parameters.AddWithValue("@ID", Item.GetID());
                return Command.ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Deletes the rows of the where clause (SQL text starting with WHERE); false when there
        /// were none.
        /// </summary>
        public bool DeleteItems(string WhereClause)
        {
            if (m_Connection == null)
            {
                return false;
            }
            return Delete(WhereClause, null, null) > 0;
        }

        /// <summary>
        /// Deletes the rows whose column holds the value (a parameter of the query); false when
        /// there were none.
        /// </summary>
        public bool DeleteItems(string ColumnName, string Value)
        {
            if (m_Connection == null)
            {
                return false;
            }
            return Delete(ValueWhereClause(ColumnName), Value, null) > 0;
        }

        /// <summary>
        /// Deletes the rows matching the constructor's where clause: all rows when it is "";
        /// false when there were none.
        /// </summary>
        public bool DeleteAllItems()
        {
            return DeleteItems(m_WhereClause);
        }

        #endregion

        #region Helpers

        // The rows of the query as objects; null when SQLite refuses the query (no such table ...).
        private List<T> ReadItems(SqliteCommand Command)
        {
            DataTable Rows = new DataTable();
            try
            {
                using (SqliteDataAdapter Adapter = new SqliteDataAdapter(Command))
                {
                    Adapter.Fill(Rows);
                }
            }
            catch (DbException)
            {
                return null;
            }
            List<T> Items = new List<T>();
            foreach (DataRow Row in Rows.Rows)
            {
                T Item = new T();
                if (LoadItem(Row, Item))
                {
                    Items.Add(Item);
                }
            }
            return Items;
        }

        private bool LoadFirstRow(SqliteCommand Command, T Item)
        {
            DataTable Rows = new DataTable();
            using (SqliteDataAdapter Adapter = new SqliteDataAdapter(Command))
            {
                Adapter.Fill(Rows);
            }
            if (Rows.Rows.Count == 0)
            {
                return false;
            }
            return LoadItem(Rows.Rows[0], Item);
        }

        // The row class reads its columns; the ID is then taken from the key column.
        private bool LoadItem(DataRow Row, T Item)
        {
            bool Loaded = Item.GetFromRow(Row);
            if (Row.Table.Columns.Contains(ID_COLUMN) && Row[ID_COLUMN] != DBNull.Value)
            {
                Item.SetID(Convert.ToInt32(Row[ID_COLUMN], CultureInfo.InvariantCulture));
            }
            return Loaded;
        }

        private bool RowExists(int ID)
        {
            using (SqliteCommand Command = NewCommand("SELECT COUNT(*) FROM " + Bracket(m_TableName) + " WHERE " +
                Bracket(ID_COLUMN) + " = @ID", null))
            {
                Command.Parameters.AddWithValue("@ID", ID);
                return Convert.ToInt64(Command.ExecuteScalar(), CultureInfo.InvariantCulture) > 0;
            }
        }

        // Inserts the columns the item sets in AddToRow. The ID goes in only when it is above 0;
        // otherwise the table assigns one and the item takes it.
        private bool Insert(T Item, SqliteTransaction Transaction)
        {
            List<string> Columns;
            DataRow Row = FilledRow(Item, Transaction, out Columns);
            int ID = Item.GetID();
            if (ID > 0)
            {
                Row[ID_COLUMN] = ID;
                Columns.Add(ID_COLUMN);
            }
            string Sql;
            if (Columns.Count == 0)
            {
                Sql = "INSERT INTO " + Bracket(m_TableName) + " DEFAULT VALUES";
            }
            else
            {
                List<string> Names = new List<string>();
                List<string> Parameters = new List<string>();
                for (int n = 0; n < Columns.Count; n++)
                {
                    Names.Add(Bracket(Columns[n]));
                    Parameters.Add("@P" + n.ToString(CultureInfo.InvariantCulture));
                }
                Sql = "INSERT INTO " + Bracket(m_TableName) + " (" + string.Join(", ", Names) + ") VALUES (" +
                    string.Join(", ", Parameters) + ")";
            }
            bool Inserted;
            using (SqliteCommand Command = NewCommand(Sql, Transaction))
            {
                AddColumnParameters(Command, Row, Columns);
                Inserted = Command.ExecuteNonQuery() > 0;
            }
            if (Inserted && ID <= 0)
            {
                using (SqliteCommand Command = NewCommand("SELECT last_insert_rowid()", Transaction))
                {
                    Item.SetID(Convert.ToInt32(Command.ExecuteScalar(), CultureInfo.InvariantCulture));
                }
            }
            return Inserted;
        }

        // Updates the columns the item sets in AddToRow, in the row with the item's ID.
        private bool Update(T Item, SqliteTransaction Transaction)
        {
            List<string> Columns;
            DataRow Row = FilledRow(Item, Transaction, out Columns);
            if (Columns.Count == 0)
            {
                return RowExists(Item.GetID());
            }
            List<string> Settings = new List<string>();
            for (int n = 0; n < Columns.Count; n++)
            {
                Settings.Add(Bracket(Columns[n]) + " = @P" + n.ToString(CultureInfo.InvariantCulture));
            }
            string Sql = "UPDATE " + Bracket(m_TableName) + " SET " + string.Join(", ", Settings) + " WHERE " +
                Bracket(ID_COLUMN) + " = @ID";
            using (SqliteCommand Command = NewCommand(Sql, Transaction))
            {
                AddColumnParameters(Command, Row, Columns);
                Command.Parameters.AddWithValue("@ID", Item.GetID());
                return Command.ExecuteNonQuery() > 0;
            }
        }

        // The number of rows deleted. Value, when not null, is the @Value of the where clause.
        private int Delete(string WhereClause, string Value, SqliteTransaction Transaction)
        {
            using (SqliteCommand Command = NewCommand("DELETE FROM " + Bracket(m_TableName) + " " + WhereClause, Transaction))
            {
                if (Value != null)
                {
                    Command.Parameters.AddWithValue("@Value", Value);
                }
                return Command.ExecuteNonQuery();
            }
        }

        private static string ValueWhereClause(string ColumnName)
        {
            return "WHERE " + Bracket(ColumnName) + " = @Value";
        }

        // A row with every column of the table, filled by the item's AddToRow. Columns lists the
        // columns AddToRow set, other than the ID, in the order of the table.
        private DataRow FilledRow(T Item, SqliteTransaction Transaction, out List<string> Columns)
        {
            DataTable Table = new DataTable();
            using (SqliteCommand Command = NewCommand("SELECT * FROM " + Bracket(m_TableName) + " LIMIT 0", Transaction))
            {
                using (SqliteDataReader Reader = Command.ExecuteReader())
                {
                    for (int n = 0; n < Reader.FieldCount; n++)
                    {
                        Table.Columns.Add(Reader.GetName(n), typeof(object));
                    }
                }
            }
            HashSet<string> Written = new HashSet<string>();
            Table.ColumnChanged += delegate(object Sender, DataColumnChangeEventArgs Args)
            {
                Written.Add(Args.Column.ColumnName);
            };
            DataRow Row = Table.NewRow();
            Item.AddToRow(Row);
            Columns = new List<string>();
            foreach (DataColumn Column in Table.Columns)
            {
                if (Written.Contains(Column.ColumnName) &&
                    !string.Equals(Column.ColumnName, ID_COLUMN, StringComparison.OrdinalIgnoreCase))
                {
                    Columns.Add(Column.ColumnName);
                }
            }
            return Row;
        }

        private static void AddColumnParameters(SqliteCommand Command, DataRow Row, List<string> Columns)
        {
            for (int n = 0; n < Columns.Count; n++)
            {
                Command.Parameters.AddWithValue("@P" + n.ToString(CultureInfo.InvariantCulture), StoredValue(Row[Columns[n]]));
            }
        }

        // What SQLite stores for a value a row class wrote: NULL, 1/0 for a flag, the number of an
        // enum, text for a date (ISO) and for a decimal (invariant, so it reads back exactly).
        private static object StoredValue(object Value)
        {
            if (Value == null || Value == DBNull.Value)
            {
                return DBNull.Value;
            }
            if (Value is bool)
            {
                return (bool)Value ? 1L : 0L;
            }
            if (Value is Enum)
            {
                return Convert.ToInt64(Value, CultureInfo.InvariantCulture);
            }
            if (Value is DateTime)
            {
                return ((DateTime)Value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            }
            if (Value is decimal)
            {
                return ((decimal)Value).ToString(CultureInfo.InvariantCulture);
            }
            return Value;
        }

        private SqliteCommand NewCommand(string Sql, SqliteTransaction Transaction)
        {
            return new SqliteCommand(Sql, m_Connection.Connection, Transaction);
        }

        // "SELECT * FROM [table]" followed by the where clause as given.
        private string SelectText(string WhereClause)
        {
            return "SELECT * FROM " + Bracket(m_TableName) + " " + WithoutEndingSemicolon(WhereClause);
        }

        // A where clause given as text may end with ";"; it is dropped only where more SQL follows.
        private static string WithoutEndingSemicolon(string WhereClause)
        {
            string Text = WhereClause.TrimEnd();
            if (Text.EndsWith(";"))
            {
                Text = Text.Substring(0, Text.Length - 1);
            }
            return Text;
        }

        private static string Bracket(string Name)
        {
            return "[" + Name + "]";
        }

        #endregion
    }
}
