using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the makes (type 2) and their groups (type 1, parent '0').
    /// </summary>
    public class MakeMastDB : DataBase
    {
        public void fillByID(MakeMastDS ds, string makeMastId)
        {
            fill(ds, "MakeMast", "SELECT * FROM MakeMast WHERE MakeMastId = " + quote(makeMastId), string.Empty);
        }

        /// <summary>
        /// The makes with the name of their group.
        /// </summary>
        public DataSet getMakeMastList()
        {
            return getMakeMastListByCondi("MakeMast.Type = 2");
        }

        public DataSet getMakeMastListByCondi(string condition)
        {
            return getDataSet("SELECT MakeMast.*, Grp.Name AS GroupName FROM MakeMast LEFT JOIN MakeMast Grp ON Grp.MakeMastId = MakeMast.ParentId"
                + " WHERE " + condition + " ORDER BY MakeMast.Name");
        }

        /// <summary>
        /// The id of the make or group of this name, or an empty string.
        /// </summary>
        public string getByName(string name)
        {
            return getString("SELECT MakeMastId FROM MakeMast WHERE upper(Name) = upper(" + quote(name) + ")");
        }

        public DataSet getByParetnId(string parentId)
        {
            return getMakeMastListByCondi("MakeMast.ParentId = " + quote(parentId));
        }

        public DataSet getMakeGroupList()
        {
            return getByParetnId("0");
        }

        public DataSet getentityproperty(string makeMastID)
        {
            return getDataSet("SELECT Entity.* FROM MakeMast JOIN Entity ON Entity.EntityId = '#MAKEMAST' WHERE MakeMast.MakeMastId = " + quote(makeMastID));
        }
    }
}
