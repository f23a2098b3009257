namespace Common.Model
{
    /// <summary>
    /// The rights of a user on a menu item (1 yes, 0 no), with what the item reads:
    /// its filter (SelectCondi) and table (FromTable), entity, report and report file.
    /// </summary>
    public class Permission
    {
        public int Select { get; set; }
        public int Insert { get; set; }
        public int Modify { get; set; }
        public int Delete { get; set; }
        public int Print { get; set; }
        public int ViewAdv { get; set; }
        public int Post { get; set; }
        public string SelectCondi { get; set; }
        public string FromTable { get; set; }
        public string EntityID { get; set; }
        public string ReportID { get; set; }
        public string CrystalFileName { get; set; }
    }
}
