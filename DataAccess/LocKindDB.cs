/*
 * Queries LocKind rows by id or by a caller's condition, and finds the Entity row named by a
 * kind's EntityId.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the location kinds.
    /// </summary>
    public class LocKindDB : DataBase
    {
        public void fillByID(KindDS ds, string locKindID)
        {
            fill(ds, "LocKind", "SELECT LocKind.* FROM LocKind WHERE LocKind.LocKindId = " + quote(locKindID), string.Empty);
        }

        public DataSet getentityproperty(string locKindID)
        {
            // An inner join: a kind whose EntityId is null or unmatched yields an empty set.
            return getDataSet("SELECT Entity.* FROM LocKind JOIN Entity ON Entity.EntityId = LocKind.EntityId WHERE LocKind.LocKindId = " + quote(locKindID));
        }

        public DataSet getKindListByCondi(string condiString)
        {
            // The condition goes in unquoted.
            return getDataSet("SELECT LocKind.* FROM LocKind WHERE " + condiString + " ORDER BY LocKind.Name");
        }
    }
}
