/*
 * Business rules for location and section master records. insert and update first run setData to
 * fill derived fields in the child tables, then validate to check the first LocSec row and the
 * LocAcBegin rows, and call LocDB.post only when validation passes. delete flags the rows and
 * posts them without validating. Most other members pass a query straight to LocDB. A few add
 * logic of their own: inserting an #ALL row into a user's view lists, and choosing a book begin
 * date from Settings, the database and an account's implementation date. Every call creates a
 * fresh LocDB, so no database state is kept between calls.
 */
using System;
using SmUtils;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using Common;
using DataAccess;
using Common.Model;

namespace BusinessRules
{
	public class Loc
	{
        /// <summary>
        /// Holds the outcome of the most recent insert or update on this instance. Each of those
        /// methods overwrites it and returns it, and no other shown member reads it.
        /// </summary>
        private bool isValidated;

		public Loc()
		{
		}

        /// <summary>
        /// Order matters here. setData runs first: it copies the record's keys into the LocRight
        /// and LocView rows and hands begin-date rows with no dt to TableHelper.deleteRows.
        /// validate then checks the record. LocDB.post with NEW runs only if validation passed, so
        /// false means either a rule failed or post reported failure.
        /// </summary>
        public bool insert(LocDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData, EntryEnum.NEW);

            if (isValidated)
            {
                LocDB locDB = new LocDB();
                isValidated = locDB.post(ds, EntryEnum.NEW);
            }

            return isValidated;
        }

        /// <summary>
        /// Same sequence as insert but passes EDIT. That skips the NEW-only checks in validate,
        /// namely the location prefix width and the five-character LocSecId limit. The section
        /// prefix, extension, character and begin-date checks still apply.
        /// </summary>
        public bool update(LocDS ds, ErrorData errorData)
        {
            setData(ds);
            isValidated = validate(ds, errorData, EntryEnum.EDIT);

            if (isValidated)
            {
                LocDB locDB = new LocDB();
                isValidated = locDB.post(ds, EntryEnum.EDIT);
            }
            return isValidated;
        }

