// Stand-in for the maker's data utility library: the files attached to documents, kept in a
// table of the company file (columns ID, UniqueID = the owning document's unique ID, Filename,
// Data = the file's bytes, EmailOff = 1 when the file is not to go out with e-mails).
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using PelviMexDatabaseUtilities;

namespace DataUtilities
{
    /// <summary>
    /// One attached file: its name and its bytes.
    /// </summary>
    public class FileAttachment
    {
        private string m_Filename;
        private byte[] m_Data;
        private string m_UniqueID;
        private bool m_EmailOff;

        public FileAttachment(string Filename, byte[] Data)
            : this(Filename, Data, "", false)
        {
        }

        internal FileAttachment(string Filename, byte[] Data, string UniqueID, bool EmailOff)
        {
            m_Filename = Filename;
            m_Data = Data;
            m_UniqueID = UniqueID;
            m_EmailOff = EmailOff;
        }

        public string Filename
        {
            get
            {
                return m_Filename;
            }
        }

        public byte[] Data
        {
            get
            {
                return m_Data;
            }
        }

        // The unique ID of the document it belongs to ("" for a file not yet saved).
        internal string UniqueID
        {
            get
            {
                return m_UniqueID;
            }
        }

        internal bool EmailOff
        {
            get
            {
                return m_EmailOff;
            }
        }
    }

    /// <summary>
    /// Reads and writes the attachments table named by the caller. Without a connection (an XML
    /// company file) there are no attachments: the reads give an empty list and the writes do
    /// nothing.
    /// </summary>
    public static class Attachments
    {
        private const string UNIQUE_ID = "UniqueID";
        private const string FILENAME = "Filename";
        private const string DATA = "Data";
        private const string EMAIL_OFF = "EmailOff";

        /// <summary>
        /// Every attachment of the file, in the order they were stored.
        /// </summary>
        public static List<FileAttachment> GetAttachments(CSliQConnection Connection, string TableName)
        {
            if (Connection == null)
            {
                return new List<FileAttachment>();
            }
            using (SqliteCommand Command = new SqliteCommand("SELECT * FROM [" + TableName + "] ORDER BY rowid",
                Connection.Connection))
            {
                return ReadAttachments(Command);
            }
        }

        /// <summary>
        /// The attachments of one document.
        /// </summary>
        public static List<FileAttachment> GetAttachments(CSliQConnection Connection, string TableName, string UniqueID)
        {
            if (Connection == null)
            {
                return new List<FileAttachment>();
            }
            using (SqliteCommand Command = new SqliteCommand("SELECT * FROM [" + TableName + "] WHERE [" + UNIQUE_ID +
                "] = @UniqueID ORDER BY rowid", Connection.Connection))
            {
                Command.Parameters.AddWithValue("@UniqueID", UniqueID);
                return ReadAttachments(Command);
            }
        }

        /// <summary>
        /// The attachments of one document that go out with its e-mails.
        /// </summary>
        public static List<FileAttachment> GetAttachmentsForEmail(CSliQConnection Connection, string TableName, string UniqueID)
        {
            if (Connection == null)
            {
                return new List<FileAttachment>();
            }
            using (SqliteCommand Command = new SqliteCommand("SELECT * FROM [" + TableName + "] WHERE [" + UNIQUE_ID +
                "] = @UniqueID AND [" + EMAIL_OFF + "] = 0 ORDER BY rowid", Connection.Connection))
            {
                Command.Parameters.AddWithValue("@UniqueID", UniqueID);
                return ReadAttachments(Command);
            }
        }

