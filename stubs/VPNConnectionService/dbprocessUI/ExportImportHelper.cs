// Part of the head-office stand-in (stubs/VPNConnectionService): the head-office program's export of
// masters to its branches, which the branches name through the service (fillServerData). Each method
// fills ds with the master rows, and their details, of the ids that the branch's query selects, read
// from the head office's own database.
using System.Data;
using DataAccess;

namespace dbprocessUI
{
    public class ExportImportHelper : DataBase
    {
        public void prepareAccountMasterDs(DataSet ds, string idQuery)
        {
            fill(ds, "Acmast", "SELECT * FROM Acmast WHERE AcmastId IN (" + idQuery + ")", string.Empty);
        }

        public void prepareRoleMastDataDs(DataSet ds, string idQuery)
        {
            fill(ds, "Rolemast", "SELECT * FROM Rolemast WHERE RolemastID IN (" + idQuery + ")", string.Empty);
            fill(ds, "UserM", "SELECT * FROM UserM WHERE RolemastID IN (" + idQuery + ")", string.Empty);
        }

        public void prepareConfigMasterDataDs(DataSet ds, string idQuery)
        {
            fill(ds, "ConfigMast", "SELECT * FROM ConfigMast WHERE ConfigMastId IN (" + idQuery + ")", string.Empty);
        }
    }
}
