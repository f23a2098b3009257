/*
 * Forwards report-query lookups to QueryDB, creating a new QueryDB for each call and returning its
 * result unchanged. It returns either a DataSet of query masters for a report type or, for one
 * master ID, the query or order string in its plain and Cry forms.
 */
using DataAccess;
using Common.Model;
using Common;
using System.Data;

namespace BusinessRules
{
   public class Query
    {
       public Query()
       { }
       public DataSet getQryMastList(string reportType)
       {
           QueryDB queryDB = new QueryDB();
           return queryDB.getQryMastList(reportType);
       }
       /// <summary>
       /// mastID is passed through as given, and the returned string comes directly from QueryDB.
       /// </summary>
       public string getQryStrByID(string mastID)
       {
           QueryDB queryDB = new QueryDB();
           return queryDB.getQryStrByID(mastID);
       }
       public string getCryQryStrByID(string mastID)
       {
           QueryDB queryDB = new QueryDB();
           return queryDB.getCryQryStrByID(mastID);
       }
       public string getOrderStrByID(string mastID)
       {
           QueryDB queryDB = new QueryDB();
           return queryDB.getOrderStrByID(mastID);
       }
       public string getCryOrderStrByID(string mastID)
       {
           QueryDB queryDB = new QueryDB();
           return queryDB.getCryOrderStrByID(mastID);
       }
    }
}
