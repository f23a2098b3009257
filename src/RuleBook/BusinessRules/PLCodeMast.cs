/*
 * Manages the PlCodeMast pick-list codes: it writes rows through a data-access class and reads
 * filtered code lists back. Before an insert or update, setData derives the typed IntCode,
 * DecValue and StrCode columns of the dataset's first PlCodeMast row from the raw PlCode text,
 * according to ValueType. After that, validate runs and PLCodeMastDB.post gets an EntryEnum saying
 * whether the row is new or modified. Most lookups build a filter string that names one
 * PLEntityId, append an optional caller condition with AND, and pass it to
 * PLCodeMastDB.getPLCodeList with a code column name. Each method makes its own PLCodeMastDB, so
 * the only state kept between calls is the isValidated flag written by insert and update.
 */
using System;
using System.Data;

namespace BusinessRules
{
    /// <summary>
    /// Business-rule wrapper around DataAccess.PLCodeMastDB. Write methods prepare the dataset
    /// before posting it, and read methods mostly turn a fixed entity id plus an optional condition
    /// into a filter string. The class has no constructor arguments and keeps no connection, so a
    /// caller can create an instance wherever one is needed.
    /// </summary>
    public class PLCodeMast
    {
        /// <summary>
        /// Result of the latest insert or update on this instance. It first takes validate's answer
        /// and then post's answer, so after a successful call it reports whether the row reached
        /// the data layer. delete and postAnyWay return their own result and leave this field as it
        /// was.
        /// </summary>
        private bool isValidated;

        public PLCodeMast()
        {

        }

        #region Business methods

        /// <summary>
        /// Saves a new PlCodeMast row in three steps: setData normalises the typed code columns,
        /// validate decides whether to go on, and post writes with EntryEnum.New. It returns false
        /// when validation fails or post reports failure. Exceptions thrown by setData, such as a
        /// parse failure, are not caught here and reach the caller.
        /// </summary>
        public bool insert(Common.PlCodeMastDS plCodeMastDS, Common.ErrorData errorData)
        {
            // Normalisation must come first so that validate and post see the derived IntCode,
            // DecValue and StrCode values rather than whatever the caller left in them.
            setData(plCodeMastDS);
            // The validation result is kept in the field so that post is reached only when it is
            // true. errorData is passed only to validate, so insert does not fill it when post
            // itself fails.
            isValidated = validate(plCodeMastDS, errorData);

            if (isValidated)
            {
                DataAccess.PLCodeMastDB plCodeMastDB = new DataAccess.PLCodeMastDB();
                // A fresh data-access object is created per call. Its bool result replaces the
                // validation result, so the method returns true only when both steps succeed.
                isValidated = plCodeMastDB.post(plCodeMastDS, Common.EntryEnum.New);
            }

            return isValidated;
        }

        /// <summary>
        /// Same flow as insert, but posts with EntryEnum.Modified so that the data layer treats the
        /// row as an existing record. The caller is expected to have loaded the row first, for
        /// example through fillByID, because setData reads the first row of the PlCodeMast table
        /// directly.
        /// </summary>
        public bool update(Common.PlCodeMastDS plCodeMastDS, Common.ErrorData errorData)
        {
            // Re-deriving the typed columns on update keeps them consistent with the PlCode and
            // ValueType the user may have edited. For example, a row changed from ValueType "S" to
            // "N" gets StrCode cleared and IntCode parsed from PlCode.
            setData(plCodeMastDS);
            isValidated = validate(plCodeMastDS, errorData);
            if (isValidated)
            {
                DataAccess.PLCodeMastDB plCodeMastDB = new DataAccess.PLCodeMastDB();
                // EntryEnum.Modified is the only difference from insert. Changing it to New would
                // make the data layer treat the edited row as a new record.
                isValidated = plCodeMastDB.post(plCodeMastDS, Common.EntryEnum.Modified);
            }

            return isValidated;
        }

        /// <summary>
        /// Deletes without calling setData or validate, because the typed column values no longer
        /// matter for a row that is being removed. Any exception from marking or posting is turned
        /// into a false return, so the caller gets no error detail and errorData stays untouched.
        /// </summary>
        public bool delete(Common.PlCodeMastDS plCodeMastDS, Common.ErrorData errorData)
        {
            try
            {
                // Called with the table name "PlCodeMast" and the key column "PlCodeMastId". It
                // must run before post, because post then sends the dataset with
                // EntryEnum.Deleted.
                BusinessHelper.FillDeleteFlag(plCodeMastDS, "PlCodeMast", "PlCodeMastId");

                DataAccess.PLCodeMastDB plCodeMastDB = new DataAccess.PLCodeMastDB();
                // Returns post's own bool, so a data-layer failure that does not throw still
                // reaches the caller as false.
                return plCodeMastDB.post(plCodeMastDS, Common.EntryEnum.Deleted);
            }
            catch
            {
                // The bare catch also absorbs errors unrelated to the database, such as a missing
                // table named "PlCodeMast" in the dataset.
                return false;
            }
        }

