// Stand-in for the maker's form template controls library: only the saved report definition,
// a row of the reports table ("u") with its ID, its name and its definition text.
using System.Data;
using PelviMexDatabaseUtilities;

namespace PelviMexFormTemplateControls
{
    /// <summary>
    /// A saved report: a name plus a definition string. AddToRow writes those two fields, not ID.
    /// </summary>
    public sealed class DatabaseReportDefinition : InterfaceData
    {
        /// <summary>
        /// ID stays -1 until GetFromRow or SetID assigns it.
        /// </summary>
        int ID = -1;

        string mName = "";
        public string Name
        {
            get {return mName;}
            set {mName = value;}
        }

        string mDefinition = "";
        public string Definition
        {
            get {return mDefinition;}
            set {mDefinition = value;}
        }

        public bool GetFromRow(DataRow Row)
        {
            ID = DataGetterSetters.GetInt32("ID", Row);
            Name = DataGetterSetters.GetString("Name", Row);
            Definition = DataGetterSetters.GetString("Definition", Row);
            return true;
        }

        public bool AddToRow(DataRow Row)
        {
            Row["Name"] = Name;
            Row["Definition"] = Definition;
            return true;
        }

        public void SetID(int ID)
        {this.ID = ID;}

        public int GetID()
        {return ID;}
    }
}
