/*
 * Sets the session's user and location, then inserts two categories through Allmast under the
 * #CATEGORY parent; on the first failure it prints each error and returns 1, otherwise it prints
 * the categories and returns 0.
 */
using System;
using System.Data;
using BusinessRules;
using Common;
using DataAccess;

namespace Example
{
    /// <summary>
    /// Adds two categories through the business rules, as a front end would, and lists the categories.
    /// </summary>
    public class Program
    {
        public static int Main()
        {
            // What the front end fills after log-in.
            Settings.userInfo.userId = "ADMIN";
            Settings.userInfo.userName = "Administrator";
            Settings.locationInfo.locationID = "HO";
            Settings.locationInfo.brPfix = "HO";

            Allmast allmast = new Allmast();
            foreach (string name in new[] { "Retail", "Wholesale" })
            {
                AllmastDS ds = new AllmastDS();
                // Prepares the Allmast table of each fresh DataSet for a new entry before its row
                // is added.
                new DataBase().prepareDsForUpdation(ds, "Allmast", EntryEnum.NEW);
                DataRow row = ds.Allmast.NewRow();
                row["Name"] = name;
                row["AllParentId"] = "#CATEGORY";
                ds.Allmast.Rows.Add(row);
                ErrorData errorData = new ErrorData();
                // When insert returns false, the errors are rows of errorData's Error table.
                if (!allmast.insert(ds, errorData))
                {
                    foreach (DataRow error in errorData.Tables["Error"].Rows)
                    {
                        Console.WriteLine(error["ErrorCode"] + " " + error["Message"]);
                    }
                    return 1;
                }
            }
            foreach (DataRow row in allmast.getCategory().Tables[0].Rows)
            {
                Console.WriteLine(row["AllMastId"] + "  " + row["Name"] + "  (" + row["EntityId"] + ")");
            }
            return 0;
        }
    }
}
