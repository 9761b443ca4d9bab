/*
 * Checks how CDataAccess's static methods create, open, upgrade, copy, lock and name company
 * files. Tests that age a file start from OldCompanyFile. They drop or rebuild tables directly
 * through Mono.Data.Sqlite with Exec and run PrepareDBAccess through Prepare, which keeps only the
 * status. Query returns each row as one pipe-joined string, so a whole row compares as a single
 * value. The upgrade tests run Prepare twice to show that a second pass over an upgraded file
 * changes neither its schema nor its data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using TelraDor;
using Xunit;

namespace TelraDor.Tests
{
    public class CompanyFileTests
    {
        [Fact]
        public void J01_NewCompanyFileHoldsTheDefaultsAndReopensUpToDate()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                // The file is named from the given base name plus DatabaseExtension(), which the
                // other tests expect to be .db5.
                Assert.True(File.Exists(Path.Combine(Folder.Path, "Company" + CDataAccess.DatabaseExtension())));
                // A new file starts with three VAT rates, 0, 5 and 20. Sorting first makes the
                // check independent of row order.
                Assert.Equal(new[] { 0m, 5m, 20m }, Access.VATRates.Select(R => R.VATRateValue).OrderBy(V => V).ToArray());
                CPaymentTerms Defaults = new CPaymentTerms();
                Defaults.Default();
                // The stored payment terms are compared with a fresh CPaymentTerms after Default()
                // by count only.
                Assert.Equal(Defaults.Count, Access.PaymentTerms.Count);
                Assert.True(Access.CompanyData.RoundUp);

                CCustomerData Customer = new CCustomerData();
                Customer.CompanyName = "Harbour Supplies";
                Customer.DataType = CCustomerData.T_TYPE.Customers;
                Access.Save(Customer);
                Access.Dispose();

                CDataAccess.T_DB_STATUS Status;
                // Reopening an up-to-date file reports UP_TO_DATE_DB_EXISTS and returns an open
                // access object that still holds the saved customer.
                CDataAccess Reopened = CDataAccess.PrepareDBAccess(Folder.Path, "Company.db5", out Status);
                Assert.Equal(CDataAccess.T_DB_STATUS.UP_TO_DATE_DB_EXISTS, Status);
                Assert.True(Reopened.ConnectionIsOpen);
                Assert.NotNull(Reopened.CustomerDataList.CustomerRecord("Harbour Supplies"));
                Reopened.Dispose();
                // RePackNeeded runs on the closed file, and a newly made file is expected not to
                // need packing.
                Assert.False(CDataAccess.RePackNeeded(Path.Combine(Folder.Path, "Company.db5")));
            }
        }

        [Fact]
        public void J01_NewFileNameTakesTheDatabaseExtension()
        {
            using (TestFolder Folder = new TestFolder())
            {
                // The database extension takes the place of any extension in the given name:
                // Accounts.old becomes Accounts.db5 and Ledger becomes Ledger.db5. No file with
                // the old extension appears.
                CDataAccess Old = Folder.CreateCompanyFile("Accounts.old");
                CDataAccess Bare = Folder.CreateCompanyFile("Ledger");
                Assert.Equal(Path.Combine(Folder.Path, "Accounts.db5"), Old.DataPath);
                Assert.Equal(Path.Combine(Folder.Path, "Ledger.db5"), Bare.DataPath);
                // A file made under a replaced extension still gets the three VAT rates.
                Assert.Equal(3, Old.VATRates.Count);
                Assert.False(File.Exists(Path.Combine(Folder.Path, "Accounts.old")));
                Old.Dispose();
                Bare.Dispose();
            }
        }

        [Fact]
        public void J01_OpeningRejectsMissingEmptyAndForeignFiles()
        {
            using (TestFolder Folder = new TestFolder())
            {
                // A copy of ReferenceDBPath() opens as a database but fails the check that the
                // third argument of CreateDBAccessObject turns on. With that check off, it opens.
                File.Copy(CDataAccess.ReferenceDBPath(), Path.Combine(Folder.Path, "NoRates.db5"));
                // Plain text with the database extension is not a database, so both the checked
                // open and PrepareDBAccess refuse it.
                File.WriteAllText(Path.Combine(Folder.Path, "Notes.db5"), "These are plain notes and not a database file at all.");

                Assert.Null(CDataAccess.CreateDBAccessObject(Folder.Path, "NoRates.db5", true));
                CDataAccess Unchecked = CDataAccess.CreateDBAccessObject(Folder.Path, "NoRates.db5", false);
                Assert.NotNull(Unchecked);
                Unchecked.Dispose();
                Assert.Null(CDataAccess.CreateDBAccessObject(Folder.Path, "Notes.db5", true));

                CDataAccess.T_DB_STATUS Status;
                // PrepareDBAccess returns null both for a file it cannot open and for a missing
                // file. Only the out status tells the two apart.
                Assert.Null(CDataAccess.PrepareDBAccess(Folder.Path, "Notes.db5", out Status));
                Assert.Equal(CDataAccess.T_DB_STATUS.DB_EXISTS_BUT_CANT_OPEN, Status);
                Assert.Null(CDataAccess.PrepareDBAccess(Folder.Path, "Missing.db5", out Status));
                Assert.Equal(CDataAccess.T_DB_STATUS.NO_DB_EXISTS, Status);
            }
        }

        [Fact]
        public void J01_RePackNeededOnlyForAFileWithSmallPages()
        {
            using (TestFolder Folder = new TestFolder())
            {
                string Small = Path.Combine(Folder.Path, "Small.db5");
                // A 4096-byte page size makes RePackNeeded ask for packing. A missing file is
                // reported as not needing it.
                Exec(Small, "PRAGMA page_size = 4096; CREATE TABLE t (x INTEGER)");
                Assert.True(CDataAccess.RePackNeeded(Small));
                Assert.False(CDataAccess.RePackNeeded(Path.Combine(Folder.Path, "Missing.db5")));
            }
        }

        [Fact]
        public void J01_SynchToTempDBOpensACopyAndLeavesTheOriginal()
        {
            using (TestFolder Folder = new TestFolder())
            using (TestFolder Temp = new TestFolder())
            {
                Folder.CreateCompanyFile().Dispose();
                string Original = Path.Combine(Folder.Path, "Company.db5");

                CDataAccess.T_DB_STATUS Status;
                // SynchToTempDB opens a same-named copy in the temp folder. The customer saved
                // next therefore reaches only the copy, and the original still has no customers.
                CDataAccess Copy = CDataAccess.SynchToTempDB(Temp.Path, Original, out Status);
                Assert.Equal(CDataAccess.T_DB_STATUS.UP_TO_DATE_DB_EXISTS, Status);
                Assert.Equal(Path.Combine(Temp.Path, "Company.db5"), Copy.DataPath);
                CCustomerData Customer = new CCustomerData();
                Customer.CompanyName = "Only In The Copy";
                Customer.DataType = CCustomerData.T_TYPE.Customers;
                Copy.Save(Customer);
                Copy.Dispose();

                CDataAccess Access = CDataAccess.CreateDBAccessObject(Folder.Path, "Company.db5", true);
                Assert.Equal(0, Access.CustomerDataList.NumberOfCustomers);
                Access.Dispose();
            }
        }

        [Fact]
        public void J01_LockingMovesTheConnectionStateAndDeleteFileRemovesTheFile()
        {
            using (TestFolder Folder = new TestFolder())
            {
                CDataAccess Access = Folder.CreateCompanyFile();
                // UnLockDB closes the connection but leaves UsingADO set. LockDB and
                // ReopenDBConnection leave it open, and DisposeOfConnection clears both flags.
                Assert.True(Access.UsingADO && Access.ConnectionIsOpen);
                Access.UnLockDB();
                Assert.True(Access.UsingADO);
                Assert.False(Access.ConnectionIsOpen);
                Access.LockDB();
                Assert.True(Access.ConnectionIsOpen);
                Access.ReopenDBConnection();
                Assert.True(Access.ConnectionIsOpen);
                Access.DisposeOfConnection();
                Assert.False(Access.UsingADO || Access.ConnectionIsOpen);

                // DeleteFile takes an access object whose connection is already disposed, removes
                // the file at its path and returns true.
                Assert.True(CDataAccess.DeleteFile(Access));
                Assert.False(File.Exists(Path.Combine(Folder.Path, "Company.db5")));
            }
        }

        [Fact]
        public void J02_UpgradeAddsWidensCreatesAndFillsThenChangesNothing()
        {
            using (TestFolder Folder = new TestFolder())
            {
                string File = OldCompanyFile(Folder);
                // Ages the file. CaseInfo and PartyInfo are rebuilt with a 25-character
                // NatureOfSuit and none of the later columns, and two rows each are added.
                // PartyInfoCopy, ScanStats and CaseNotes are dropped, so the upgrade must recreate
                // them.
                Exec(File, "DROP TABLE CaseInfo; CREATE TABLE CaseInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT, NatureOfSuit NVARCHAR(25))");
                Exec(File, "INSERT INTO CaseInfo (NatureOfSuit) VALUES (@A), (@B)", "@A", "Contract", "@B", "Tort");
                Exec(File, "DROP TABLE PartyInfo; CREATE TABLE PartyInfo (Code INTEGER PRIMARY KEY AUTOINCREMENT, PartyName NVARCHAR(75), NatureOfSuit NVARCHAR(25))");
                // The Codes are given out of order and NatureOfSuit is left NULL in these rows.
                Exec(File, "INSERT INTO PartyInfo (Code, PartyName) VALUES (2, @B), (1, @A)", "@A", "Ames", "@B", "Bligh");
                Exec(File, "DROP TABLE PartyInfoCopy; DROP TABLE ScanStats; DROP TABLE CaseNotes");

                // This pass widens, adds, recreates and fills tables, and it reports the file as
                // up to date but needing packing.
                Assert.Equal(CDataAccess.T_DB_STATUS.UP_TO_DATE_DB_EXISTS_BUT_NEEDS_PACKING, Prepare(Folder));
                // Both NatureOfSuit columns are widened from 25 to 40 characters, and the declared
                // type shows the new length.
                Assert.Equal(new[] { "NVARCHAR(40)", "NVARCHAR(40)" }, Query(File, "SELECT type FROM pragma_table_info('CaseInfo') WHERE name = 'NatureOfSuit' UNION ALL SELECT type FROM pragma_table_info('PartyInfo') WHERE name = 'NatureOfSuit'"));
                Assert.Contains("County", Query(File, "SELECT name FROM pragma_table_info('CaseInfo')"));
                // The new columns of the two existing CaseInfo rows read 0, not NULL.
                Assert.Equal(new[] { "0|0|0", "0|0|0" }, Query(File, "SELECT CaseComments, DateOfTrial2, LastUpdate FROM CaseInfo"));
                // PartyInfoCopy is recreated holding PartyInfo's two rows, and ScanStats gains a
                // CaseInfo entry whose value is 2.
                Assert.Equal(new[] { "1|Ames", "2|Bligh" }, Query(File, "SELECT Code, PartyName FROM PartyInfoCopy"));
                Assert.Equal("2", Query(File, "SELECT ValueText FROM ScanStats WHERE ScanName = 'CaseInfo'").Single());
                Assert.Single(Query(File, "SELECT name FROM sqlite_master WHERE name = 'CaseNotes'"));

                // The schema and the ScanStats row count are recorded so the second pass can be
                // shown to change nothing.
                List<string> Schema = Query(File, "SELECT sql FROM sqlite_master ORDER BY name");
                int Stats = Query(File, "SELECT Code FROM ScanStats").Count;
                // Once nothing needs changing, the status drops the packing part and is plain
                // UP_TO_DATE_DB_EXISTS.
                Assert.Equal(CDataAccess.T_DB_STATUS.UP_TO_DATE_DB_EXISTS, Prepare(Folder));
                Assert.Equal(Schema, Query(File, "SELECT sql FROM sqlite_master ORDER BY name"));
                Assert.Equal(Stats, Query(File, "SELECT Code FROM ScanStats").Count);
                // The second pass does not fill PartyInfoCopy again, so it still holds two rows.
                Assert.Equal(2, Query(File, "SELECT Code FROM PartyInfoCopy").Count);
            }
        }

        [Fact]
        public void J02_ConvertedOnlyForTheLabelsTableAndFailsWithoutARequiredTable()
        {
            using (TestFolder Folder = new TestFolder())
            {
                string File = OldCompanyFile(Folder);
                // With only CaseLabels missing, the upgrade rebuilds it and again reports that
                // packing is needed.
                Exec(File, "DROP TABLE CaseLabels");
                Assert.Equal(CDataAccess.T_DB_STATUS.UP_TO_DATE_DB_EXISTS_BUT_NEEDS_PACKING, Prepare(Folder));
                Assert.Single(Query(File, "SELECT name FROM sqlite_master WHERE name = 'CaseLabels'"));

                // Once SheriffInfo is gone too, the upgrade cannot finish and reports
                // UNABLE_TO_UPDATE_DB_STRUCTURE.
                Exec(File, "DROP TABLE SheriffInfo");
                Assert.Equal(CDataAccess.T_DB_STATUS.UNABLE_TO_UPDATE_DB_STRUCTURE, Prepare(Folder));
                // Without the party, print and court tables, the tables made from them cannot be made.
                Exec(File, "DROP TABLE PartyInfo; DROP TABLE PartyInfoCopy; DROP TABLE PartyInfoArchive; DROP TABLE PrintInfo; " +
                    "DROP TABLE PrintInfoCopy; DROP TABLE CourtInfo; DROP TABLE CourtInfoArchive");
                Assert.Equal(CDataAccess.T_DB_STATUS.UNABLE_TO_UPDATE_DB_STRUCTURE, Prepare(Folder));
            }
        }

        [Fact]
        public void J02_FollowUpsGiveTheNewColumnsOfOldRowsTheirZeroValue()
        {
            using (TestFolder Folder = new TestFolder())
            {
                string File = OldCompanyFile(Folder);
                // Each of these tables is cut down to Code and CaseNo with one row. Every later
                // column must then be added with a value for that existing row.
                foreach (string Table in new[] { "StatInfo", "CourtInfo", "CourtInfoArchive" })
                {
                    Exec(File, "DROP TABLE " + Table + "; CREATE TABLE " + Table + " (Code INTEGER PRIMARY KEY AUTOINCREMENT, CaseNo NVARCHAR(255))");
                    Exec(File, "INSERT INTO " + Table + " (CaseNo) VALUES (@No)", "@No", "C-1");
                }
                // CaseHistory is dropped as well, and the status is still plain
                // UP_TO_DATE_DB_EXISTS, not the packing one.
                Exec(File, "DROP TABLE CaseHistory");
                Assert.Equal(CDataAccess.T_DB_STATUS.UP_TO_DATE_DB_EXISTS, Prepare(Folder));
                Assert.Equal("0|0", Query(File, "SELECT StatFlag2, StatNumber5 FROM StatInfo").Single());
                foreach (string Table in new[] { "CourtInfo", "CourtInfoArchive" })
                {
                    // The row reads "|0|0|0|". The text column CourtText1 and JudgeId come back
                    // NULL, shown as empty, while CourtroomId, CourtFlag1 and CourtAmount1 read 0.
                    Assert.Equal("|0|0|0|", Query(File, "SELECT CourtText1, CourtroomId, CourtFlag1, CourtAmount1, JudgeId FROM " + Table).Single());
                }

                // CaseHistory is now cut down with one row and CaseHistoryDetail dropped, so
                // CaseHistory's added columns get filled on an existing row.
                Exec(File, "DROP TABLE CaseHistory; CREATE TABLE CaseHistory (Code INTEGER PRIMARY KEY AUTOINCREMENT, HistoryText NVARCHAR(100))");
                Exec(File, "INSERT INTO CaseHistory (HistoryText) VALUES (@Text); DROP TABLE CaseHistoryDetail", "@Text", "Filed");
                Assert.Equal(CDataAccess.T_DB_STATUS.UP_TO_DATE_DB_EXISTS, Prepare(Folder));
                Assert.Equal("0|0|0", Query(File, "SELECT HistoryFlag7, HistoryNumber2, HistoryNumber3 FROM CaseHistory").Single());
            }
        }

        [Fact]
        public void J03_UniqueFileNamesAndTheCompanyFileName()
        {
            using (TestFolder Folder = new TestFolder())
            {
                // UniqueFileName keeps the base name while no file has it, and otherwise adds the
                // first free number. With Company and Company1 taken, it gives Company2.
                Assert.Equal("Company", CDataAccess.UniqueFileName(Folder.Path, "Company"));
                File.WriteAllText(Path.Combine(Folder.Path, "Company.db5"), "");
                File.WriteAllText(Path.Combine(Folder.Path, "Company1.db5"), "");
                Assert.Equal("Company2", CDataAccess.UniqueFileName(Folder.Path, "Company"));
                // An empty folder gives the base name back unchanged.
                Assert.Equal("Company", CDataAccess.UniqueFileName("", "Company"));

                // A company name containing a slash, or one 300 characters long, is not used. The
                // unique Company name, here Company2, is used instead.
                Assert.Equal(Path.Combine(Folder.Path, "Company2.db5"), CDataAccess.GetFileNameForCompany(Folder.Path, "Harbour/Supplies"));
                Assert.Equal(Path.Combine(Folder.Path, "Harbour Supplies.db5"), CDataAccess.GetFileNameForCompany(Folder.Path, "Harbour Supplies"));
                Assert.Equal(Path.Combine(Folder.Path, "Company2.db5"), CDataAccess.GetFileNameForCompany(Folder.Path, new string('a', 300)));
            }
        }

        [Fact]
        public void J03_RunningFileMarkerAndTrimMultiLineString()
        {
            // DefaultStoragePath may not exist yet. The folder is made for the running-file marker
            // and deleted afterwards only if this test created it.
            string Folder = CDataAccess.DefaultStoragePath();
            bool Made = !Directory.Exists(Folder);
            Directory.CreateDirectory(Folder);
            try
            {
                CDataAccess.CreateSliQRunningFile();
                Assert.True(CDataAccess.IsSliQRunningFilePresent());
                CDataAccess.DeleteSliQRunningFile();
                Assert.False(CDataAccess.IsSliQRunningFilePresent());
            }
            finally
            {
                if (Made)
                {
                    Directory.Delete(Folder, true);
                }
            }

            // Each line is trimmed, empty lines are dropped and the rest are joined with one
            // space. "  a  b \r\n\r\n c " becomes "a  b c", keeping the inner double space, and a
            // string of only line breaks becomes "".
            string Text = "  a  b \r\n\r\n c ";
            CDataAccess.TrimMultiLineString(ref Text);
            Assert.Equal("a  b c", Text);
            Text = "\r\n\n";
            CDataAccess.TrimMultiLineString(ref Text);
            Assert.Equal("", Text);
        }

        // A company file made the usual way, closed, for a test to age with SQL of its own.
        private static string OldCompanyFile(TestFolder Folder)
        {
            Folder.CreateCompanyFile().Dispose();
            return Path.Combine(Folder.Path, "Company.db5");
        }

        /// <summary>
        /// Uses PrepareDBAccess only for its status and closes any access object at once, so a
        /// later Exec or Query opens the file on its own.
        /// </summary>
        private static CDataAccess.T_DB_STATUS Prepare(TestFolder Folder)
        {
            CDataAccess.T_DB_STATUS Status;
            CDataAccess Access = CDataAccess.PrepareDBAccess(Folder.Path, "Company.db5", out Status);
            if (Access != null)
            {
                Access.Dispose();
            }
            return Status;
        }

        /// <summary>
        /// Runs the SQL on a connection of its own. NamesAndValues alternates parameter names and
        /// values, so its length must be even.
        /// </summary>
        private static void Exec(string File, string Sql, params object[] NamesAndValues)
        {
            using (SqliteConnection Connection = new SqliteConnection("Data Source=" + File))
            {
                Connection.Open();
                using (SqliteCommand Command = new SqliteCommand(Sql, Connection))
                {
                    // The entry at n is a parameter name and the one at n + 1 is its value.
                    for (int n = 0; n < NamesAndValues.Length; n += 2)
                    {
                        Command.Parameters.AddWithValue((string)NamesAndValues[n], NamesAndValues[n + 1]);
                    }
                    Command.ExecuteNonQuery();
                }
            }
        }

        // Each row as its values joined with "|" (NULL as empty, booleans as 0 and 1).
        private static List<string> Query(string File, string Sql)
        {
            List<string> Rows = new List<string>();
            using (SqliteConnection Connection = new SqliteConnection("Data Source=" + File))
            {
                Connection.Open();
                using (SqliteCommand Command = new SqliteCommand(Sql, Connection))
                using (SqliteDataReader Reader = Command.ExecuteReader())
                {
                    while (Reader.Read())
                    {
                        List<string> Values = new List<string>();
                        for (int n = 0; n < Reader.FieldCount; n++)
                        {
                            object Value = Reader.GetValue(n);
                            // The invariant culture formats decimals and dates the same on every
                            // machine, so the expected strings hold everywhere.
                            Values.Add(Value is bool ? ((bool)Value ? "1" : "0") : Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture));
                        }
                        Rows.Add(string.Join("|", Values));
                    }
                }
            }
            return Rows;
        }
    }
}
