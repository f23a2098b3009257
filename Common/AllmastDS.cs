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
            addTable("Allmast", "AllMastId", "Name", "NameK", "Type", "AllParentId", "AllSuperId", "EntityId",
                "AllLinkId", "AllGrpCode", "AllActId", "InheritId", "NoId", "SecId", "LocId", "OrdNo", "T", "MId");
        }

        public DataTable Allmast
        {
            get { return Tables["Allmast"]; }
        }
    }
}