        /// <summary>
        /// Marks the rows for deletion through BusinessHelper.FillDeleteFlag on LocSec keyed by
        /// locsecId, then posts with DELETE, with no setData or validate step. The value post
        /// returns is not used, so true only means no exception was thrown. Any exception is caught
        /// and reported as false, and nothing is written to errorData.
        /// </summary>
        public bool delete(LocDS ds, ErrorData errorData)
        {
            try
            {                
                BusinessHelper.FillDeleteFlag(ds, "LocSec", "locsecId");
                LocDB locDB = new LocDB();
                locDB.post(ds, EntryEnum.DELETE);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Every rule is evaluated even after an earlier one fails, so one call can log several
        /// messages. valid is ANDed with each BusinessHelper.logerror result, so whether a logged
        /// message fails the record depends on what logerror returns. Throws if LocSec has no rows.
        /// </summary>
        private bool validate(LocDS ds, ErrorData errorData, EntryEnum entry)
        {
            bool valid = true;

            Nomast nomaskMasterBR = new Nomast();
            // Only row 0 of LocSec is examined, so the dataset is expected to carry a single
            // location or section record.
            DataRow drLocWhIsLoc = ds.Tables["LocSec"].Rows[0];

            DataSet dsNomask = null;
            int prefixLenReq = 0;

            // Applies to a location-only record on insert. The required prefix width is the
            // ElementWidth of nomask detail #NOMASKDET1, read through Nomast. Rows[0] or int.Parse
            // throws if that lookup yields no row or a non-numeric width.
            if (drLocWhIsLoc["IsLoc"].ToString() == "1" && entry == EntryEnum.NEW && drLocWhIsLoc["IsSec"].ToString() != "1")
            {
                dsNomask = nomaskMasterBR.getNomaskDetByNoMaskDetID("#NOMASKDET1");
                prefixLenReq = int.Parse(dsNomask.Tables[0].Rows[0]["ElementWidth"].ToString());

                // The two width checks overlap. With a required width of 2, a prefix of length 1
                // logs only the equality message, while a prefix of length 3 logs both the
                // equality message and the too-long message.
                if (drLocWhIsLoc["BRPFIX"].ToString().Length != prefixLenReq)
                {
                    string _message = "Location Prefix Length Should  be Equal To " + prefixLenReq.ToString() + " Degit [ Lenght Value of #NOMASKDET1 of Nomaskdet] Changes not allowed to user contact software vendor : change BrPfix as per nomastkdet or change length nomaskdet after anlysing the impact of number generation ]";
                    valid &= BusinessHelper.logerror("#PREFIX", _message, errorData);
                }
                if (drLocWhIsLoc["BRPFIX"].ToString().Length > prefixLenReq)
                {
                    string _message = "Location Prefix Should not be > " + prefixLenReq.ToString();
                    valid &= BusinessHelper.logerror("#PREFIX", _message, errorData);
                }
            }
            // Applies to a section-only record, using the width from #NOMASKDET2, on both insert
            // and edit, unlike the location check above. A row with IsLoc and IsSec both set to 1,
            // or neither set to 1, skips both prefix checks.
            if (drLocWhIsLoc["IsSec"].ToString() == "1" && drLocWhIsLoc["IsLoc"].ToString() != "1")
            {
                dsNomask = nomaskMasterBR.getNomaskDetByNoMaskDetID("#NOMASKDET2");
                prefixLenReq = int.Parse(dsNomask.Tables[0].Rows[0]["ElementWidth"].ToString());

                if (drLocWhIsLoc["BRPFIX"].ToString().Length != prefixLenReq)
                {
                    string _message = "Section Prefix Lenght Should  be Equal To " + prefixLenReq.ToString() + " Degit [ Lenght Value of #NOMASKDET2 of Nomaskdet] Changes not allowed to user contact software vendor : change BrPfix as per nomastkdet or change length nomaskdet after anlysing the impact of number generation ]";
                    valid &= BusinessHelper.logerror("#PREFIX", _message, errorData);
                }
                if (drLocWhIsLoc["BRPFIX"].ToString().Length > prefixLenReq)
                {
                    string _message = "Section Prefix Chars/Degits Should not be > " + prefixLenReq.ToString();
                    valid &= BusinessHelper.logerror("#PREFIX", _message, errorData);
                }
            }

            // IsSec is compared with the literal "0", so an empty or DBNull IsSec does not raise
            // this message even when the extension flag is set.
            if (drLocWhIsLoc["IsExtention"].ToString() == "1" && drLocWhIsLoc["IsSec"].ToString() == "0")
            {
                string _message = "If Extention Counter is YES,  Make IsSection also YES ";
                valid &= BusinessHelper.logerror("", _message, errorData);

            }

            // A DBNull ExtUnderLocId becomes an empty string through ToString, so both a missing
            // and a blank parent location are reported.
            if (drLocWhIsLoc["IsExtention"].ToString() == "1" && (string.IsNullOrEmpty(drLocWhIsLoc["ExtUnderLocId"].ToString())))
            {
                string _message = "Select Extention Location  ";
                valid &= BusinessHelper.logerror("", _message, errorData);

            }

            // Checked only on NEW. A new id of six characters is rejected, while an existing id is
            // not re-checked on EDIT.
            if (drLocWhIsLoc["locsecId"].ToString().Length > 5 && entry == EntryEnum.NEW)
            {
                string _message = "LocSecId Lenght Should not be > 5";
				valid &= BusinessHelper.logerror("#LOCSECLEN", _message, errorData);
            }

            // Applies on every entry type: an id containing either '~' or '-' is rejected.
            if (drLocWhIsLoc["locsecId"].ToString().Contains("~") || drLocWhIsLoc["locsecId"].ToString().Contains("-"))
            {
                string _message = "Invalid LocSecID [LocSecID Should Not Contains '~ -' ]";
                valid &= BusinessHelper.logerror("#LOCSECERR", _message, errorData);

            }

             

            // This is an exact match only. "00" is rejected for a section-only record, but "0" or
            // "000" are not caught here; they can still fail the width checks above.
            if (drLocWhIsLoc["BRPFIX"].ToString() == "00" && drLocWhIsLoc["IsSec"].ToString() == "1" && drLocWhIsLoc["IsLoc"].ToString() != "1")
            {
                string _message = "Invalid BrPfix [BrPfix Should Not Contains '00' ]";
                valid &= BusinessHelper.logerror("#LOCBRPERR", _message, errorData);

			}

			// Rows in the Deleted state are skipped because their current values cannot be read.
			// Each live row's dt must not fall before the LocSec BookBeginDT. Both values go
			// through DateTime.Parse, which throws on an empty or unparseable value.
			if (ds.Tables["LocAcBegin"].Rows.Count > 0)
			{ 
				foreach (DataRow dr  in ds.Tables["LocAcBegin"].Rows)
				{
					if (dr.RowState != DataRowState.Deleted )
					{ 
						if (DateTime.Parse(dr["dt"].ToString()) < DateTime.Parse(drLocWhIsLoc["BookBeginDT"].ToString()))
							valid &= BusinessHelper.logerror("#CMSAC1", "Headwise book begin date is less than company book begin date !", errorData);
					}
				}
			}

			
            return valid;
        }

        /// <summary>
        /// Fills derived fields before validation runs. It sets LANG on the first LocSecK row from
        /// Settings.generalSetting.lang, fills the key columns of the LocRight and LocView rows,
        /// and removes begin-date rows that have no date. Requires at least one row in both LocSec
        /// and LocSecK.
        /// </summary>
        private void setData(LocDS ds)
        {
            DataRow drLocWhIsLoc = ds.Tables["LocSec"].Rows[0];
            DataRow drLocWhIsLocK = ds.Tables["LocSecK"].Rows[0];
            drLocWhIsLocK["LANG"] = Settings.generalSetting.lang;

            // The count includes deleted rows. A live row receives the record's LocsecId, secId,
            // EDT and LocId when its SecId is #SELF or when it is the table's only row. For
            // example, with rows #SELF and S2 only the #SELF row changes, while a lone row with
            // SecId S2 is overwritten to point at this record.
            int countLocRightRows = ds.Tables["LocRight"].Rows.Count;
            foreach (DataRow dr in ds.Tables["LocRight"].Rows)
            {
                if (dr.RowState != DataRowState.Deleted)
                {
                    if (dr["SecId"].ToString() == "#SELF" || countLocRightRows == 1)
                    {
                        dr["LocsecId"] = drLocWhIsLoc["LocsecId"];
						dr["secId"] = drLocWhIsLoc["LocsecId"];
                        dr["EDT"] = drLocWhIsLoc["EDT"];
                        dr["LocId"] = drLocWhIsLoc["LocID"];
                    }
                }
            }
            // Same rule as for LocRight, without the EDT copy.
            int countLocViewRows = ds.Tables["LocView"].Rows.Count;
            foreach (DataRow dr in ds.Tables["LocView"].Rows)
            {
                if (dr.RowState != DataRowState.Deleted)
                {
                    if (dr["SecId"].ToString() == "#SELF" || countLocViewRows == 1)
                    {
                        dr["LocSecId"] = drLocWhIsLoc["LocSecId"];
						dr["secId"] = drLocWhIsLoc["LocSecId"];
                        dr["LocId"] = drLocWhIsLoc["locID"];
                    }
                }
            }

            // The table name differs in case from LocAcBegin in validate. DataSet table lookup
            // falls back to a case-insensitive match when no exact name exists, so this reaches
            // the same table as long as only one table matches.
            DataRow[] drsLocAcBegin = ds.Tables["locAcBegin"].Select(" dt is null ");
            if (drsLocAcBegin.Length > 0)
            {
                TableHelper.deleteRows(drsLocAcBegin);

            }

        }

        public void fillByID(LocDS ds, string locSecId)
        {
            LocDB locDB = new LocDB();
            locDB.fillByID(ds, locSecId);            
        }
        public DataSet getentityproperty(string locSecId)
        {
            LocDB locDB = new LocDB();
            return locDB.getentityproperty(locSecId);
        }
        public DataSet getLocSecListByCondi(string condiString)
        {
            LocDB locDB = new LocDB();
            return locDB.getLocSecListByCondi(condiString);
        }

        /// <summary>
        /// gets the data by id.
        /// </summary>
        /// <param name="strLSID">String L SID.</param>
        /// <returns></returns>
        public DataSet getByID(string strLSID)
        {
            LocDB locDB = new LocDB();
            return locDB.getByID(strLSID);
        }

        /// <summary>
        /// gets the data by id.
        /// </summary>
        /// <param name="strLSID">String L SID.</param>
        /// <returns></returns>
        public DataSet getByID(string strLSID, IDbConnection connection)
        {
            LocDB locDB = new LocDB();
            return locDB.getByID(strLSID, connection);
        }

        /// <summary>
        /// gets the data by Phid.
        /// </summary>
        /// <param name="strLSID">Phid (using for barcode new approch) [this is as good as LocID].</param>
        /// <returns></returns>
        public DataSet getByPhidorExtId(string strLSID)
        {
            LocDB locDB = new LocDB();
            return locDB.getByID(strLSID, null);
        }

        /// <summary>
        /// Gets the loc sec by ID.
        /// </summary>
        /// <param name="locSecID">String string L sec I D.</param>
        /// <returns></returns>
        public DataSet getLocSecByID(string locSecID)
        {
            LocDB locDB = new LocDB();                       
            return locDB.getLocSecByID(locSecID);
        }

        /// <summary>
        /// Gets the arealist.
        /// </summary>
        /// <returns></returns>
        public DataSet getArea(string locSecID)
        {
            LocDB locDB = new LocDB();            
            return locDB.getArea(locSecID);
        }

        /// <summary>
        /// Gets the statelist.
        /// </summary>
        /// <returns></returns>
        public DataSet getState(string locSecID)
        {
            LocDB locDB = new LocDB();
            return locDB.getState(locSecID);
        }

        public DataSet getZone()
        {
            LocDB locDB = new LocDB();
            return locDB.getZone();
        }

        public DataSet getRegion()
        {
            LocDB locDB = new LocDB();
            return locDB.getRegion();
        }

        public DataSet getKind()
        {
            LocDB locDB = new LocDB();
            return locDB.getKind();
        }

        public void fillDSByID(string strLSID, DataSet FillableDS, string tblName)
        {
            LocDB locDB = new LocDB();
            locDB.fillDSByID(strLSID, FillableDS, tblName);
        }

        public DataSet getSecListbyKindId1(string strLocKindId)
        {
            LocDB locDB = new LocDB();            
            return locDB.getSecListbyKindId(strLocKindId);
        }

        public DataSet getLocationsList()
        {
            LocDB locDB = new LocDB(); 
            return locDB.getLocationsList();
        }

        public DataSet getLocations()
        {
            // Passes a null filter through to the filtered overload.
            return getLocations(null);
        }

        public DataSet getLocations(string filterstring)
        {
            LocDB locDB = new LocDB();
            return locDB.getLocations(filterstring);
        }

        // List of locations with their BRPfix
        public DataSet getCoreLocationsPfix()
        {
            LocDB db = new LocDB();
            return db.getCoreLocationsPfix();
        }
 
        public DataSet getLocationAndSections()
        {
            LocDB locDB = new LocDB();
            return locDB.getLocationAndSections();
        }
        public DataSet getSections()
        {
            LocDB locDB = new LocDB();           
            return locDB.getSections();
        }

        public DataSet getLocSecRight(string filterCondiString)
        {
            LocDB locDB = new LocDB(); 
            return locDB.getLocSecRight(filterCondiString);
        }

        public DataSet getLocSecView(string filterCondiString)
        {
            LocDB locDB = new LocDB();
            return locDB.getLocSecView(filterCondiString);
        }
        //This retrieves the Sec Name for the given locSecID 
        public string getNameByID(string strLSID)
        {
            LocDB locDB = new LocDB();
            return locDB.getNameByID(strLSID);            
        }

        public string getMailNameByID(string strLSID)
        {
            LocDB locDB = new LocDB();
            return locDB.getMailNameByID(strLSID);
        }

        //Get List of own company locations
        public DataSet getHoLocations()
        {
            LocDB locDB = new LocDB();
            return locDB.getHoLocations();
        }

        public string getHoLocID()
        {
            LocDB locDB = new LocDB();
            return locDB.getHoLocID();
        }

        //Get a list of branches locations
        public DataSet getBranchLocations()
        {
            LocDB locDB = new LocDB();
            return locDB.getBranchLocations();
        }

        public bool isHeadOffice(string locSecId)
        {
            LocDB locDB = new LocDB();
            return locDB.isHeadOffice(locSecId);
        }
        //Gets the Branch Prefix for the given Section
        public string getBrPfix(string locSecID)
        {
            LocDB locDB = new LocDB();            
            return locDB.getBrPfix(locSecID);
        }
        //Gets the ProductRef for the given Section
        public string getItemProductRef(string strLocSecID)
        {
            LocDB locDB = new LocDB();
            return locDB.getItemProductRef(strLocSecID);
        }

        public DataSet getEntryLocationsByUserID(string userID)
        {
            LocDB locDB = new LocDB();          
            return locDB.getEntryLocationsByUserID(userID);
        }

        public DataSet getEntryLocationsByUserID(string userID, string homelocid)
        {
            LocDB locDB = new LocDB();
            return locDB.getEntryLocationsByUserID(userID,homelocid);
        }

        public DataSet  getEntrySectionsByUserID(string userID)
        {
            LocDB locDB = new LocDB();                      
            return locDB.getEntrySectionsByUserID(userID);

        }

        /// <summary>
        /// The overloads narrow the query by home location and, in the three-argument form, by the
        /// isIDAndPfixOnly flag. All three go straight to LocDB.
        /// </summary>
        public DataSet getEntrySectionsByUserID(string userID,string homeLocid)
        {

            LocDB locDB = new LocDB();
            return locDB.getEntrySectionsByUserID(userID,homeLocid);
        }

        public DataSet getEntrySectionsByUserID(string userID, string homeLocid, bool isIDAndPfixOnly)
        {
            LocDB locDB = new LocDB();
            return locDB.getEntrySectionsByUserID(userID, homeLocid, isIDAndPfixOnly);
        }

        public DataSet getViewLocationsByUserID(string userID)
        {
            LocDB locDB = new LocDB(); 
            return locDB.getViewLocationsByUserID(userID);
        }
        public DataSet getViewSectionsByUserID(string userID)
        {
            LocDB locDB = new LocDB();
            return locDB.getViewSectionsByUserID(userID);
        }

        /// <summary>
        /// A leading #ALL entry is added only when the list is non-null and not empty and
        /// UserDB.getIsAllLoc returns 1, so an empty list stays empty. The new row goes in at index
        /// 0 with ViewLocID #ALL and Name " -ALL-" (note the leading space), and it exists only in
        /// the returned in-memory table.
        /// </summary>
        public DataSet getViewLocationsByUserIDWithALL(string userID)
        {

            LocDB locDB = new LocDB();
            DataSet dsViewLocations = locDB.getViewLocationsByUserID(userID);
            if (dsViewLocations != null && dsViewLocations.Tables[0].Rows.Count != 0)
            {
                UserDB userDB = new UserDB();
                if (userDB.getIsAllLoc(userID) == 1)
                {
                    DataRow drNew = dsViewLocations.Tables[0].NewRow();
                    drNew["ViewLocID"] = "#ALL";
                    drNew["Name"] = " -ALL-";

                    dsViewLocations.Tables[0].Rows.InsertAt(drNew, 0);

                }

            }

            return dsViewLocations;

        }

        /// <summary>
        /// Same as the location version, but it fills ViewSecID and is gated by UserDB.getIsAllSec.
        /// </summary>
        public DataSet getViewSectionsByUserIDWithALL(string userID)
        {

            LocDB locDB = new LocDB();
            DataSet dsViewLocations = locDB.getViewSectionsByUserID(userID);
            if (dsViewLocations != null && dsViewLocations.Tables[0].Rows.Count != 0)
            {
                UserDB userDB = new UserDB();
                if (userDB.getIsAllSec(userID) == 1)
                {
                    DataRow drNew = dsViewLocations.Tables[0].NewRow();
                    drNew["ViewSecID"] = "#ALL";
                    drNew["Name"] = " -ALL-";

                    dsViewLocations.Tables[0].Rows.InsertAt(drNew, 0);

                }
            }

            return dsViewLocations;

        }
         /// <summary>
        /// Gets the book diginning date.
        /// Book diginning date will be same as company Book diginning data except, for the new company added in existing database.
        /// For a new company added in to an existing database software will treat locaccess as the book diginning date of that company.
        /// </summary>
        /// <param name="locID">String string loc I D.</param>
        /// <returns></returns>
        public string getBookBeginingDate(string locID)
        {
            return getBookBeginingDate(locID, null, null);
        }
        
        public string getBookBeginingDate(string locID, IDbConnection connection)
        {
            return getBookBeginingDate(locID, null, connection);
        }

        public string getBookBeginingDate(string locID, string acMastID)
        {
            return getBookBeginingDate(locID, acMastID, null);
        }

        /// <summary>
        /// Starts from the location's book begin date. When an account master id is given and the
        /// lookup returns a non-empty implementation date later than that date, the implementation
        /// date is used instead. With a location date A and an implementation date B, B is returned
        /// only if B is after A, otherwise A. The chosen value goes through Utility.CleanDate. The
        /// location date must parse whenever an implementation date is found.
        /// </summary>
        public string getBookBeginingDate(string locID, string acMastID, IDbConnection connection)
        {
            string location_BookBeginingDate = getBookBeginingDateByLocID(locID, connection);
            string acMaster_ImplimentationDt = null;
            if (acMastID != null && acMastID != string.Empty)
            {
                acMaster_ImplimentationDt = getImplimentationDt(acMastID, locID, connection);
            }

            if (acMaster_ImplimentationDt != null && acMaster_ImplimentationDt != string.Empty &&
                DateTime.Parse(acMaster_ImplimentationDt) > DateTime.Parse(location_BookBeginingDate))
            {
                location_BookBeginingDate = acMaster_ImplimentationDt;
            }

            return Utility.CleanDate(location_BookBeginingDate);
        }

   
        private string getBookBeginingDateByLocID(string locID)
        {
            return getBookBeginingDateByLocID(locID, Settings.locationInfo.locationID, Settings.locationInfo.bookBeginDT);
        }
        /// <summary>
        /// These overloads default the current location id and its book begin date from
        /// Settings.locationInfo.
        /// </summary>
        private string getBookBeginingDateByLocID(string locID,  IDbConnection connection)
        {
            return getBookBeginingDateByLocID(locID, Settings.locationInfo.locationID, Settings.locationInfo.bookBeginDT, connection);
        }

        private string getBookBeginingDateByLocID(string locID, string strLocInfoLocID, string strLocInfoBookBeginDt)
        {
            return getBookBeginingDateByLocID(locID, strLocInfoLocID, strLocInfoBookBeginDt, null);
        }

        /// <summary>
        /// For the location currently held in Settings.locationInfo, the supplied date is returned
        /// without a database call. Any other locID, including null, is read through LocDB. The
        /// test is an ordinal, case-sensitive string Equals, and it throws if the current location
        /// id is null.
        /// </summary>
        private string getBookBeginingDateByLocID(string locID, string strLocInfoLocID, string strLocInfoBookBeginDt, IDbConnection connection)
        {
            string strLocBkDt;
            if (strLocInfoLocID.Equals(locID))      
            {
                strLocBkDt = strLocInfoBookBeginDt;
            }
            else                    //process for other than current          
            {
                LocDB locDB = new LocDB();
                strLocBkDt = locDB.getBookBeginingDateByLocID(locID, connection);
            }

            return strLocBkDt;
        }

        private string getImplimentationDt(string acMastID, string strLocId)
        {
            return getImplimentationDt(acMastID, strLocId, null);
        }

        /// <summary>
        /// Reads the begin date stored for this account master at this location through LocDB.
        /// getBookBeginingDate treats that value as the account's implementation date.
        /// </summary>
        private string getImplimentationDt(string acMastID, string strLocId, IDbConnection connection)
        {
            LocDB locDB = new LocDB();
            return locDB.getLocAcBeginDtByAcMastIdandLocId(acMastID, strLocId, connection);
        }

        public string getYearStartDate(string locID)
        { 
            return getYearStartDate(locID, null);  
        }

        /// <summary>
        /// A null connection is passed to LocDB unchanged, here and in the other single-argument
        /// date wrappers.
        /// </summary>
        public string getYearStartDate(string locID, IDbConnection connection)
        {            
            LocDB locDB = new LocDB();
            return locDB.getYearStartDate(locID, connection);
        }

        public string getYearEndDate(string locID)
        {
            return getYearEndDate(locID, null);            
        }

        public string getYearEndDate(string locID, IDbConnection connection)
        {
            LocDB locDB = new LocDB();
            return locDB.getYearEndDate(locID, connection);
        }

        /// <summary>
        /// Determines whether location security right is entry or not.
        /// </summary>
        /// <param name="strUserID">String string user I D.</param>
        /// <param name="strLocID">String string loc I D.</param>
        /// <returns>
        /// 	<c>true</c> if [is entry loc sec right] [the specified string user I D]; otherwise, <c>false</c>.
        /// </returns>
        public int isEntryLocRight(string strUserID, string strLocID)
        {
            LocDB locDB = new LocDB();
            return locDB.isEntryLocSecRight(strUserID, strLocID);
        }

        /// <summary>
        /// Determines whether section security right is entry or not.
        /// </summary>
        /// <param name="strUserID">String string user I D.</param>
        /// <param name="strSecID">String string sec I D.</param>
        /// <returns>
        /// 	<c>true</c> if [is entry sec right] [the specified string user I D]; otherwise, <c>false</c>.
        /// </returns>
        public int isEntrySecRight(string strUserID, string strSecID)
        {
            LocDB locDB = new LocDB();
            return locDB.isEntryLocSecRight(strUserID, strSecID);
        }

        /// <summary>
        /// Gets the day begin date.
        /// </summary>
        /// <param name="locID">String string loc I D.</param>
        /// <returns></returns>
        public string getDayBeginDate(string locID)
        {
            return getDayBeginDate(locID, null);
        }

        /// <summary>
        /// Gets the day begin date.
        /// </summary>
        /// <param name="locID">String string loc I D.</param>
        /// <returns></returns>
        public string getDayBeginDate(string locID, IDbConnection connection)
        {
            LocDB locDB = new LocDB();
            return locDB.getDayBeginDate(locID, connection);
        }

        /// <summary>
        /// Gets the day end dt.
        /// </summary>
        /// <param name="locID">String string loc I D.</param>
        /// <returns></returns>
        public string getDayEndDt(string locID)
        {
            return getDayEndDt(locID, null);
        }

        public string getDayEndDt(string locID, IDbConnection connection)
        {
            LocDB locDB = new LocDB();
            return locDB.getDayEndDt(locID, connection);
        }

        /// <summary>
        /// Gets the location prefix list.
        /// </summary>
        /// <returns></returns>
        public DataSet getLocPfixList()
        {
            LocDB locDB = new LocDB();
            return locDB.getLocPfixList();
        }

        /// <summary>
        /// Gets the section prefix list.
        /// </summary>
        /// <returns></returns>
        public DataSet getSecPfixList()
        {
            LocDB locDB = new LocDB();
            return locDB.getSecPfixList();
        }

        /// <summary>
        /// Gets the chk sum ID.
        /// </summary>
        /// <param name="locSecID">String string loc sec I D.</param>
        /// <returns></returns>
        public string getChkSumID(string locSecID)
        {
            LocDB locDB = new LocDB();
            return locDB.getChkSumID(locSecID);
        }


        /// <summary>
        /// Gets the locations for LDN including extention counter
        /// </summary>
        public DataSet getLocationsIncludeExtentionCounter()
        {
            LocDB locDB = new LocDB();
            return locDB.getLocationsIncludeExtentionCounter();
        }

        /// <summary>
        /// Gets the loc properties.
        /// </summary>
        /// <param name="LocSecID">String string loc sec I D.</param>
        /// <returns></returns>
        public Location getLocProperties(string LocSecID)
        {
            return getLocProperties(LocSecID, null);
        }

        /// <summary>
        /// When no row is found, the returned Location keeps whatever values its constructor sets.
        /// Otherwise LocSecID, extUnderLocID and isExtention are copied from the first row, and
        /// int.Parse throws if isExtention is empty or DBNull.
        /// </summary>
        public Location getLocProperties(string LocSecID, IDbConnection connection)
        {
            LocDB locDB = new LocDB();

            DataSet dsLoc = locDB.getByID(LocSecID, connection);
            Location location = new Location();


            if (dsLoc.Tables[0].Rows.Count != 0)
            {
                DataRow drLoc = dsLoc.Tables[0].Rows[0];
                location.locSecID = drLoc["LocSecID"].ToString();
                location.extUnderLocID = drLoc["extUnderLocID"].ToString();
                location.isExtention = int.Parse(drLoc["isExtention"].ToString());


            }

            return location;
        }


        public DataSet getLocSecByLocSecID(string strLocSecID)
        {
            LocDB locDB = new LocDB();
            return locDB.getLocSecByLocSecID(strLocSecID);
        }      

     
      

        /// <summary>
        /// Gets the value of IsOnline for the given LocID
        /// </summary>
        /// <param name="locID">The loc ID.</param>
        /// <returns></returns>
        public int getIsOnline(string locID)
        {
            LocDB locDB = new LocDB();
            return locDB.getIsOnline(locID);
        }

        /// <summary>
        /// Gets the list of All Locations (not limited by user rights and supports extended criteria)
        /// used in Reports SEction Detailed Info on Check-box and List-box based filters
        /// </summary>
        /// <param name="filterString">The filter string (extra filter criteria).</param>
        /// <returns></returns>
        public DataSet getAllLocations(string filterString)
        {
            LocDB locDB = new LocDB();
            return locDB.getAllLocations(filterString);
        }

        /// <summary>
        /// Gets the location detail.
        /// </summary>
        /// <param name="strLocSecID">string for LocSecid</param>
        /// <returns>The dataset containing all the location data</returns>
        public DataSet getLocationDetail(string strLocSecID)
        {
            LocDB locDB = new LocDB();
            return locDB.getLocationDetail(strLocSecID);
        }
        /// <summary>
        /// Get Tax Number by Locid
        /// </summary>
        /// <param name="locID"></param>
        /// <returns>Tax Number for Company</returns>
        public string getGSTNo(string locID)
        {
            LocDB locDB = new LocDB();
            return locDB.getGSTNo(locID);
        }

	}
}
