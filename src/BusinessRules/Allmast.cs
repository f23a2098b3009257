/*
 * Provides the business layer for Allmast master records, which are grouped under entity ids. The
 * insert and update methods first fill derived columns on the dataset's first Allmast row, using
 * setData or setDataConfigCat. They then check the required fields in validate and only then hand
 * the dataset to AllmastDB.post. delete sets the delete flag through BusinessHelper and posts
 * without validation, while postAnyWay and postOrderAnyWay go straight to DataBase.postanyway with
 * no rule checks. The remaining members are read paths: each builds a new AllmastDB and forwards a
 * fixed entity id, a caller's id, or a filter string, with escapeSqlValue quoting caller values
 * that are placed inside SQL literals.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Common;
using DataAccess;

namespace BusinessRules
{
    /// <summary>
    ///
    /// </summary>
    public class Allmast
    {

        /// <summary>
        /// Holds the outcome of the latest insert, update, insertConfigCat, updateConfigCat or
        /// updateOrder call on this instance; each of these overwrites it, and delete and the
        /// postAnyWay methods leave it untouched.
        /// </summary>
        bool isValidated;

        /// <summary>
        ///
        /// </summary>
        public Allmast()
        {
        }

        /// <summary>
        /// Forwards to the three-argument overload with string.Empty as the connection string; the
        /// same pattern is used by the other short overloads below.
        /// </summary>
        public bool insert(AllmastDS ds, ErrorData errorData)
        {
            return insert(ds, errorData, string.Empty);
        }

        /// <summary>
        /// This method will ensure that all the business
        /// rules are dealt with before the record is inserted
        /// in the database
        /// </summary>
        public bool insert(AllmastDS ds, ErrorData errorData, string strConn)
        {
            // setData must run before validate, because validate requires AllSuperId, which
            // setData copies from the parent record. A new row that only carries AllParentId would
            // otherwise fail the #CMSUPERGRPBLANK check.
            setData(ds);
            // Every failing rule is logged into errorData, not just the first one, so the caller
            // can show all messages at once.
            isValidated = validate(ds, errorData,strConn);		//If the business rules are followed
            if (isValidated)
            {
                AllmastDB add = new AllmastDB();
                // The post result replaces the validation result, so false can mean either
                // outcome. errorData is not passed to post, so only validation failures leave
                // entries there, which lets a caller tell the two cases apart.
                isValidated = add.post(ds, EntryEnum.INSERT, strConn);
            }
            return isValidated;
        }

        public bool update(AllmastDS ds, ErrorData errorData)
        {
            return update(ds,errorData,string.Empty);
        }

        /// <summary>
        /// This method will ensure that all the business
        /// rules are dealt with before the record is updated
        /// in the database
        /// </summary>
        public bool update(AllmastDS ds, ErrorData errorData, string strConn)
        {
            // Same fill, validate and post order as insert; only the entry type sent to
            // AllmastDB.post differs.
            setData(ds);
            isValidated = validate(ds, errorData, strConn);	//If the business rules are followed
            if (isValidated)
            {
                AllmastDB add = new AllmastDB();
                isValidated = add.post(ds, EntryEnum.UPDATE, strConn);
            }
            return isValidated;
        }
        
        
        /// <summary>
        /// This method will ensure that all the business
        /// rules are dealt with before the record is inserted
        /// in the database
        /// </summary>

        public bool insertConfigCat(AllmastDS ds, ErrorData errorData,string mid)
        {
            // mid is carried into the MId column by setDataConfigCat; the connection string
            // defaults to string.Empty.
            return insertConfigCat(ds, errorData,mid,string.Empty);
        }
       
        public bool insertConfigCat(AllmastDS ds, ErrorData errorData, string mid,string strConn)
        {
            // setDataConfigCat writes #CONFIGCATEGORY into AllParentId and AllSuperId, so both of
            // those checks in validate pass every time and only an empty Name can make validation
            // fail.
            setDataConfigCat(ds,mid);
            isValidated = validate(ds, errorData,strConn);    //If the business rules are followed
            if (isValidated)
            {
                AllmastDB add = new AllmastDB();
                isValidated = add.post(ds, EntryEnum.INSERT,strConn);
            }
            return isValidated;
        }

        public bool updateConfigCat(AllmastDS ds, ErrorData errorData, string mid)
        {
            return updateConfigCat(ds,errorData,mid,string.Empty);
        }

        /// <summary>
        /// This method will ensure that all the business
        /// rules are dealt with before the record is updated
        /// in the database
        /// </summary>
        public bool updateConfigCat(AllmastDS ds, ErrorData errorData, string mid,string strConn)
        {
            // Same sequence as insertConfigCat, posting with EntryEnum.UPDATE instead of INSERT.
            setDataConfigCat(ds,mid);
            isValidated = validate(ds, errorData,strConn);    //If the business rules are followed
            if (isValidated)
            {
                AllmastDB add = new AllmastDB();
                isValidated = add.post(ds, EntryEnum.UPDATE, strConn);
            }
            return isValidated;
        }

        public bool delete(AllmastDS ds, ErrorData errorData)
        {
            // Passes string.Empty as the connection string to the full delete overload.
            return delete(ds, errorData,string.Empty);
        }

        /// <summary>
        /// This method will mark the record for deletion
        /// by setting the deleted flag to true
        /// </summary>
        public bool delete(AllmastDS ds, ErrorData errorData, string strConn)
        {
            // Deletion skips validate and setData; any exception raised while filling the flag or
            // posting is swallowed and reported only as false.
            try
            {
                // The table name "Allmast" and key column "AllMastId" tell BusinessHelper where to
                // set the delete flag before the DELETE post.
                BusinessHelper.FillDeleteFlag(ds, "Allmast", "AllMastId");
                AllmastDB add = new AllmastDB();
                return add.post(ds, EntryEnum.DELETE, strConn);
            }
            catch 
            {
                return false;          
            }
        }

        public bool postAnyWay(AllmastDS ds, EntryEnum entry)
        {
            // Passes string.Empty as the connection string; entry chooses whether the post
            // inserts, updates or deletes.
            return postAnyWay(ds,entry,string.Empty);
        }

        /// <summary>
        /// This method post the data without any business rules
        /// </summary>
        public bool postAnyWay(AllmastDS ds, EntryEnum entry,string strConn)
        {
            try
            {
                // Goes through the generic DataBase class rather than AllmastDB, and setData is
                // not called, so type, parent, super and entity ids are posted exactly as they
                // stand in the row.
                DataBase add = new DataBase();
                add.postanyway(ds, entry,strConn);
                // No result is read from postanyway; true is returned whenever it completes
                // without throwing.
                return true;
            }
            catch 
            {
                return false;          
            }
        }

        /// <summary>
        ///This method will set the type to codes
        /// as they will be the records in the tranctional
        /// tables (clients, bites..)
        /// </summary>
        private void setData(AllmastDS ds)
        {
            // Only the first row of the Allmast table is filled and any further rows are left as
            // they are. An empty table makes Rows[0] throw, so callers must supply at least one
            // row.
            DataRow row = ds.Allmast.Rows[0];
            // Every record saved through insert or update gets type 2, whatever the caller set.
            row["type"] = 2;

            // ToString turns a DBNull parent id into an empty string, so both a null and a blank
            // AllParentId skip the parent lookup and keep the row's own super and entity ids.
            if (row["AllParentId"].ToString()!= string.Empty)
            {
                // The parent id must match a record: if getByID returns no rows, the Rows[0] read
                // below throws.
                DataSet dataSet = getByID(row["AllParentId"].ToString());
                // The child inherits the parent's super group and entity. For example, a parent
                // with AllSuperId S and EntityId E gives the new row S and E.
                row["AllSuperId"] = dataSet.Tables[0].Rows[0]["AllSuperId"].ToString();
                row["EntityId"] = dataSet.Tables[0].Rows[0]["EntityId"].ToString();
                // For a parent whose EntityId is #PRICELIST, the row is re-parented to
                // #USERPRICELIST only after the copy. AllSuperId and EntityId therefore still come
                // from the original parent looked up above.
                if (dataSet.Tables[0].Rows[0]["EntityId"].ToString() == "#PRICELIST")
                {
                    row["AllParentId"] = "#USERPRICELIST";
                }
            }
        }
        /// <summary>
        /// Puts a record under the configuration category: AllParentId, AllSuperId and EntityId all
        /// become #CONFIGCATEGORY, MId takes the caller's mid, and type is forced to 2 as in
        /// setData.
        /// </summary>
        private void setDataConfigCat(AllmastDS ds,string mid)
        {
            DataRow row = ds.Allmast.Rows[0];
            row["type"] = 2;
            row["MId"] = mid;
            row["AllParentId"] = "#CONFIGCATEGORY";
            row["AllSuperId"] = "#CONFIGCATEGORY";
            row["EntityId"] = "#CONFIGCATEGORY";
        }

        public void fillByID(AllmastDS ds, string allMastId)
        {
            // Passes string.Empty as the connection string to the full fillByID overload.
            fillByID(ds, allMastId, string.Empty);
        }

        /// <summary>
        /// This method will get the data for
        /// the details form for Insert Mode
        /// </summary>
        public void fillByID(AllmastDS ds, string allMastId, string strConn)
        {
            // Loads the record with the given id into the caller's dataset in place rather than
            // returning a new one.
            AllmastDB add = new AllmastDB();
            add.fillByID(ds, allMastId, strConn);
        }

        /// <summary>
        /// This validation will be used in the master details
        /// form
        /// </summary>
        private bool validate(AllmastDS ds, ErrorData errorData, string strConn)
        {
            // retVal starts true and is combined with each logerror result using the
            // non-short-circuit &=, so all three checks always run and every failing field is
            // logged. The returned value depends on what logerror returns for each failure.
            bool retVal = true;

            DataRow row = ds.Allmast.Rows[0];
            // ToString maps DBNull to an empty string, so a missing Name and a blank Name are
            // treated the same.
            if (row["Name"].ToString() == string.Empty)
            {
                retVal &= BusinessHelper.logerror("#CMNAME", errorData);
            }
            // An empty parent id fails here; on the insert and update paths setData leaves it
            // empty whenever the caller did not supply one.
            if (row["AllParentId"].ToString() == string.Empty)
            {
                retVal &= BusinessHelper.logerror("#CMAC3", errorData);
            }
            // Both a null indexer result and a DBNull value, which ToString turns into an empty
            // string, end up logging #CMSUPERGRPBLANK.
            if (row["AllSuperId"] == null || row["AllSuperId"].ToString() == string.Empty)
            {
                retVal &= BusinessHelper.logerror("#CMSUPERGRPBLANK", errorData);
            }
            return retVal;
        }
        /// <summary>
        /// This method returns a dataset with all the fields for a Entity Id,
        /// from Allmast & Location tables
        /// </summary>
        /// <param name="entityID"> Entity Id </param>
        /// <returns> DataSet </returns>
        public DataSet getByEntityIDWithLoc(string entityID)
        {
            AllmastDB allmastDB = new AllmastDB();
            // Returns Allmast rows for the entity joined with location data, as the data layer
            // shapes them.
            return allmastDB.getByEntityIDWithLoc(entityID);
        }

        /// <summary>
        /// This method will update Allmast
        /// </summary>
        public bool updateOrder(DataSet ds)
        {
            // No rules are checked here. isValidated is set to true, so the post always runs and
            // the method returns true unless postOrder throws.
            isValidated = true;		//If the business rules are followed
            if (isValidated)
            {
                AllmastDB add = new AllmastDB();
                // Uses postOrder with no connection string argument, unlike the other write paths.
                add.postOrder(ds, EntryEnum.UPDATE);
            }
            return isValidated;
        }

        /// <summary>
        /// This method post the data without any business rules
        /// </summary>
        public bool postOrderAnyWay(DataSet ds, EntryEnum entry)
        {
            try
            {
                // Same pattern as postAnyWay, but takes any DataSet and calls the two-argument
                // postanyway with no connection string.
                DataBase add = new DataBase();
                add.postanyway(ds, entry);
                return true;
            }
            catch 
            {
                return false;          
            }
        }

        /// <summary>
        /// Each fixed-list getter from here on builds a new AllmastDB and asks for the rows under
        /// one hard-coded entity id. Changing a list therefore means changing only its id string.
        /// </summary>
        public DataSet getNoConfigPrd()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#NOCONFIGPRD");
        }
        /// <summary>
        /// This method is used to select all The Categories from Allmast
        /// </summary>
        public DataSet getCategory()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#CATEGORY");
        }

        /// <summary>
        /// This method will get the list of the Salutes
        /// available from the table
        /// </summary>
        private DataSet getSaluts()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#SALUTE");
        }
        /// <summary>
        /// This method will get the list of the Prelations
        /// available from the table
        /// </summary>
        private DataSet getPrelation()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#PRELATION");
        }
        /// <summary>
        /// This method will get the list of the
        /// Villages available from the table
        /// </summary>
        public DataSet getVillage()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#AllMaVillage");
        }


        /// <summary>
        /// This method will get the list of the
        /// Casts available from the table
        /// </summary>
        public DataSet getCast()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#CASTE");
        }

        /// <summary>
        /// This method will get the list of the
        /// Unit Types available from the table
        /// </summary>
        public DataSet getUnitTypeList()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#UNITTYPE");
        }
        /// <summary>
        /// This method will get the list of the
        /// Sexes available from the table
        /// </summary>
        private DataSet getSex()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#SEX");
        }

        public DataSet getLoanIntSlabType()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#LNINTSLAB");
        }

        /// <summary>
        /// This method will get the list of the
        /// Kind available from the table
        /// </summary>
        public DataSet getKind()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#KIND");
        }
        /// <summary>
        /// This method will get the list of the
        /// Occupations available from the table
        /// </summary>
        public DataSet getOccupation()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#OC");
        }
        /// <summary>
        /// This method will get the list of the
        /// NEFT/RTGS Account Type available from the table
        /// </summary>
        public DataSet getNEFTRTGSAcType()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#H1");
        }
        /// <summary>
        /// This method will get the list of the
        /// Designations available from the table
        /// </summary>
        public DataSet getDesignation()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#DESIGNATION");
        }
        /// <summary>
        /// This method will get the List of Additional Categories
        /// Available from the Table
        /// </summary>
        public DataSet getAddCategory()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#ADDCATEGORY");
        }

        public DataSet getLoanSecurityOutMode()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#H2");
        }

        public DataSet getConfigCategory()
        {
            // Forwards to the connection-aware overload with string.Empty.
            return getConfigCategory(string.Empty);
        }

        public DataSet getConfigCategory(string strConn)
        {
            AllmastDB allMastDb = new AllmastDB();
            // Unlike most fixed-list getters, this one passes the connection string through to
            // getByEntityID.
            return allMastDb.getByEntityID("#CONFIGCATEGORY",strConn);
        }

        /// <summary>
        /// This method will get the List of Areas
        /// Available from the Table
        /// </summary>
        public DataSet getArea()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#AREA");
        }
        public DataSet getComArea()
        {
            AllmastDB allMastDb = new AllmastDB();
            // Reads a different entity id from getArea.
            return allMastDb.getByEntityID("#AllMaComArea");
        }
        /// <summary>
        /// This method will get the List of Tranfer Types
        /// Available from the Table
        /// </summary>
        public DataSet getByTo()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#VOUCHERPREFIX");
        }
        public DataSet getTranType()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#VOUCHERTRANTYPE");
        }

        /// <summary>
        /// This method will get the list of Locations
        /// Available from the table
        /// </summary>
        private DataSet getLocation()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#LOCATION");
        }

        public DataSet getTradeConfigType()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#ALLMATRADECONFIGTYPE");
        }

        public DataSet getTermType()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#ALLMATERMTYPE");
        }

        public DataSet getPriceList()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#PRICELIST");
        }
        public DataSet getStockValueMethod()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#SVM");
        }


        public DataSet getPriceListAndStockValueMethod()
        {
            AllmastDB allMastDB = new AllmastDB();
            // One fixed condition returns the rows of both getPriceList and getStockValueMethod,
            // but leaves out the records whose AllmastId is #ML or #PL.
            return allMastDB.getPriceListAndStockValueMethod("(Allmast.EntityId ='#PRICELIST' or Allmast.EntityId ='#SVM') and Allmast.Allmastid <> '#ML' AND AllMast.AllmastID <> '#PL' ");
        }

        public DataSet getCarrier()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#CARRIER");
        }

        public DataSet getOrganisationSalute()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#ORGSALUTE");
        }

        public DataSet getNpaExcemptionReasons()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#AQ404");
        }
        public DataSet getGroupKind()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#GROUPKINDID");
        }
        public DataSet getRelation()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#RELATION");
        }
        public DataSet getSuperVisor()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#SUPERVISOR");
        }
        public DataSet getLoanPurpose()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#LNPURPOSE");
        }

        public DataSet getLandType()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#LANDTYPE");
        }

        public DataSet getOrgTypes()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#ORGTYPES");
        }

        public DataSet getDocKind()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#DOCKKIND");
        }

        public DataSet getCqStopPaymentMode()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#CQSTOPMODE");
        }

        public DataSet getEducationalQualifications()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#EQUALIFICATIONS");
        }

        public DataSet getPLUnits()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#PLUNIT");
        }

        public DataSet getLockerKeyNos()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#LOCKERKEY");
        }

        public DataSet getRoomKeyNos()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByEntityID("#ROOMKEY");
        }

        public DataSet getShgGroupSex()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#SHGGROUPSEX");
        }

        public DataSet getPayOrgEmpDepartMent()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#AQ355");
        }

        public DataSet getPayOrgEmpSubDepartMent()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#AQ356");
        }

        public DataSet getEntryCancelReason()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#AQ363");
        }

        public DataSet getPaySalDmdCols()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#AQ347");
        }

        public DataSet getCropLnItems()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#LNCROPITGROUP");
        }

        public DataSet getCustOwnedMachines()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#CUSTOWNMACHINES");
        }

        public DataSet getGrpListByEntityID(string entityID)
        {
            AllmastDB allMastDb = new AllmastDB();
            // Forwards the entity id unchanged; the grouping of the result is decided by the data
            // layer.
            return allMastDb.getGrpListByEntityID(entityID);
        }
        public DataSet getListByEntityID(string entityID)
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getListByEntityID(entityID);
        }
        public DataSet getActList()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getActList();
        }
        public DataSet getActListByEntityId(string EntityId)
        {
            AllmastDB allMastDb = new AllmastDB();
            // Returns the account list restricted to one entity id, whereas getActList takes no
            // filter.
            return allMastDb.getActListByEntityId(EntityId);
        }
        public DataSet getByID(string allmastID)
        {
            AllmastDB allMastDb = new AllmastDB();
            // Returns a DataSet read by Tables[0]; setData relies on this for the parent lookup.
            return allMastDb.getByID(allmastID);
        }

        public DataSet getByEntityID(string entityID)
        {
            // Overload chain: getByEntityID(id) calls getByEntityID(id, "") and then
            // getByEntityID(id, 0, ""), so tState defaults to 0 and the connection string to
            // empty.
            return getByEntityID(entityID,string.Empty);
        }

        public DataSet getByEntityID(string entityID, string strConn)
        {
            return getByEntityID(entityID, 0, strConn);
        }

        public DataSet getByEntityID(string entityID, int tState) // used after tally merging.
        {
            // Keeps the caller's tState and supplies an empty connection string.
            return getByEntityID(entityID,tState,string.Empty); // used after tally merging.
        }

        public DataSet getByEntityIDWithT(string entityID)
        {
            AllmastDB allMastDb = new AllmastDB();
            // Passes null as the second argument to the data-layer getByEntityIDWithT.
            return allMastDb.getByEntityIDWithT(entityID,null);
        }


        public DataSet getByEntityID(string entityID, int tState, string strConn) // used after tally merging.
        {
            AllmastDB allMastDb = new AllmastDB();
            // Every getByEntityID overload ends here with all three values filled in.
            return allMastDb.getByEntityID(entityID, tState, strConn);
        }

        public DataSet getListByCondi(string condition)
        {
            AllmastDB allMastDb = new AllmastDB();
            // The condition is passed through as given, with no quoting added here.
            return allMastDb.getListByCondi(condition);
        }

        public DataSet getBySecIdList(string entityID)
        {
            // The entity id is escaped before it is placed in the literal. For example, a'b
            // becomes a''b, giving Allmast.EntityId ='a''b'.
            string filterString = " Allmast.EntityId ='" + escapeSqlValue(entityID) + "'";
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getVcTypeByCondi(filterString);
        }

        public DataSet getVcTypeByCondi(string filterCondi)
        {
            AllmastDB allMastDb = new AllmastDB();
            // The filter condition is passed through unchanged to the same data-layer query used
            // by getBySecIdList.
            return allMastDb.getVcTypeByCondi(filterCondi);
        }

        public DataSet getBySecIdList(string entityID, string strAllLinkID)
        {
            string filterString = " Allmast.EntityId ='" + escapeSqlValue(entityID) + "'"; 
            // "#CT" selects only rows linked to #CT. Any other value, including null, selects the
            // rest, because isnull maps an SQL NULL AllLinkID to '' so rows with no link are
            // included.
            if ( strAllLinkID == "#CT")
            {
                filterString = filterString + " and  Allmast.AllLinkID = '#CT'";
            }
            else
            {
                filterString = filterString + " and  isnull(Allmast.AllLinkID,'') != '#CT' ";
            }
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getVcTypeByCondi(filterString); 
        }


        //This method only used for Voucher Transaction back date entry.
        public DataSet getRightVcTypeList(string entityID, string strAllLinkID,string strLocID, string strSecID)
        {
            // Builds the same entity and #CT link filter as the two-argument getBySecIdList, then
            // passes the location and sec ids alongside it to a different data-layer query.
            string filterString = " Allmast.EntityId ='" + escapeSqlValue(entityID) + "'";  
            
            if ( strAllLinkID == "#CT")
            {
                filterString = filterString + " and  Allmast.AllLinkID = '#CT'";
            }
            else
            {
                filterString = filterString + " and  isnull(Allmast.AllLinkID,'') != '#CT' ";
            }
            AllmastDB allMastDb = new AllmastDB();

            // The location and sec ids go to the data layer as separate arguments rather than as
            // part of the filter string.
            return allMastDb.getRightVcTypeListByCondi(filterString,  strLocID, strSecID); 
        }

        //Many Method used this method. 
        public DataSet getByCondi(string dCondi)
        {
            AllmastDB allMastDb = new AllmastDB();
            // dCondi is used as the whole condition, so callers must quote and escape any values
            // inside it themselves.
            return allMastDb.getByCondi(dCondi);
        }
        // Common bill SubType, Allmast common property ,Used for all loan scheme in mfi
        public DataSet getBillSubTypeList(string entityID)
        {
            string strCondi = string.Empty;
            // Builds the escaped equality filter on EntityId, the same one getBySecIdList uses,
            // and reads the rows through getByCondi.
            strCondi = "Allmast.EntityId ='" + escapeSqlValue(entityID) + "'";
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByCondi(strCondi);
        }
        public DataSet getBillSubTypeList(string entityID,IDbConnection connection)
        {
            string strCondi = string.Empty;
            strCondi = "Allmast.EntityId ='" + escapeSqlValue(entityID) + "'";
            AllmastDB allMastDb = new AllmastDB();
            // Same condition as the one-argument overload, but the read runs on the caller's open
            // connection.
            return allMastDb.getByCondi(strCondi,connection);
        }

        public string getNameByID(string allmastID)
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getNameByID(allmastID);
        }
        public string getNOID(string allmastID)
        {
            // Passes a null connection, leaving the choice of connection to the data layer.
            return getNOID(allmastID,null);
        }

        public string getNOID(string allMastID, IDbConnection connection)
        {
            AllmastDB allMastDb = new AllmastDB();
            // Returns the value as a string directly rather than as a DataSet.
            return allMastDb.getNoID(allMastID,connection);
        }

        public DataSet getNoIDSecID(string allMastID)
        {
            // Passes a null connection to the overload below.
            return getNoIDSecID(allMastID,null);
        }

        public DataSet getNoIDSecID(string allMastID, IDbConnection connection)
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getNoIDSecID(allMastID,connection);
        }

        public string getActIdByID(string allmastID)
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getActIdByID(allmastID);
        }

        public DataSet getGodCategory()
        {
            AllmastDB allMastDb = new AllmastDB();
            // The category entity id is fixed here, so callers cannot select a different one.
            return allMastDb.getGodCategory("#ALLMAGODCATEGORY");
        }

        public DataSet getentityproperty(string allmastID)
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getentityproperty(allmastID);
        }

        public DataSet getByVillageID(string VillageId)
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByVillageID(VillageId);
        }

        public DataSet getByAllmastID(string allMastID)
        {
            AllmastDB allMastDB = new AllmastDB();
            // Single-argument form; the overload with an int type parameter further down calls a
            // separate data-layer method.
            return allMastDB.getByAllmastID(allMastID);
        }

        public DataSet getDistinctNoSeries(string entityId)
        {
            AllmastDB allMastDB = new AllmastDB();
            // Wraps the entity id into an escaped condition and then takes the same path as
            // getDistinctNoSeriesBycondi.
            return allMastDB.getDistinctNoSeriesBycondi("allmast.Entityid = '"+escapeSqlValue(entityId)+"'");
        }
        public DataSet getDistinctNoSeriesBycondi(string strCondi)
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getDistinctNoSeriesBycondi(strCondi);
        }

        public string getParentById(string allmastID)
        {
            // Passes a null connection to the overload below.
            return getParentById(allmastID, null);
        }

        public string getParentById(string allmastID, IDbConnection connection)
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getParentById(allmastID, connection);
        }


        public DataSet getEntityList(int genForm)
        {
            AllmastDB allMastDB = new AllmastDB();
            // genForm is forwarded as an int and is not checked here.
            return allMastDB.getEntityList(genForm);
        }
        public DataSet getEntityListByCondi(string filterString)
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getEntityListByCondi(filterString);
        }

        public DataSet getByActId(string allActId)
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getByActID(allActId);
        }

        public DataSet getByParentID(string parentId)
        {
            AllmastDB allMastDb = new AllmastDB();
            // Forwards the parent id unchanged; getAllListByParentID below uses a separate
            // data-layer query for the same id.
            return allMastDb.getByParentID(parentId);
        }
        public DataSet getAllListByParentID(string parentId)
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getAllListByParentID(parentId);
        }

        public string getNameK(string paraName, string paraEntityId)
        {
            // The name is trimmed before escaping, while the entity id is not trimmed. For
            // example, " Gold " is matched as Name ='Gold'. A null paraName makes Trim throw
            // before any query runs.
            string strCondiString = "Name ='" + escapeSqlValue(paraName.Trim()) + "' AND EntityId ='"+ escapeSqlValue(paraEntityId) +"'";
            return getNameKByCondi(strCondiString);
        }

        private string getNameKByCondi(string paraCondiString)
        {
            AllmastDB allMastDB = new AllmastDB();
            // Returns the data layer's string result for the built condition.
            return allMastDB.getNameKByCondi(paraCondiString);
        }

        public DataSet getByAllmastID(string allmastId, int type)
        {
            AllmastDB  allMastDB = new AllmastDB();
            // type is passed through unchanged to the data layer.
            return allMastDB.getByAllmastID(allmastId, type);
        }

        public DataSet getVoucherBillType()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getVoucherBillType();
        }


        /// <summary>
        /// Get a group Info by AllGrpCode.
        /// </summary>
        /// <param name="strAllGrpCode">Input value</param>
        /// <param name="intType">Input value</param>
        /// <returns>DataSet</returns>
        public DataSet getByAllGrpCode(string strAllGrpCode,int intType)
        {
            AllmastDB allMastDB = new AllmastDB();
            // intType is passed through unchanged alongside the group code.
            return allMastDB.getByAllGrpCode(strAllGrpCode, intType);
        }


        /// <summary>
        ///  configuration loan period slab TrsheduleType
        /// </summary>
        public DataSet getLoanPrdSlabTrSheduleCategory()
        {
            AllmastDB allMastDB = new AllmastDB();
            // The slab category getters query by AllSuperId rather than EntityId, returning
            // records grouped under the given super group.
            return allMastDB.getByAllSuperID("#LNSTATUSPRDGROUP");
        }
        public DataSet getLoanAmountSlabTrSheduleCategory()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByAllSuperID("#LNAMTSLABGROUP");
        }
        public DataSet getDepositPrdSlabTrSheduleCategory()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByAllSuperID("#DPSTATUSPRDGROUP");
        }
        public DataSet getDepositAmountSlabTrSheduleCategory()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByAllSuperID("#DPAMTSLABGROUP");
        }
        public DataSet getCommonPrdSlabTrSheduleCategory()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByAllSuperID("#GENSTATUSPRDGROUP");
        }
        public DataSet getCommonAmountSlabTrSheduleCategory()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByAllSuperID("#GNAMTSLABGROUP");
        }
        public DataSet getLoanStatusPrdSlabTrSheduleCategory()
        {
            AllmastDB allMastDB = new AllmastDB();
            // Uses the same super id, #LNSTATUSPRDGROUP, as getLoanPrdSlabTrSheduleCategory, so
            // both return the same rows.
            return allMastDB.getByAllSuperID("#LNSTATUSPRDGROUP");
        }
        public DataSet getLoanNpaPrdSlabTrSheduleCategory()
        {
            AllmastDB allMastDB = new AllmastDB();
            // Unlike its neighbours, this one looks up by EntityId rather than AllSuperId.
            return allMastDB.getByEntityID("#LNSTATUSNPA");
        }

        public DataSet getLoanSource()
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByEntityID("#LNSOURCE");
        }

        /// <summary>
        /// your parameters need to comma separated one by one in this format #O0O1,#O0O2
        /// </summary>
        /// <returns>
        /// DataSet object.
        /// </returns>
        public DataSet getByAllSuperIDINList(string superIDINLIst)     
        {
            AllmastDB  allMastDB = new AllmastDB();
            // The list string is forwarded as given, without escaping.
            return allMastDB.getByAllSuperIDINList(superIDINLIst);
        }

        public DataSet getByInheritID(string strInheritId)
        {
            AllmastDB  allMastDB = new AllmastDB();
            return allMastDB.getByInheritID(strInheritId);        
        }

        public DataSet getByAllLinkID(string strAllLinkId)
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getByAllLinkID(strAllLinkId);
        }

        public string getReligionByCasteID(string strCasteID)
        {
            AllmastDB allMastDB = new AllmastDB();
            // Returns a single string for the given caste id rather than a DataSet.
            return allMastDB.getReligionByCasteID(strCasteID);
        }

        public void getAllMastType(DataSet ds)
        {
            // A null allmastID is passed on, leaving the data layer to decide which records fill
            // the dataset.
            getAllMastType(ds, null);
        }

        public void getAllMastType(DataSet ds, string allmastID)
        {
            AllmastDB allMastDB = new AllmastDB();
            // Fills the caller's dataset in place; nothing is returned.
            allMastDB.getAllMastType(ds, allmastID);
        }

        public string getPrintOrdName(string allmastID)
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getPrintOrdName(allmastID);
        }


        public DataSet getVoucherFilterGroup()
        {
            // #VFG is the default entity id for the voucher filter group.
            return getVoucherFilterGroup( "#VFG");
        }

        public DataSet getVoucherFilterGroup(string entityID)
        {
            AllmastDB allMastDB = new AllmastDB();
            return allMastDB.getVoucherFilterGroup(entityID);
        }
        /// <summary>
        /// This method is used to select  records from Allmast
        /// </summary>
        public DataSet getAllMastList(string filterString)
        {
            AllmastDB allMastDb = new AllmastDB();
            // The filter string is forwarded unchanged.
            return allMastDb.getAllMastList(filterString);
        }
        /// <summary>
        /// This method will get the list of the SHGCircles available from the table
        /// </summary>
        public DataSet  getSHGCircles()
        {
            AllmastDB allMastDb = new AllmastDB();
            return allMastDb.getSHGCircles();
        }
        public DataSet getAllBilltypes(string filterstring)
        {
            AllmastDB allMastDb=new AllmastDB();
            // The filter string is forwarded unchanged.
            return allMastDb.getAllBilltypes(filterstring);
        }

        public DataSet getAllMastType1List(string filterstring)
        {
            AllmastDB allMastDb = new AllmastDB();
            // The filter string is forwarded unchanged.
            return allMastDb.getAllMastType1List(filterstring);
        }

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted SQL literal
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            // Only single quotes are changed, for example x'y becomes x''y. Null is returned as
            // null, and string concatenation turns it into an empty string, so a null id produces
            // a filter comparing against ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
