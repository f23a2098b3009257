using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the calculation templates (CalcTmpM) and their lines (CalcTmpD).
    /// </summary>
    public class CalcTmpDB : DataBase
    {
        public void fillByID(CalcTmpDS ds, string calcTmpMId)
        {
            string id = (calcTmpMId ?? string.Empty).Replace("'", "''");
            fill(ds, "CalcTmpM", "SELECT * FROM CalcTmpM WHERE CalcTmpMId = '" + id + "'", string.Empty);
            fill(ds, "CalcTmpD", "SELECT * FROM CalcTmpD WHERE CalcTmpMId = '" + id + "' ORDER BY SlNo", string.Empty);
        }

        /// <summary>
        /// The properties of the entity of the templates, when the template exists.
        /// </summary>
        public DataSet getentityproperty(string calcTmpMId)
        {
            return getDataSet("SELECT Entity.* FROM Entity WHERE Entity.EntityId = '#CALCTMP' AND EXISTS (SELECT 1 FROM CalcTmpM WHERE CalcTmpMId = '" + (calcTmpMId ?? string.Empty).Replace("'", "''") + "')");
        }

        public DataSet getCalcTmpMList(string condition)
        {
            return getDataSet("SELECT * FROM CalcTmpM WHERE " + condition + " ORDER BY Name");
        }

        public DataSet getCalcTmps()
        {
            return getCalcTmpMList("1=1");
        }

        /// <summary>
        /// The lines of a template in their order.
        /// </summary>
        public DataSet getCalcTmpByID(string calcTmpID)
        {
            return getDataSet("SELECT * FROM CalcTmpD WHERE CalcTmpMId = '" + (calcTmpID ?? string.Empty).Replace("'", "''") + "' ORDER BY SlNo");
        }
    }
}
