using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the party heads: the account head of each party prefix, with its number mask
    /// and its location and section prefixes.
    /// </summary>
    public class AcPartyHeadDB : DataBase
    {
        public void fill(DataSet ds)
        {
            fill(ds, "AcPartyHead", "SELECT * FROM AcPartyHead ORDER BY AcPartyHdPfix", string.Empty);
        }

        public DataSet getByAcPartyHdPropertyList(string acPartyHdPfix)
        {
            return getDataSet("SELECT * FROM AcPartyHead WHERE AcPartyHdPfix = '" + acPartyHdPfix.Replace("'", "''") + "'");
        }
    }
}
