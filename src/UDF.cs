/*
 * Helper routines that rewrite rows in place before display. They add a day count from a date
 * column, negate a balance, and carry a running balance with a Dr/Cr label. They also split a
 * signed balance into separate debit and credit columns, alternate a 0/1 colour code between
 * groups of equal keys, and price a quantity by a rate. The class has no fields, so each method
 * works only on the DataSet, DataView or row array passed in and returns nothing; the DataSet
 * methods read only its first table. Throughout, a positive balance is labelled or filed as Cr and
 * a negative one as Dr.
 */
using System;
using System.Data;
using Common;

namespace BusinessRules 
{
    /// <summary>
    /// Summary description for UDF.
    /// </summary>
    public class UDF 
    {
        public UDF()	{		}

        //********** Client Side method to split the NoofDays Column  ***************************
        public void addNoOfDaysColumn(DataSet ds, string dateColumnName, string asonDate)
        {
            // DateTime.Parse reads the as-on date in the current culture; each row's count is this
            // date minus the row's date, so rows dated after it get a negative count.
            DateTime end = DateTime.Parse(asonDate);
            // The Int32 column is added only when absent, so calling this again on the same
            // DataSet just overwrites the earlier counts.
            if (ds.Tables[0].Columns.Contains("NoOfDays") == false)
                ds.Tables[0].Columns.Add("NoOfDays", typeof(System.Int32));
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The cast needs every value in dateColumnName to be a DateTime. TimeSpan.Days
                // keeps whole days, truncating toward zero: a gap of 10 days 20 hours stores 10,
                // and a gap of minus 1 day 5 hours stores -1.
                TimeSpan totalTime = end.Subtract(((DateTime)dr[dateColumnName]));
                dr["NoOfDays"] = totalTime.Days;


            }
        }
        /// <summary>
        /// Flips the sign of the decimal column bal in every row of the first table, so -40 becomes
        /// 40; running it twice restores the original values. Each bal must be a non-null decimal
        /// for the cast.
        /// </summary>
        public void swapBal(DataSet ds)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                dr["bal"] = (System.Decimal)dr["bal"] * -1;
            }
        }

        //********** Client Side method to fill the Running Balance and its Dr/Cr Status  ***************************
        public void runningBal(DataView dv, string strFieldName1, string strFieldName2, decimal decParaOpbal)
        {
            // Uses the default amount columns DR and CR; the view's own Sort and RowFilter decide
            // which rows are covered and in what order the balance runs.
            runningBalance(dv, "DR", "CR", strFieldName1, strFieldName2, decParaOpbal);
        }
        public void runningBal(DataView dv, string drFieldName, string crFieldName, string strFieldName1, string strFieldName2, decimal decParaOpbal)
        {
            runningBalance(dv, drFieldName, crFieldName, strFieldName1, strFieldName2, decParaOpbal);
        }
        public void runningBal(DataSet ds, string strFieldName1, string strFieldName2, decimal decParaOpbal)
        {
            // Runs over the first table's DefaultView, so any Sort or RowFilter already set on
            // that view fixes the order and the rows covered.
            runningBalance(ds.Tables[0].DefaultView, "DR", "CR", strFieldName1, strFieldName2, decParaOpbal);
        }
        public void runningBal(DataSet ds, string drFieldName, string crFieldName, string strFieldName1, string strFieldName2, decimal decParaOpbal)
        {
            runningBalance(ds.Tables[0].DefaultView, drFieldName, crFieldName, strFieldName1, strFieldName2, decParaOpbal);
        }
        /// <summary>
        /// Shared worker for all four runningBal overloads. It walks the view in its current order
        /// and carries the balance forward, so each row gets previous balance + credit - debit,
        /// starting from decParaOpbal. DBNull amounts count as 0; others are parsed from their
        /// string form as decimals. The balance goes into strFieldName1. When strFieldName2 is
        /// non-empty it gets Dr for a negative balance, Cr for a positive one and an empty string
        /// at zero. Example: opening 100 with DR 30 gives 70 Cr; a next row with DR 100 gives -30
        /// Dr.
        /// </summary>
        private void runningBalance(DataView dv, string drFieldName, string crFieldName, string strFieldName1, string strFieldName2, decimal decParaOpbal)
        {
            string strDrAcOp;
            decimal decOpbal;
            decimal decDrAmt;
            decimal decCrAmt;
            decimal decBalAmt;
            strDrAcOp = string.Empty;
            decOpbal = decParaOpbal;
            decDrAmt = 0;
            decCrAmt = 0;
            decBalAmt = 0;
            foreach (DataRowView dr in dv)
            {
                decDrAmt = dr[drFieldName] == System.DBNull.Value ? 0 : decimal.Parse(dr[drFieldName].ToString());
                decCrAmt = dr[crFieldName] == System.DBNull.Value ? 0 : decimal.Parse(dr[crFieldName].ToString());
                decBalAmt = decOpbal + decCrAmt - decDrAmt;
                // Storing the new balance as the next opening balance is what chains each row to
                // the one before it.
                decOpbal = decBalAmt;

                dr[strFieldName1] = decBalAmt;
                if (strFieldName2 != string.Empty)
                {
                    if (decBalAmt < 0)
                    {
                        strDrAcOp = "Dr";
                    }
                    else if (decBalAmt > 0)
                    {
                        strDrAcOp = "Cr";
                    }
                    else
                    {
                        strDrAcOp = string.Empty;
                    }
                    dr[strFieldName2] = strDrAcOp;
                }
            }
        }
        //********** Client Side method to fill the Running Balance and Status  ***************************
        //Use it only in the DataTable.Select() Arraykind of things
        public void fillRunningBalance(DataRow[] foundRows, string drFieldName, string crFieldName, string strFieldName1, string strFieldName2, decimal decParaOpbal)
        {
            // Same rule as runningBalance, but over a row array such as DataTable.Select returns.
            // The array's order is the order the balance runs in, and an empty array changes
            // nothing. Reading a deleted row's field throws, so the array should hold current
            // rows, as Select returns by default.
            if (foundRows.Length > 0)
            {
                string strDrAcOp;
                decimal decOpbal;
                decimal decDrAmt;
                decimal decCrAmt;
                decimal decBalAmt;
                strDrAcOp = string.Empty;
                decOpbal = decParaOpbal;
                decDrAmt = 0;
                decCrAmt = 0;
                decBalAmt = 0;
                foreach (DataRow dr in foundRows)
                {
                    decDrAmt = dr[drFieldName] == System.DBNull.Value ? 0 : decimal.Parse(dr[drFieldName].ToString());
                    decCrAmt = dr[crFieldName] == System.DBNull.Value ? 0 : decimal.Parse(dr[crFieldName].ToString());
                    decBalAmt = decOpbal + decCrAmt - decDrAmt;
                    decOpbal = decBalAmt;

                    dr[strFieldName1] = decBalAmt;
                    // Example: an opening balance of -50 with CR 50 gives 0, so the status column
                    // is set to an empty string rather than Dr or Cr.
                    if (strFieldName2 != string.Empty)
                    {
                        if (decBalAmt < 0)
                        {
                            strDrAcOp = "Dr";
                        }
                        else if (decBalAmt > 0)
                        {
                            strDrAcOp = "Cr";
                        }
                        else
                        {
                            strDrAcOp = string.Empty;
                        }
                        dr[strFieldName2] = strDrAcOp;
                    }
                }
            }
        }

        //********** Client Side method to split the Bal Field as DrBal or CrBal  ***************************
        public void splitBalAsDrBalCrBal(DataSet ds, string strSplitFieldName, string strFieldDr, string strFieldCr)
        {
            // Turns a signed balance into two non-negative columns. A positive value goes to
            // strFieldCr with strFieldDr set to 0; a negative one is negated into strFieldDr with
            // strFieldCr set to 0. For example, -25 gives Dr 25 and Cr 0.
            DataRow dr;
            decimal i = decimal.Zero;
            for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
            {
                dr = ds.Tables[0].Rows[j];
                // Deleted rows are skipped because reading their fields throws
                // DeletedRowInaccessibleException.
                if (dr.RowState != DataRowState.Deleted)
                {
                    if (dr[strSplitFieldName] == System.DBNull.Value)
                        i = decimal.Zero;
                    else
                        i = decimal.Parse(dr[strSplitFieldName].ToString());

                    // A zero or DBNull balance matches neither branch, so both target columns keep
                    // whatever they held before.
                    if (i > decimal.Zero)
                    {
                        dr[strFieldCr] = i;
                        dr[strFieldDr] = 0;
                    }
                    if (i < decimal.Zero)
                    {
                        dr[strFieldDr] = i * -1;
                        dr[strFieldCr] = 0;
                    }
                }
            }
        }

        //********** Client Side method to fill the Bal Status as Dr or Cr  ***************************
        public void fillBalStatus(DataSet ds, string balFieldName, string statusFieldName)
        {
            // Labels each row from the sign of balFieldName: negative is Dr, positive is Cr. A
            // zero balance leaves the status cell untouched rather than clearing it. The balance
            // is parsed from its string form, so it must be non-null and numeric.
            decimal decBal;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                decBal = decimal.Parse(dr[balFieldName].ToString());
                if (decBal < 0)
                {
                    dr[statusFieldName] = "Dr";
                }
                else if (decBal > 0)
                {
                    dr[statusFieldName] = "Cr";
                }
            }
        }


        //********** Client Side method to color code rows by the key field  ***************************
        public void sqlColor(DataSet ds, string strKeyFieldName)
        {
            // Gives each row a COLORCODE of 0 or 1 that stays the same while strKeyFieldName
            // repeats and flips when it changes, so alternate shading marks groups. Keys A, A, B,
            // C, C give 0, 0, 1, 0, 0. It works in table order, so rows must already be sorted by
            // the key for each group to get one code.
            BusinessHelper.createColumn(ds, "COLORCODE", "INTEGER");
            if (ds == null || ds.Tables[0].Rows.Count == 0)
                return;
            DataRow currRow;
            DataRow prevRow = null;
            int colourCode = 0;
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                currRow = ds.Tables[0].Rows[i];

                if (i != 0)
                {
                    prevRow = ds.Tables[0].Rows[i - 1];
                    // The previous row's code is read back from the row just written, so the
                    // column must hold values whose string form parses as an int.
                    colourCode = int.Parse(ds.Tables[0].Rows[i - 1]["COLORCODE"].ToString());
                }

                if (i == 0)
                {
                    currRow["COLORCODE"] = 0;
                    continue;
                }
                // Keys are compared by their string form, so DBNull and an empty string count as
                // the same key.
                if (currRow[strKeyFieldName].ToString() == prevRow[strKeyFieldName].ToString())
                {
                    currRow["COLORCODE"] = colourCode;
                    continue;
                }

                currRow["COLORCODE"] = colourCode == 0 ? 1 : 0;
            }
        }
        //********** Client Side method to Fill the Amount By QtyRatexBalQty  ***************************
        public void fillAmount(DataSet ds, string strFillFieldName, string strRateFieldName)
        {
            // The fill column is added as Double only when the table lacks it.
            if (ds.Tables[0].Columns.Contains(strFillFieldName) == false)
                ds.Tables[0].Columns.Add(strFillFieldName, typeof(System.Double));
            string strRate;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // A null or DBNull rate is read as 0.00, which makes the amount 0 whatever the
                // quantity.
                strRate = dr[strRateFieldName] == null || dr[strRateFieldName] == System.DBNull.Value ? "0.00" : dr[strRateFieldName].ToString();
                // StockCount picks the quantity column: M uses BalMQty, T uses BalTQty, and any
                // other value, empty included, uses BalQty. For example, rate 2.5 with StockCount
                // T and BalTQty 4 stores 10. The quantity is parsed from its string form, so the
                // chosen column must hold a number.
                switch (dr["StockCount"].ToString())
                {
                    case "M":
                        dr[strFillFieldName] = decimal.Parse(strRate) * decimal.Parse(dr["BalMQty"].ToString());
                        break;
                    case "T":
                        dr[strFillFieldName] = decimal.Parse(strRate) * decimal.Parse(dr["BalTQty"].ToString());
                        break;
                    default:
                        dr[strFillFieldName] = decimal.Parse(strRate) * decimal.Parse(dr["BalQty"].ToString());
                        break;
                }
            }
        }
        /// <summary>
        /// we use this function in PM UI(account name display) where AcParent and AcParentK columns are there
        /// </summary>
        /// <param name="ds">dataset as input for getting column with AcParent and AcParentK</param>
        /// <param name="baseFieldName">orderby field :AcParent or AcParentK</param>
        private void fillBlankToAcParentName(DataSet ds, string baseFieldName)
        {
            // Columns.Add with a name only makes string columns and throws DuplicateNameException
            // if the column already exists, so this can run only once per table.
            ds.Tables[0].Columns.Add("AcparentNameDistinct");
            ds.Tables[0].Columns.Add("AcparentNameKDistinct");
            // The filter 1=1 matches every current row, and the sort argument orders them by
            // baseFieldName so rows with equal parents sit next to each other.
            DataRow[] foundRows = ds.Tables[0].Select("1=1", baseFieldName);
            if (foundRows.Length > 0)
            {
                int idx = 0;
                object datePara = null;
                foreach (DataRow dr in foundRows)
                {
                    dr["AcparentNameDistinct"] = dr["AcParentName"];
                    dr["AcparentNameKDistinct"] = dr["AcParentNameK"];
                    // Equals compares the boxed values, and datePara starts as null, so the first
                    // row never counts as a repeat. Sorted keys X, X, Y give idx 0, 1, 0, so only
                    // the second X row has its two display names blanked; AcParentName and
                    // AcParentNameK themselves stay intact.
                    if (dr[baseFieldName].Equals(datePara))
                        idx++;
                    else
                        idx = 0;
                    //The first row of each group keeps its name

                    if (idx >= 1)
                    {
                        dr["AcparentNameDistinct"] = string.Empty;
                        dr["AcparentNameKDistinct"] = string.Empty;
                    }
                    datePara = dr[baseFieldName];
                }
            }
        }
    }
}
