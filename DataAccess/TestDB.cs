using System.Data;

namespace DataAccess
{
    /// <summary>
    /// The reads that a test screen makes: a command string, the company details, a lock of the company
    /// record and the head office's database over the sync service.
    /// </summary>
    public class TestDB : DataBase
    {
        /// <summary>
        /// What the command reads, on db (an open connection or a connection string) or on the config's database.
        /// </summary>
        public DataSet getByCommandString(object db, string cmdString)
        {
            return db is string ? getDataSet(cmdString, (string)db) : getDataSet(cmdString, db as IDbConnection);
        }

        /// <summary>
        /// Asks the head office (CentralURL) for the name of its database; throws when it doesn't answer.
        /// </summary>
        public void getDBFromWcf()
        {
            object[] parameters = new object[0];
            new VPN_HelperDB().getServerStringValue("BusinessRules.BusinessHelper", "getDataBaseName", ref parameters);
        }

        /// <summary>
        /// Locks the company record and lets it go; throws at once when another session holds it.
        /// </summary>
        public void lockTest()
        {
            using (IDbConnection connection = GetConnection())
            using (IDbTransaction transaction = connection.BeginTransaction())
            {
                execute("SELECT CompanyId FROM Company FOR UPDATE NOWAIT", connection);
                transaction.Commit();
            }
        }

        /// <summary>
        /// The company details, to be written as XML.
        /// </summary>
        public DataSet getDSForXML()
        {
            return new CompanyDB().getCompanyInfo();
        }

        /// <summary>
        /// The company whose customer id the response text is.
        /// </summary>
        public DataSet getCompDetails(string responseText)
        {
            return new CompanyDB().getCompanyListByCondi("Company.PridalinCustomerId = " + quote(responseText));
        }
    }
}
