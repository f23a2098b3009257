using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the opening balances of the sub accounts opened before the book beginning (AcOpBal).
    /// </summary>
    public class SubAccountOPBalDB : DataBase
    {
        private const string SELECT = "SELECT AcSub.AcmastId, AcSub.Account, AcSub.Name, AcSub.AcParentId, AcSub.LocId, AcSub.SecId, AcSub.AcOpenDt,"
            + " isnull(AcOpBal.OpBal, 0) AS OpBal FROM AcSub LEFT JOIN AcOpBal ON AcOpBal.AcMastId = AcSub.AcmastId WHERE ";

        /// <summary>
        /// Writes the opening balance (OpBal, credit less debit) of each row of the first table of the list
        /// that getAcSubOpBalList read.
        /// </summary>
        public bool updateOpBal(DataSet tempOpBalDs)
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("AcOpBal");
            table.Columns.Add("AcMastId");
            table.Columns.Add("OpBal");
            foreach (DataRow row in tempOpBalDs.Tables[0].Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    table.Rows.Add(row["AcmastId"], row.IsNull("OpBal") ? (object)0 : row["OpBal"]);
                }
            }
            return post(ds, Common.EntryEnum.Update);
        }

        public DataSet getAcSubOpBalList(string condition, string order)
        {
            return getDataSet(SELECT + condition + " ORDER BY " + order);
        }

        public DataSet getAcopProperties(string acmastID)
        {
            return getDataSet(SELECT + "AcSub.AcmastId = '" + (acmastID ?? string.Empty).Replace("'", "''") + "'");
        }
    }
}
