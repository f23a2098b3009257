/*
 * Passes a master-id lookup straight to DNoteTermDB and returns its DataSet unchanged; the class
 * holds no state.
 */
using System.Data;
using DataAccess;
using Common;

namespace BusinessRules
{
    public class DOTerm
    {        
        public DOTerm()
        {
        }

        public DataSet getSubNoValuelistByDNoteMastId(string strDNoteMastID)
        {
            DataAccess.DNoteTermDB cl = new DataAccess.DNoteTermDB();
            return cl.getSubNoValuelistByDNoteMastId(strDNoteMastID);
        }

        
    }
}
