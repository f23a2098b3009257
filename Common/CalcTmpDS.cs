namespace Common
{
    /// <summary>
    /// A calculation template (CalcTmpM) and its lines (CalcTmpD).
    /// </summary>
    public class CalcTmpDS : TypedDataSet
    {
        public CalcTmpDS()
        {
            addTable("CalcTmpM", "CalcTmpMId", "Name", "T", "MId");
            addTable("CalcTmpD", "CalcTmpDId", "CalcTmpMId", "SlNo", "Name", "Formula");
        }
    }
}
