using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the godowns: their categories are the general masters of #ALLMAGODCATEGORY.
    /// </summary>
    public class GodDB : AllmastDB
    {
        public DataSet getGodCategory()
        {
            return getGodCategory("#ALLMAGODCATEGORY");
        }
    }
}
