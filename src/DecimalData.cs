/*
 * Wraps a single decimal value for DataRow storage, reading and writing the value by column
 * position 0 and the ID by column name.
 */
namespace TelraDor
{
    using PelviMexDatabaseUtilities;
    using System;
    using System.Data;

    public sealed class DecimalData : InterfaceData
    {
        private decimal data = 0.0M;
        private int id;

        public DecimalData()
        {
            this.ID = -1;
            this.data = 0.0M;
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
            this.ID = DataGetterSetters.GetInt32(A.b.av(59), Row);
            // A DBNull column leaves the current value in place, which is 0 for a new instance.
            // Any other content must be a boxed decimal, or the cast throws InvalidCastException.
            if (Row[0] != DBNull.Value)
            {
                this.data = (decimal) Row[0];
            }
            return true;
        }

        public void SetID(int TheID)
        {
            this.ID = TheID;
        }

        public decimal Data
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
