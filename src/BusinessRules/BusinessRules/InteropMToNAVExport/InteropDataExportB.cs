/*
 * Posts InteropDataExportDS data and reads export master and mapping lists through
 * InteropDataExportDB. insert and update run setData, then validate, and post only when validation
 * passes. The result is stored in the isValidated field and returned.
 */
using Common;
using DataAccess;
using System.Data;

namespace BusinessRules
{
    public class InteropDataExportB
    {
        bool isValidated;

        public bool insert(InteropDataExportDS ds, ErrorData errorData)
        {
            setData(ds, EntryEnum.Insert);
            isValidated = validate(ds, errorData, EntryEnum.Insert);
            if (isValidated)
            {
               InteropDataExportDB db = new InteropDataExportDB();

               isValidated = db.post(ds, EntryEnum.Insert);
            }
            return isValidated;
        }

        public bool update(InteropDataExportDS ds, ErrorData errorData)
        {
            setData(ds, EntryEnum.Update);
            isValidated = validate(ds, errorData, EntryEnum.Update);
            if (isValidated)
            {
                InteropDataExportDB db = new InteropDataExportDB();

                isValidated = db.post(ds, EntryEnum.Update);
            }
            return isValidated;
        }

        private bool validate(InteropDataExportDS ds, ErrorData errorData, EntryEnum entry)
        {
            // Always passes; errorData and entry are not used.
            return true;
        } 
        private void setData(InteropDataExportDS ds, EntryEnum entry)
        {
            foreach (DataRow dr in ds.Tables["IntExportDet"].Rows)
            {
                // Deleted rows are skipped because reading or writing their fields throws
                // DeletedRowInaccessibleException.
                if (dr.RowState == DataRowState.Deleted) continue;
                // Each remaining IntExportDet row is stamped with the MID value INTEXPDB before
                // posting.
                dr["MID"] = "INTEXPDB";
            }
        }

        public DataSet getExportMasterList()
        {
            InteropDataExportDB db = new InteropDataExportDB();
            return db.getExportMasterList();
        }

        public DataSet getExportMasterListByID(string ExportMastID)
        {
            InteropDataExportDB db = new InteropDataExportDB();
            return db.getExportMasterListByID(ExportMastID);
        }

        public DataSet getExportMapDetList(string exportMapMastID)
        {
            InteropDataExportDB db = new InteropDataExportDB();
            return db.getExportMapDetList(exportMapMastID);
        }


        public void fillByID(InteropDataExportDS ds, string exportMapMastID)
        {
            InteropDataExportDB db = new InteropDataExportDB();
            db.fillByID(ds, exportMapMastID);
        }
    }
}
