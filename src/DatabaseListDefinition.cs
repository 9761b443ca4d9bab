/*
 * Holds a versioned definition string with its database ID, and copies Version and Definition to
 * and from a DataRow through CSliQADOBase helpers.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using PelviMexDatabaseUtilities;
using PelviMexUtilities;

namespace TelraDor
{
    public sealed class DatabaseListDefinition : InterfaceData
    {
	    int ID = -1;

	   	int mVersion;
		public int Version
		{
			get {return mVersion;}
			set {mVersion = value;}
		}

	   	string mDefinition;
		public string Definition
		{
			get {return mDefinition;}
			set {mDefinition = value;}
		}

		public bool GetFromRow(DataRow Row)
		{
			ID = CSliQADOBase.ValueAsInt(Row, DBFieldName.ID);
			Version = CSliQADOBase.ValueAsInt(Row, DBFieldName.VERSION);
			Definition = CSliQADOBase.ValueAsString(Row, DBFieldName.DEFINITION);
			return true;
		}

		/// <summary>
		/// ID is not written to the row; it is set only by GetFromRow or SetID.
		/// </summary>
		public bool AddToRow(DataRow Row)
		{
			Row[DBFieldName.VERSION] = Version;
			Row[DBFieldName.DEFINITION] = Definition;
			return true;
		}

        public void SetID(int ID)
        {this.ID = ID;}

        public int GetID()
        {return ID;}
    }
}
