/*
 * Pass-through wrappers: each method creates a new TestDB and forwards its arguments, so all
 * behaviour, including what cmdString and responseText mean, lives in TestDB.
 */
using System.Data;
using DataAccess;


namespace BusinessRules
{
    public class Test
    {
        public DataSet getByCommandString(object db, string cmdString)
        {
            TestDB testDB = new TestDB();
            return testDB.getByCommandString(db, cmdString);
        }
        /// <summary>
        /// Returns nothing; any effect happens inside TestDB.
        /// </summary>
        public void getDBFromWcf()
        {
            TestDB testDB = new TestDB();
            testDB.getDBFromWcf();
        }
        public void lockTest()
        {
            TestDB testDB = new TestDB();
            testDB.lockTest();
        }
        public DataSet getDSForXML()
        {
            TestDB testDB = new TestDB();
            return testDB.getDSForXML();
        }
        public DataSet getCompDetails(string responseText)
        {
            TestDB objDB = new TestDB();
            return objDB.getCompDetails(responseText);
        }
    }
}
