using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the cash denominations and of their counts by date and location.
    /// </summary>
    public class DenomiDB : DataBase
    {
        public void fillByID(DataSet ds, string denomiId)
        {
            fill(ds, "Denomi", "SELECT * FROM Denomi WHERE DenomiId = " + quote(denomiId), string.Empty);
        }

        public DataSet getentityproperty(string denomiId)
        {
            return getDataSet("SELECT Entity.* FROM Denomi JOIN Entity ON Entity.EntityId = '#DENOMI' WHERE Denomi.DenomiId = " + quote(denomiId));
        }

        public DataSet getDenominationList(string filterCondition)
        {
            return getDataSet("SELECT * FROM Denomi" + (string.IsNullOrEmpty(filterCondition) ? string.Empty : " WHERE " + filterCondition) + " ORDER BY Value DESC");
        }

        /// <summary>
        /// Every denomination with the count of it at the location on the date (0 where none was counted) and its amount.
        /// </summary>
        public DataSet getDenomination(string dt, string locId)
        {
            return getDataSet("SELECT Denomi.*, coalesce(DenomiTr.Nos, 0) AS Nos, Denomi.Value * coalesce(DenomiTr.Nos, 0) AS Amount FROM Denomi "
                + "LEFT JOIN DenomiTr ON DenomiTr.DenomiId = Denomi.DenomiId AND DenomiTr.Dt = CAST(" + quote(dt) + " AS date) AND DenomiTr.LocId = " + quote(locId)
                + " ORDER BY Denomi.Value DESC");
        }
    }
}
