/*
 * Brings an existing VistaDB database file up to the table layout the rest of CDataAccess works
 * with, in one exclusive session opened apart from DA. UpdateDatabase walks a fixed list of
 * tables. For each one it reads the current schema, stages any missing columns or too-short text
 * columns on that schema object, and commits with AlterTable only when something was staged, or it
 * creates the table outright when it is absent. Copy and archive tables are cloned from the party,
 * print and court schemas only after those tables have been upgraded, so the clones inherit the
 * new columns. Local flags record which data migrations the schema changes call for, and once the
 * file is closed and DA is locked again those migrations run against DA in a fixed order. The
 * Boolean result turns false if any required table is missing or any step throws, yet every later
 * step still runs.
 */
using System;
using SliQDB;
using VistaDB;
using VistaDB.DDA;

namespace TelraDor
{
    public sealed partial class CDataAccess : IDisposable
    {
        /// <summary>
        /// Upgrades the database at DA.DataPath in place and returns true only if no step threw and
        /// every table that is upgraded but never created was present. mblConvertedDB is purely an
        /// output: it is cleared on entry and set when a step adds one of three decimal case
        /// columns or creates the labels table, so the caller learns a conversion happened even
        /// when the result is false. Steps are independent of each other's success, because each
        /// has its own try. DA must support UnLockDB, LockDB and the follow-up migrations called at
        /// the end.
        /// </summary>
        private static Boolean UpdateDatabase(CDataAccess DA, ref Boolean mblConvertedDB)
        {
            // UnLockDB runs before the exclusive open below and pairs with the LockDB call after
            // VistaDatabase.Close near the end. All schema work happens in the window between the
            // two, through a separate DDA connection rather than through DA, so nothing here reads
            // or writes rows through DA until it has been relocked.
            DA.UnLockDB();
            // Set only when the scan stats table is created during this run. It makes AddScanStats
            // run after the relock, so on a file that already has the table that migration is
            // skipped.
            Boolean mblAddScanStats = false;
            // Set whenever the history table is missing at the start of its step, before the
            // create attempt, so UpgradeCourts2 is scheduled even if creating the table then
            // throws.
            Boolean mblUpgradeCourts = false;
            // Set only when the stat table gains COL_DB_STAT_FLAG_2 in this run; it makes
            // NumberCaselogs run afterwards. A file that already has the column never triggers it
            // again.
            Boolean mblNumberCaselogs = false;
            // Set only when the stat table gains COL_DB_STAT_NUMBER_5 in this run; it makes
            // AddCaseInfo run after the relock.
            Boolean mblAddCaseInfo = false;
            // Set only when the party copy table is cloned from the party schema in this run; it
            // makes SortLocations run after the relock.
            Boolean mblSortLocations = false;
            // Set when any of the case, party or party archive tables gains COL_DB_CASE_COMMENTS,
            // COL_DB_DATE_OF_TRIAL_2 or COL_DB_LAST_UPDATE. SortMFDs then runs after ResortMFDs;
            // one table lacking one column is enough.
            Boolean mblSortMFDs = false;
            // Cleared on entry so a value the caller passed in never comes back unchanged. The
            // only places that set it again are the three decimal case columns in the case, party
            // and party archive steps and the creation of the labels table.
            mblConvertedDB = false;
            // Opens the file through a fresh DDA connection in ExclusiveReadWrite mode, with null
            // as the last argument. Every TableSchema, AlterTable and CreateTable call below goes
            // through this handle. The open sits outside any try, so an exception here is not
            // caught in this method and propagates to the caller.
            IVistaDBDatabase VistaDatabase = VistaDBEngine.Connections.OpenDDA().OpenDatabase(DA.DataPath, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);
            // Starts true and only ever moves to false: a missing required table or any caught
            // exception clears it, and nothing sets it back. One failure anywhere therefore
            // decides the result, no matter how many later steps succeed.
            Boolean DBUpdated = true;

            // The case table is required. When it is absent the else branch clears DBUpdated and
            // nothing is created in its place, so the method only upgrades it and never builds it.
            if (VistaDatabase.ContainsTable(TBL_CASE))
            {
                // Each table step has its own try, so an exception from one schema call abandons
                // only that table's staged changes and the method carries on with the next table.
                try
                {
                    /* make the updates to the Case Information Table */
                    IVistaDBTableSchema xCaseInfo = VistaDatabase.TableSchema(TBL_CASE);
                    // blnChanged records whether any column was added or altered on the schema
                    // object. AddColumn and AlterColumnType only stage edits on xCaseInfo; nothing
                    // reaches the file until the AlterTable call at the end of this block, and
                    // that call is skipped when blnChanged stays false.
                    Boolean blnChanged = false;
                    // Every block here follows one pattern: DoesFieldExist guards AddColumn so a
                    // rerun on an already upgraded file adds nothing, and DefineColumnAttributes
                    // follows with the same argument list used for every column added by an
                    // upgrade branch in this method.
                    if (!DoesFieldExist(xCaseInfo, COL_DB_CASE_DEPOSITIONS))
                    {
                        blnChanged = true;
                        // Bit column. Reruns are harmless because the existence check above skips
                        // it once it is present.
                        xCaseInfo.AddColumn(COL_DB_CASE_DEPOSITIONS, VistaDBType.Bit);
                        xCaseInfo.DefineColumnAttributes(COL_DB_CASE_DEPOSITIONS, true, false, false, false, null, null);
                    }
                    // Memos is a Bit column added to the case, party, stat and party archive
                    // tables alike.
                    if (!DoesFieldExist(xCaseInfo, COL_DB_CASE_MEMOS))
                    {
                        blnChanged = true;
                        xCaseInfo.AddColumn(COL_DB_CASE_MEMOS, VistaDBType.Bit);
                        xCaseInfo.DefineColumnAttributes(COL_DB_CASE_MEMOS, true, false, false, false, null, null);
                    }
                    // Correspondence is checked only in the case table; the party and archive
                    // steps add depositions and memos but not this column.
                    if (!DoesFieldExist(xCaseInfo, COL_DB_CASE_CORRESPONDENCE))
                    {
                        blnChanged = true;
                        xCaseInfo.AddColumn(COL_DB_CASE_CORRESPONDENCE, VistaDBType.Bit);
                        xCaseInfo.DefineColumnAttributes(COL_DB_CASE_CORRESPONDENCE, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_PLAINTIFF_ATTORNEY_NAME))
                    {
                        blnChanged = true;
                        // Text capped at 50 characters; the party and archive steps add this
                        // column with the same name and length.
                        xCaseInfo.AddColumn(COL_DB_PLAINTIFF_ATTORNEY_NAME, VistaDBType.NVarChar, 50);
                        xCaseInfo.DefineColumnAttributes(COL_DB_PLAINTIFF_ATTORNEY_NAME, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_CASE_NO))
                    {
                        blnChanged = true;
                        // NVarChar of 255, the widest length used by any upgrade branch here. The
                        // same column is added at 255 to the stat, court, party, archive and court
                        // archive tables.
                        xCaseInfo.AddColumn(COL_DB_CASE_NO, VistaDBType.NVarChar, 255);
                        xCaseInfo.DefineColumnAttributes(COL_DB_CASE_NO, true, false, false, false, null, null);
                    }
                    // Nature of suit is the only case column whose width is also checked: if
                    // missing it is added at 25, otherwise an existing column shorter than 40 is
                    // widened to 40.
                    if (!DoesFieldExist(xCaseInfo, COL_DB_NATURE_OF_SUIT))
                    {
                        blnChanged = true;
                        // A column added here at 25 is not widened in the same run, because the
                        // widening sits in the else branch; the next run finds 25 below 40 and
                        // widens it then.
                        xCaseInfo.AddColumn(COL_DB_NATURE_OF_SUIT, VistaDBType.NVarChar, 25);
                        xCaseInfo.DefineColumnAttributes(COL_DB_NATURE_OF_SUIT, true, false, false, false, null, null);
                    }
                    else
                    {
                        // Reads the attributes of the existing column so its MaxLength can be
                        // compared and its CodePage carried into the new type.
                        IVistaDBColumnAttributes attributeSuit = xCaseInfo[COL_DB_NATURE_OF_SUIT];
                        // Example: a stored length of 25 passes this test (25 < 40), so the column
                        // is altered to NVarChar(40); a column already at 40 or wider is left
                        // alone, so this step never narrows a column.
                        if (attributeSuit.MaxLength < 40)
                        {
                            // Passing attributeSuit.CodePage back keeps the column's code page
                            // while only the length changes.
                            xCaseInfo.AlterColumnType(COL_DB_NATURE_OF_SUIT, VistaDBType.NVarChar, 40, attributeSuit.CodePage);
                            // Widening counts as a change, so AlterTable runs even when no column
                            // was added.
                            blnChanged = true;
                        }
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_COUNTY))
                    {
                        blnChanged = true;
                        // County is 70 wide in the case, party and archive tables.
                        xCaseInfo.AddColumn(COL_DB_COUNTY, VistaDBType.NVarChar, 70);
                        xCaseInfo.DefineColumnAttributes(COL_DB_COUNTY, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_COURTROOM_ID))
                    {
                        blnChanged = true;
                        // Int column; courtroom id is added with this type to the case, party,
                        // court and court archive tables.
                        xCaseInfo.AddColumn(COL_DB_COURTROOM_ID, VistaDBType.Int);
                        xCaseInfo.DefineColumnAttributes(COL_DB_COURTROOM_ID, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_JUDGE_ID))
                    {
                        blnChanged = true;
                        // Judge id is 51 characters here but 50 in the party, court and archive
                        // tables. DoesFieldExist checks only the name, so an existing column of
                        // any length is kept as it is.
                        xCaseInfo.AddColumn(COL_DB_JUDGE_ID, VistaDBType.NVarChar, 51);
                        xCaseInfo.DefineColumnAttributes(COL_DB_JUDGE_ID, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_DATE_OF_CALENDAR))
                    {
                        blnChanged = true;
                        // SmallDateTime, like the other calendar and trial date columns in this
                        // block.
                        xCaseInfo.AddColumn(COL_DB_DATE_OF_CALENDAR, VistaDBType.SmallDateTime);
                        xCaseInfo.DefineColumnAttributes(COL_DB_DATE_OF_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_CALENDAR_DESC))
                    {
                        blnChanged = true;
                        // Calendar, motion and trial descriptions are 40 wide in every table that
                        // receives them.
                        xCaseInfo.AddColumn(COL_DB_CALENDAR_DESC, VistaDBType.NVarChar, 40);
                        xCaseInfo.DefineColumnAttributes(COL_DB_CALENDAR_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_THIS_CALENDAR))
                    {
                        blnChanged = true;
                        xCaseInfo.AddColumn(COL_DB_THIS_CALENDAR, VistaDBType.SmallDateTime);
                        xCaseInfo.DefineColumnAttributes(COL_DB_THIS_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_MOTION_DESC))
                    {
                        blnChanged = true;
                        // Motion and trial descriptions are also added to the court, sheriff and
                        // court archive tables at this width.
                        xCaseInfo.AddColumn(COL_DB_MOTION_DESC, VistaDBType.NVarChar, 40);
                        xCaseInfo.DefineColumnAttributes(COL_DB_MOTION_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_TRIAL_DESC))
                    {
                        blnChanged = true;
                        xCaseInfo.AddColumn(COL_DB_TRIAL_DESC, VistaDBType.NVarChar, 40);
                        xCaseInfo.DefineColumnAttributes(COL_DB_TRIAL_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_NEXT_CALENDAR))
                    {
                        blnChanged = true;
                        xCaseInfo.AddColumn(COL_DB_NEXT_CALENDAR, VistaDBType.SmallDateTime);
                        xCaseInfo.DefineColumnAttributes(COL_DB_NEXT_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_DATE_OF_TRIAL))
                    {
                        blnChanged = true;
                        xCaseInfo.AddColumn(COL_DB_DATE_OF_TRIAL, VistaDBType.SmallDateTime);
                        xCaseInfo.DefineColumnAttributes(COL_DB_DATE_OF_TRIAL, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_TIME_OF_CALENDAR))
                    {
                        blnChanged = true;
                        // Times of calendar and trial are stored in Int columns, separate from the
                        // SmallDateTime date columns.
                        xCaseInfo.AddColumn(COL_DB_TIME_OF_CALENDAR, VistaDBType.Int);
                        xCaseInfo.DefineColumnAttributes(COL_DB_TIME_OF_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_FOR_CASE_NO))
                    {
                        blnChanged = true;
                        xCaseInfo.AddColumn(COL_DB_FOR_CASE_NO, VistaDBType.SmallDateTime);
                        xCaseInfo.DefineColumnAttributes(COL_DB_FOR_CASE_NO, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_TIME_OF_TRIAL))
                    {
                        blnChanged = true;
                        xCaseInfo.AddColumn(COL_DB_TIME_OF_TRIAL, VistaDBType.Int);
                        xCaseInfo.DefineColumnAttributes(COL_DB_TIME_OF_TRIAL, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_CASE_SCHEDULER))
                    {
                        blnChanged = true;
                        // Scheduler name column of 50 characters; the party and archive tables get
                        // the same.
                        xCaseInfo.AddColumn(COL_DB_CASE_SCHEDULER, VistaDBType.NVarChar, 50);
                        xCaseInfo.DefineColumnAttributes(COL_DB_CASE_SCHEDULER, true, false, false, false, null, null);
                    }
                    // The last three case columns are the only ones that also set mblSortMFDs and
                    // mblConvertedDB. Both flags are set before AddColumn, so they stay set even
                    // if a later call in this block throws and AlterTable never runs.
                    if (!DoesFieldExist(xCaseInfo, COL_DB_CASE_COMMENTS))
                    {
                        blnChanged = true;
                        mblSortMFDs = true;
                        mblConvertedDB = true;
                        // Decimal column. The same three decimal columns, with the same two flag
                        // assignments, appear in the party and party archive steps.
                        xCaseInfo.AddColumn(COL_DB_CASE_COMMENTS, VistaDBType.Decimal);
                        xCaseInfo.DefineColumnAttributes(COL_DB_CASE_COMMENTS, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_DATE_OF_TRIAL_2))
                    {
                        blnChanged = true;
                        mblSortMFDs = true;
                        mblConvertedDB = true;
                        xCaseInfo.AddColumn(COL_DB_DATE_OF_TRIAL_2, VistaDBType.Decimal);
                        xCaseInfo.DefineColumnAttributes(COL_DB_DATE_OF_TRIAL_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCaseInfo, COL_DB_LAST_UPDATE))
                    {
                        blnChanged = true;
                        mblSortMFDs = true;
                        mblConvertedDB = true;
                        xCaseInfo.AddColumn(COL_DB_LAST_UPDATE, VistaDBType.Decimal);
                        xCaseInfo.DefineColumnAttributes(COL_DB_LAST_UPDATE, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // One commit for all staged case changes. If no column was missing and
                        // nothing was widened, the table is not rewritten at all, which keeps
                        // repeated runs cheap.
                        VistaDatabase.AlterTable(TBL_CASE, xCaseInfo);
                    }
                }
                catch (Exception)
                {
                    // Any exception from a schema call or from AlterTable lands here; the staged
                    // edits on xCaseInfo are dropped with it, so the case table keeps its previous
                    // schema for this run.
                    DBUpdated = false;
                }
            }
            else
            {
                // Missing case table: counted as a failure but not created, and the later steps
                // still run.
                DBUpdated = false;
            }
            // The party step mostly mirrors the case step. It must run before the party copy and
            // party archive steps further down, which clone this table's schema as it stands after
            // this commit.
            if (VistaDatabase.ContainsTable(TBL_PARTY))
            {
                try
                {
                    /* make the updates to the Party Information Table */
                    IVistaDBTableSchema xPartyInfo = VistaDatabase.TableSchema(TBL_PARTY);
                    // A fresh flag per table; each block's blnChanged is scoped to its own try and
                    // never leaks between tables.
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xPartyInfo, COL_DB_CASE_DEPOSITIONS))
                    {
                        blnChanged = true;
                        // Depositions is a Bit column here as in the case, stat and archive
                        // tables.
                        xPartyInfo.AddColumn(COL_DB_CASE_DEPOSITIONS, VistaDBType.Bit);
                        xPartyInfo.DefineColumnAttributes(COL_DB_CASE_DEPOSITIONS, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_CASE_MEMOS))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_CASE_MEMOS, VistaDBType.Bit);
                        xPartyInfo.DefineColumnAttributes(COL_DB_CASE_MEMOS, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_PLAINTIFF_ATTORNEY_NAME))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_PLAINTIFF_ATTORNEY_NAME, VistaDBType.NVarChar, 50);
                        xPartyInfo.DefineColumnAttributes(COL_DB_PLAINTIFF_ATTORNEY_NAME, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_CASE_NO))
                    {
                        blnChanged = true;
                        // Case number at 255, matching the case table.
                        xPartyInfo.AddColumn(COL_DB_CASE_NO, VistaDBType.NVarChar, 255);
                        xPartyInfo.DefineColumnAttributes(COL_DB_CASE_NO, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_COURTROOM_ID))
                    {
                        blnChanged = true;
                        // Courtroom id as Int, matching the case table.
                        xPartyInfo.AddColumn(COL_DB_COURTROOM_ID, VistaDBType.Int);
                        xPartyInfo.DefineColumnAttributes(COL_DB_COURTROOM_ID, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_JUDGE_ID))
                    {
                        blnChanged = true;
                        // Judge id here is 50 wide, one less than in the case table.
                        xPartyInfo.AddColumn(COL_DB_JUDGE_ID, VistaDBType.NVarChar, 50);
                        xPartyInfo.DefineColumnAttributes(COL_DB_JUDGE_ID, true, false, false, false, null, null);
                    }
                    // Same add-or-widen rule as the case table: added at 25 when missing, widened
                    // to 40 when an existing column is shorter.
                    if (!DoesFieldExist(xPartyInfo, COL_DB_NATURE_OF_SUIT))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_NATURE_OF_SUIT, VistaDBType.NVarChar, 25);
                        xPartyInfo.DefineColumnAttributes(COL_DB_NATURE_OF_SUIT, true, false, false, false, null, null);
                    }
                    else
                    {
                        // Reads the existing column so its length can be compared and its code
                        // page reused.
                        IVistaDBColumnAttributes attributeSuit = xPartyInfo[COL_DB_NATURE_OF_SUIT];
                        // Example: a length of 30 is below 40 and becomes NVarChar(40) with the
                        // old code page; a length of 40 stays untouched.
                        if (attributeSuit.MaxLength < 40)
                        {
                            xPartyInfo.AlterColumnType(COL_DB_NATURE_OF_SUIT, VistaDBType.NVarChar, 40, attributeSuit.CodePage);
                            blnChanged = true;
                        }
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_COUNTY))
                    {
                        blnChanged = true;
                        // County at 70, the same width as in the case table.
                        xPartyInfo.AddColumn(COL_DB_COUNTY, VistaDBType.NVarChar, 70);
                        xPartyInfo.DefineColumnAttributes(COL_DB_COUNTY, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_DATE_OF_CALENDAR))
                    {
                        blnChanged = true;
                        // Calendar and trial dates are SmallDateTime here as in the case table.
                        xPartyInfo.AddColumn(COL_DB_DATE_OF_CALENDAR, VistaDBType.SmallDateTime);
                        xPartyInfo.DefineColumnAttributes(COL_DB_DATE_OF_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_CALENDAR_DESC))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_CALENDAR_DESC, VistaDBType.NVarChar, 40);
                        xPartyInfo.DefineColumnAttributes(COL_DB_CALENDAR_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_THIS_CALENDAR))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_THIS_CALENDAR, VistaDBType.SmallDateTime);
                        xPartyInfo.DefineColumnAttributes(COL_DB_THIS_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_MOTION_DESC))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_MOTION_DESC, VistaDBType.NVarChar, 40);
                        xPartyInfo.DefineColumnAttributes(COL_DB_MOTION_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_TRIAL_DESC))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_TRIAL_DESC, VistaDBType.NVarChar, 40);
                        xPartyInfo.DefineColumnAttributes(COL_DB_TRIAL_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_DATE_OF_TRIAL))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_DATE_OF_TRIAL, VistaDBType.SmallDateTime);
                        xPartyInfo.DefineColumnAttributes(COL_DB_DATE_OF_TRIAL, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_TIME_OF_CALENDAR))
                    {
                        blnChanged = true;
                        // Time of calendar as Int, matching the case table.
                        xPartyInfo.AddColumn(COL_DB_TIME_OF_CALENDAR, VistaDBType.Int);
                        xPartyInfo.DefineColumnAttributes(COL_DB_TIME_OF_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_FOR_CASE_NO))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_FOR_CASE_NO, VistaDBType.SmallDateTime);
                        xPartyInfo.DefineColumnAttributes(COL_DB_FOR_CASE_NO, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_TIME_OF_TRIAL))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_TIME_OF_TRIAL, VistaDBType.Int);
                        xPartyInfo.DefineColumnAttributes(COL_DB_TIME_OF_TRIAL, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_CASE_SCHEDULER))
                    {
                        blnChanged = true;
                        // Scheduler column at 50, matching the case table.
                        xPartyInfo.AddColumn(COL_DB_CASE_SCHEDULER, VistaDBType.NVarChar, 50);
                        xPartyInfo.DefineColumnAttributes(COL_DB_CASE_SCHEDULER, true, false, false, false, null, null);
                    }
                    // Missing comment, trial date 2 or last update columns set the same two flags
                    // as in the case table, so SortMFDs runs even when only the party table lacked
                    // them.
                    if (!DoesFieldExist(xPartyInfo, COL_DB_CASE_COMMENTS))
                    {
                        blnChanged = true;
                        mblSortMFDs = true;
                        mblConvertedDB = true;
                        // Decimal, the same type the case step uses for this column.
                        xPartyInfo.AddColumn(COL_DB_CASE_COMMENTS, VistaDBType.Decimal);
                        xPartyInfo.DefineColumnAttributes(COL_DB_CASE_COMMENTS, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_DATE_OF_TRIAL_2))
                    {
                        blnChanged = true;
                        mblSortMFDs = true;
                        mblConvertedDB = true;
                        xPartyInfo.AddColumn(COL_DB_DATE_OF_TRIAL_2, VistaDBType.Decimal);
                        xPartyInfo.DefineColumnAttributes(COL_DB_DATE_OF_TRIAL_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPartyInfo, COL_DB_LAST_UPDATE))
                    {
                        blnChanged = true;
                        mblSortMFDs = true;
                        mblConvertedDB = true;
                        xPartyInfo.AddColumn(COL_DB_LAST_UPDATE, VistaDBType.Decimal);
                        xPartyInfo.DefineColumnAttributes(COL_DB_LAST_UPDATE, true, false, false, false, null, null);
                    }
                    // Next calendar is checked last here; the party copy step later checks this
                    // one column on its own table as well.
                    if (!DoesFieldExist(xPartyInfo, COL_DB_NEXT_CALENDAR))
                    {
                        blnChanged = true;
                        xPartyInfo.AddColumn(COL_DB_NEXT_CALENDAR, VistaDBType.SmallDateTime);
                        xPartyInfo.DefineColumnAttributes(COL_DB_NEXT_CALENDAR, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        /* Commit the changes */
                        VistaDatabase.AlterTable(TBL_PARTY, xPartyInfo);
                    }
                }
                catch (Exception)
                {
                    // A failed party commit leaves the old party schema in place, so the copy and
                    // archive tables cloned later from TBL_PARTY will lack whatever columns failed
                    // here.
                    DBUpdated = false;
                }
            }
            else
            {
                // Missing party table clears DBUpdated; the copy and archive steps that read
                // TableSchema(TBL_PARTY) will then fail too and clear it again.
                DBUpdated = false;
            }
            // The stat table is required like the case table; besides gaining columns it is where
            // two follow-up migrations get triggered.
            if (VistaDatabase.ContainsTable(TBL_STAT))
            {
                try
                {
                    IVistaDBTableSchema xStatInfo = VistaDatabase.TableSchema(TBL_STAT);
                    // Per-table change flag, scoped to this try.
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xStatInfo, COL_DB_CASE_MEMOS))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_CASE_MEMOS, VistaDBType.Bit);
                        xStatInfo.DefineColumnAttributes(COL_DB_CASE_MEMOS, true, false, false, false, null, null);
                    }
                    // The numbered stat flags 1 to 5 are Bit columns checked in order; only flag 2
                    // has a side effect.
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_FLAG_1))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_FLAG_1, VistaDBType.Bit);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_FLAG_1, true, false, false, false, null, null);
                    }
                    // Adding COL_DB_STAT_FLAG_2 marks mblNumberCaselogs, so NumberCaselogs runs
                    // only on the run that first adds this column.
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_FLAG_2))
                    {
                        blnChanged = true;
                        // Set before AddColumn, so the follow-up still runs even if AlterTable
                        // fails later in this block.
                        mblNumberCaselogs = true;
                        xStatInfo.AddColumn(COL_DB_STAT_FLAG_2, VistaDBType.Bit);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_FLAG_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_FLAG_3))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_FLAG_3, VistaDBType.Bit);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_FLAG_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_FLAG_4))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_FLAG_4, VistaDBType.Bit);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_FLAG_4, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_FLAG_5))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_FLAG_5, VistaDBType.Bit);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_FLAG_5, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_CASE_DEPOSITIONS))
                    {
                        blnChanged = true;
                        // Depositions is checked here after the flags; order does not change which
                        // columns end up staged.
                        xStatInfo.AddColumn(COL_DB_CASE_DEPOSITIONS, VistaDBType.Bit);
                        xStatInfo.DefineColumnAttributes(COL_DB_CASE_DEPOSITIONS, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_PARTY_NAME))
                    {
                        blnChanged = true;
                        // Party name is 50 here but 75 in the court, court archive and entries
                        // tables; existing columns keep their length either way.
                        xStatInfo.AddColumn(COL_DB_PARTY_NAME, VistaDBType.NVarChar, 50);
                        xStatInfo.DefineColumnAttributes(COL_DB_PARTY_NAME, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_TEXT_1))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_TEXT_1, VistaDBType.NVarChar, 50);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_TEXT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_TEXT_2))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_TEXT_2, VistaDBType.NVarChar, 50);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_TEXT_3))
                    {
                        blnChanged = true;
                        // Stat text lengths vary: 50 for most, 60 for the third, 100 for the
                        // fourth, and 255 for the seventh and the two long text columns.
                        xStatInfo.AddColumn(COL_DB_STAT_TEXT_3, VistaDBType.NVarChar, 60);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_TEXT_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_CASE_NO))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_CASE_NO, VistaDBType.NVarChar, 255);
                        xStatInfo.DefineColumnAttributes(COL_DB_CASE_NO, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_LONG_TEXT_1))
                    {
                        blnChanged = true;
                        // Long text columns use 255, the same width as the case number.
                        xStatInfo.AddColumn(COL_DB_LONG_TEXT_1, VistaDBType.NVarChar, 255);
                        xStatInfo.DefineColumnAttributes(COL_DB_LONG_TEXT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_LONG_TEXT_2))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_LONG_TEXT_2, VistaDBType.NVarChar, 255);
                        xStatInfo.DefineColumnAttributes(COL_DB_LONG_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_NUMBER_1))
                    {
                        blnChanged = true;
                        // Stat number columns are Int; numbers 1 to 5 are each checked on their
                        // own.
                        xStatInfo.AddColumn(COL_DB_STAT_NUMBER_1, VistaDBType.Int);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_NUMBER_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_TEXT_4))
                    {
                        blnChanged = true;
                        // Text 4 is the one 100-character stat column.
                        xStatInfo.AddColumn(COL_DB_STAT_TEXT_4, VistaDBType.NVarChar, 100);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_TEXT_4, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_TEXT_5))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_TEXT_5, VistaDBType.NVarChar, 50);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_TEXT_5, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_TEXT_6))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_TEXT_6, VistaDBType.NVarChar, 50);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_TEXT_6, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_NUMBER_2))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_NUMBER_2, VistaDBType.Int);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_NUMBER_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_NUMBER_3))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_NUMBER_3, VistaDBType.Int);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_NUMBER_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_TEXT_7))
                    {
                        blnChanged = true;
                        // Text 7 uses 255 like the long text columns.
                        xStatInfo.AddColumn(COL_DB_STAT_TEXT_7, VistaDBType.NVarChar, 255);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_TEXT_7, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_FLAG_6))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_FLAG_6, VistaDBType.Bit);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_FLAG_6, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_FLAG_7))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_FLAG_7, VistaDBType.Bit);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_FLAG_7, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_NUMBER_4))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_NUMBER_4, VistaDBType.Int);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_NUMBER_4, true, false, false, false, null, null);
                    }
                    // COL_DB_STAT_NUMBER_5 is the last stat column checked; adding it sets
                    // mblAddCaseInfo, which runs AddCaseInfo after the relock.
                    if (!DoesFieldExist(xStatInfo, COL_DB_STAT_NUMBER_5))
                    {
                        blnChanged = true;
                        xStatInfo.AddColumn(COL_DB_STAT_NUMBER_5, VistaDBType.Int);
                        xStatInfo.DefineColumnAttributes(COL_DB_STAT_NUMBER_5, true, false, false, false, null, null);
                        // Here the flag is set after DefineColumnAttributes rather than first;
                        // either way it is set before AlterTable and stays set if the commit
                        // throws.
                        mblAddCaseInfo = true;
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // One AlterTable for up to twenty-five staged stat columns.
                        VistaDatabase.AlterTable(TBL_STAT, xStatInfo);
                    }
                }
                catch (Exception)
                {
                    // A failed stat commit still leaves mblNumberCaselogs or mblAddCaseInfo set if
                    // their columns were staged before the throw.
                    DBUpdated = false;
                }
            }
            else
            {
                // Missing stat table: a failure, not created here.
                DBUpdated = false;
            }
            // The court step's upgraded schema is what the court archive step clones later when
            // that table is missing, so this step has to stay ahead of it.
            if (VistaDatabase.ContainsTable(TBL_COURT))
            {
                try
                {
                    Boolean blnChanged = false;
                    /* make the updates to the Court Information Table, if needed */
                    IVistaDBTableSchema xCourtInfo = VistaDatabase.TableSchema(TBL_COURT);
                    // PrepareTableSchema receives the open database and the court schema before
                    // any column is staged here; the party archive step calls it the same way,
                    // only on the path that adds COL_DB_FOR_CASE_NO_SET.
                    PrepareTableSchema(VistaDatabase, xCourtInfo);
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURT_TEXT_1))
                    {
                        blnChanged = true;
                        // Court text 1 at 40 characters; the court archive step uses the same
                        // width.
                        xCourtInfo.AddColumn(COL_DB_COURT_TEXT_1, VistaDBType.NVarChar, 40);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURT_TEXT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_JUDGE_ID))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_JUDGE_ID, VistaDBType.NVarChar, 50);
                        xCourtInfo.DefineColumnAttributes(COL_DB_JUDGE_ID, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURTROOM_ID))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_COURTROOM_ID, VistaDBType.Int);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURTROOM_ID, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURT_NUMBER_1))
                    {
                        blnChanged = true;
                        // Court number 1 is Int, matching the court archive step.
                        xCourtInfo.AddColumn(COL_DB_COURT_NUMBER_1, VistaDBType.Int);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURT_NUMBER_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURT_FLAG_1))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_COURT_FLAG_1, VistaDBType.Bit);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURT_FLAG_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURT_AMOUNT_1))
                    {
                        blnChanged = true;
                        // Decimal amount column; the court archive step adds it with the same
                        // type.
                        xCourtInfo.AddColumn(COL_DB_COURT_AMOUNT_1, VistaDBType.Decimal);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURT_AMOUNT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_ENTRY_TEXT_3))
                    {
                        blnChanged = true;
                        // Entry text 3 and 4 are shared with the entries table, at the same 50 and
                        // 255 lengths.
                        xCourtInfo.AddColumn(COL_DB_ENTRY_TEXT_3, VistaDBType.NVarChar, 50);
                        xCourtInfo.DefineColumnAttributes(COL_DB_ENTRY_TEXT_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_ENTRY_TEXT_4))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_ENTRY_TEXT_4, VistaDBType.NVarChar, 255);
                        xCourtInfo.DefineColumnAttributes(COL_DB_ENTRY_TEXT_4, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURT_TEXT_2))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_COURT_TEXT_2, VistaDBType.NVarChar, 50);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_PARTY_NAME))
                    {
                        blnChanged = true;
                        // Party name is 75 wide in the court table, as in the court archive and
                        // entries tables.
                        xCourtInfo.AddColumn(COL_DB_PARTY_NAME, VistaDBType.NVarChar, 75);
                        xCourtInfo.DefineColumnAttributes(COL_DB_PARTY_NAME, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_CASE_NO))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_CASE_NO, VistaDBType.NVarChar, 255);
                        xCourtInfo.DefineColumnAttributes(COL_DB_CASE_NO, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_LONG_TEXT_1))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_LONG_TEXT_1, VistaDBType.NVarChar, 255);
                        xCourtInfo.DefineColumnAttributes(COL_DB_LONG_TEXT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_MOTION_DESC))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_MOTION_DESC, VistaDBType.NVarChar, 40);
                        xCourtInfo.DefineColumnAttributes(COL_DB_MOTION_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_TRIAL_DESC))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_TRIAL_DESC, VistaDBType.NVarChar, 40);
                        xCourtInfo.DefineColumnAttributes(COL_DB_TRIAL_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_DATE_OF_TRIAL))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_DATE_OF_TRIAL, VistaDBType.SmallDateTime);
                        xCourtInfo.DefineColumnAttributes(COL_DB_DATE_OF_TRIAL, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURT_TEXT_3))
                    {
                        blnChanged = true;
                        // Court texts 3 to 6 are 70, 40, 50 and 70 characters, and the court
                        // archive step uses the same widths.
                        xCourtInfo.AddColumn(COL_DB_COURT_TEXT_3, VistaDBType.NVarChar, 70);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURT_TEXT_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURT_TEXT_4))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_COURT_TEXT_4, VistaDBType.NVarChar, 40);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURT_TEXT_4, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURT_TEXT_5))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_COURT_TEXT_5, VistaDBType.NVarChar, 50);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURT_TEXT_5, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtInfo, COL_DB_COURT_TEXT_6))
                    {
                        blnChanged = true;
                        xCourtInfo.AddColumn(COL_DB_COURT_TEXT_6, VistaDBType.NVarChar, 70);
                        xCourtInfo.DefineColumnAttributes(COL_DB_COURT_TEXT_6, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Commits the court changes; the court archive clone below reads the
                        // schema as left by this call.
                        VistaDatabase.AlterTable(TBL_COURT, xCourtInfo);
                    }
                }
                catch (Exception)
                {
                    // On failure the court table keeps its old schema, and a court archive created
                    // later would clone that older layout.
                    DBUpdated = false;
                }
            }
            else
            {
                // A missing court table also makes the court archive creation further down fail,
                // since it reads TableSchema(TBL_COURT).
                DBUpdated = false;
            }
            // The calendar step adds four Int columns and one Bit column; it raises no follow-up
            // flag.
            if (VistaDatabase.ContainsTable(TBL_CALENDAR))
            {
                try
                {
                    /* make the updates to the Calendar Information Table, if needed */
                    IVistaDBTableSchema xCalendarInfo = VistaDatabase.TableSchema(TBL_CALENDAR);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xCalendarInfo, COL_DB_CALENDAR_NUMBER_1))
                    {
                        blnChanged = true;
                        // Calendar numbers 1 to 4 are Int columns, flag 1 a Bit column.
                        xCalendarInfo.AddColumn(COL_DB_CALENDAR_NUMBER_1, VistaDBType.Int);
                        xCalendarInfo.DefineColumnAttributes(COL_DB_CALENDAR_NUMBER_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCalendarInfo, COL_DB_CALENDAR_FLAG_1))
                    {
                        blnChanged = true;
                        xCalendarInfo.AddColumn(COL_DB_CALENDAR_FLAG_1, VistaDBType.Bit);
                        xCalendarInfo.DefineColumnAttributes(COL_DB_CALENDAR_FLAG_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCalendarInfo, COL_DB_CALENDAR_NUMBER_2))
                    {
                        blnChanged = true;
                        xCalendarInfo.AddColumn(COL_DB_CALENDAR_NUMBER_2, VistaDBType.Int);
                        xCalendarInfo.DefineColumnAttributes(COL_DB_CALENDAR_NUMBER_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCalendarInfo, COL_DB_CALENDAR_NUMBER_3))
                    {
                        blnChanged = true;
                        xCalendarInfo.AddColumn(COL_DB_CALENDAR_NUMBER_3, VistaDBType.Int);
                        xCalendarInfo.DefineColumnAttributes(COL_DB_CALENDAR_NUMBER_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCalendarInfo, COL_DB_CALENDAR_NUMBER_4))
                    {
                        blnChanged = true;
                        xCalendarInfo.AddColumn(COL_DB_CALENDAR_NUMBER_4, VistaDBType.Int);
                        xCalendarInfo.DefineColumnAttributes(COL_DB_CALENDAR_NUMBER_4, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Single commit for the calendar table, skipped when all five columns
                        // exist.
                        VistaDatabase.AlterTable(TBL_CALENDAR, xCalendarInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // Missing calendar table counts as a failure only.
                DBUpdated = false;
            }
            // The scheduler table only gains the last backup column, stored as Int.
            if (VistaDatabase.ContainsTable(TBL_SCHEDULER))
            {
                try
                {
                    /* make the updates to the Scheduler Information Table, if needed */
                    IVistaDBTableSchema xSchedulerInfo = VistaDatabase.TableSchema(TBL_SCHEDULER);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xSchedulerInfo, COL_DB_CASE_SCHEDULER_LAST_BACKUP))
                    {
                        blnChanged = true;
                        xSchedulerInfo.AddColumn(COL_DB_CASE_SCHEDULER_LAST_BACKUP, VistaDBType.Int);
                        xSchedulerInfo.DefineColumnAttributes(COL_DB_CASE_SCHEDULER_LAST_BACKUP, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Commits the single staged column.
                        VistaDatabase.AlterTable(TBL_SCHEDULER, xSchedulerInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // Missing scheduler table: failure, not created.
                DBUpdated = false;
            }
            // The codes table gains a 20-character description; the same column name is 40 wide in
            // the options and settings tables and 30 in the notes table.
            if (VistaDatabase.ContainsTable(TBL_CODES))
            {
                try
                {
                    IVistaDBTableSchema xCodeInfo = VistaDatabase.TableSchema(TBL_CODES);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xCodeInfo, COL_DB_DESCRIPTION))
                    {
                        blnChanged = true;
                        xCodeInfo.AddColumn(COL_DB_DESCRIPTION, VistaDBType.NVarChar, 20);
                        xCodeInfo.DefineColumnAttributes(COL_DB_DESCRIPTION, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Commit only when the description column was missing.
                        VistaDatabase.AlterTable(TBL_CODES, xCodeInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                DBUpdated = false;
            }
            // The courtroom table gains a 50-character location column.
            if (VistaDatabase.ContainsTable(TBL_COURTROOM))
            {
                try
                {
                    /* make the updates to the Courtroom Information Table, if needed */
                    IVistaDBTableSchema xCRInfo = VistaDatabase.TableSchema(TBL_COURTROOM);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xCRInfo, COL_DB_COURTROOM_LOCATION))
                    {
                        blnChanged = true;
                        xCRInfo.AddColumn(COL_DB_COURTROOM_LOCATION, VistaDBType.NVarChar, 50);
                        xCRInfo.DefineColumnAttributes(COL_DB_COURTROOM_LOCATION, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Commits the location column when it was staged.
                        VistaDatabase.AlterTable(TBL_COURTROOM, xCRInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                DBUpdated = false;
            }
            // The fee table gains a 40-character description and a DateTime column; the only other
            // DateTime columns here are the option date and the label date.
            if (VistaDatabase.ContainsTable(TBL_FEE))
            {
                try
                {
                    /* make the updates to the Fee Information Table */
                    IVistaDBTableSchema xFeeInfo = VistaDatabase.TableSchema(TBL_FEE);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xFeeInfo, COL_DB_FEE_DESC))
                    {
                        blnChanged = true;
                        xFeeInfo.AddColumn(COL_DB_FEE_DESC, VistaDBType.NVarChar, 40);
                        xFeeInfo.DefineColumnAttributes(COL_DB_FEE_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xFeeInfo, COL_DB_FEE_DATE))
                    {
                        blnChanged = true;
                        xFeeInfo.AddColumn(COL_DB_FEE_DATE, VistaDBType.DateTime);
                        xFeeInfo.DefineColumnAttributes(COL_DB_FEE_DATE, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Commits up to two fee columns at once.
                        VistaDatabase.AlterTable(TBL_FEE, xFeeInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                DBUpdated = false;
            }
            // The sheriff step adds four decimal fee columns and several text and date columns; it
            // has no follow-up migration.
            if (VistaDatabase.ContainsTable(TBL_SHERIFF))
            {
                try
                {
                    /* make the updates to the Sheriff Information Table */
                    IVistaDBTableSchema xSheriffInfo = VistaDatabase.TableSchema(TBL_SHERIFF);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xSheriffInfo, COL_DB_FEE))
                    {
                        blnChanged = true;
                        // Fee columns 1 to 4 are all Decimal.
                        xSheriffInfo.AddColumn(COL_DB_FEE, VistaDBType.Decimal);
                        xSheriffInfo.DefineColumnAttributes(COL_DB_FEE, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSheriffInfo, COL_DB_FEE_2))
                    {
                        blnChanged = true;
                        xSheriffInfo.AddColumn(COL_DB_FEE_2, VistaDBType.Decimal);
                        xSheriffInfo.DefineColumnAttributes(COL_DB_FEE_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSheriffInfo, COL_DB_FEE_3))
                    {
                        blnChanged = true;
                        xSheriffInfo.AddColumn(COL_DB_FEE_3, VistaDBType.Decimal);
                        xSheriffInfo.DefineColumnAttributes(COL_DB_FEE_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSheriffInfo, COL_DB_SHERIFF_ID))
                    {
                        blnChanged = true;
                        // Sheriff id is a 50-character text column.
                        xSheriffInfo.AddColumn(COL_DB_SHERIFF_ID, VistaDBType.NVarChar, 50);
                        xSheriffInfo.DefineColumnAttributes(COL_DB_SHERIFF_ID, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSheriffInfo, COL_DB_MOTION_DESC))
                    {
                        blnChanged = true;
                        xSheriffInfo.AddColumn(COL_DB_MOTION_DESC, VistaDBType.NVarChar, 40);
                        xSheriffInfo.DefineColumnAttributes(COL_DB_MOTION_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSheriffInfo, COL_DB_TRIAL_DESC))
                    {
                        blnChanged = true;
                        xSheriffInfo.AddColumn(COL_DB_TRIAL_DESC, VistaDBType.NVarChar, 40);
                        xSheriffInfo.DefineColumnAttributes(COL_DB_TRIAL_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSheriffInfo, COL_DB_DATE_OF_TRIAL))
                    {
                        blnChanged = true;
                        // Trial date as SmallDateTime, matching the case and court tables.
                        xSheriffInfo.AddColumn(COL_DB_DATE_OF_TRIAL, VistaDBType.SmallDateTime);
                        xSheriffInfo.DefineColumnAttributes(COL_DB_DATE_OF_TRIAL, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSheriffInfo, COL_DB_FEE_DESC))
                    {
                        blnChanged = true;
                        xSheriffInfo.AddColumn(COL_DB_FEE_DESC, VistaDBType.NVarChar, 40);
                        xSheriffInfo.DefineColumnAttributes(COL_DB_FEE_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSheriffInfo, COL_DB_FEE_4))
                    {
                        blnChanged = true;
                        xSheriffInfo.AddColumn(COL_DB_FEE_4, VistaDBType.Decimal);
                        xSheriffInfo.DefineColumnAttributes(COL_DB_FEE_4, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Single commit for all staged sheriff columns.
                        VistaDatabase.AlterTable(TBL_SHERIFF, xSheriffInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // Missing sheriff table is the last required-table failure; the steps below create
                // what is missing instead.
                DBUpdated = false;
            }
            // From here most steps cover tables that may be absent: a missing table is created
            // rather than counted as a failure, so only a thrown exception clears DBUpdated.
            if (!VistaDatabase.ContainsTable(TBL_SAVED_SEARCHES))
            {
                try
                {
                    /* make the creation of the Saved Searches Table */
                    IVistaDBTableSchema xSSTableSchema;
                    // NewTable only builds a schema object; the table exists in the file once
                    // CreateTable succeeds.
                    xSSTableSchema = VistaDatabase.NewTable(TBL_SAVED_SEARCHES);
                    xSSTableSchema.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    // COL_DB_CODE is the integer key of every table this method creates: an index
                    // named and keyed on COL_DB_CODE with both flags set, then an identity with
                    // STR_IDENTITY_SEED passed as both the seed and the step.
                    xSSTableSchema.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xSSTableSchema.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    // Name is 50 characters, the search string 256, the only 256-wide column in
                    // this method.
                    xSSTableSchema.AddColumn(COL_DB_NAME, VistaDBType.NVarChar, 50);
                    xSSTableSchema.DefineColumnAttributes(COL_DB_NAME, true, false, false, false, null, null);
                    xSSTableSchema.AddColumn(COL_DB_SAVED_SEARCH_STR, VistaDBType.NVarChar, 256);
                    xSSTableSchema.DefineColumnAttributes(COL_DB_SAVED_SEARCH_STR, true, false, false, false, null, null);
                    xSSTableSchema.AddColumn(COL_DB_SAVED_SEARCH_FLAG, VistaDBType.Bit);
                    xSSTableSchema.DefineColumnAttributes(COL_DB_SAVED_SEARCH_FLAG, true, false, false, false, null, null);
                    // CreateTable returns a table handle, closed at once because the rest of the
                    // method works through VistaDatabase alone.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xSSTableSchema, true, false);
                    // The null check lets a null return pass without an exception.
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    // If creation fails the table stays missing, and the next run tries to create
                    // it again.
                    DBUpdated = false;
                }
            }
            // Options is created with its original columns when missing; the upgrade block right
            // after checks ContainsTable again, so a freshly created table goes on at once to
            // receive the later columns.
            if (!VistaDatabase.ContainsTable(TBL_OPTIONS))
            {
                try
                {
                    // The options key follows the same code column, index and identity setup as
                    // every other created table.
                    IVistaDBTableSchema xOptionsTable = VistaDatabase.NewTable(TBL_OPTIONS);
                    xOptionsTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xOptionsTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xOptionsTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    // Option numbers 1 and 2 are Int; number 3 is not in this create list and
                    // comes from the upgrade block.
                    xOptionsTable.AddColumn(COL_DB_OPTION_NUMBER_1, VistaDBType.Int);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_NUMBER_1, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_NUMBER_2, VistaDBType.Int);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_NUMBER_2, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_FLAG_1, VistaDBType.Bit);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_FLAG_1, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_FLAG_2, VistaDBType.Bit);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_FLAG_2, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_FLAG_3, VistaDBType.Bit);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_FLAG_3, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_FLAG_4, VistaDBType.Bit);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_FLAG_4, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_FLAG_5, VistaDBType.Bit);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_FLAG_5, true, false, false, false, null, null);
                    // Option text columns are created at 60, so the widening checks further down
                    // find nothing to do on a new table.
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_1, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_1, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_2, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_2, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_3, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_3, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_4, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_4, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_5, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_5, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_6, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_6, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_FLAG_6, VistaDBType.Bit);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_FLAG_6, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_FLAG_7, VistaDBType.Bit);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_FLAG_7, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_7, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_7, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_8, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_8, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_9, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_9, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_10, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_10, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_11, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_11, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_TEXT_12, VistaDBType.NVarChar, 60);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_TEXT_12, true, false, false, false, null, null);
                    xOptionsTable.AddColumn(COL_DB_OPTION_FLAG_8, VistaDBType.Bit);
                    xOptionsTable.DefineColumnAttributes(COL_DB_OPTION_FLAG_8, true, false, false, false, null, null);
                    // Creates the options table; the returned handle is closed immediately when
                    // not null.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xOptionsTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    // A failed create leaves options missing, which the check below then counts as
                    // a second failure.
                    DBUpdated = false;
                }
            }
            // Second check of the options table: true both for files that already had it and for
            // files where the block above just created it.
            if (VistaDatabase.ContainsTable(TBL_OPTIONS))
            {
                try
                {
                    // Reads the schema of the existing or newly created options table.
                    IVistaDBTableSchema xOptionsInfo = VistaDatabase.TableSchema(TBL_OPTIONS);
                    Boolean blnChanged = false;
                    // On a table created moments ago this adds flags 9 to 22 and the other later
                    // columns in a single AlterTable.
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_9))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_9, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_9, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_10))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_10, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_10, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_11))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_11, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_11, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_13))
                    {
                        blnChanged = true;
                        // Option text 13 is 40 wide, unlike the 60-character texts 1 to 12.
                        xOptionsInfo.AddColumn(COL_DB_OPTION_TEXT_13, VistaDBType.NVarChar, 40);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_TEXT_13, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_12))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_12, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_12, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_13))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_13, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_13, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_14))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_14, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_14, true, false, false, false, null, null);
                    }
                    // Flags 5, 7, 8, 6, 3 and 2 are rechecked here although the create block
                    // includes them, covering options tables made with fewer columns.
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_5))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_5, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_5, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_7))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_7, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_7, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_8))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_8, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_8, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_6))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_6, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_6, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_15))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_15, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_15, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_16))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_16, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_16, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_3))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_3, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_2))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_2, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_17))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_17, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_17, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_18))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_18, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_18, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_19))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_19, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_19, true, false, false, false, null, null);
                    }
                    // Option numbers 1, 3 and 2 are Int columns; number 3 is only ever added here.
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_NUMBER_1))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_NUMBER_1, VistaDBType.Int);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_NUMBER_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_NUMBER_3))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_NUMBER_3, VistaDBType.Int);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_NUMBER_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_NUMBER_2))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_NUMBER_2, VistaDBType.Int);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_NUMBER_2, true, false, false, false, null, null);
                    }
                    // Texts 2 to 6 are only widened here, never added, which is why this test has
                    // no negation: a missing column is left missing.
                    if (DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_2))
                    {
                        // Reads the current length and code page of text 2.
                        IVistaDBColumnAttributes attributeText2 = xOptionsInfo[COL_DB_OPTION_TEXT_2];
                        // Example: a 40-character column (40 < 60) becomes NVarChar(60) with its
                        // code page kept; a column already at 60 is untouched.
                        if (attributeText2.MaxLength < 60)
                        {
                            xOptionsInfo.AlterColumnType(COL_DB_OPTION_TEXT_2, VistaDBType.NVarChar, 60, attributeText2.CodePage);
                            blnChanged = true;
                        }
                    }
                    if (DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_3))
                    {
                        // Same widening rule for text 3: below 60 becomes 60.
                        IVistaDBColumnAttributes attributeText3 = xOptionsInfo[COL_DB_OPTION_TEXT_3];
                        if (attributeText3.MaxLength < 60)
                        {
                            xOptionsInfo.AlterColumnType(COL_DB_OPTION_TEXT_3, VistaDBType.NVarChar, 60, attributeText3.CodePage);
                            blnChanged = true;
                        }
                    }
                    if (DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_4))
                    {
                        // Same widening rule for text 4.
                        IVistaDBColumnAttributes attributeText4 = xOptionsInfo[COL_DB_OPTION_TEXT_4];
                        if (attributeText4.MaxLength < 60)
                        {
                            xOptionsInfo.AlterColumnType(COL_DB_OPTION_TEXT_4, VistaDBType.NVarChar, 60, attributeText4.CodePage);
                            blnChanged = true;
                        }
                    }
                    if (DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_5))
                    {
                        // Same widening rule for text 5.
                        IVistaDBColumnAttributes attributeText5 = xOptionsInfo[COL_DB_OPTION_TEXT_5];
                        if (attributeText5.MaxLength < 60)
                        {
                            xOptionsInfo.AlterColumnType(COL_DB_OPTION_TEXT_5, VistaDBType.NVarChar, 60, attributeText5.CodePage);
                            blnChanged = true;
                        }
                    }
                    if (DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_6))
                    {
                        // Same widening rule for text 6.
                        IVistaDBColumnAttributes attributeText6 = xOptionsInfo[COL_DB_OPTION_TEXT_6];
                        if (attributeText6.MaxLength < 60)
                        {
                            xOptionsInfo.AlterColumnType(COL_DB_OPTION_TEXT_6, VistaDBType.NVarChar, 60, attributeText6.CodePage);
                            blnChanged = true;
                        }
                    }
                    // Option date is a DateTime column.
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_DATE))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_DATE, VistaDBType.DateTime);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_DATE, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_20))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_20, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_20, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_21))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_21, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_21, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_7))
                    {
                        blnChanged = true;
                        // Texts 7 to 12 are added at 60 if missing, matching their width in the
                        // create list.
                        xOptionsInfo.AddColumn(COL_DB_OPTION_TEXT_7, VistaDBType.NVarChar, 60);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_TEXT_7, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_8))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_TEXT_8, VistaDBType.NVarChar, 60);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_TEXT_8, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_9))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_TEXT_9, VistaDBType.NVarChar, 60);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_TEXT_9, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_10))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_TEXT_10, VistaDBType.NVarChar, 60);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_TEXT_10, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_11))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_TEXT_11, VistaDBType.NVarChar, 60);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_TEXT_11, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_TEXT_12))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_TEXT_12, VistaDBType.NVarChar, 60);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_TEXT_12, true, false, false, false, null, null);
                    }
                    // Options also gains the setting number, amount, description and notes columns
                    // that the settings table has.
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_SETTING_NUMBER_1))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_SETTING_NUMBER_1, VistaDBType.Int);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_SETTING_NUMBER_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_SETTING_NUMBER_2))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_SETTING_NUMBER_2, VistaDBType.Int);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_SETTING_NUMBER_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_SETTING_NUMBER_3))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_SETTING_NUMBER_3, VistaDBType.Int);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_SETTING_NUMBER_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_SETTING_AMOUNT_1))
                    {
                        blnChanged = true;
                        // Setting amounts are Decimal in both the options and settings tables.
                        xOptionsInfo.AddColumn(COL_DB_SETTING_AMOUNT_1, VistaDBType.Decimal);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_SETTING_AMOUNT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_SETTING_AMOUNT_2))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_SETTING_AMOUNT_2, VistaDBType.Decimal);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_SETTING_AMOUNT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_DESCRIPTION))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_DESCRIPTION, VistaDBType.NVarChar, 40);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_DESCRIPTION, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_SETTING_NOTES))
                    {
                        blnChanged = true;
                        // NText is used only for the settings notes column, here and in the
                        // settings table.
                        xOptionsInfo.AddColumn(COL_DB_SETTING_NOTES, VistaDBType.NText);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_SETTING_NOTES, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_SETTING_NUMBER_4))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_SETTING_NUMBER_4, VistaDBType.Int);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_SETTING_NUMBER_4, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_SETTING_AMOUNT_3))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_SETTING_AMOUNT_3, VistaDBType.Decimal);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_SETTING_AMOUNT_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xOptionsInfo, COL_DB_OPTION_FLAG_22))
                    {
                        blnChanged = true;
                        xOptionsInfo.AddColumn(COL_DB_OPTION_FLAG_22, VistaDBType.Bit);
                        xOptionsInfo.DefineColumnAttributes(COL_DB_OPTION_FLAG_22, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // One AlterTable for every staged option column and every widened text.
                        VistaDatabase.AlterTable(TBL_OPTIONS, xOptionsInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // Reached only if options is still absent after the create attempt above.
                DBUpdated = false;
            }
            // Settings uses a single if/else: create when missing, otherwise add the missing
            // number and amount columns. Absence alone is not a failure here.
            if (!VistaDatabase.ContainsTable(TBL_SETTINGS))
            {
                try
                {
                    // The created settings table gets the code key plus description, notes, four
                    // numbers and three amounts.
                    IVistaDBTableSchema xSettingsTable = VistaDatabase.NewTable(TBL_SETTINGS);
                    xSettingsTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xSettingsTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xSettingsTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xSettingsTable.AddColumn(COL_DB_DESCRIPTION, VistaDBType.NVarChar, 40);
                    xSettingsTable.DefineColumnAttributes(COL_DB_DESCRIPTION, true, false, false, false, null, null);
                    // Notes is NText, the same type used for this column in the options table.
                    xSettingsTable.AddColumn(COL_DB_SETTING_NOTES, VistaDBType.NText);
                    xSettingsTable.DefineColumnAttributes(COL_DB_SETTING_NOTES, true, false, false, false, null, null);
                    xSettingsTable.AddColumn(COL_DB_SETTING_NUMBER_4, VistaDBType.Int);
                    xSettingsTable.DefineColumnAttributes(COL_DB_SETTING_NUMBER_4, true, false, false, false, null, null);
                    xSettingsTable.AddColumn(COL_DB_SETTING_AMOUNT_3, VistaDBType.Decimal);
                    xSettingsTable.DefineColumnAttributes(COL_DB_SETTING_AMOUNT_3, true, false, false, false, null, null);
                    xSettingsTable.AddColumn(COL_DB_SETTING_NUMBER_1, VistaDBType.Int);
                    xSettingsTable.DefineColumnAttributes(COL_DB_SETTING_NUMBER_1, true, false, false, false, null, null);
                    xSettingsTable.AddColumn(COL_DB_SETTING_NUMBER_2, VistaDBType.Int);
                    xSettingsTable.DefineColumnAttributes(COL_DB_SETTING_NUMBER_2, true, false, false, false, null, null);
                    xSettingsTable.AddColumn(COL_DB_SETTING_NUMBER_3, VistaDBType.Int);
                    xSettingsTable.DefineColumnAttributes(COL_DB_SETTING_NUMBER_3, true, false, false, false, null, null);
                    xSettingsTable.AddColumn(COL_DB_SETTING_AMOUNT_1, VistaDBType.Decimal);
                    xSettingsTable.DefineColumnAttributes(COL_DB_SETTING_AMOUNT_1, true, false, false, false, null, null);
                    xSettingsTable.AddColumn(COL_DB_SETTING_AMOUNT_2, VistaDBType.Decimal);
                    xSettingsTable.DefineColumnAttributes(COL_DB_SETTING_AMOUNT_2, true, false, false, false, null, null);
                    // Creates the settings table and closes the returned handle.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xSettingsTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // Upgrade branch for an existing settings table. It checks only the first three
                // numbers and first two amounts, while a new table also gets description, notes,
                // number 4 and amount 3.
                try
                {
                    Boolean blnChanged = false;
                    IVistaDBTableSchema xSettingsInfo = VistaDatabase.TableSchema(TBL_SETTINGS);
                    if (!DoesFieldExist(xSettingsInfo, COL_DB_SETTING_NUMBER_1))
                    {
                        blnChanged = true;
                        xSettingsInfo.AddColumn(COL_DB_SETTING_NUMBER_1, VistaDBType.Int);
                        xSettingsInfo.DefineColumnAttributes(COL_DB_SETTING_NUMBER_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSettingsInfo, COL_DB_SETTING_NUMBER_2))
                    {
                        blnChanged = true;
                        xSettingsInfo.AddColumn(COL_DB_SETTING_NUMBER_2, VistaDBType.Int);
                        xSettingsInfo.DefineColumnAttributes(COL_DB_SETTING_NUMBER_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSettingsInfo, COL_DB_SETTING_NUMBER_3))
                    {
                        blnChanged = true;
                        xSettingsInfo.AddColumn(COL_DB_SETTING_NUMBER_3, VistaDBType.Int);
                        xSettingsInfo.DefineColumnAttributes(COL_DB_SETTING_NUMBER_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSettingsInfo, COL_DB_SETTING_AMOUNT_1))
                    {
                        blnChanged = true;
                        xSettingsInfo.AddColumn(COL_DB_SETTING_AMOUNT_1, VistaDBType.Decimal);
                        xSettingsInfo.DefineColumnAttributes(COL_DB_SETTING_AMOUNT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xSettingsInfo, COL_DB_SETTING_AMOUNT_2))
                    {
                        blnChanged = true;
                        xSettingsInfo.AddColumn(COL_DB_SETTING_AMOUNT_2, VistaDBType.Decimal);
                        xSettingsInfo.DefineColumnAttributes(COL_DB_SETTING_AMOUNT_2, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Commits the staged settings columns.
                        VistaDatabase.AlterTable(TBL_SETTINGS, xSettingsInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // The entries, notes and entry flags tables are created when missing and otherwise
            // left as they are; none of them has an upgrade branch.
            if (!VistaDatabase.ContainsTable(TBL_ENTRIES))
            {
                try
                {
                    IVistaDBTableSchema xEntriesTable = VistaDatabase.NewTable(TBL_ENTRIES);
                    xEntriesTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xEntriesTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xEntriesTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xEntriesTable.AddColumn(COL_DB_ENTRY_NUMBER, VistaDBType.Int);
                    xEntriesTable.DefineColumnAttributes(COL_DB_ENTRY_NUMBER, true, false, false, false, null, null);
                    // Case code is a plain Int column; no index is defined on it here.
                    xEntriesTable.AddColumn(COL_DB_CASE_CODE, VistaDBType.Int);
                    xEntriesTable.DefineColumnAttributes(COL_DB_CASE_CODE, true, false, false, false, null, null);
                    xEntriesTable.AddColumn(COL_DB_ENTRY_FLAG, VistaDBType.Bit);
                    xEntriesTable.DefineColumnAttributes(COL_DB_ENTRY_FLAG, true, false, false, false, null, null);
                    xEntriesTable.AddColumn(COL_DB_ENTRY_TEXT_3, VistaDBType.NVarChar, 50);
                    xEntriesTable.DefineColumnAttributes(COL_DB_ENTRY_TEXT_3, true, false, false, false, null, null);
                    xEntriesTable.AddColumn(COL_DB_ENTRY_TEXT_4, VistaDBType.NVarChar, 255);
                    xEntriesTable.DefineColumnAttributes(COL_DB_ENTRY_TEXT_4, true, false, false, false, null, null);
                    xEntriesTable.AddColumn(COL_DB_ENTRY_TEXT_5, VistaDBType.NVarChar, 255);
                    xEntriesTable.DefineColumnAttributes(COL_DB_ENTRY_TEXT_5, true, false, false, false, null, null);
                    // Entry text 1 and party name are 75 characters; entry texts 2, 4 and 5 are
                    // 255, text 3 is 50.
                    xEntriesTable.AddColumn(COL_DB_ENTRY_TEXT_1, VistaDBType.NVarChar, 75);
                    xEntriesTable.DefineColumnAttributes(COL_DB_ENTRY_TEXT_1, true, false, false, false, null, null);
                    xEntriesTable.AddColumn(COL_DB_PARTY_NAME, VistaDBType.NVarChar, 75);
                    xEntriesTable.DefineColumnAttributes(COL_DB_PARTY_NAME, true, false, false, false, null, null);
                    xEntriesTable.AddColumn(COL_DB_ENTRY_TEXT_2, VistaDBType.NVarChar, 255);
                    xEntriesTable.DefineColumnAttributes(COL_DB_ENTRY_TEXT_2, true, false, false, false, null, null);
                    // Creates the entries table and closes the returned handle.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xEntriesTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            if (!VistaDatabase.ContainsTable(TBL_NOTES))
            {
                try
                {
                    // The notes table has the code key, an Int case code and two 30-character text
                    // columns.
                    IVistaDBTableSchema xNotesTable = VistaDatabase.NewTable(TBL_NOTES);
                    xNotesTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xNotesTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xNotesTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xNotesTable.AddColumn(COL_DB_CASE_CODE, VistaDBType.Int);
                    xNotesTable.DefineColumnAttributes(COL_DB_CASE_CODE, true, false, false, false, null, null);
                    xNotesTable.AddColumn(COL_DB_DESCRIPTION, VistaDBType.NVarChar, 30);
                    xNotesTable.DefineColumnAttributes(COL_DB_DESCRIPTION, true, false, false, false, null, null);
                    xNotesTable.AddColumn(COL_DB_NOTES, VistaDBType.NVarChar, 30);
                    xNotesTable.DefineColumnAttributes(COL_DB_NOTES, true, false, false, false, null, null);
                    // Creates the notes table and closes the returned handle.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xNotesTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            if (!VistaDatabase.ContainsTable(TBL_ENTRY_FLAGS))
            {
                try
                {
                    // The entry flags table has the code key, an Int entry number, three Bit
                    // columns and a Text value.
                    IVistaDBTableSchema xEntryFlagsTable = VistaDatabase.NewTable(TBL_ENTRY_FLAGS);
                    xEntryFlagsTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xEntryFlagsTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xEntryFlagsTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xEntryFlagsTable.AddColumn(COL_DB_ENTRY_NUMBER, VistaDBType.Int);
                    xEntryFlagsTable.DefineColumnAttributes(COL_DB_ENTRY_NUMBER, true, false, false, false, null, null);
                    xEntryFlagsTable.AddColumn(COL_DB_ENTRY_FLAG, VistaDBType.Bit);
                    xEntryFlagsTable.DefineColumnAttributes(COL_DB_ENTRY_FLAG, true, false, false, false, null, null);
                    xEntryFlagsTable.AddColumn(COL_DB_ENTRY_FLAG_2, VistaDBType.Bit);
                    xEntryFlagsTable.DefineColumnAttributes(COL_DB_ENTRY_FLAG_2, true, false, false, false, null, null);
                    xEntryFlagsTable.AddColumn(COL_DB_PRINT_FLAG_1, VistaDBType.Bit);
                    xEntryFlagsTable.DefineColumnAttributes(COL_DB_PRINT_FLAG_1, true, false, false, false, null, null);
                    // Text type for the value column; the scan stats table uses the same column
                    // name as NVarChar(100).
                    xEntryFlagsTable.AddColumn(COL_DB_VALUE_TEXT, VistaDBType.Text);
                    xEntryFlagsTable.DefineColumnAttributes(COL_DB_VALUE_TEXT, true, false, false, false, null, null);
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xEntryFlagsTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // The print table is required; its upgrade must come before the print copy step, which
            // clones its schema.
            if (VistaDatabase.ContainsTable(TBL_PRINT))
            {
                try
                {
                    Boolean blnChanged = false;
                    IVistaDBTableSchema xPrintInfo = VistaDatabase.TableSchema(TBL_PRINT);
                    // Print flags 1 to 3 are Bit columns; the print copy step checks the same
                    // three.
                    if (!DoesFieldExist(xPrintInfo, COL_DB_PRINT_FLAG_1))
                    {
                        blnChanged = true;
                        xPrintInfo.AddColumn(COL_DB_PRINT_FLAG_1, VistaDBType.Bit);
                        xPrintInfo.DefineColumnAttributes(COL_DB_PRINT_FLAG_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPrintInfo, COL_DB_PRINT_FLAG_2))
                    {
                        blnChanged = true;
                        xPrintInfo.AddColumn(COL_DB_PRINT_FLAG_2, VistaDBType.Bit);
                        xPrintInfo.DefineColumnAttributes(COL_DB_PRINT_FLAG_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPrintInfo, COL_DB_PRINT_FLAG_3))
                    {
                        blnChanged = true;
                        xPrintInfo.AddColumn(COL_DB_PRINT_FLAG_3, VistaDBType.Bit);
                        xPrintInfo.DefineColumnAttributes(COL_DB_PRINT_FLAG_3, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        // Commits the staged print flags.
                        VistaDatabase.AlterTable(TBL_PRINT, xPrintInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // Missing print table: a failure, and the print copy creation below will fail as
                // well.
                DBUpdated = false;
            }
            // Print copy is cloned from the current print schema. Because the print upgrade above
            // ran first, the clone carries print flags 1 to 3 whenever that commit succeeded.
            if (!VistaDatabase.ContainsTable(TBL_PRINT_COPY))
            {
                try
                {
                    IVistaDBTableSchema printTableSchema = VistaDatabase.TableSchema(TBL_PRINT);
                    // Renaming only changes this in-memory schema object, so CreateTable writes a
                    // new table and the print table itself stays unchanged.
                    printTableSchema.Name = TBL_PRINT_COPY;
                    // A failure here, such as a missing print table, clears DBUpdated like any other
                    // step.
                    VistaDatabase.CreateTable(printTableSchema, false, false);
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // An existing print copy is checked on its own schema for the same three print
                // flags.
                try
                {
                    Boolean blnChanged = false;
                    IVistaDBTableSchema xPrintCopyInfo = VistaDatabase.TableSchema(TBL_PRINT_COPY);
                    if (!DoesFieldExist(xPrintCopyInfo, COL_DB_PRINT_FLAG_1))
                    {
                        blnChanged = true;
                        xPrintCopyInfo.AddColumn(COL_DB_PRINT_FLAG_1, VistaDBType.Bit);
                        xPrintCopyInfo.DefineColumnAttributes(COL_DB_PRINT_FLAG_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPrintCopyInfo, COL_DB_PRINT_FLAG_2))
                    {
                        blnChanged = true;
                        xPrintCopyInfo.AddColumn(COL_DB_PRINT_FLAG_2, VistaDBType.Bit);
                        xPrintCopyInfo.DefineColumnAttributes(COL_DB_PRINT_FLAG_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xPrintCopyInfo, COL_DB_PRINT_FLAG_3))
                    {
                        blnChanged = true;
                        xPrintCopyInfo.AddColumn(COL_DB_PRINT_FLAG_3, VistaDBType.Bit);
                        xPrintCopyInfo.DefineColumnAttributes(COL_DB_PRINT_FLAG_3, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        // Commits the flags staged on the copy.
                        VistaDatabase.AlterTable(TBL_PRINT_COPY, xPrintCopyInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Seven report tables follow with identical create schemas: code key, three
            // 85-character titles, two Text columns, a Bit flag and a 255-character path.
            if (!VistaDatabase.ContainsTable(TBL_REPORT_1))
            {
                try
                {
                    IVistaDBTableSchema xReportTable = VistaDatabase.NewTable(TBL_REPORT_1);
                    xReportTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xReportTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xReportTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    // The create path adds these columns without DefineColumnAttributes, so they
                    // keep the attributes AddColumn gives them, while the upgrade branch below
                    // defines attributes for each column it adds.
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_1, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_3, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_1, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                    xReportTable.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                    // Creates the first report table and closes the returned handle.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xReportTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // The upgrade branch adds path, title 2, text 2 and flag; titles 1 and 3 and text
                // 1 are never added after creation.
                try
                {
                    IVistaDBTableSchema xReportInfo = VistaDatabase.TableSchema(TBL_REPORT_1);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_PATH))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_PATH, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TITLE_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TITLE_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TEXT_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_FLAG))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_FLAG, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        // Commits the staged report columns for this table.
                        VistaDatabase.AlterTable(TBL_REPORT_1, xReportInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Report table 2 has the same create schema and upgrade checks as report table 1.
            if (!VistaDatabase.ContainsTable(TBL_REPORT_2))
            {
                try
                {
                    IVistaDBTableSchema xReportTable = VistaDatabase.NewTable(TBL_REPORT_2);
                    xReportTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xReportTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xReportTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_1, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_3, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_1, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                    xReportTable.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xReportTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                try
                {
                    // Same four upgrade checks as report table 1.
                    IVistaDBTableSchema xReportInfo = VistaDatabase.TableSchema(TBL_REPORT_2);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_PATH))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_PATH, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TITLE_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TITLE_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TEXT_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_FLAG))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_FLAG, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        VistaDatabase.AlterTable(TBL_REPORT_2, xReportInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Report table 3, same create schema as the others.
            if (!VistaDatabase.ContainsTable(TBL_REPORT_3))
            {
                try
                {
                    IVistaDBTableSchema xReportTable = VistaDatabase.NewTable(TBL_REPORT_3);
                    xReportTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xReportTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xReportTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_1, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_3, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_1, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                    xReportTable.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xReportTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                try
                {
                    // Report table 3 checks title 2 last instead of second; the order does not
                    // change which columns end up staged.
                    IVistaDBTableSchema xReportInfo = VistaDatabase.TableSchema(TBL_REPORT_3);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_PATH))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_PATH, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TEXT_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_FLAG))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_FLAG, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TITLE_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TITLE_2, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        VistaDatabase.AlterTable(TBL_REPORT_3, xReportInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Report table 4, same create schema and upgrade checks.
            if (!VistaDatabase.ContainsTable(TBL_REPORT_4))
            {
                try
                {
                    IVistaDBTableSchema xReportTable = VistaDatabase.NewTable(TBL_REPORT_4);
                    xReportTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xReportTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xReportTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_1, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_3, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_1, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                    xReportTable.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xReportTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                try
                {
                    IVistaDBTableSchema xReportInfo = VistaDatabase.TableSchema(TBL_REPORT_4);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_PATH))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_PATH, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TITLE_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TITLE_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TEXT_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_FLAG))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_FLAG, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        VistaDatabase.AlterTable(TBL_REPORT_4, xReportInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Report table 5, same create schema and upgrade checks.
            if (!VistaDatabase.ContainsTable(TBL_REPORT_5))
            {
                try
                {
                    IVistaDBTableSchema xReportTable = VistaDatabase.NewTable(TBL_REPORT_5);
                    xReportTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xReportTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xReportTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_1, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_3, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_1, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                    xReportTable.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xReportTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                try
                {
                    IVistaDBTableSchema xReportInfo = VistaDatabase.TableSchema(TBL_REPORT_5);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_PATH))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_PATH, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TITLE_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TITLE_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TEXT_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_FLAG))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_FLAG, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        VistaDatabase.AlterTable(TBL_REPORT_5, xReportInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Report table 6, same create schema and upgrade checks.
            if (!VistaDatabase.ContainsTable(TBL_REPORT_6))
            {
                try
                {
                    IVistaDBTableSchema xReportTable = VistaDatabase.NewTable(TBL_REPORT_6);
                    xReportTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xReportTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xReportTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_1, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_3, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_1, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                    xReportTable.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xReportTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                try
                {
                    IVistaDBTableSchema xReportInfo = VistaDatabase.TableSchema(TBL_REPORT_6);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_PATH))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_PATH, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TITLE_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TITLE_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TEXT_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_FLAG))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_FLAG, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        VistaDatabase.AlterTable(TBL_REPORT_6, xReportInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Report table 7, the last of the report tables, with the same create schema and
            // upgrade checks.
            if (!VistaDatabase.ContainsTable(TBL_REPORT_7))
            {
                try
                {
                    IVistaDBTableSchema xReportTable = VistaDatabase.NewTable(TBL_REPORT_7);
                    xReportTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xReportTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xReportTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_1, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TITLE_3, VistaDBType.NVarChar, 85);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_1, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                    xReportTable.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                    xReportTable.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xReportTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                try
                {
                    IVistaDBTableSchema xReportInfo = VistaDatabase.TableSchema(TBL_REPORT_7);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_PATH))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_PATH, VistaDBType.NVarChar, 255);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_PATH, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TITLE_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TITLE_2, VistaDBType.NVarChar, 85);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TITLE_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_TEXT_2))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_TEXT_2, VistaDBType.Text);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xReportInfo, COL_DB_REPORT_FLAG))
                    {
                        blnChanged = true;
                        xReportInfo.AddColumn(COL_DB_REPORT_FLAG, VistaDBType.Bit);
                        xReportInfo.DefineColumnAttributes(COL_DB_REPORT_FLAG, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        VistaDatabase.AlterTable(TBL_REPORT_7, xReportInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Labels table: creating it also sets mblConvertedDB, so the caller sees a conversion
            // on files that lacked this table.
            if (!VistaDatabase.ContainsTable(TBL_LABELS))
            {
                try
                {
                    IVistaDBTableSchema xLabelsTable = VistaDatabase.NewTable(TBL_LABELS);
                    xLabelsTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xLabelsTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xLabelsTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    // The label date is a DateTime column and is only set up at creation; the
                    // upgrade branch never checks it.
                    xLabelsTable.AddColumn(COL_DB_LABEL_DATE, VistaDBType.DateTime);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_1, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_2, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_3, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_4, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_5, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_6, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_7, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_8, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_9, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_10, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_11, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_12, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_13, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_14, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_15, VistaDBType.NVarChar, 30);
                    // Label text 16 is 50 wide; every other label text is 30.
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_16, VistaDBType.NVarChar, 50);
                    xLabelsTable.AddColumn(COL_DB_LABEL_TEXT_17, VistaDBType.NVarChar, 30);
                    xLabelsTable.AddColumn(COL_DB_NOTES, VistaDBType.NVarChar, 30);
                    // Label flags 1 to 4 are Bit and numbers 1 and 2 are Int.
                    xLabelsTable.AddColumn(COL_DB_LABEL_FLAG_1, VistaDBType.Bit);
                    xLabelsTable.AddColumn(COL_DB_LABEL_NUMBER_1, VistaDBType.Int);
                    xLabelsTable.AddColumn(COL_DB_LABEL_FLAG_2, VistaDBType.Bit);
                    xLabelsTable.AddColumn(COL_DB_LABEL_NUMBER_2, VistaDBType.Int);
                    xLabelsTable.AddColumn(COL_DB_LABEL_FLAG_3, VistaDBType.Bit);
                    xLabelsTable.AddColumn(COL_DB_LABEL_FLAG_4, VistaDBType.Bit);
                    // Creates the labels table and closes the returned handle.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xLabelsTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                    // Set only after CreateTable returns without throwing, so a failed create
                    // leaves mblConvertedDB as it was.
                    mblConvertedDB = true;
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // The upgrade branch checks every label text, flag and number column and notes,
                // but not the date column.
                try
                {
                    IVistaDBTableSchema xLabelsInfo = VistaDatabase.TableSchema(TBL_LABELS);
                    Boolean blnChanged = false;
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_1))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_1, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_2))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_2, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_3))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_3, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_16))
                    {
                        blnChanged = true;
                        // Text 16 keeps its 50-character width when added later.
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_16, VistaDBType.NVarChar, 50);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_16, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_4))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_4, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_4, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_5))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_5, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_5, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_6))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_6, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_6, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_7))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_7, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_7, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_8))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_8, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_8, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_9))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_9, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_9, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_13))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_13, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_13, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_14))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_14, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_14, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_15))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_15, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_15, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_10))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_10, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_10, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_11))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_11, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_11, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_12))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_12, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_12, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_TEXT_17))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_TEXT_17, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_TEXT_17, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_NOTES))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_NOTES, VistaDBType.NVarChar, 30);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_NOTES, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_FLAG_1))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_FLAG_1, VistaDBType.Bit);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_FLAG_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_FLAG_4))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_FLAG_4, VistaDBType.Bit);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_FLAG_4, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_NUMBER_1))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_NUMBER_1, VistaDBType.Int);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_NUMBER_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_FLAG_2))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_FLAG_2, VistaDBType.Bit);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_FLAG_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_NUMBER_2))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_NUMBER_2, VistaDBType.Int);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_NUMBER_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xLabelsInfo, COL_DB_LABEL_FLAG_3))
                    {
                        blnChanged = true;
                        xLabelsInfo.AddColumn(COL_DB_LABEL_FLAG_3, VistaDBType.Bit);
                        xLabelsInfo.DefineColumnAttributes(COL_DB_LABEL_FLAG_3, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        // Commits every staged label column at once.
                        VistaDatabase.AlterTable(TBL_LABELS, xLabelsInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Scan stats has no upgrade branch; creating it is what sets mblAddScanStats.
            if (!VistaDatabase.ContainsTable(TBL_SCAN_STATS))
            {
                try
                {
                    IVistaDBTableSchema xScanStatsTable = VistaDatabase.NewTable(TBL_SCAN_STATS);
                    xScanStatsTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xScanStatsTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xScanStatsTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    // Scan name is 50 characters and the value text 100.
                    xScanStatsTable.AddColumn(COL_DB_SCAN_NAME, VistaDBType.NVarChar, 50);
                    xScanStatsTable.AddColumn(COL_DB_VALUE_TEXT, VistaDBType.NVarChar, 100);
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xScanStatsTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                    // Set after a successful create, so AddScanStats runs only on the run that
                    // creates the table.
                    mblAddScanStats = true;
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Party copy is cloned from the party schema as upgraded earlier in this run, and
            // creating it triggers SortLocations after the relock.
            if (!VistaDatabase.ContainsTable(TBL_PARTY_COPY))
            {
                try
                {
                    // A missing party table makes this TableSchema call throw, so DBUpdated is
                    // cleared and mblSortLocations stays false.
                    IVistaDBTableSchema partyTableSchema = VistaDatabase.TableSchema(TBL_PARTY);
                    partyTableSchema.Name = TBL_PARTY_COPY;
                    // CreateTable is given the renamed party schema; the party table itself is
                    // left as it is.
                    VistaDatabase.CreateTable(partyTableSchema, false, false);
                    mblSortLocations = true;
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // An existing party copy is only checked for the next calendar column.
                try
                {
                    Boolean blnChanged = false;
                    IVistaDBTableSchema xPartyCopyInfo = VistaDatabase.TableSchema(TBL_PARTY_COPY);
                    if (!DoesFieldExist(xPartyCopyInfo, COL_DB_NEXT_CALENDAR))
                    {
                        blnChanged = true;
                        xPartyCopyInfo.AddColumn(COL_DB_NEXT_CALENDAR, VistaDBType.SmallDateTime);
                        xPartyCopyInfo.DefineColumnAttributes(COL_DB_NEXT_CALENDAR, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Commits the next calendar column on the copy.
                        VistaDatabase.AlterTable(TBL_PARTY_COPY, xPartyCopyInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Party archive is also cloned from the upgraded party schema, but creating it raises
            // no follow-up flag.
            if (!VistaDatabase.ContainsTable(TBL_PARTY_ARCHIVE))
            {
                try
                {
                    IVistaDBTableSchema partyTableSchema = VistaDatabase.TableSchema(TBL_PARTY);
                    partyTableSchema.Name = TBL_PARTY_ARCHIVE;
                    VistaDatabase.CreateTable(partyTableSchema, false, false);
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                // An existing party archive gets roughly the party column list plus one extra set
                // column.
                try
                {
                    Boolean blnChanged = false;
                    IVistaDBTableSchema xArchiveInfo = VistaDatabase.TableSchema(TBL_PARTY_ARCHIVE);
                    // COL_DB_FOR_CASE_NO_SET is added only when COL_DB_FOR_CASE_NO is already
                    // present. On an archive lacking both, the later check in this block adds
                    // COL_DB_FOR_CASE_NO, and the set column waits for the next run.
                    if (DoesFieldExist(xArchiveInfo, COL_DB_FOR_CASE_NO))
                    {
                        if (!DoesFieldExist(xArchiveInfo, COL_DB_FOR_CASE_NO_SET))
                        {
                            // PrepareTableSchema runs only on this path, before the set column is
                            // staged.
                            PrepareTableSchema(VistaDatabase, xArchiveInfo);
                            blnChanged = true;
                            // The set column is a Bit column.
                            xArchiveInfo.AddColumn(COL_DB_FOR_CASE_NO_SET, VistaDBType.Bit);
                            xArchiveInfo.DefineColumnAttributes(COL_DB_FOR_CASE_NO_SET, true, false, false, false, null, null);
                        }
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_CASE_DEPOSITIONS))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_CASE_DEPOSITIONS, VistaDBType.Bit);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_CASE_DEPOSITIONS, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_CASE_MEMOS))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_CASE_MEMOS, VistaDBType.Bit);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_CASE_MEMOS, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_PLAINTIFF_ATTORNEY_NAME))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_PLAINTIFF_ATTORNEY_NAME, VistaDBType.NVarChar, 50);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_PLAINTIFF_ATTORNEY_NAME, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_CASE_NO))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_CASE_NO, VistaDBType.NVarChar, 255);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_CASE_NO, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_COURTROOM_ID))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_COURTROOM_ID, VistaDBType.Int);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_COURTROOM_ID, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_JUDGE_ID))
                    {
                        blnChanged = true;
                        // Judge id at 50, matching the party table.
                        xArchiveInfo.AddColumn(COL_DB_JUDGE_ID, VistaDBType.NVarChar, 50);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_JUDGE_ID, true, false, false, false, null, null);
                    }
                    // Same add-or-widen rule for nature of suit as the case and party tables.
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_NATURE_OF_SUIT))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_NATURE_OF_SUIT, VistaDBType.NVarChar, 25);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_NATURE_OF_SUIT, true, false, false, false, null, null);
                    }
                    else
                    {
                        IVistaDBColumnAttributes attributeSuit = xArchiveInfo[COL_DB_NATURE_OF_SUIT];
                        // Example: a 25-character column in the archive is altered to 40 with its
                        // code page kept.
                        if (attributeSuit.MaxLength < 40)
                        {
                            xArchiveInfo.AlterColumnType(COL_DB_NATURE_OF_SUIT, VistaDBType.NVarChar, 40, attributeSuit.CodePage);
                            blnChanged = true;
                        }
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_COUNTY))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_COUNTY, VistaDBType.NVarChar, 70);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_COUNTY, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_DATE_OF_CALENDAR))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_DATE_OF_CALENDAR, VistaDBType.SmallDateTime);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_DATE_OF_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_CALENDAR_DESC))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_CALENDAR_DESC, VistaDBType.NVarChar, 40);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_CALENDAR_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_THIS_CALENDAR))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_THIS_CALENDAR, VistaDBType.SmallDateTime);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_THIS_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_MOTION_DESC))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_MOTION_DESC, VistaDBType.NVarChar, 40);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_MOTION_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_TRIAL_DESC))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_TRIAL_DESC, VistaDBType.NVarChar, 40);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_TRIAL_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_DATE_OF_TRIAL))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_DATE_OF_TRIAL, VistaDBType.SmallDateTime);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_DATE_OF_TRIAL, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_TIME_OF_CALENDAR))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_TIME_OF_CALENDAR, VistaDBType.Int);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_TIME_OF_CALENDAR, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_FOR_CASE_NO))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_FOR_CASE_NO, VistaDBType.SmallDateTime);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_FOR_CASE_NO, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_TIME_OF_TRIAL))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_TIME_OF_TRIAL, VistaDBType.Int);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_TIME_OF_TRIAL, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_CASE_SCHEDULER))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_CASE_SCHEDULER, VistaDBType.NVarChar, 50);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_CASE_SCHEDULER, true, false, false, false, null, null);
                    }
                    // The three decimal columns set mblSortMFDs and mblConvertedDB here too,
                    // before AlterTable, so the flags survive a failed commit.
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_CASE_COMMENTS))
                    {
                        blnChanged = true;
                        mblSortMFDs = true;
                        mblConvertedDB = true;
                        xArchiveInfo.AddColumn(COL_DB_CASE_COMMENTS, VistaDBType.Decimal);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_CASE_COMMENTS, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_DATE_OF_TRIAL_2))
                    {
                        blnChanged = true;
                        mblSortMFDs = true;
                        mblConvertedDB = true;
                        xArchiveInfo.AddColumn(COL_DB_DATE_OF_TRIAL_2, VistaDBType.Decimal);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_DATE_OF_TRIAL_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_LAST_UPDATE))
                    {
                        blnChanged = true;
                        mblSortMFDs = true;
                        mblConvertedDB = true;
                        xArchiveInfo.AddColumn(COL_DB_LAST_UPDATE, VistaDBType.Decimal);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_LAST_UPDATE, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xArchiveInfo, COL_DB_NEXT_CALENDAR))
                    {
                        blnChanged = true;
                        xArchiveInfo.AddColumn(COL_DB_NEXT_CALENDAR, VistaDBType.SmallDateTime);
                        xArchiveInfo.DefineColumnAttributes(COL_DB_NEXT_CALENDAR, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Commits every staged archive change.
                        VistaDatabase.AlterTable(TBL_PARTY_ARCHIVE, xArchiveInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Two link tables share one schema: code key, Int parent code and Text value. They are
            // created when missing and never upgraded.
            if (!VistaDatabase.ContainsTable(TBL_LINKS_1))
            {
                try
                {
                    IVistaDBTableSchema xLinksTable = VistaDatabase.NewTable(TBL_LINKS_1);
                    xLinksTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xLinksTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xLinksTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xLinksTable.AddColumn(COL_DB_PARENT_CODE, VistaDBType.Int);
                    xLinksTable.AddColumn(COL_DB_VALUE, VistaDBType.Text);
                    // Creates the first link table and closes the handle.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xLinksTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            if (!VistaDatabase.ContainsTable(TBL_LINKS_2))
            {
                try
                {
                    IVistaDBTableSchema xLinksTable = VistaDatabase.NewTable(TBL_LINKS_2);
                    xLinksTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xLinksTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xLinksTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xLinksTable.AddColumn(COL_DB_PARENT_CODE, VistaDBType.Int);
                    xLinksTable.AddColumn(COL_DB_VALUE, VistaDBType.Text);
                    // Creates the second link table and closes the handle.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xLinksTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Court archive is cloned from the court schema as committed above.
            if (!VistaDatabase.ContainsTable(TBL_COURT_ARCHIVE))
            {
                try
                {
                    // Throws when the court table is missing, which clears DBUpdated.
                    IVistaDBTableSchema courtTableSchema = VistaDatabase.TableSchema(TBL_COURT);
                    courtTableSchema.Name = TBL_COURT_ARCHIVE;
                    VistaDatabase.CreateTable(courtTableSchema, false, false);
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                try
                {
                    Boolean blnChanged = false;
                    // An existing court archive is checked for the same nineteen columns, types
                    // and lengths as the court step, in a slightly different order and without the
                    // PrepareTableSchema call.
                    IVistaDBTableSchema xCourtArchive = VistaDatabase.TableSchema(TBL_COURT_ARCHIVE);
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURT_TEXT_1))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURT_TEXT_1, VistaDBType.NVarChar, 40);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURT_TEXT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURTROOM_ID))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURTROOM_ID, VistaDBType.Int);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURTROOM_ID, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_JUDGE_ID))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_JUDGE_ID, VistaDBType.NVarChar, 50);
                        xCourtArchive.DefineColumnAttributes(COL_DB_JUDGE_ID, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURT_NUMBER_1))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURT_NUMBER_1, VistaDBType.Int);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURT_NUMBER_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_ENTRY_TEXT_3))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_ENTRY_TEXT_3, VistaDBType.NVarChar, 50);
                        xCourtArchive.DefineColumnAttributes(COL_DB_ENTRY_TEXT_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_ENTRY_TEXT_4))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_ENTRY_TEXT_4, VistaDBType.NVarChar, 255);
                        xCourtArchive.DefineColumnAttributes(COL_DB_ENTRY_TEXT_4, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURT_TEXT_2))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURT_TEXT_2, VistaDBType.NVarChar, 50);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURT_TEXT_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURT_FLAG_1))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURT_FLAG_1, VistaDBType.Bit);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURT_FLAG_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURT_AMOUNT_1))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURT_AMOUNT_1, VistaDBType.Decimal);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURT_AMOUNT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_PARTY_NAME))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_PARTY_NAME, VistaDBType.NVarChar, 75);
                        xCourtArchive.DefineColumnAttributes(COL_DB_PARTY_NAME, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_CASE_NO))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_CASE_NO, VistaDBType.NVarChar, 255);
                        xCourtArchive.DefineColumnAttributes(COL_DB_CASE_NO, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_LONG_TEXT_1))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_LONG_TEXT_1, VistaDBType.NVarChar, 255);
                        xCourtArchive.DefineColumnAttributes(COL_DB_LONG_TEXT_1, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_MOTION_DESC))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_MOTION_DESC, VistaDBType.NVarChar, 40);
                        xCourtArchive.DefineColumnAttributes(COL_DB_MOTION_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_TRIAL_DESC))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_TRIAL_DESC, VistaDBType.NVarChar, 40);
                        xCourtArchive.DefineColumnAttributes(COL_DB_TRIAL_DESC, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_DATE_OF_TRIAL))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_DATE_OF_TRIAL, VistaDBType.SmallDateTime);
                        xCourtArchive.DefineColumnAttributes(COL_DB_DATE_OF_TRIAL, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURT_TEXT_3))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURT_TEXT_3, VistaDBType.NVarChar, 70);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURT_TEXT_3, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURT_TEXT_4))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURT_TEXT_4, VistaDBType.NVarChar, 40);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURT_TEXT_4, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURT_TEXT_5))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURT_TEXT_5, VistaDBType.NVarChar, 50);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURT_TEXT_5, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xCourtArchive, COL_DB_COURT_TEXT_6))
                    {
                        blnChanged = true;
                        xCourtArchive.AddColumn(COL_DB_COURT_TEXT_6, VistaDBType.NVarChar, 70);
                        xCourtArchive.DefineColumnAttributes(COL_DB_COURT_TEXT_6, true, false, false, false, null, null);
                    }
                    /* Commit the changes */
                    if (blnChanged)
                    {
                        // Commits the staged court archive columns.
                        VistaDatabase.AlterTable(TBL_COURT_ARCHIVE, xCourtArchive);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // A missing history table sets mblUpgradeCourts before the try, so UpgradeCourts2 is
            // scheduled even if creating the table fails.
            if (!VistaDatabase.ContainsTable(TBL_HISTORY))
            {
                mblUpgradeCourts = true;
                try
                {
                    IVistaDBTableSchema xHistoryTable = VistaDatabase.NewTable(TBL_HISTORY);
                    xHistoryTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xHistoryTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xHistoryTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_FLAG_1, VistaDBType.Bit);
                    // History code is 15 characters here, while the history detail table uses 45
                    // for the same column name.
                    xHistoryTable.AddColumn(COL_DB_HISTORY_CODE, VistaDBType.NVarChar, 15);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_FLAG_2, VistaDBType.Bit);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_FLAG_3, VistaDBType.Bit);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_FLAG_4, VistaDBType.Bit);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_FLAG_5, VistaDBType.Bit);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_NUMBER_1, VistaDBType.Int);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_FLAG_6, VistaDBType.Bit);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_TEXT, VistaDBType.NVarChar, 100);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_NUMBER_2, VistaDBType.Int);
                    xHistoryTable.AddColumn(COL_DB_HISTORY_NUMBER_3, VistaDBType.Int);
                    // Creates the history table and closes the handle.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xHistoryTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Runs for both existing and just-created history tables. A new table lacks
            // COL_DB_HISTORY_FLAG_7, so it is altered right after creation, while numbers 2 and 3
            // are already present.
            if (VistaDatabase.ContainsTable(TBL_HISTORY))
            {
                try
                {
                    Boolean blnChanged = false;
                    IVistaDBTableSchema xHistoryInfo = VistaDatabase.TableSchema(TBL_HISTORY);
                    if (!DoesFieldExist(xHistoryInfo, COL_DB_HISTORY_FLAG_7))
                    {
                        blnChanged = true;
                        xHistoryInfo.AddColumn(COL_DB_HISTORY_FLAG_7, VistaDBType.Bit);
                        xHistoryInfo.DefineColumnAttributes(COL_DB_HISTORY_FLAG_7, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xHistoryInfo, COL_DB_HISTORY_NUMBER_2))
                    {
                        blnChanged = true;
                        xHistoryInfo.AddColumn(COL_DB_HISTORY_NUMBER_2, VistaDBType.Int);
                        xHistoryInfo.DefineColumnAttributes(COL_DB_HISTORY_NUMBER_2, true, false, false, false, null, null);
                    }
                    if (!DoesFieldExist(xHistoryInfo, COL_DB_HISTORY_NUMBER_3))
                    {
                        blnChanged = true;
                        xHistoryInfo.AddColumn(COL_DB_HISTORY_NUMBER_3, VistaDBType.Int);
                        xHistoryInfo.DefineColumnAttributes(COL_DB_HISTORY_NUMBER_3, true, false, false, false, null, null);
                    }
                    if (blnChanged)
                    {
                        // Commits the staged history columns.
                        VistaDatabase.AlterTable(TBL_HISTORY, xHistoryInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Declared here rather than with the other flags; like mblUpgradeCourts it is set
            // before the create attempt, so UpgradeDAs is scheduled even if the create throws.
            Boolean mblUpgradeDAs = false;
            if (!VistaDatabase.ContainsTable(TBL_HISTORY_DETAIL))
            {
                mblUpgradeDAs = true;
                try
                {
                    IVistaDBTableSchema xDetailTable = VistaDatabase.NewTable(TBL_HISTORY_DETAIL);
                    xDetailTable.AddColumn(COL_DB_CODE, VistaDBType.Int);
                    xDetailTable.DefineIndex(COL_DB_CODE, COL_DB_CODE, true, true);
                    xDetailTable.DefineIdentity(COL_DB_CODE, STR_IDENTITY_SEED, STR_IDENTITY_SEED);
                    xDetailTable.AddColumn(COL_DB_DETAIL_FLAG_1, VistaDBType.Bit);
                    xDetailTable.AddColumn(COL_DB_DETAIL_NUMBER, VistaDBType.Int);
                    // History code is 45 wide in the detail table.
                    xDetailTable.AddColumn(COL_DB_HISTORY_CODE, VistaDBType.NVarChar, 45);
                    xDetailTable.AddColumn(COL_DB_DETAIL_FLAG_2, VistaDBType.Bit);
                    xDetailTable.AddColumn(COL_DB_DETAIL_FLAG_3, VistaDBType.Bit);
                    xDetailTable.AddColumn(COL_DB_DETAIL_FLAG_4, VistaDBType.Bit);
                    xDetailTable.AddColumn(COL_DB_DETAIL_FLAG_5, VistaDBType.Bit);
                    // Creates the detail table and closes the handle.
                    IVistaDBTable VistaTable = VistaDatabase.CreateTable(xDetailTable, true, false);
                    if (VistaTable != null)
                    {
                        VistaTable.Close();
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            else
            {
                try
                {
                    Boolean blnChanged = false;
                    IVistaDBTableSchema xDetailInfo = VistaDatabase.TableSchema(TBL_HISTORY_DETAIL);
                    // Existing detail tables only get their history code widened. Example: a
                    // length of 15 (15 < 45) is altered to NVarChar(45) keeping its code page; 45
                    // or more is left.
                    IVistaDBColumnAttributes attributeCode = xDetailInfo[COL_DB_HISTORY_CODE];
                    if (attributeCode.MaxLength < 45)
                    {
                        xDetailInfo.AlterColumnType(COL_DB_HISTORY_CODE, VistaDBType.NVarChar, 45, attributeCode.CodePage);
                        blnChanged = true;
                    }
                    if (blnChanged)
                    {
                        // Commits the widened column.
                        VistaDatabase.AlterTable(TBL_HISTORY_DETAIL, xDetailInfo);
                    }
                }
                catch (Exception)
                {
                    DBUpdated = false;
                }
            }
            // Closes the exclusive DDA handle once every step has run; the follow-ups below work
            // through DA instead.
            VistaDatabase.Close();
            // Relocks DA, pairing with UnLockDB at the start.
            DA.LockDB();
            // The follow-up migrations need an open DA connection. If it is not open none of them
            // run, the flags are dropped, and the result still reflects only the schema steps.
            if (DA.ConnectionIsOpen)
            {
                // ResortMFDs runs on every call that reaches an open connection, regardless of the
                // flags.
                ResortMFDs(DA);
                // The remaining migrations run in a fixed order: scan stats, courts, DAs, caselog
                // numbering, case info, MFD sort, locations. Each runs at most once per call.
                if (mblAddScanStats)
                {
                    AddScanStats(DA);
                }
                if (mblUpgradeCourts)
                {
                    UpgradeCourts2(DA);
                }
                if (mblUpgradeDAs)
                {
                    UpgradeDAs(DA);
                }
                if (mblNumberCaselogs)
                {
                    NumberCaselogs(DA);
                }
                if (mblAddCaseInfo)
                {
                    AddCaseInfo(DA);
                }
                // SortMFDs runs after ResortMFDs only when a decimal case column was added in this
                // run.
                if (mblSortMFDs)
                {
                    SortMFDs(DA);
                }
                if (mblSortLocations)
                {
                    SortLocations(DA);
                }
            }
            // The result ignores the follow-up migrations and reports only the schema steps.
            return DBUpdated;
        }
    }
}
