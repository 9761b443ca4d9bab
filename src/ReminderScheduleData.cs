#region Using directives

using System;
using System.Data;

using PelviMexDatabaseUtilities;

#endregion

namespace TelraDor
{
    /// <summary>
    /// When payment reminders are due: whether reminders are sent at all, and how many days pass
    /// between two of them. Not a table of its own: CManagement reads and writes these columns in
    /// its own row of the management table.
    /// </summary>
    public sealed class ReminderScheduleData
    {
        bool m_RemindersEnabled = false;
        /// <summary>
        /// A week between reminders until another interval is stored.
        /// </summary>
        int m_ReminderIntervalDays = 7;

        //------------------------------------------------------------
        #region Data Getting and Setting Functionality
        //------------------------------------------------------------
        public bool GetFromRow( DataRow Row )
        {
            m_RemindersEnabled = DataGetterSetters.GetBool( "RemindersEnabled", Row, false );
            m_ReminderIntervalDays = DataGetterSetters.GetInt32( "ReminderIntervalDays", Row, 7 );
            return true;
        }

        public bool AddToRow( DataRow Row )
        {
            Row["RemindersEnabled"] = m_RemindersEnabled;
            Row["ReminderIntervalDays"] = m_ReminderIntervalDays;
            return true;
        }

        #endregion Data Getting and Setting Functionality
    }
}
