using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the units.
    /// </summary>
    public class UnitDB : DataBase
    {
        private const string LIST = "SELECT Unit.*, Allmast.Name AS UnitType FROM Unit LEFT JOIN Allmast ON Allmast.AllMastId = Unit.UnitTypeId WHERE ";

        public void fillByID(UnitDS ds, string unitId)
        {
            fill(ds, "Unit", "SELECT * FROM Unit WHERE UnitId = " + quote(unitId), string.Empty);
        }

        public DataSet getUnit()
        {
            return getUnit("1 = 1");
        }

        public DataSet getUnit(string condition)
        {
            return getDataSet("SELECT * FROM Unit WHERE " + condition + " ORDER BY UnitName");
        }

        /// <summary>
        /// The id of the unit of this name, or an empty string.
        /// </summary>
        public string getByName(string name)
        {
            return getString("SELECT UnitId FROM Unit WHERE upper(UnitName) = upper(" + quote(name) + ")");
        }

        public DataSet getListByUnitId(string unitID)
        {
            return getUnit("UnitId = " + quote(unitID));
        }

        /// <summary>
        /// The units with the name of their type.
        /// </summary>
        public DataSet getUnitList()
        {
            return getUnitListByCondi("1 = 1");
        }

        public DataSet getUnitListByCondi(string condition)
        {
            return getDataSet(LIST + condition + " ORDER BY Unit.UnitName");
        }

        public DataSet getSimpleUnit()
        {
            return getUnit("UnitTypeId = '#S1'");
        }

        /// <summary>
        /// The simple unit and the compound units that convert to it.
        /// </summary>
        public DataSet getCompUnitListbySimpID(string simpUnitId)
        {
            return getUnit("UnitId = " + quote(simpUnitId) + " OR ConvUnitId = " + quote(simpUnitId));
        }

        public DataSet getByConvUnitId(string unitId)
        {
            return getUnit("ConvUnitId = " + quote(unitId));
        }

        /// <summary>
        /// How many basic units the unit holds; 0 for a unit that isn't there.
        /// </summary>
        public decimal getConvQtyByUnitId(string unitID)
        {
            string convQty = getString("SELECT ConvQty FROM Unit WHERE UnitId = " + quote(unitID));
            return convQty == string.Empty ? 0 : decimal.Parse(convQty);
        }

        public DataSet getentityproperty(string unitId)
        {
            return getDataSet("SELECT Entity.* FROM Unit JOIN Entity ON Entity.EntityId = '#UNIT' WHERE Unit.UnitId = " + quote(unitId));
        }
    }
}
