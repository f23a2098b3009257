using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using DataAccess;
using System.Data;

namespace BusinessRules
{
    /// <summary>
    /// Read helpers for inventory items. Each method builds its own InvDALHelperDB and passes its
    /// arguments through, apart from the cleaning noted below.
    /// </summary>
    public class InvBLHelper
    {
        public InvBLHelper()
        {
            
        }

        /// <summary>
        /// The Gets ItemGroups List
        /// </summary>
        /// <returns></returns>
        public DataSet getItemGroups()
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            return invDALHelperDB.getItemGroups();
          
        }
        /// <summary>
        ///  the Gets Item IdItemName by passing the code or item name
        /// </summary>
        /// <param name="itCodeORName">The code or item name</param>
        /// <returns>returns the dataSet from the getIdItemNameByCodeORItname </returns>
        public DataSet getIdItemNameByCodeORItname(string itCodeORName)
        {
            // The typed text is cleaned before the lookup.
            itCodeORName = Utility.CleanString(itCodeORName);
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            
            return invDALHelperDB.getIdItemNameByCodeORItname(itCodeORName);
        }
        /// <summary>
        /// the Gets Item list by barcode
        /// </summary>
        /// <param name="barcode">pass the entered or select barcode to get the DataSet</param>
        /// <returns>returns the dataset from the passed Barcode</returns>
        public DataSet getItemListByBarCode(string barcode)
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            return invDALHelperDB.getItemListByBarCode(barcode);
        }


        /// <summary>
        /// The Gets List by passing CodeOrItName to the DataBase method(getListByCodeOrItName)
        /// </summary>
        /// <param name="itCodeOrName">The typed String</param>
        /// <param name="citCodeORitName">Out string </param>
        /// <returns>reruns the DataSet </returns>
        public DataSet getListByCodeOrItName(string itCodeOrName, out string citCodeORitName)
        {
            itCodeOrName = Utility.CleanString(itCodeOrName);
            // In a SQL Server LIKE pattern "_" matches any one character, while "[_]" matches it
            // literally. Only a leading underscore is escaped, and only when more text follows:
            // "_AB" becomes "[_]AB", while "_" alone and "A_B" stay as they are.
            if ((itCodeOrName != string.Empty) && (itCodeOrName.Length > 1) && (itCodeOrName.Substring(0, 1) == "_"))
                itCodeOrName = "[_]" + itCodeOrName.Substring(1);

            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();

            return invDALHelperDB.getListByCodeOrItName(itCodeOrName, out citCodeORitName);

        }
        /// <summary>
        ///  the Gets the Item List by Passing Conditional String
        /// </summary>
        /// <param name="strCondi">Passing the passed Condition to the Localmethod(getByCondi) to get the dataSet</param>
        /// <returns>reruns the DataSet</returns>
        public DataSet getByCondi(string strCondi)
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            // Unlike FormDt.getByCondi, an empty condition is not replaced with "1=1".
            return invDALHelperDB.getByCondi(strCondi);
        }
        /// <summary>
        /// get the ItmastDescription from the passed itMastId 
        /// </summary>
        /// <param name="itMastId"></param>
        /// <returns></returns>
        public string getItNameByItmastId(string itMastID)
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            return invDALHelperDB.getItNameByItmastId(itMastID);
        }

        /// <summary>
        /// gets List of items with ItemGroup description and ItemGroup Id
        /// </summary>
        /// <returns>reruns the dataset</returns>
        public DataSet getProductList()
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            return invDALHelperDB.getProductList();
        }

        /// <summary>
        /// the Gets ItemList By Passing ItmastId to Call the DB Method(getByItMastID) to Get DataSet
        /// </summary>
        /// <param name="itMastID">The ItmastId</param>
        /// <returns>returns the DataSet</returns>
        public DataSet getByItMastID(string itMastID)
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            return invDALHelperDB.getByItMastID(itMastID);
        }

        /// <summary>
        ///  get the ItmastDescription by passing conditional string 
        /// </summary>
        /// <param name="condi"></param>
        /// <returns>reruns the dataSet</returns>
        public DataSet getItAllListByCondi(string condi)
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            return invDALHelperDB.getItAllListByCondi(condi);
        }
        /// <summary>
        /// Gets the all ItMaster values by Condi along with descriptions of all the code values
        /// </summary>
        /// <param name="strCondi"></param>
        /// <returns></returns>
        public DataSet GetAllByCondi(string strCondi)
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            return invDALHelperDB.GetAllByCondi(strCondi);
        }

        /// <summary>
        /// gets the list of Unit from the item type
        /// </summary>
        /// <param name="itMastID"></param>
        /// <returns>returns the dataSet</returns>
        public DataSet getUnits(string itMastID)
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            DataSet ds;
            // A multi-unit flag of 0 means the item's single unit is returned; any other value
            // means the multi-unit list is returned.
            if (invDALHelperDB.getHasMultiUnit(itMastID) == 0)
            {
                ds = invDALHelperDB.getSingleUnit(itMastID);
            }
            else
            {
                ds = invDALHelperDB.getMultiUnit(itMastID);
            }
            return ds;
        }

        /// <summary>
        /// the Gets the Items
        /// </summary>
        /// <returns>reruns the List of All Items</returns>
        public DataSet getItems()
        {
            InvDALHelperDB invDALHelperDB = new InvDALHelperDB();
            return invDALHelperDB.getItems();
        }

        public void fillItemMaster(DataSet ds, string itmastId)
        {
            InvDALHelperDB db = new InvDALHelperDB();
            db.fillItemMaster(ds, itmastId);
        }


        /// <summary>
        /// Posts the dataset into the database depending upon the passed ENUM value.
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="entry"></param>
        /// <returns></returns>
        public bool postOrderAnyWay(DataSet ds, EntryEnum entry)
        {
            // Any exception is swallowed and reported only as false.
            try
            {
                DataBase dataBase = new DataBase();
                dataBase.postanyway(ds, entry);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool updateOrder(DataSet ds, ErrorData errorData)
        {
            InvDALHelperDB db = new InvDALHelperDB();

            // The order is always posted as an Update, and errorData is not read.
            return db.postOrder(ds, EntryEnum.Update);

        }

        public DataSet getVatClassList()
        {
            InvDALHelperDB db = new InvDALHelperDB();
            return db.getVatItClassList();
        }
        public DataSet getVatClassByParentID(string vatParentID)
        {
            InvDALHelperDB db = new InvDALHelperDB();
            return db.getVatClassByParentID(vatParentID);
        }
        public DataSet getVatClassHeads()
        {
            InvDALHelperDB db = new InvDALHelperDB();
            return db.getVatClassHeads();
        }
        public DataSet getVchWiseDailyTransaction(string fromDate, string toDate, string strLocation, string strSubLocation, string condiString, string orderString)
        {
            //condiString //for searching purpose
            //orderString //for sorting purpose
            InvDALHelperDB db = new InvDALHelperDB();
            // Dates are strings and are passed through unchanged, so their format is the data
            // layer's concern.
            return db.getVchWiseDailyTransaction(fromDate, toDate, strLocation, strSubLocation, condiString, orderString);
        }

        public DataSet getItBarCodeTrackNoList(string barcode, string locId)
        {
            InvDALHelperDB db = new InvDALHelperDB();
            return db.getItBarCodeTrackNoList(barcode, locId);
        }

        public DataSet getItVatGrp()
        {
            InvDALHelperDB db = new InvDALHelperDB();
            return db.getItVatGrp();
        }

        public DataSet getGSTData(string taxActID, string tradeType,string wefDt,string statecode)
        {
            InvDALHelperDB db = new InvDALHelperDB();
            // All four arguments are strings passed through unchanged, including the effective
            // date wefDt.
            return db.getGSTData(taxActID, tradeType, wefDt, statecode);
        }
    }
}
