using System;
using System.Collections.Generic;
using System.Globalization;
using Mono.Data.Sqlite;

namespace TelraDor
{
    public sealed partial class CDataAccess : IDisposable
    {
        // The follow-up conversions that UpdateDatabase runs through DA once the exclusive schema
        // handle is closed and DA is locked again. Each one is the smallest conversion its trigger
        // names: a follow-up triggered by new columns gives those columns the zero value of their
        // type where the rows that were there before read NULL, and one triggered by a new table
        // fills that table from its source. Table and column names are the constants of
        // CDataAccess.UpdateDatabaseNames.cs; values go in as parameters.

        // Runs on every reconnect, whether or not the run changed the schema, and converts the
        // three decimal columns of the case, party and party archive tables (comments, second trial
        // date, last update).
        static void ResortMFDs(CDataAccess dataAccess)
        {
            SetMFDColumnsToZero(dataAccess);
        }

        // Runs when the run added one of the three decimal columns to the case, party or party
        // archive table, and gives those columns 0 in the rows that read NULL.
        static void SortMFDs(CDataAccess dataAccess)
        {
            SetMFDColumnsToZero(dataAccess);
        }

        // Runs when stat flag 2 was added, and gives it false in the stat rows that read NULL.
        static void NumberCaselogs(CDataAccess dataAccess)
        {
            SetToZeroWhereNull(dataAccess, TBL_STAT, COL_DB_STAT_FLAG_2, false);
        }

        // Runs when stat number 5 was added, and gives it 0 in the stat rows that read NULL.
        static void AddCaseInfo(CDataAccess dataAccess)
        {
            SetToZeroWhereNull(dataAccess, TBL_STAT, COL_DB_STAT_NUMBER_5, 0);
        }

