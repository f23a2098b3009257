/*
 * Thin facade over AcPermissionDB for permission lookups. Each method creates a fresh
 * AcPermissionDB and returns its DataSet or name string unchanged, with no caching or checks of
 * its own. The lookups cover acts, account heads, users, roles and permissions keyed by a fact id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Common;
using DataAccess;
namespace BusinessRules
{
    public class AcPermission
    {
        public AcPermission()
        {
        }
        // Get Double Entry Act List
        public DataSet getAcAct()
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getAcAct();
        }
        // GET A/c Head
        public DataSet getAccount()
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getAccount();
        }
        // Get CommomList For All Permissions
        public DataSet getAcPermissionAct(string fromTable, string selectCondi, string name)
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getAcPermissionAct(fromTable, selectCondi, name);
        }
        // Get Username
        public DataSet getAppUser()
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getAppUser();
        }
        // Get Rolemast
        public DataSet getRolemast()
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getRolemast();
        }
        // Get Rolename
        public string getNamebyRolemastId(string rolemastId)
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getNameByRolemastId(rolemastId);
        }
        // Get User Name
        public string getNameByAppUserId(string appUserId)
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getNameByAppUserId(appUserId);
        }
        // Get Act Name
        public string getNameByAcActId(string acActId)
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getNameByAcActId(acActId);
        }
        // Get Account Name
        public string getNameByAcMastId(string acMastId)
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getNameByAcMastId(acMastId);
        }
        // Get Permission based on factId
        public DataSet getAcPermissionByFactId(string factId)
        {
            AcPermissionDB acPermissionDB = new AcPermissionDB();
            return acPermissionDB.getAcPermissionByFactId(factId);
        }
    }
}
