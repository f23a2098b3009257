/*
 * Returns the God category list by forwarding to GodDB.getGodCategory.
 */
using System.Windows.Forms;
using DataAccess;
using System.Data;

namespace BusinessRules
{
    public class God
    {
        public God()
        {

        }

        public DataSet getGodCategory()
        {
            GodDB godDB = new GodDB();
            return godDB.getGodCategory();
        }
    }
}