        /// <summary>
        /// Writes the dataset through the general DataAccess.DataBase.postanyway instead of
        /// PLCodeMastDB.post, with an EntryEnum chosen by the caller. setData and validate are
        /// skipped, so the typed code columns are written exactly as the caller set them.
        /// </summary>
        public bool postAnyWay(Common.PlCodeMastDS plCodeMastDS, Common.EntryEnum entry)
        {
            try
            {
                DataAccess.DataBase myDataBase = new DataAccess.DataBase();
                // postanyway returns nothing that is checked here, so the method returns true
                // whenever no exception is thrown and false when one is.
                myDataBase.postanyway(plCodeMastDS, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Derives the typed columns from PlCode so that each row carries its code in exactly one
        /// typed column, with the other two set to neutral values. Only row 0 of the "PlCodeMast"
        /// table is touched, so a dataset with several rows has only its first one normalised. An
        /// empty table makes Rows[0] throw.
        /// </summary>
        private void setData(Common.PlCodeMastDS plCodeMastDS)
        {
            // Rows[0] is taken without a count check, so callers must have added or loaded at
            // least one row before calling insert or update.
            DataRow row = plCodeMastDS.Tables["PlCodeMast"].Rows[0];

            // Trim lets a padded value such as "N " from a fixed-width column still match its
            // case. An unexpected letter or an empty value falls into the default branch.
            switch (row["ValueType"].ToString().Trim())
            {
                // For date-valued codes none of IntCode, StrCode or DecValue is changed, so they
                // keep whatever the row already held.
                case "D":
                    // BR: If value type is date
                    break;
                // Integer codes put the parsed value into IntCode and reset the other two. For
                // example, PlCode "42" gives IntCode 42, StrCode "" and DecValue 0. A PlCode such
                // as "4.5" or "" makes int.Parse throw FormatException, which insert and update
                // let through to the caller.
                case "N":
                    // BR: If value type is Integer
                    row["IntCode"] = int.Parse(row["PlCode"].ToString());
                    row["StrCode"] = string.Empty;
                    row["DecValue"] = 0;
                    break;
                // Decimal codes are parsed into DecValue, and IntCode and StrCode are reset. For
                // example, PlCode "12.50" gives DecValue 12.50, IntCode 0 and StrCode "".
                // decimal.Parse uses the current culture, so the decimal separator PlCode needs
                // depends on the machine's culture settings.
                case "F":
                    // BR: If value type is Decimal
                    row["IntCode"] = 0;
                    row["StrCode"] = string.Empty;
                    row["DecValue"] = decimal.Parse(row["PlCode"].ToString());
                    break;
                // String codes copy the PlCode cell into StrCode as it is, with no trimming or
                // parsing, and zero the numeric columns. PlCode "AB1" therefore gives StrCode
                // "AB1", IntCode 0 and DecValue 0.
                case "S":
                    // BR: If value type is String
                    row["IntCode"] = 0;
                    row["DecValue"] = 0;
                    row["StrCode"] = row["PlCode"];
                    break;
                // Any other ValueType, including an empty one, gets neutral values in all three
                // typed columns: 0, 0 and the empty string.
                default:
                    // BR: Set the other values to their default
                    row["IntCode"] = 0;
                    row["DecValue"] = 0;
                    row["StrCode"] = string.Empty;
                    break;
            }
        }

        private bool validate(Common.PlCodeMastDS plCodeMastDS, Common.ErrorData errorData)
        {
            return true;
        }


        /// <summary>
        /// Loads the PlCodeMast record for the given id into the caller's dataset. Nothing is
        /// returned, so the caller reads the result from plCodeMastDS. This is the usual way to
        /// fill the row that update and delete later post.
        /// </summary>
        public void fillByID(Common.PlCodeMastDS plCodeMastDS, string plCodeMastId)
        {
            DataAccess.PLCodeMastDB plCodeMastDB = new DataAccess.PLCodeMastDB();
            plCodeMastDB.fillByID(plCodeMastDS, plCodeMastId);
        }

        /// <summary>
        /// Passes the id to the data layer and returns its DataSet unchanged. No filter is built
        /// here.
        /// </summary>
        public DataSet getentityproperty(string plCodeMastId)
        {
            DataAccess.PLCodeMastDB plCodeMastDB = new DataAccess.PLCodeMastDB();
            return plCodeMastDB.getentityproperty(plCodeMastId);

        }

        /// <summary>
        /// Returns the display name that the data layer finds for one code id. This class does not
        /// check or transform the value.
        /// </summary>
        public string getPlCodeNameByID(string plCodeMastID)
        {
            DataAccess.PLCodeMastDB plCodeMastDB = new DataAccess.PLCodeMastDB();
            return plCodeMastDB.getPlCodeNameByID(plCodeMastID);
        }

        /// <summary>
        /// Lists the codes that can act as parents within one entity. The entity id goes to the
        /// data layer as given, with no quoting done here.
        /// </summary>
        public DataSet getPlParentListByPlEntityID(string plEntityID)
        {
            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPlParentListByPlEntityID(plEntityID);
        }

        /// <summary>
        /// The second argument names the code column ("IntCode" or "StrCode" style) that the data
        /// layer should use, like the second argument of getPLCodeList. It is forwarded unchanged.
        /// </summary>
        public DataSet getPlParentListByPlParentID(string plParentID, string intstrcodeFldName)
        {
            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPlParentListByPlParentID(plParentID, intstrcodeFldName);
        }

        /// <summary>
        /// filterCondition is a raw condition handed straight to the data layer. Nothing is
        /// prefixed and nothing is quoted.
        /// </summary>
        public DataSet getPLEntityList(string filterCondition)
        {
            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLEntityList(filterCondition);
        }
        /// <summary>
        /// Like getPLEntityList, this forwards a complete caller-built condition, so unlike the
        /// typed helpers below no PLEntityId restriction is added.
        /// </summary>
        public DataSet getPLCodeMastListByCondi(string filterCondiString)
        {
            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeMastListByCondi(filterCondiString);
        }
        #region BR Generic Method

        /// <summary>
        /// The generic form behind the helpers below. strCondi is the whole filter, and
        /// strIntCodeOrStrCode names which code column the data layer uses for the list. Callers
        /// that need an entity not covered by a helper can call this with their own
        /// "PLEntityId='…'" condition.
        /// </summary>
        public DataSet getPLCodeList(string strCondi, string strIntCodeOrStrCode)
        {
            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(strCondi, strIntCodeOrStrCode);
        }

        #endregion

        /// <summary>
        /// Builds the list filter for the '#DTPERIODTYPE' entity and asks for the IntCode column.
        /// For example, strCondi "IntCode &gt; 1" produces "PLEntityId='#DTPERIODTYPE' AND IntCode
        /// &gt; 1". The caller's text is appended without parentheses, so a condition containing OR
        /// should be wrapped by the caller to stay within the entity.
        /// </summary>
        public DataSet getAsOnBetween(string strCondi)
        {
            string filterCondiString = "PLEntityId='#DTPERIODTYPE'";

            // An empty strCondi keeps only the entity restriction, so every code of that entity is
            // returned.
            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }

            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            // "IntCode" tells the data layer to use the integer code column for the returned list.
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "IntCode");

        }

        /// <summary>
        /// Same pattern as getAsOnBetween, for entity '#PLM780' with the integer code column. An
        /// empty strCondi returns the whole entity.
        /// </summary>
        public DataSet getRationCardType(string strCondi)
        {
            string filterCondiString = "PLEntityId='#PLM780'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }

            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Same pattern, but the list uses the StrCode column because this entity's codes are
        /// string-typed. An empty strCondi returns the whole entity.
        /// </summary>
        public DataSet getStockCount(string strCondi)
        {
            string filterCondiString = "PLEntityId='#STOCKCOUNT'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }

            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "StrCode");

        }

        /// <summary>
        /// Same pattern as getAsOnBetween for entity '#BRPREFIXTYPE', returning the IntCode column.
        /// </summary>
        public DataSet getBranchPfixTypeNo(string strCondi)
        {
            string filterCondiString = "PLEntityId='#BRPREFIXTYPE'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }

            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#ITREFTYPE' with the IntCode column. The caller's condition, if not empty, is
        /// joined with AND.
        /// </summary>
        public DataSet getItRefType(string strCondi)
        {
            string filterCondiString = "PLEntityId='#ITREFTYPE'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }

            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#DBKSumType' with the IntCode column. It is built the same way as the other
        /// strCondi helpers.
        /// </summary>
        public DataSet getBillShrinkType(string strCondi)
        {
            string filterCondiString = "PLEntityId='#DBKSumType'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }

            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "IntCode");
        }
        /// <summary>
        /// Entity '#REFTYPE' with the IntCode column. An empty strCondi yields the full entity
        /// list.
        /// </summary>
        public DataSet getAcRefType(string strCondi)
        {
            string filterCondiString = "PLEntityId='#REFTYPE'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }

            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "IntCode");
        }
        /// <summary>
        /// From here on, most helpers test for both null and empty, so either value leaves only the
        /// entity restriction. For example, condition null gives "PLEntityID = '#PARTYSTATUS'",
        /// while "IntCode &lt;&gt; 0" gives "PLEntityID = '#PARTYSTATUS' AND IntCode &lt;&gt; 0".
        /// </summary>
        public DataSet getPartyStatus(string condition)
        {
            string filterCondiString = "PLEntityID = '#PARTYSTATUS'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#PERIOD', integer code column. A null or empty condition returns every period
        /// code.
        /// </summary>
        public DataSet getPeriod(string condition)
        {
            string filterCondiString = "PLentityID = '#PERIOD'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#INTPERIOD', integer code column. The condition is appended after AND only when
        /// non-empty.
        /// </summary>
        public DataSet getIntCalcPeriod(string condition)
        {
            string filterCondiString = "PLentityID = '#INTPERIOD'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#INTCALCTYPE', integer code column, with the same optional AND condition.
        /// </summary>
        public DataSet getIntCalcType(string condition)
        {
            string filterCondiString = "PLentityID ='#INTCALCTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#MODEOPERATION', integer code column.
        /// </summary>
        public DataSet getAcOperateMode(string condition)
        {
            string filterCondiString = "PLentityID ='#MODEOPERATION'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#OWNMODEOPERATION', integer code column. It is kept separate from
        /// getAcOperateMode because it reads a different entity id.
        /// </summary>
        public DataSet getOwnAcOperateMode(string condition)
        {
            string filterCondiString = "PLentityID ='#OWNMODEOPERATION'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#ACOPTYPE', integer code column, with the optional AND condition.
        /// </summary>
        public DataSet getAcOpType(string condition)
        {
            string filterCondiString = "PLentityID ='#ACOPTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Takes no condition, so the whole '#BLOODGROUP' entity is always returned, using the
        /// string code column.
        /// </summary>
        public DataSet getBloodGrpType()
        {
            string filterCondiString = "PLentityID ='#BLOODGROUP'";
         
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "strCode");
        }

        /// <summary>
        /// Entity '#PLEDGETYPE', integer code column, with an optional extra condition.
        /// </summary>
        public DataSet getPledgeOthrDpLoanType(string condition)
        {
            string filterCondiString = "PLentityID ='#PLEDGETYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#LNTERMS', integer code column.
        /// </summary>
        public DataSet getLoanTerms(string condition)
        {
            string filterCondiString = "PLentityID ='#LNTERMS'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#LNPRIORITY', integer code column.
        /// </summary>
        public DataSet getLoanPriority(string condition)
        {
            string filterCondiString = "PLentityID ='#LNPRIORITY'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

    
        /// <summary>
        /// Entity '#PLM552' is read through the StrCode column, so callers receive string codes
        /// rather than integers.
        /// </summary>
        public DataSet getNpaLoanCode(string condition)
        {
            string filterCondiString = "PLentityID ='#PLM552'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }

        /// <summary>
        /// Entity '#REPAYTYPE', integer code column, with an optional extra condition.
        /// </summary>
        public DataSet getLoanRepaymentType(string condition)
        {
            string filterCondiString = "PLentityID = '#REPAYTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#INTELEMENTTYPE', integer code column.
        /// </summary>
        public DataSet getIntElementType(string condition)
        {
            string filterCondiString = "PLentityID = '#INTELEMENTTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#DRCRTYPE', integer code column. A null or empty condition lists the full
        /// entity.
        /// </summary>
        public DataSet getDrCrType(string condition)
        {
            string filterCondiString = "PLentityID = '#DRCRTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#LNISSUETYPE', integer code column.
        /// </summary>
        public DataSet getLoanIssueType(string condition)
        {
            string filterCondiString = "PLentityID = '#LNISSUETYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#LNINTTOPRPRD', integer code column.
        /// </summary>
        public DataSet getLoanIntToPrTransferPrdType(string condition)
        {
            string filterCondiString = "PLentityID = '#LNINTTOPRPRD'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#DPINTTOPRPRD', integer code column. It has the same shape as the loan variant
        /// above but reads a different entity id.
        /// </summary>
        public DataSet getDepositIntToPrTransferPrdType(string condition)
        {
            string filterCondiString = "PLentityID = '#DPINTTOPRPRD'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#VOUCHERTEMPLATE', integer code column.
        /// </summary>
        public DataSet getVoucherTemplate(string condition)
        {
            string filterCondiString = "PLentityID = '#VOUCHERTEMPLATE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#ASSETTANGIBLE', integer code column.
        /// </summary>
        public DataSet getAssetTangibleList(string condition)
        {
            string filterCondiString = "PLentityID = '#ASSETTANGIBLE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#LNACTION' uses the StrCode column, so its codes come back as strings.
        /// </summary>
        public DataSet getLoanAction(string condition)
        {
            string filterCondiString = "PLentityID ='#LNACTION'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }

        /// <summary>
        /// Entity '#LOANSECURITY', integer code column.
        /// </summary>
        public DataSet getLoanSecurityType(string condition)
        {
            string filterCondiString = "PLentityID ='#LOANSECURITY'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

     
        /// <summary>
        /// Entity '#VDPDRAWMODE', integer code column, with an optional extra condition.
        /// </summary>
        public DataSet getDpWithDrawMode(string condition)
        {
            string filterCondiString = "PLentityID ='#VDPDRAWMODE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#VINVRCPTMODE', integer code column.
        /// </summary>
        public DataSet getInvReceiptMode(string condition)
        {
            string filterCondiString = "PLentityID ='#VINVRCPTMODE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#VLNISSUEMODE', integer code column.
        /// </summary>
        public DataSet getLnIssueMode(string condition)
        {
            string filterCondiString = "PLentityID ='#VLNISSUEMODE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#PLM701', integer code column.
        /// </summary>
        public DataSet getTransactionPeriodType(string condition)
        {
            string filterCondiString = "PLentityID ='#PLM701'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#WAGEDAY', integer code column.
        /// </summary>
        public DataSet getWageDayType(string condition)
        {
            string filterCondiString = "PLentityID ='#WAGEDAY'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#SINSTPRDTYPE', integer code column.
        /// </summary>
        public DataSet getSInstPrdType(string condition)
        {
            string filterCondiString = "PLentityID ='#SINSTPRDTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#SINSTTRTYPE', integer code column.
        /// </summary>
        public DataSet getSInstTrType(string condition)
        {
            string filterCondiString = "PLentityID ='#SINSTTRTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#REMINDERTYPE', integer code column.
        /// </summary>
        public DataSet getReminderType(string condition)
        {
            string filterCondiString = "PLentityID ='#REMINDERTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#REMINDEROPRPERIOD', integer code column.
        /// </summary>
        public DataSet getReminderPeriodType(string condition)
        {
            string filterCondiString = "PLentityID ='#REMINDEROPRPERIOD'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#REMINDERTODOACTIONS', integer code column.
        /// </summary>
        public DataSet getReminderActionType(string condition)
        {
            string filterCondiString = "PLentityID ='#REMINDERTODOACTIONS'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#SINSTMODETYPE', integer code column.
        /// </summary>
        public DataSet getSInstModeType(string condition)
        {
            string filterCondiString = "PLentityID ='#SINSTMODETYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#SINTAMTTYPE', integer code column. An extra condition narrows the list further.
        /// </summary>
        public DataSet getAmountType(string condition)
        {
            string filterCondiString = "PLentityID ='#SINTAMTTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#PLM508' is read through the StrCode column, unlike its integer-coded
        /// neighbours.
        /// </summary>
        public DataSet getPaySalDMDElementCode(string condition)
        {
            string filterCondiString = "PLentityID ='#PLM508'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }
        
        /// <summary>
        /// Entity '#SINTDUEDTTYPE', integer code column.
        /// </summary>
        public DataSet getSInstDueDtType(string condition)
        {
            string filterCondiString = "PLentityID ='#SINTDUEDTTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#SINTACMAINTAINEDAT', integer code column.
        /// </summary>
        public DataSet getSInstAcAtType(string condition)
        {
            string filterCondiString = "PLentityID ='#SINTACMAINTAINEDAT'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#LNNOTICEACFILTER', integer code column.
        /// </summary>
        public DataSet getLnNoticeAcFilterType(string condition)
        {
            string filterCondiString = "PLentityID ='#LNNOTICEACFILTER'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#LNNOTICEMASTFILTER', integer code column.
        /// </summary>
        public DataSet getLnNoticeMastAcFilterType(string condition)
        {
            string filterCondiString = "PLentityID ='#LNNOTICEMASTFILTER'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        
        /// <summary>
        /// Entity '#PLM862', integer code column.
        /// </summary>
        public DataSet getDateFilterType(string condition)
        {
            string filterCondiString = "PLentityID ='#PLM862'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#DPSBINTTYPE', integer code column.
        /// </summary>
        public DataSet getSbInterestCalcType(string condition)
        {
            string filterCondiString = "PLentityID ='#DPSBINTTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#DPSIMPINTTYPE', integer code column.
        /// </summary>
        public DataSet getDpSimpleInterestType(string condition)
        {
            string filterCondiString = "PLentityID ='#DPSIMPINTTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#SHDIVIDENDTYPE', integer code column, with an optional AND condition.
        /// </summary>
        public DataSet getShareDividendCalcType(string condition)
        {
            string filterCondiString = "PLentityID ='#SHDIVIDENDTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");

        }

        /// <summary>
        /// Entity '#ASSETAQMODE'. The column name is passed as the literal "Intcode", just as
        /// written.
        /// </summary>
        public DataSet getAssetAquireMode(string condition)
        {
            string filterCondiString = "PLentityID ='#ASSETAQMODE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
           
        }
        
        /// <summary>
        /// Entity '#SINSTSTATUS', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getSInstProcessStatus(string condition)
        {
            string filterCondiString = "PLentityID ='#SINSTSTATUS'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }


        /// <summary>
        /// Entity '#SINSTTODOACTION', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getSInstProcessToDoAction(string condition)
        {
            string filterCondiString = "PLentityID ='#SINSTTODOACTION'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }
        
        /// <summary>
        /// Entity '#PLM656', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getDOBProofType(string condition)
        {
            string filterCondiString = "PLentityID ='#PLM656'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }
        
        /// <summary>
        /// Entity '#LNSTATUSSUBPRD', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getPrdSlabTrSheduleSubCategory(string condition)
        {
            string filterCondiString = "PLentityID ='#LNSTATUSSUBPRD'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }
        
        /// <summary>
        /// Entity '#UPTODPINTTYPE', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getDpUptoInterestType(string condition)
        {
            string filterCondiString = "PLentityID ='#UPTODPINTTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }
        
        /// <summary>
        /// Entity '#BRTRANMODE', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getBrHoTranModeType(string condition)
        {
            string filterCondiString = "PLentityID ='#BRTRANMODE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }
        
        /// <summary>
        /// Entity '#BRVOTYPE', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getBrHoVoTranType(string condition)
        {
            string filterCondiString = "PLentityID ='#BRVOTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }
        
        /// <summary>
        /// Entity '#BRENTRYTYPE', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getBranchReconcilationEntryType(string condition)
        {
            string filterCondiString = "PLentityID ='#BRENTRYTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }

        /// <summary>
        /// Entity '#CCLLOANTYPE', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getCCLLoanSubType(string condition)
        {
            string filterCondiString = "PLentityID ='#CCLLOANTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }
        
        /// <summary>
        /// Entity '#CCLSECTYPE', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getCCLLoanSecurityType(string condition)
        {
            string filterCondiString = "PLentityID ='#CCLSECTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }
        
        /// <summary>
        /// Entity '#CCLRENTYPE', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getCCLLoanRenewType(string condition)
        {
            string filterCondiString = "PLentityID ='#CCLRENTYPE'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }

        /// <summary>
        /// Entity '#BRECONSTATUS', with the column name passed as "Intcode".
        /// </summary>
        public DataSet getBranchReconcilProcessUpdateStatus(string condition)
        {
            string filterCondiString = "PLentityID ='#BRECONSTATUS'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }
        /// <summary>
        /// string.IsNullOrEmpty gives the same null-or-empty rule as the explicit checks above. A
        /// whitespace-only condition such as " " still counts as non-empty and is appended after
        /// AND.
        /// </summary>
        public DataSet getPartyIsHasSubType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PARTYISSUBTYPE'";
            if (!string.IsNullOrEmpty( filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }

        
        /// <summary>
        /// Entity '#FINREPACBALTYPE', with the column name passed as "Intcode". The condition is
        /// appended only when it is non-empty.
        /// </summary>
        public DataSet getFinRepAcBalType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#FINREPACBALTYPE'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Intcode");
        }

        /// <summary>
        /// Entity '#LNLUC', string code column.
        /// </summary>
        public DataSet getLnUsedMastCode(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#LNLUC'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }

        /// <summary>
        /// Entity '#PLM570', string code column.
        /// </summary>
        public DataSet getTermGrpCode(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM570'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }
        /// <summary>
        /// Entity '#ITBATCHTYPE', integer code column. Besides the optional caller condition, the
        /// code '#ITBATCH3' is always excluded by id.
        /// </summary>
        public DataSet getItBatchType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#ITBATCHTYPE'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;

            }
            // This clause is added after any caller condition, so it applies even when the caller
            // passes nothing. For example, condition null gives "PLentityID ='#ITBATCHTYPE' AND
            // PlCodeMastId NOT IN('#ITBATCH3')".
            filterCondiString += " AND PlCodeMastId NOT IN('#ITBATCH3')";


            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }


        /// <summary>
        /// Entity '#ACFREEZETYPE', integer code column.
        /// </summary>
        public DataSet getAcFreezeType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#ACFREEZETYPE'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// This overload builds no entity filter: the caller's conditions and its open connection
        /// go straight to the data layer's own getFreezeActionType. That lets the query run on a
        /// connection the caller already holds, for example inside the caller's own unit of work.
        /// </summary>
        public DataSet getFreezeActionType(string filterConditions, System.Data.IDbConnection myconnection)
        {
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getFreezeActionType(filterConditions, myconnection);
        }


        /// <summary>
        /// The connection-less overload goes through getPLCodeList with entity '#FREEZEACTIONTYPE'
        /// and the IntCode column, so the two overloads build their queries differently.
        /// </summary>
        public DataSet getFreezeActionType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#FREEZEACTIONTYPE'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        /// <summary>
        /// Entity '#ACACTIVETYPE', integer code column.
        /// </summary>
        public DataSet getAcActiveType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#ACACTIVETYPE'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#CUSTADDPROOF', integer code column.
        /// </summary>
        public DataSet getCustAddProofIdList(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#CUSTADDPROOF'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Restricts by PLParentId over a fixed list of parent ids instead of by PLEntityId, so
        /// rows from several parent codes come back together through the StrCode column. The
        /// caller's condition is still joined with AND.
        /// </summary>
        public DataSet getTALNEREXItemActCodeList(string filterConditions)
        {
            string filterCondiString = "PLParentId in ('#PLM723','#PLM724','#PLM725','PLM726','PLC726')";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }
        /// <summary>
        /// Entity '#CQLEAF', integer code column.
        /// </summary>
        public DataSet getChqueLeafTypeList(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#CQLEAF'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#SHARERCPTYPE', integer code column.
        /// </summary>
        public DataSet getShareReceiptTypeList(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#SHARERCPTYPE'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#TAXRATETYPE', integer code column.
        /// </summary>
        public DataSet getTaxRateType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#TAXRATETYPE'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#RATEPER', string code column.
        /// </summary>
        public DataSet getRatePer(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#RATEPER'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }

        /// <summary>
        /// Entity '#LRSIZE', string code column.
        /// </summary>
        public DataSet getLRMainSize(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#LRSIZE'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }

        /// <summary>
        /// Entity '#PLM516', integer code column.
        /// </summary>
        public DataSet getPayOrgDemandAmountType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM516'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#PLM547', string code column.
        /// </summary>
        public DataSet getCommonAddressClassCode(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM547'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }

        /// <summary>
        /// Entity '#PLM574', integer code column.
        /// </summary>
        public DataSet getAcHdDpIntCalcType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM574'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#PLM582', integer code column.
        /// </summary>
        public DataSet getDepositIntPayType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM582'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        /// <summary>
        /// Entity '#PLM593', string code column.
        /// </summary>
        public DataSet getLoanSecureCode(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM593'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }
        /// <summary>
        /// Entity '#PLM705', integer code column.
        /// </summary>
        public DataSet getVoucherSummerizeType(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM705'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#YESNO', integer code column. The "false ==" test means the same as the "!" used
        /// in the neighbouring helpers.
        /// </summary>
        public DataSet getYESNO(string filterString)
        {
            string filterCondiString = "PLentityID ='#YESNO'";
            if (false == string.IsNullOrEmpty(filterString))
            {
                filterCondiString += " AND " + filterString;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#PLM542', integer code column.
        /// </summary>
        public DataSet getRBIRepSourceType(string filterString)
        {
            string filterCondiString = "PLentityID ='#PLM542'";
            if (!string.IsNullOrEmpty(filterString))
            {
                filterCondiString += " AND " + filterString;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        /// <summary>
        /// Looks up a value by display name within one entity. Unlike the list helpers, it quotes
        /// both inputs itself before building the condition.
        /// </summary>
        public string getNameK(string paraName, string paraEntityId)
        {
            // The name is trimmed, and every single quote in either value is doubled so the text
            // stays inside its SQL string literal. For example, name " Bank's Draft" with entity
            // "#X" gives "PlCodeName ='Bank''s Draft' AND PLEntityId ='#X'". A null entity id
            // becomes the empty string. The name is trimmed with no null check.
            string filterCondiString = "PlCodeName ='" + paraName.Trim().Replace("'", "''") + "'" + " AND PLEntityId ='" + (paraEntityId ?? string.Empty).Replace("'", "''") + "'";

            return getNameKByCondi(filterCondiString);
         }

        
        /// <summary>
        /// Private passthrough, so callers reach the data layer only through getNameK, which has
        /// already escaped its inputs.
        /// </summary>
        private string getNameKByCondi(string paraCondiString)
        {
            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getNameKByCondi(paraCondiString);

        }

        /// <summary>
        /// Lists every code of a caller-named entity using the StrCode column. No extra condition
        /// can be added.
        /// </summary>
        public DataSet getByplentityid(string strPlEntityID)
        {
            // The entity id is quoted by doubling single quotes, and null is treated as the empty
            // string, so the filter is always well formed as a single equality test.
            string filterCondiString = "PLEntityId='" + (strPlEntityID ?? string.Empty).Replace("'", "''") + "'";
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");

        }

        /// <summary>
        /// Entity '#ASSETTRTYPE', with the column name passed as "Strcode". The spaces around the
        /// base filter do not change the condition.
        /// </summary>
        public DataSet getAssetTransactionType(string condition)
        {
            // The surrounding spaces make no difference when " AND " + condition is appended,
            // because the joined text still reads as one condition.
            string filterCondiString = " PLentityID ='#ASSETTRTYPE' ";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }

            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Strcode");
        }

        /// <summary>
        /// Entity '#MOP', with the column name passed as "Strcode" and an optional AND condition.
        /// </summary>
        public DataSet getAssetModeOfPayment(string condition)
        {
            string filterCondiString = " PLentityID ='#MOP' ";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Strcode");
        }

        /// <summary>
        /// Takes no condition and returns the whole '#MARITAL' entity, with the column name passed
        /// as "Strcode".
        /// </summary>
        public DataSet getMaritalStatus()
        {
            string filterCondiString = "PLentityID ='#MARITAL'";

            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "Strcode");
        }
        
        /// <summary>
        /// strCondi goes unchanged to the data layer's own salutation query. No entity filter is
        /// built here.
        /// </summary>
        public DataSet getSaluteByPLGrpCode(string strCondi)
        {
            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getSaluteByPLGrpCode(strCondi);
        }
 
        /// <summary>
        /// Entity '#PLM806', string code column.
        /// </summary>
        public DataSet getDepositRiskCode(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM806'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "StrCode");
        }
        /// <summary>
        /// Entity '#PLM602', integer code column.
        /// </summary>
        public DataSet getLnP20Type(string condition)
        {
            string filterCondiString = "PLentityID ='#PLM602'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        /// <summary>
        /// Entity '#PLM628', integer code column.
        /// </summary>
        public DataSet getLnP20AreaType(string condition)
        {
            string filterCondiString = "PLentityID ='#PLM628'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        /// <summary>
        /// Entity '#PLM634', integer code column.
        /// </summary>
        public DataSet getTradeP20Type(string condition)
        {
            string filterCondiString = "PLentityID ='#PLM634'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
        /// <summary>
        /// Entity '#PLM639', integer code column.
        /// </summary>
        public DataSet getDpInvP20Type(string condition)
        {
            string filterCondiString = "PLentityID ='#PLM639'";
            if (condition != null && condition != string.Empty)
            {
                filterCondiString += " AND " + condition;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Takes no condition, so the full '#EMPTYPE' list is always returned through the integer
        /// code column.
        /// </summary>
        public DataSet getEmployeeType()
        {
            string filterCondiString = "PLentityID ='#EMPTYPE'";
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

        /// <summary>
        /// Entity '#PACS1', string code column. Like the other strCondi helpers it tests only for
        /// the empty string before appending.
        /// </summary>
        public DataSet getRCSPACSWKSTATUS(string strCondi)
        {
            string filterCondiString = "PLEntityId='#PACS1'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }


            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "StrCode");

        }

        /// <summary>
        /// Entity '#PACS2', string code column. The condition is appended after AND when it is not
        /// empty.
        /// </summary>
        public DataSet getRCSPACSVBLSTATUS(string strCondi)
        {
            string filterCondiString = "PLEntityId='#PACS2'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }


            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "StrCode");

        }
        /// <summary>
        /// Entity '#PACS3', string code column.
        /// </summary>
        public DataSet getRCSPACSMNGCTRL(string strCondi)
        {
            string filterCondiString = "PLEntityId='#PACS3'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }


            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "StrCode");

        }
        
        
        /// <summary>
        /// Entity '#PACS4', string code column.
        /// </summary>
        public DataSet getRCSPACSSHARECTRBTN(string strCondi)
        {
            string filterCondiString = "PLEntityId='#PACS4'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }


            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "StrCode");

        }

        
        /// <summary>
        /// Entity '#PACS5', string code column.
        /// </summary>
        public DataSet getRCSPACSNE(string strCondi)
        {
            string filterCondiString = "PLEntityId='#PACS5'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }


            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "StrCode");

        }

        
        /// <summary>
        /// Entity '#PACS6', string code column.
        /// </summary>
        public DataSet getRCSPACSOFFICE(string strCondi)
        {
            string filterCondiString = "PLEntityId='#PACS6'";

            if (strCondi != string.Empty)
            {
                filterCondiString = filterCondiString + " AND " + strCondi;
            }


            DataAccess.PLCodeMastDB aPLCodeMastDB = new DataAccess.PLCodeMastDB();
            return aPLCodeMastDB.getPLCodeList(filterCondiString, "StrCode");

        }

         /// <summary>
         /// Entity '#PLM785', integer code column. A null or empty condition returns the whole
         /// entity.
         /// </summary>
         public DataSet getCALCTMPCALCTYPE(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM785'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }
         /// <summary>
         /// Entity '#PLM788', integer code column.
         /// </summary>
         public DataSet getCALCTMPAMOUNTTYPE(string filterConditions)
        {
            string filterCondiString = "PLentityID ='#PLM788'";
            if (!string.IsNullOrEmpty(filterConditions))
            {
                filterCondiString += " AND " + filterConditions;
            }
            DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
            return pl.getPLCodeList(filterCondiString, "IntCode");
        }

         
         /// <summary>
         /// Entity '#PLM794', integer code column. Extra conditions are joined with AND, as in the
         /// other helpers.
         /// </summary>
         public DataSet getTDSFormType(string filterConditions)
         {
             string filterCondiString = "PLentityID ='#PLM794'";
             if (!string.IsNullOrEmpty(filterConditions))
             {
                 filterCondiString += " AND " + filterConditions;
             }
             DataAccess.PLCodeMastDB pl = new DataAccess.PLCodeMastDB();
             return pl.getPLCodeList(filterCondiString, "IntCode");
         }
        #endregion
    }
}