        // Runs when the history table was missing, and gives the columns that the court step adds
        // their zero value in the court and court archive rows that read NULL. The trial date has
        // no zero value and stays NULL.
        static void UpgradeCourts2(CDataAccess dataAccess)
        {
            String[] CourtTables = new String[] { TBL_COURT, TBL_COURT_ARCHIVE };
            foreach (String Table in CourtTables)
            {
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURT_TEXT_1, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_JUDGE_ID, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURTROOM_ID, 0);
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURT_NUMBER_1, 0);
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURT_FLAG_1, false);
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURT_AMOUNT_1, 0m);
                SetToZeroWhereNull(dataAccess, Table, COL_DB_ENTRY_TEXT_3, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_ENTRY_TEXT_4, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURT_TEXT_2, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_PARTY_NAME, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_CASE_NO, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_LONG_TEXT_1, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_MOTION_DESC, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_TRIAL_DESC, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURT_TEXT_3, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURT_TEXT_4, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURT_TEXT_5, "");
                SetToZeroWhereNull(dataAccess, Table, COL_DB_COURT_TEXT_6, "");
            }
        }

        // Runs when the history detail table was missing, and gives history flag 7 and history
        // numbers 2 and 3 their zero value in the history rows that read NULL.
        static void UpgradeDAs(CDataAccess dataAccess)
        {
            SetToZeroWhereNull(dataAccess, TBL_HISTORY, COL_DB_HISTORY_FLAG_7, false);
            SetToZeroWhereNull(dataAccess, TBL_HISTORY, COL_DB_HISTORY_NUMBER_2, 0);
            SetToZeroWhereNull(dataAccess, TBL_HISTORY, COL_DB_HISTORY_NUMBER_3, 0);
        }

        // Runs once, when the party copy has just been created empty with the party table's
        // structure, and fills it with the party rows in code order.
        static void SortLocations(CDataAccess dataAccess)
        {
            List<String> Columns = ColumnsOfTable(dataAccess, TBL_PARTY_COPY);
            List<String> QuotedColumns = new List<String>();
            foreach (String Column in Columns)
            {
                QuotedColumns.Add(QuoteName(Column));
            }
            String ColumnList = String.Join(", ", QuotedColumns);
            String Sql = "INSERT INTO " + TBL_PARTY_COPY + " (" + ColumnList + ") SELECT " + ColumnList +
                " FROM " + TBL_PARTY + " ORDER BY " + COL_DB_CODE;
            using (SqliteCommand Command = new SqliteCommand(Sql, dataAccess.Connection.Connection))
            {
                Command.ExecuteNonQuery();
            }
        }

        // Runs once, when the scan stats table has just been created empty, and writes one row per
        // table of the file: its name and its row count.
        static void AddScanStats(CDataAccess dataAccess)
        {
            List<String> Tables = new List<String>();
            using (SqliteCommand Command = new SqliteCommand(
                "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite!_%' ESCAPE '!' ORDER BY name",
                dataAccess.Connection.Connection))
            {
                using (SqliteDataReader Reader = Command.ExecuteReader())
                {
                    while (Reader.Read())
                    {
                        Tables.Add(Reader.GetString(0));
                    }
                }
            }
            List<long> RowCounts = new List<long>();
            foreach (String Table in Tables)
            {
                using (SqliteCommand Command = new SqliteCommand("SELECT COUNT(*) FROM " + QuoteName(Table), dataAccess.Connection.Connection))
                {
                    RowCounts.Add(Convert.ToInt64(Command.ExecuteScalar(), CultureInfo.InvariantCulture));
                }
            }
            for (int n = 0; n < Tables.Count; n++)
            {
                using (SqliteCommand Command = new SqliteCommand("INSERT INTO " + TBL_SCAN_STATS + " (" + COL_DB_SCAN_NAME + ", " +
                    COL_DB_VALUE_TEXT + ") VALUES (@Name, @Value)", dataAccess.Connection.Connection))
                {
                    Command.Parameters.AddWithValue("@Name", Tables[n]);
                    Command.Parameters.AddWithValue("@Value", RowCounts[n].ToString(CultureInfo.InvariantCulture));
                    Command.ExecuteNonQuery();
                }
            }
        }

        // The three decimal columns shared by the case, party and party archive tables.
        private static void SetMFDColumnsToZero(CDataAccess dataAccess)
        {
            String[] MFDTables = new String[] { TBL_CASE, TBL_PARTY, TBL_PARTY_ARCHIVE };
            foreach (String Table in MFDTables)
            {
                SetToZeroWhereNull(dataAccess, Table, COL_DB_CASE_COMMENTS, 0m);
                SetToZeroWhereNull(dataAccess, Table, COL_DB_DATE_OF_TRIAL_2, 0m);
                SetToZeroWhereNull(dataAccess, Table, COL_DB_LAST_UPDATE, 0m);
            }
        }

        // Gives the column the zero value where it reads NULL. A table or column that is not in
        // the file (a required table missing, or a schema step that failed) has nothing to convert.
        private static void SetToZeroWhereNull(CDataAccess dataAccess, String Table, String Column, Object ZeroValue)
        {
            List<String> Columns = ColumnsOfTable(dataAccess, Table);
            if (Columns.Exists(Name => String.Equals(Name, Column, StringComparison.OrdinalIgnoreCase)))
            {
                using (SqliteCommand Command = new SqliteCommand("UPDATE " + Table + " SET " + Column + " = @Zero WHERE " + Column + " IS NULL",
                    dataAccess.Connection.Connection))
                {
                    Command.Parameters.AddWithValue("@Zero", ZeroValue);
                    Command.ExecuteNonQuery();
                }
            }
        }

        // The column names of a table in file order; none when the table is not in the file.
        private static List<String> ColumnsOfTable(CDataAccess dataAccess, String Table)
        {
            List<String> Columns = new List<String>();
            using (SqliteCommand Command = new SqliteCommand("PRAGMA table_info(" + QuoteName(Table) + ")", dataAccess.Connection.Connection))
            {
                using (SqliteDataReader Reader = Command.ExecuteReader())
                {
                    while (Reader.Read())
                    {
                        Columns.Add(Convert.ToString(Reader["name"], CultureInfo.InvariantCulture));
                    }
                }
            }
            return Columns;
        }

        private static String QuoteName(String Name)
        {
            return "\"" + Name.Replace("\"", "\"\"") + "\"";
        }
    }
}
