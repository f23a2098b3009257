/*
 * Checks TableDtls, which keeps a report table's definition in GQTblMast with its fields in
 * GQField. newTable prepares a dataset for insert. One test saves that dataset, reads it back by
 * several calls, edits and deletes it. The other shows that a blank name and alias are refused
 * with nothing written.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class TableDtlsTests
    {
        private readonly TableDtls tableDtls = new TableDtls();

        /// <summary>
        /// setDSForUpdation runs before any row is added. The table id is left null for insert to
        /// assign, and the one field row carries the default data "none".
        /// </summary>
        private TableReportDS newTable(string tableName, string alias)
        {
            TableReportDS ds = new TableReportDS();
            tableDtls.setDSForUpdation(ds, EntryEnum.Insert);
            ds.Tables["GQTblMast"].Rows.Add(null, tableName, alias, "#GQRPTLIST");
            ds.Tables["GQField"].Rows.Add("TDF1", null, "Message", "Text", "#GQCTRLTEXT", "none", 1);
            return ds;
        }

        [Test]
        public void insertUpdateAndDeleteAReportTable()
        {
            ErrorData errorData = new ErrorData();
            Assert.IsTrue(tableDtls.insert(newTable("ErrorMast", "Errors"), errorData, "ADMIN"));
            string id = tableDtls.getByName("ErrorMast");
            TableReportDS ds = new TableReportDS();
            tableDtls.fillByID(ds, id);
            // The id insert made starts with "#"; the field TDF1 was saved as #TDF1 under that id,
            // with the user passed in as MId.
            StringAssert.StartsWith("#", id);
            Assert.AreEqual(new object[] { "#TDF1", id, "ADMIN" }, new[] { ds.Tables["GQField"].Rows[0]["GQFieldID"], ds.Tables["GQField"].Rows[0]["GQTblMastID"], ds.Tables["GQTblMast"].Rows[0]["MId"] });
            Assert.AreEqual("none", tableDtls.getGqFieldDefautDataList(id).Tables[0].Rows[0]["DefaultData"]);
            // Reads a column of any table by name: here the message of #CMTABLEENTRY1, the error
            // the blank-name test expects first.
            Assert.AreEqual("The table name should not be blank", tableDtls.getRecordByTableName("ErrorMast", "ErrorId = '#CMTABLEENTRY1'", "Message", null).Tables[0].Rows[0][0]);
            Assert.AreEqual(new object[] { "List", "Text Box" }, new[] { tableDtls.getRptTypeList().Rows[0]["Name"], tableDtls.getRptCtrlTypeList().Rows[0]["Name"] });

            ds.Tables["GQTblMast"].Rows[0]["Alias"] = "Error texts";
            Assert.IsTrue(tableDtls.update(ds, errorData, "ADMIN"));
            Assert.AreEqual("Error texts", tableDtls.getentityproperty(id).Tables[0].Rows[0]["Alias"]);

            Assert.IsTrue(tableDtls.delete(ds, errorData));
            // Once deleted, getByName gives an empty string.
            Assert.AreEqual(string.Empty, tableDtls.getByName("ErrorMast"));
            // Deleting the table removed its field as well.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM GQField WHERE GQFieldID = '#TDF1'"));
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void aTableWithoutItsNameOrAliasIsNotWritten()
        {
            ErrorData errorData = new ErrorData();
            // A name of one space and a null alias; both errors come from the one refused call.
            Assert.IsFalse(tableDtls.insert(newTable(" ", null), errorData, "ADMIN"));
            DataRowCollection errors = errorData.Tables["Error"].Rows;
            Assert.AreEqual(new[] { "#CMTABLEENTRY1", "#CMTABLEENTRY3" }, new[] { errors[0][0], errors[1][0] });
            // The field row was not written either.
            Assert.AreEqual(0L, TestSql.run("SELECT count(*) FROM GQField WHERE GQFieldID = '#TDF1'"));
        }
    }
}
