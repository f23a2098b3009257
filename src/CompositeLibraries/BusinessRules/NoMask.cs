/*
 * Checks and saves the rows of a number mask, which is a header row in the "NoMask" table plus
 * ordered element rows in "NoMaskDet". Both insert and update run the same steps in a fixed order.
 * setData first fills blank detail fields with defaults and deletes element rows that have no
 * type. validate then checks the rows and records each failure in the caller's ErrorData. Only
 * when every check passes does NoMaskDB post the DataSet. The remaining public methods pass
 * lookups straight through to NoMaskDB, except getSequenceSaparator, which builds its list of
 * choices in memory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;

using Common;
using DataAccess;
using BusinessRules;

namespace BusinessRules
{
    public class NoMask
    {
        /// <summary>
        /// Holds the result of the most recent insert or update and is overwritten on every such
        /// call; fillByID and the query methods never read it.
        /// </summary>
        private bool isValidated;
        #region  CRUD OPeration
        /// <summary>
        /// Returns false without touching the database when validation fails; the messages
        /// explaining why are left in errorData.
        /// </summary>
        public bool insert(NoMaskDS ds, ErrorData errorData)
        {
            // setData has to run before validate: it replaces null detail values with 0 or an
            // empty string and removes untyped rows, so validate and the string comparisons below
            // work on those values.
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated == true)
            {
                NoMaskDB nomask = new NoMaskDB();
                // The save result replaces the validation result, so a true return means the rows
                // both passed validation and were posted as a new entry.
                isValidated = nomask.post(ds, Common.EntryEnum.NEW);
            }
            return isValidated;
        }
        /// <summary>
        /// Same sequence as insert, except the DataSet is posted with EntryEnum.UPDATE.
        /// </summary>
        public bool update(NoMaskDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData);
            if (isValidated == true)
            {
                NoMaskDB nomask = new NoMaskDB();
                isValidated = nomask.post(ds, Common.EntryEnum.UPDATE);

            }
            return isValidated;
        }
        /// <summary>
        /// Loads the mask with the given id into the caller's DataSet through NoMaskDB; no defaults
        /// or validation are applied.
        /// </summary>
        public void fillByID(NoMaskDS ds, String NoMaskID)
        {
            NoMaskDB nomask = new NoMaskDB();
            nomask.fillByID(ds, NoMaskID);
        }
        #endregion
        #region " validate "
        /// <summary>
        /// Runs every check instead of stopping at the first failure, so the user sees all problems
        /// at once; each failure adds a message through BusinessHelper.logerror.
        /// </summary>
        private bool validate(NoMaskDS ds, ErrorData errorData)
        {
            bool isValid = true;
            foreach (DataRow dr in ds.Tables["NoMaskDet"].Rows)
            {
                // Rows that are deleted or detached are skipped, which includes the untyped rows
                // that setData has just deleted.
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {

                    if (dr["Saparator"] == null || dr["Saparator"] == DBNull.Value)
                    {
                        // The non-short-circuit & lets logerror run and record its message even
                        // when isValid is already false.
                        isValid = isValid & BusinessHelper.logerror("", "Select Saparator ", errorData);
                       
                    }
                    // Any element with a non-zero width must carry a prefix character; for
                    // example, ElementWidth 3 with PrefixChar "" logs an error.
                    if (dr["ElementWidth"] != null && dr["ElementWidth"] != DBNull.Value && dr["ElementWidth"].ToString() != "0" && dr["PrefixChar"].ToString() == string.Empty)
                    {
                        isValid = isValid & BusinessHelper.logerror("", " Enter Prefix Charector for ElementWidth > 0 rows ", errorData);
                    }

                    if (dr["Saparator"] != null || dr["Saparator"] != DBNull.Value)
                    {
                        // A row whose Saparator is "0" must have a non-zero ElementWidth.
                        if (dr["Saparator"].ToString() == "0" && dr["ElementWidth"].ToString() == "0")
                        {
                            isValid = isValid & BusinessHelper.logerror("", " Select the Element Width for Saparator is N/A rows ", errorData);

                        }
                    }
                    DataRow[] _rows;
                    // The order value is quoted in the filter and compared against the column.
                    // Select returns only current rows, so deleted rows are not counted. When two
                    // rows share an order, each of them logs the duplicate message, so the message
                    // appears twice.
                    _rows = ds.Tables["NoMaskDet"].Select("NoElementOrd='" + dr["NoElementOrd"] + "'");
                    if (_rows.Length > 1)
                    {

                        isValid = isValid & BusinessHelper.logerror(" ", " Select Proper Element Order[Duplicate Not Allowed] ", errorData);
                        
                    }
                }
            }


            // The filter "1=1" makes Compute use every row. The element with the lowest order must
            // not have SaparatorPosition "0" while it has a separator.
            object minElementOrder = ds.Tables["NoMaskDet"].Compute("Min(NoElementOrd)", "1=1");
            DataRow[] arrdr;
            arrdr = ds.Tables["NoMaskDet"].Select("NoElementOrd='" + minElementOrder + "'");
            if (arrdr.Length > 0 && arrdr[0]["saparator"].ToString() != string.Empty && arrdr[0]["SaparatorPosition"].ToString() == "0")
            {
                isValid = isValid & BusinessHelper.logerror(" ", " Invalid Saparator Position for Element Order " + minElementOrder.ToString(), errorData);
            }

            // In the same way, the element with the highest order must not have SaparatorPosition
            // "1" while it has a separator.
            object maxElementOrder = ds.Tables["NoMaskDet"].Compute("Max(NoElementOrd)", "1=1");
            arrdr = ds.Tables["NoMaskDet"].Select("NoElementOrd='" + maxElementOrder + "'");
            if (arrdr.Length > 0 && arrdr[0]["saparator"].ToString() != string.Empty && arrdr[0]["SaparatorPosition"].ToString() == "1")
            {
                isValid = isValid & BusinessHelper.logerror(" ", " Invalid Saparator Position for Element Order " + maxElementOrder.ToString(), errorData);
            }

            int refOrder = 0;
            int checkOrder = 0;

            // Only the first row of each type is used. If the mask has a type 6 element, it must
            // sit directly after the type 5 element: with type 5 at order 3, type 6 must be at
            // order 4. If there is no type 6 row, checkOrder stays 0 and the check is skipped.
            arrdr = ds.Tables["NoMaskDet"].Select("noelementType= 5");
            if (arrdr.Length > 0)
            {
                refOrder = arrdr[0]["NoElementOrd"] == null ? 0 : int.Parse(arrdr[0]["NoElementOrd"].ToString());
            }

            arrdr = ds.Tables["NoMaskDet"].Select("noelementType= 6");
            if (arrdr.Length > 0)
            {
                checkOrder = arrdr[0]["NoElementOrd"] == null ? 0 : int.Parse(arrdr[0]["NoElementOrd"].ToString());
            }

            if (checkOrder != 0 && refOrder + 1 != checkOrder)
            {
                isValid = isValid & BusinessHelper.logerror("", " No SFix Element Order Should be After VCNo ", errorData);
            }

            string noGenCode;


            // The header's NoGenCode must agree with the element types. This check only runs when
            // NoMaskType is not "1", and it reads the first header row.
            if (ds.Tables["NoMask"].Rows[0]["NoMaskType"] != null && ds.Tables["NoMask"].Rows[0]["NoMaskType"].ToString() != "1")
            {
                noGenCode = ds.Tables["NoMask"].Rows[0]["NoGenCode"].ToString();
                // With code "L" the mask needs a type 1 element, and with "S" it needs a type 2
                // element.
                if (noGenCode == "L" && ds.Tables["NoMaskDet"].Select("NoElementType=1 ").Length == 0)
                {
                    isValid = isValid & BusinessHelper.logerror(" ", "No GenCode and No Mask is Mismatch", errorData);

                }
                if (noGenCode == "S" && ds.Tables["NoMaskDet"].Select("NoElementType=2 ").Length == 0)
                {
                    isValid = isValid & BusinessHelper.logerror(" ", "No GenCode and No Mask is Mismatch", errorData);
                }

                // "LS" needs both type 1 and type 2 elements, and "DT" needs both type 7 and type
                // 8. If either is missing, the same mismatch message is logged.
                if (noGenCode == "LS")
                {
                    if (ds.Tables["NoMaskDet"].Select("NoElementType=1 ").Length == 0 || ds.Tables["NoMaskDet"].Select("NoElementType=2 ").Length == 0)
                    {
                        isValid = isValid & BusinessHelper.logerror(" ", "No GenCode and No Mask is Mismatch", errorData);
                    }
                }
                if (noGenCode == "DT")
                {
                    if (ds.Tables["NoMaskDet"].Select("NoElementType=8 ").Length == 0 || ds.Tables["NoMaskDet"].Select("NoElementType=7 ").Length == 0)
                    {
                        isValid = isValid & BusinessHelper.logerror(" ", "No GenCode and No Mask is Mismatch", errorData);
                    }
                }
            }



            return isValid;
        }

        /// <summary>
        /// Normalises each live detail row in place. NoElementType, ElementWidth and NoElementOrd
        /// default to 0, while Saparator and PrefixChar default to an empty string.
        /// </summary>
        private void setData(NoMaskDS ds)
        {
            foreach (DataRow dr in ds.Tables["NoMaskDet"].Rows)
            {
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    if (dr["NoElementType"] == null || dr["NoElementType"] == DBNull.Value)
                    {
                        dr["NoElementType"] = 0;
                    }
                    if (dr["Saparator"] == null || dr["Saparator"] == DBNull.Value)
                    {
                        dr["Saparator"] = string.Empty;
                    }
                    if (dr["PrefixChar"] == null || dr["PrefixChar"] == DBNull.Value)
                    {
                        dr["PrefixChar"] = string.Empty;
                    }
                    if (dr["ElementWidth"] == null || dr["ElementWidth"] == DBNull.Value || dr["ElementWidth"].ToString() == string.Empty)
                    {
                        dr["ElementWidth"] = 0;
                    }
                    if (dr["NoElementOrd"] == null || dr["NoElementOrd"] == DBNull.Value || dr["NoElementOrd"].ToString() == string.Empty)
                    {
                        dr["NoElementOrd"] = 0;
                    }
                }
            }

            // Any row whose type is still 0 after defaulting, for example a blank grid line, is
            // marked deleted. That way it is neither validated nor posted as a live element.
            DataRow[] _rows = ds.Tables["NoMaskDet"].Select("NoElementType = 0 ");
            if (_rows.Length > 0)
            {
                foreach (DataRow _dr in _rows)
                {
                    _dr.Delete();
                }
            }
        }


        #endregion
        #region " Query Methods "
        public DataSet getNoMaskList()
        {
            NoMaskDB noMask = new NoMaskDB();
            return noMask.getNoMaskList();
        }
        /// <summary>
        /// Builds the choices for the separator drop-down in memory. Each row holds the stored
        /// value followed by its display text.
        /// </summary>
        public DataSet getSequenceSaparator()
        {
            DataSet ds = new DataSet();
            DataTable dtsaparator = new DataTable("tblSS");
            dtsaparator.Columns.Add("tblId", typeof(System.String));
            dtsaparator.Columns.Add("Name", typeof(System.String));
            dtsaparator.Rows.Add("/", "/");
            dtsaparator.Rows.Add("-", "-");
            // The empty value is shown as "N/A". It matches the empty string that setData stores
            // when no separator is chosen.
            dtsaparator.Rows.Add("", "N/A");
            ds.Tables.Add(dtsaparator);
            return ds;
        }
        public DataSet NoMaskDependency(string strNoMaskID)
        {
            NoMaskDB noMask = new NoMaskDB();
            return noMask.NoMaskDependency(strNoMaskID);
        }
        /// <summary>
        /// Delegates to NoMaskDB; Nomast.getNoMaskIdByNoMastID reaches NoMaskDB through this
        /// method.
        /// </summary>
        public string getNoMaskIdByNoMastID(string strNoMastId)
        {
            NoMaskDB noMask = new NoMaskDB();
            return noMask.getNoMaskIdByNoMastID(strNoMastId);
        }
        #endregion
    }
}
