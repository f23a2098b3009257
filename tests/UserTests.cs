/*
 * Exercises the User business rules against the test database. A one-time setup seeds location
 * USL, with extension USX under it, and location USO, plus the rights of USL. newUser builds a
 * complete UserDS. Each test then drives the shared User instance through insert, update, delete,
 * login, permission and fingerprint lookups. Results are checked through User methods and through
 * direct SQL via TestSql. The tests use distinct user ids (US1, US2, US3, USP, USF), so their rows
 * do not clash in the shared database.
 */
using System;
using System.Configuration;
using System.Data;
using Common;
using Npgsql;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class UserTests
    {
        private readonly User user = new User();

        [OneTimeSetUp]
        public void locations()
        {
            // The expected PwdExpDt of 2024-05-01 in addEditAndDeleteAUser is 30 days after this
            // date, matching the "30" that newUser passes.
            Settings.userInfo.today = "2024-04-01";
            // USX is an extension (IsExtention 1) under USL, and the login test expects it to be
            // accepted for a user whose home is USL. LocRight and LocView grant sections only to
            // USL, so USO has none.
            TestSql.run("INSERT INTO LocSec (LocSecId, Name, IsExtention, ExtUnderLocId) VALUES ('USL', 'Town', 0, NULL), ('USX', 'Counter', 1, 'USL'), ('USO', 'Village', 0, NULL);"
                + "INSERT INTO LocRight (LocSecId, SecId) VALUES ('USL', 'USL'), ('USL', 'USS'); INSERT INTO LocView (LocSecId, SecId) VALUES ('USL', 'USS')");
        }

        /// <summary>
        /// A user of location USL, section USS, entering USS only, with a role.
        /// </summary>
        private static UserDS newUser(string id, string name, string ruleSet)
        {
            UserDS ds = new UserDS();
            // The password "pw" set here is the one logInAtTheHomeLocation authenticates with.
            DataRow row = ds.AppUser.Rows.Add(id, name, "pw", "30", null, "USL", "USS", ruleSet, null, "1", "0");
            // Edt and PHID set on the user row are expected to be copied onto the child UserLS row
            // on insert.
            row["Edt"] = "2024-04-01 10:00";
            row["PHID"] = "PH1";
            // Child row ids are the user id plus E or R, so tests can query them directly. The
            // #ADMIN role is what hasAdminRole later detects.
            ds.UserLS.Rows.Add(id + "E", id, null, "USS");
            ds.UserRole.Rows.Add(id + "R", id, "#ADMIN");
            return ds;
        }

        [Test]
        public void addEditAndDeleteAUser()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(user.insert(newUser("US1", "Asha", "#RS"), errorData, false));
            DataRow row = user.getByAppUserId("US1").Tables[0].Rows[0];
            Assert.AreEqual(new DateTime(2024, 5, 1), row["PwdExpDt"]);
            // An empty string is expected here, so insert must store "" rather than leave the
            // column null.
            Assert.AreEqual("", row["LastLogSystem"]);
            // Edt comes back with seconds, so the expected text ends in 10:00:00 although newUser
            // set 10:00.
            Assert.AreEqual("PH1 2024-04-01 10:00:00", TestSql.run("SELECT PHID || ' ' || Edt FROM UserLS WHERE UserLSId = 'US1E'"));
            Assert.IsTrue(user.hasAdminRole("US1"));

            UserDS ds = new UserDS();
            // The dataset is filled from the database before the role row is deleted and sent with
            // the true flag, so the update sees stored rows.
            user.fillByID(ds, "US1");
            ds.AppUser.Rows[0]["Pwd"] = "new";
            ds.UserRole.Rows[0].Delete();
            Assert.IsTrue(user.update(ds, errorData, true));
            Assert.AreEqual("new", user.getPwdByUserId("US1"));
            Assert.IsTrue(user.hasAdminRole("US1"), "the change-password form writes the user alone");
            ds = new UserDS();
            user.fillByID(ds, "US1");
            ds.AppUser.Rows[0]["AppUserName"] = "Asha K";
            // A full update (flag false) is expected to write child tables as well, here a new
            // view row alongside the renamed user.
            ds.UserLSView.Rows.Add("US1V", "US1", "USS");
            Assert.IsTrue(user.update(ds, errorData, false));
            Assert.AreEqual("US1", user.getByUserName("Asha K"));

            Assert.IsTrue(user.delete(ds, errorData, false));
            Assert.AreEqual(0, user.getByAppUserId("US1").Tables[0].Rows.Count);
            // count(*) yields a bigint, hence 0L. The natural full joins gather rows of all three
            // tables, so a leftover in any of them is counted.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM UserLS NATURAL FULL JOIN UserLSView NATURAL FULL JOIN UserRole WHERE AppUserId = 'US1'"));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aUserFailingItsRulesIsNotWritten()
        {
            // Five faults are planted: an empty name and rule set, home section USQ,
            // IsSelectedView set with no view rows, and an entry permission at USO, which has no
            // LocRight rows. The asserts expect two codes first and three messages after them.
            UserDS ds = newUser("US2", "", "");
            ds.AppUser.Rows[0]["HomeSecId"] = "USQ";
            ds.AppUser.Rows[0]["IsSelectedView"] = "1";
            ds.UserLS.Rows[0]["LocSecId"] = "USO";
            ErrorData errorData = new ErrorData();
            Assert.IsFalse(user.insert(ds, errorData, false));
            DataRowCollection errors = errorData.Tables["Error"].Rows;
            Assert.AreEqual(new[] { "#CMAPUSER1", "#CMAPPUSERRULESETRQD" }, new[] { errors[0][0], errors[1][0] });
            StringAssert.StartsWith("Selected HomeSection", errors[2][1].ToString());
            StringAssert.StartsWith("Selected Entry Permission", errors[3][1].ToString());
            StringAssert.StartsWith("View Permission", errors[4][1].ToString());
            // A failed insert must leave no AppUser row behind.
            Assert.AreEqual(0, user.getByAppUserId("US2").Tables[0].Rows.Count);

            // Moving the permission from entry to view changes the fourth and fifth messages. The
            // return value is not checked here, only the error text.
            ds.UserLSView.Rows.Add("US2V", "US2", "USO");
            ds.UserLS.Rows.Clear();
            errorData = new ErrorData();
            user.insert(ds, errorData, false);
            StringAssert.StartsWith("Entry Permission", errorData.Tables["Error"].Rows[3][1].ToString());
            StringAssert.StartsWith("Selected View Permission", errorData.Tables["Error"].Rows[4][1].ToString());
        }

        [Test]
        public void logInAtTheHomeLocation()
        {
            user.insert(newUser("US3", "Bala", "#RS"), new ErrorData(), false);
            // Login at USX succeeds because USX sits under the home location USL. A wrong password
            // or the unrelated USO returns no rows.
            Assert.AreEqual("US3", user.authenticateUser("Bala", "pw", "USX").Tables[0].Rows[0]["AppUserId"]);
            Assert.AreEqual(0, user.authenticateUser("Bala", "bad", "USL").Tables[0].Rows.Count);
            Assert.AreEqual(0, user.authenticateUser("Bala", "pw", "USO").Tables[0].Rows.Count);
            Assert.IsTrue(user.isValidPassword("Bala", "pw", "USL"));
            Assert.IsFalse(user.isValidPassword("Bala", "bad", "USL"));

            // The first argument becomes the home location and the second the home section, as the
            // two reads below show; after this, login at USO succeeds.
            Assert.IsTrue(user.updateHomeLocSecID("USO", "USO2", "US3"));
            Assert.AreEqual("USO", user.getHomeLocIdByUserName("Bala"));
            Assert.AreEqual("USO2", user.getByAppUserId("US3").Tables[0].Rows[0]["HomeSecId"]);
            Assert.AreEqual(1, user.authenticateUser("Bala", "pw", "USO").Tables[0].Rows.Count);
            // An unknown user id updates nothing and returns false.
            Assert.IsFalse(user.updateHomeLocSecID("USL", null, "USNONE"));
            // With isCoreBank set, login at USL succeeds even though the home is now USO. The flag
            // is cleared afterwards so later tests see the default.
            Settings.companyInfo.isCoreBank = true;
            Assert.AreEqual(1, user.authenticateUser("Bala", "pw", "USL").Tables[0].Rows.Count, "a centralised database checks no home location");
            Settings.companyInfo.isCoreBank = false;
        }

        [Test]
        public void aUsersRightsComeFromHimAndHisRoles()
        {
            // Group role USR is linked to user USP through UserRole. On #MIVOUCHER the role has
            // select, insert and modify of 1, and the user has select 1, insert 0, modify 2. The
            // role holds account permission on USAC, and the user holds an all-mast permission of
            // 2 on USAM.
            TestSql.run("INSERT INTO Rolemast (RolemastID, RoleName, IsGroup) VALUES ('USR', 'Clerks', 1); INSERT INTO UserRole VALUES ('USPR', 'USP', 'USR');"
                + "INSERT INTO UserM (UserMID, AppUserID, RolemastID, MenuItemId, MISelect, MIInsert, MIModify) VALUES ('USM1', NULL, 'USR', '#MIVOUCHER', 1, 1, 1), ('USM2', 'USP', NULL, '#MIVOUCHER', 1, 0, 2);"
                + "INSERT INTO AcPermission (AcPermissionID, UserMID, AcMastId, MISelect) VALUES ('USA1', 'USM1', 'USAC', 1);"
                + "INSERT INTO AllPermission (AllPermissionID, UserMID, AllMastId, MISelect) VALUES ('USL1', 'USM2', 'USAM', 2)");
            Common.Model.Permission rights = user.getPermission("#MIVOUCHER", "", "", "USP");
            // Neither UserM row sets a Delete value, and combining the user's row with the role's
            // is expected to give 1, 1, 0, 0.
            Assert.AreEqual(new[] { 1, 1, 0, 0 }, new[] { rights.Select, rights.Insert, rights.Modify, rights.Delete });
            rights = user.getPermission("#MIVOUCHER", "USAC", "USP");
            Assert.AreEqual(new[] { 1, 0 }, new[] { rights.Select, rights.Insert });
            // The user's MISelect of 2 on USAM is expected to bring Select down to 0 for that
            // entry.
            Assert.AreEqual(0, user.getPermission("#MIVOUCHER", "USAC", "USAM", "USP").Select);
            // USP has no UserM row for #MIACCOUNT, yet Select 1 and Insert 0 are expected, while
            // #ADMIN gets Insert 1.
            rights = user.getPermission("#MIACCOUNT", "", "", "USP");
            Assert.AreEqual(new[] { 1, 0 }, new[] { rights.Select, rights.Insert });
            Assert.AreEqual(1, user.getPermission("#MIACCOUNT", "", "", "#ADMIN").Insert);

            Assert.IsTrue(user.hasGroupRole("USP"));
            Assert.IsFalse(user.hasAdminRole("USP"));
            Assert.AreEqual("Clerks", user.getUserRolemast("USP").Tables[0].Rows[0]["RoleName"]);
        }

        [Test]
        public void fingerPrintsAreReadFromThePDatabase()
        {
            // The user reaches the fingerprints only through PartyMastId USFP, which the rows
            // written to the _P database carry.
            TestSql.run("INSERT INTO AppUser (AppUserId, AppUserName, PartyMastId) VALUES ('USF', 'Finger', 'USFP')");
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["BusinessRules"].ConnectionString);
            string database = builder.Database;
            // The fingerprint table is read from a separate database named after the test database
            // plus _P, created here by TestDatabase.create.
            TestDatabase.create(database + "_P");
            builder.Database = database + "_P";
            run(builder, "INSERT INTO FingerMast (FingerMastID, PartyMastId, Name, R) VALUES ('USF1', 'USFP', 'Thumb', 0), ('USF2', 'USFP', 'Gone', 1)");
            DataTable prints = user.getFingerMastListByUserName("Finger").Tables[0];
            // Only the row with R 0 is expected back; the row with R 1 is left out.
            Assert.AreEqual(1, prints.Rows.Count);
            Assert.AreEqual("Thumb", prints.Rows[0]["Name"]);
        }

        private static void run(NpgsqlConnectionStringBuilder builder, string sql)
        {
            // Opens its own connection to the database the builder names and disposes it on
            // leaving the block.
            using (NpgsqlConnection connection = new NpgsqlConnection(builder.ConnectionString))
            {
                connection.Open();
                new NpgsqlCommand(sql, connection).ExecuteNonQuery();
            }
        }
    }
}
