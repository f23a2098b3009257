using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The goods transfers: the goods notes of a condition in a tally state.
    /// </summary>
    public class GtransferDB : DataBase
    {
        public DataSet getByCondi(string dCondi, int tState)
        {
            return getDataSet("SELECT Goodsmast.* FROM Goodsmast WHERE " + dCondi + " AND isnull(Goodsmast.T, 0) = " + tState
                + " ORDER BY Goodsmast.Dt, Goodsmast.BillNo");
        }
    }
}
