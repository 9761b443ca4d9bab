namespace TelraDor
{
    using PelviMexDatabaseUtilities;
    using System;
    using System.Data;

    /// <summary>
    /// One text value held in column 0 of its row, like DecimalData holds its decimal. The ID is
    /// read by column name.
    /// </summary>
    public sealed class StringData : InterfaceData
    {
        private string data = "";
        private int id;

        public StringData()
        {
            this.ID = -1;
        }

        public bool AddToRow(DataRow Row)
        {
            Row[0] = this.data;
            return true;
        }

        public int GetID()
        {
            return this.ID;
        }

        public bool GetFromRow(DataRow Row)
        {
            this.ID = DataGetterSetters.GetInt32("ID", Row);
            // A DBNull leaves the current value in place, which is empty on a new instance.
            if (Row[0] != DBNull.Value)
            {
                this.data = Convert.ToString(Row[0]);
            }
            return true;
        }

        public void SetID(int TheID)
        {
            this.ID = TheID;
        }

        public string Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }

        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }
    }
}
