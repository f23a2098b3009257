/*
 * Reads document transaction types. Both list lookups build a condition for getByCondi, which
 * sorts by OrdNo then Name, and getNoID reads one type's NoId.
 */
using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the document transaction types.
    /// </summary>
    public class DocTrTypeDB : DataBase
    {
        public DataSet getByDocEntityIDCondiString(string condition)
        {
            return getByCondi(condition);
        }

        public DataSet getByCondi(string condition)
        {
            return getDataSet("SELECT DocTrType.* FROM DocTrType WHERE " + condition + " ORDER BY DocTrType.OrdNo, DocTrType.Name");
        }

        public string getNoID(string docTrTypeId)
        {
            // A null id is read as an empty string, and each quote is doubled to keep the literal
            // closed.
            return getString("SELECT NoId FROM DocTrType WHERE DocTrTypeId = '" + (docTrTypeId ?? string.Empty).Replace("'", "''") + "'");
        }

        public DataSet getByID(string docTrTypeId)
        {
            return getByCondi("DocTrType.DocTrTypeId = '" + (docTrTypeId ?? string.Empty).Replace("'", "''") + "'");
        }
    }
}
