using System;
using System.Data;

namespace Common
{
    /// <summary>
    /// A holiday list (HoliDayMast) and its dates (HoliDayDet, keyed by list and date;
    /// R 2 marks a date taken off the list).
    /// </summary>
    public class HolidayMDS : TypedDataSet
    {
        public HolidayMDS()
        {
            addTable("HoliDayMast", "HoliDayMastID", "Name", "FromDt", "ToDt", "T", "MId");
            DataTable det = addTable("HoliDayDet", "HoliDayMastID", "Dt", "Name", "Type", "R");
            det.PrimaryKey = null;
            det.Columns["Dt"].DataType = typeof(DateTime);
            det.PrimaryKey = new DataColumn[] { det.Columns["HoliDayMastID"], det.Columns["Dt"] };
        }
    }
}
