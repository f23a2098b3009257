using System.Data;

namespace Common
{
    /// <summary>
    /// The general masters (Allmast): groups (type 1) and entries (type 2).
    /// </summary>
    public class AllmastDS : TypedDataSet
    {
        public AllmastDS()
        {
            DataTable allmast = addTable("Allmast", "AllMastId", "Name", "NameK", "Type", "AllParentId", "AllSuperId", "EntityId",
                "AllLinkId", "AllGrpCode", "AllActId", "InheritId", "NoId", "SecId", "LocId", "OrdNo", "T", "MId");
            // A new entry is one of this database (T 0), as the lists that read T = 0 take it.
            allmast.Columns["T"].DefaultValue = "0";
        }

        public DataTable Allmast
        {
            get { return Tables["Allmast"]; }
        }
    }
}
