using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the Form 515 entries, given for the goods notes (Goodsmast).
    /// </summary>
    public class Form515DB : DataBase
    {
        public void fillByID(Form515DS ds, string form515Id)
        {
            fill(ds, "Form515", "SELECT * FROM Form515 WHERE Form515Id = " + quote(form515Id), string.Empty);
        }

        public DataSet getentityproperty(string form515Id)
        {
            return getDataSet("SELECT Entity.* FROM Form515 JOIN Entity ON Entity.EntityId = '#FORM515' WHERE Form515.Form515Id = " + quote(form515Id));
        }

        public DataSet getForm515ListByCondi(string condiString)
        {
            return getDataSet("SELECT Form515.* FROM Form515 WHERE " + condiString + " ORDER BY Form515.Dt, Form515.Form515No");
        }

        /// <summary>
        /// The voucher types of Form 515 (the sub-types under #F515).
        /// </summary>
        public DataSet getF515Vctype()
        {
            return getDataSet("SELECT Allmast.* FROM Allmast WHERE Allmast.Type = 2 AND Allmast.AllParentId = '#F515' ORDER BY Allmast.OrdNo, Allmast.Name");
        }

        /// <summary>
        /// The live goods notes of the condition that have no Form 515 yet.
        /// </summary>
        public DataSet getPendingList(string strCondi)
        {
            return getDataSet("SELECT Goodsmast.*, Acmast.Account FROM Goodsmast LEFT JOIN Acmast ON Acmast.AcmastId = Goodsmast.AcmastId"
                + " WHERE isnull(Goodsmast.R, 0) = 0 AND NOT EXISTS (SELECT 1 FROM Form515 WHERE Form515.GoodsMastId = Goodsmast.GoodsmastId)"
                + " AND " + (string.IsNullOrEmpty(strCondi) ? "1=1" : strCondi) + " ORDER BY Goodsmast.Dt, Goodsmast.BillNo");
        }

        public DataSet getByGoodsMastId(string strGoodsMastId)
        {
            return getForm515ListByCondi("Form515.GoodsMastId = " + quote(strGoodsMastId));
        }

        public DataSet getByForm515Id(string strForm515Id)
        {
            return getForm515ListByCondi("Form515.Form515Id = " + quote(strForm515Id));
        }

        /// <summary>
        /// The register: each Form 515 of the condition with its goods note's number and party.
        /// </summary>
        public DataSet getForm515Reg(string strCondi)
        {
            return getDataSet("SELECT Form515.*, Goodsmast.BillNo AS DcNo, Goodsmast.AcmastId, Acmast.Account FROM Form515"
                + " LEFT JOIN Goodsmast ON Goodsmast.GoodsmastId = Form515.GoodsMastId LEFT JOIN Acmast ON Acmast.AcmastId = Goodsmast.AcmastId"
                + " WHERE " + (string.IsNullOrEmpty(strCondi) ? "1=1" : strCondi) + " ORDER BY Form515.Dt, Form515.Form515No");
        }
    }
}
