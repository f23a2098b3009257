/*
 * Tests the smaller item masters: item groups, which live as Itmast rows; makes under a make
 * group; racks; the pipe product, dimension and make trees; and godown categories kept in Allmast.
 * Most tests write through the master's DataSet, read the row back, rename it and delete it. The
 * refusal test shares one ErrorData across group, make and rack inserts and compares the whole
 * list of error codes.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class ItemMastersTests
    {
        /// <summary>
        /// Returns the ErrorCode of every error row in order, so a whole run can be compared at
        /// once.
        /// </summary>
        private static object[] errors(ErrorData errorData)
        {
            DataRowCollection rows = errorData.Tables["Error"].Rows;
            object[] codes = new object[rows.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                codes[i] = rows[i]["ErrorCode"];
            }
            return codes;
        }

        private static ItGroupMastDS newGroup(string id, string name, string parentId)
        {
            ItGroupMastDS ds = new ItGroupMastDS();
            // The code column is left null; the group test expects it to be filled with the ID.
            ds.Tables["ItMast"].Rows.Add(id, null, name, name, parentId);
            return ds;
        }

        [Test]
        public void insertUpdateAndDeleteAnItemGroup()
        {
            ItGroupMast group = new ItGroupMast();
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(group.insert(newGroup("IGG1", "IG Grocery", "IGROOT"), errorData));
            ItGroupMastDS ds = new ItGroupMastDS();
            group.fillByID(ds, "IGG1");
            // The code comes back as the ID, and a group is stored with Type 1.
            Assert.AreEqual(new object[] { "IGG1", 1 }, new[] { ds.Tables["ItMast"].Rows[0]["CitCode"], group.getITGroupListByCondi("ItmastId = 'IGG1'").Tables[0].Rows[0]["Type"] });

            ds.Tables["ItMast"].Rows[0]["ItName"] = "IG Groceries";
            Assert.IsTrue(group.update(ds, errorData));
            // The name lookup ignores case.
            Assert.AreEqual("IGG1", group.getByName("ig groceries"));
            Assert.IsTrue(group.delete(ds, errorData));
            Assert.AreEqual(0, group.getITGroupListByCondi("ItmastId = 'IGG1'").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aGroupMakeOrRackBlankOrNamedTwiceIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            ItGroupMast group = new ItGroupMast();
            group.insert(newGroup("IGG2", "IG Dairy", "IGROOT"), errorData);
            // A blank name and a blank parent give two errors, and "IG DAIRY" clashes with "IG
            // Dairy".
            Assert.IsFalse(group.insert(newGroup("IGG3", "", ""), errorData));
            Assert.IsFalse(group.insert(newGroup("IGG4", "IG DAIRY", "IGROOT"), errorData));

            MakeMast make = new MakeMast();
            Assert.IsTrue(make.insert(newMake("IGM1", "IG Tata", "#MANUFACTURER"), errorData));
            Assert.IsFalse(make.insert(newMake("IGM2", "", ""), errorData));
            Assert.IsFalse(make.insert(newMake("IGM3", "ig tata", "#MANUFACTURER"), errorData));

            Rack rack = new Rack();
            Assert.IsTrue(rack.insert(newRack("IGR1", "IG Shelf A"), errorData));
            // A rack name differing only by case is refused as well.
            Assert.IsFalse(rack.insert(newRack("IGR2", "IG SHELF A"), errorData));

            // Seven codes appear in call order. The rack duplicate is reported with the same code
            // as the make duplicate.
            Assert.AreEqual(new[] { "#CMITEMGROUPBLANK", "#CMITEMGROUPCODEBLANK", "#CMITEMGROUPDUPLICATE", "#CMMKMASTNAMEBLANK",
                "#CMMKGROUPBLANK", "#CMMKMASTNAMEDUPLICATE", "#CMMKMASTNAMEDUPLICATE" }, errors(errorData));
            // TestSql.run returns the scalar count as a long.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM Itmast WHERE ItmastId IN ('IGG3', 'IGG4')"));
            Assert.AreEqual(0L, TestSql.run("SELECT (SELECT count(*) FROM MakeMast WHERE MakeMastId IN ('IGM2', 'IGM3')) + (SELECT count(*) FROM Rack WHERE RackId = 'IGR2')"));
        }

        private static MakeMastDS newMake(string id, string name, string parentId)
        {
            MakeMastDS ds = new MakeMastDS();
            ds.Tables["MakeMast"].Rows.Add(id, name, parentId);
            return ds;
        }

        [Test]
        public void insertUpdateAndDeleteAMake()
        {
            MakeMast make = new MakeMast();
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(make.insert(newMake("IGM4", "IG Jindal", "#MANUFACTURER"), errorData));
            DataRow row = make.getManufacturer().Tables[0].Select("MakeMastId = 'IGM4'")[0];
            // A make under #MANUFACTURER gets Type 2 and its group's name, "Manufacturer".
            Assert.AreEqual(new object[] { 2, "Manufacturer" }, new[] { row["Type"], row["GroupName"] });
            Assert.AreEqual("#MANUFACTURER", make.getMakeGroupList().Tables[0].Rows[0]["MakeMastId"]);

            MakeMastDS ds = new MakeMastDS();
            make.fillByID(ds, "IGM4");
            ds.Tables["MakeMast"].Rows[0]["Name"] = "IG Jindal Steel";
            Assert.IsTrue(make.update(ds, errorData));
            Assert.AreEqual("IGM4", make.getByName("IG Jindal Steel"));
            Assert.IsTrue(make.delete(ds, errorData));
            Assert.AreEqual(0, make.getMakeMastListByCondi("MakeMast.MakeMastId = 'IGM4'").Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        private static RackDS newRack(string id, string name)
        {
            RackDS ds = new RackDS();
            ds.Tables["Rack"].Rows.Add(id, name, "");
            return ds;
        }

        [Test]
        public void insertAndUpdateARack()
        {
            Rack rack = new Rack();
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(rack.insert(newRack("IGR3", "IG Bin 3"), errorData));
            RackDS ds = new RackDS();
            rack.fillByID(ds, "IGR3");
            Assert.AreEqual(new object[] { "IG Bin 3", "2" }, new[] { rack.getRackList().Tables[0].Select("RackId = 'IGR3'")[0]["Name"], ds.Tables["Rack"].Rows[0]["Type"] });

            ds.Tables["Rack"].Rows[0]["Name"] = "IG Bin 4";
            Assert.IsTrue(rack.update(ds, errorData));
            // The rack name lookup ignores case.
            Assert.AreEqual("IGR3", rack.getRackIDByRackName("ig bin 4"));
            // The overload given 1 is expected to list no racks here.
            Assert.AreEqual(0, rack.getRackList(1).Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void theItemClassTreesAndGodownCategories()
        {
            TestSql.run("INSERT INTO PipeProduct (PipeProductId, Name, ParentId, Type) VALUES ('IGP0', 'IG Pipes', '0', 1), ('IGP1', 'IG GI Pipe', 'IGP0', 2), ('IGP2', 'IG MS Pipe', 'IGP0', 2);"
                + " INSERT INTO PipeDim (PipeDimId, Name, ParentId, Type) VALUES ('IGD0', 'IG Round', '0', 1), ('IGD1', 'IG 1 inch', 'IGD0', 2);"
                + " INSERT INTO Itmast (ItmastId, CitCode, ItName, PipeProductId) VALUES ('IGI1', 'IGI1', 'IG Pipe Item', 'IGP2')");
            ItemClass itemClass = new ItemClass();
            DataTable tree = itemClass.getDimTree().Tables[0];
            Assert.AreEqual(new[] { "IGD0", "IGD1" }, new[] { tree.Rows[0]["PipeDimId"], tree.Rows[1]["PipeDimId"] });
            // The sort argument is applied, so "IG MS Pipe" comes before "IG GI Pipe".
            DataTable products = itemClass.getProductByCondi("ParentId = 'IGP0'", "Name DESC").Tables[0];
            Assert.AreEqual(new object[] { 2, "IG MS Pipe" }, new[] { products.Rows.Count, products.Rows[0]["Name"] });
            // IGP2 is the product used by item IGI1.
            Assert.AreEqual("IGP2", itemClass.getItemProducts().Tables[0].Rows[0]["PipeProductId"]);
            Assert.AreEqual("#MANUFACTURER", itemClass.getMakeTree().Tables[0].Rows[0]["MakeMastId"]);

            AllmastDS category = new AllmastDS();
            // Placing the row under #ALLMAGODCATEGORY is what makes it appear as a godown
            // category.
            category.Allmast.Rows.Add("IGC1", "IG Cold Store");
            category.Allmast.Rows[0]["AllParentId"] = "#ALLMAGODCATEGORY";
            Assert.IsTrue(new Allmast().insert(category, new ErrorData()));
            Assert.AreEqual("IG Cold Store", new God().getGodCategory().Tables[0].Rows[0]["Name"]);
        }
    }
}