        /// <summary>
        /// Gives the document ToUniqueID a copy of each attachment of FromUniqueID; EmailOff is the
        /// e-mail flag of the copies.
        /// </summary>
        public static void CopyAttachments(CSliQConnection Connection, string TableName, string FromUniqueID,
            string ToUniqueID, bool EmailOff)
        {
            if (Connection == null)
            {
                return;
            }
            using (SqliteCommand Command = new SqliteCommand("INSERT INTO [" + TableName + "] ([" + UNIQUE_ID + "], [" +
                FILENAME + "], [" + DATA + "], [" + EMAIL_OFF + "]) SELECT @ToUniqueID, [" + FILENAME + "], [" + DATA +
                "], @EmailOff FROM [" + TableName + "] WHERE [" + UNIQUE_ID + "] = @FromUniqueID ORDER BY rowid",
                Connection.Connection))
            {
                Command.Parameters.AddWithValue("@ToUniqueID", ToUniqueID);
                Command.Parameters.AddWithValue("@EmailOff", EmailOff ? 1L : 0L);
                Command.Parameters.AddWithValue("@FromUniqueID", FromUniqueID);
                Command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the attachments of one document.
        /// </summary>
        public static void DeleteAttachments(CSliQConnection Connection, string TableName, string UniqueID)
        {
            if (Connection == null)
            {
                return;
            }
            using (SqliteCommand Command = new SqliteCommand("DELETE FROM [" + TableName + "] WHERE [" + UNIQUE_ID +
                "] = @UniqueID", Connection.Connection))
            {
                Command.Parameters.AddWithValue("@UniqueID", UniqueID);
                Command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Makes the table hold exactly the given attachments, each under its own document and
        /// with its own e-mail flag.
        /// </summary>
        public static void ReplaceAllWith(CSliQConnection Connection, string TableName, List<FileAttachment> TheAttachments)
        {
            if (Connection == null)
            {
                return;
            }
            using (SqliteTransaction Transaction = Connection.Connection.BeginTransaction())
            {
                using (SqliteCommand Command = new SqliteCommand("DELETE FROM [" + TableName + "]", Connection.Connection,
                    Transaction))
                {
                    Command.ExecuteNonQuery();
                }
                foreach (FileAttachment Attachment in TheAttachments)
                {
                    Insert(Connection, Transaction, TableName, Attachment, Attachment.UniqueID);
                }
                Transaction.Commit();
            }
        }

        /// <summary>
        /// Makes the given attachments those of the document UniqueID: its earlier ones are
        /// removed. Attachments read from another document are stored as copies.
        /// </summary>
        public static void SaveAttachments(CSliQConnection Connection, string TableName, List<FileAttachment> TheAttachments,
            string UniqueID)
        {
            if (Connection == null)
            {
                return;
            }
            using (SqliteTransaction Transaction = Connection.Connection.BeginTransaction())
            {
                using (SqliteCommand Command = new SqliteCommand("DELETE FROM [" + TableName + "] WHERE [" + UNIQUE_ID +
                    "] = @UniqueID", Connection.Connection, Transaction))
                {
                    Command.Parameters.AddWithValue("@UniqueID", UniqueID);
                    Command.ExecuteNonQuery();
                }
                foreach (FileAttachment Attachment in TheAttachments)
                {
                    Insert(Connection, Transaction, TableName, Attachment, UniqueID);
                }
                Transaction.Commit();
            }
        }

        private static void Insert(CSliQConnection Connection, SqliteTransaction Transaction, string TableName,
            FileAttachment Attachment, string UniqueID)
        {
            using (SqliteCommand Command = new SqliteCommand("INSERT INTO [" + TableName + "] ([" + UNIQUE_ID + "], [" +
                FILENAME + "], [" + DATA + "], [" + EMAIL_OFF + "]) VALUES (@UniqueID, @Filename, @Data, @EmailOff)",
                Connection.Connection, Transaction))
            {
                Command.Parameters.AddWithValue("@UniqueID", UniqueID);
                Command.Parameters.AddWithValue("@Filename", Attachment.Filename);
                Command.Parameters.AddWithValue("@Data", Attachment.Data);
                Command.Parameters.AddWithValue("@EmailOff", Attachment.EmailOff ? 1L : 0L);
                Command.ExecuteNonQuery();
            }
        }

        private static List<FileAttachment> ReadAttachments(SqliteCommand Command)
        {
            DataTable Rows = new DataTable();
            using (SqliteDataAdapter Adapter = new SqliteDataAdapter(Command))
            {
                Adapter.Fill(Rows);
            }
            List<FileAttachment> Result = new List<FileAttachment>();
            foreach (DataRow Row in Rows.Rows)
            {
                byte[] Data = Row[DATA] as byte[];
                if (Data == null)
                {
                    Data = new byte[0];
                }
                Result.Add(new FileAttachment(DataGetterSetters.GetString(FILENAME, Row), Data,
                    DataGetterSetters.GetString(UNIQUE_ID, Row), DataGetterSetters.GetBool(EMAIL_OFF, Row)));
            }
            return Result;
        }
    }
}
