/*
 * Covers PLCodeMast, which stores coded values under an entity id and reads them back through
 * lists named after those entities. newCode builds one row with the value as text and a ValueType
 * letter. The tests show that the text lands in a different column for each type, and they
 * exercise insert, read, rename and delete through the same dataset.
 */
using System.Data;
using Common;
using NUnit.Framework;

namespace BusinessRules.Tests
{
    [TestFixture]
    public class PLCodeMastTests
    {
        private readonly PLCodeMast plCodeMast = new PLCodeMast();

        private static PlCodeMastDS newCode(string id, string entityId, string valueType, string plCode)
        {
            PlCodeMastDS ds = new PlCodeMastDS();
            // By position the row gets the id, the entity, an empty third value, the name "Code
            // id" and the second name "K id"; ValueType and PlCode are then set by column.
            DataRow row = ds.Tables["PlCodeMast"].Rows.Add(id, entityId, null, "Code " + id, "K " + id);
            row["ValueType"] = valueType;
            row["PlCode"] = plCode;
            return ds;
        }

        [Test]
        public void insertUpdateAndDeleteACodeReadInItsNamedList()
        {
            ErrorData errorData = new ErrorData();
            // With ValueType N, the text 2 is read back as the integer IntCode 2 in the
            // #INTCALCTYPE list, under its name and id.
            Assert.IsTrue(plCodeMast.insert(newCode("PL1", "#INTCALCTYPE", "N", "2"), errorData));
            DataTable list = plCodeMast.getIntCalcType("IntCode = 2").Tables[0];
            Assert.AreEqual(new object[] { "PL1", "Code PL1", 2 }, new[] { list.Rows[0]["PlCodeMastId"], list.Rows[0]["PlCodeName"], list.Rows[0]["IntCode"] });
            // getNameK looks up the second name from a name and an entity id.
            Assert.AreEqual("K PL1", plCodeMast.getNameK("Code PL1", "#INTCALCTYPE"));
            Assert.AreEqual("Int Calc Type", plCodeMast.getPLEntityList("PlEntityId = '#INTCALCTYPE'").Tables[0].Rows[0]["Name"]);

            PlCodeMastDS ds = new PlCodeMastDS();
            plCodeMast.fillByID(ds, "PL1");
            ds.Tables["PlCodeMast"].Rows[0]["PlCodeName"] = "Simple";
            Assert.IsTrue(plCodeMast.update(ds, errorData));
            Assert.AreEqual("Simple", plCodeMast.getPlCodeNameByID("PL1"));

            // After delete, the unfiltered #INTCALCTYPE list is empty and the run recorded no
            // errors.
            Assert.IsTrue(plCodeMast.delete(ds, errorData));
            Assert.AreEqual(0, plCodeMast.getIntCalcType(string.Empty).Tables[0].Rows.Count);
            Assert.AreEqual(0, errorData.Tables["Error"].Rows.Count);
        }

        [Test]
        public void theValueIsKeptByItsValueType()
        {
            plCodeMast.insert(newCode("PL2", "#RATEPER", "S", "KG"), new ErrorData());
            plCodeMast.insert(newCode("PL3", "#PLM516", "F", "12.5"), new ErrorData());
            plCodeMast.insert(newCode("PL4", "#PLM516", "D", "2024-05-01"), new ErrorData());
            // Type S keeps the text in StrCode. Type F gives DecValue 12.5 with IntCode 0, and
            // type D leaves both IntCode and DecValue at 0.
            Assert.AreEqual("KG", plCodeMast.getRatePer(string.Empty).Tables[0].Rows[0]["StrCode"]);
            DataTable codes = plCodeMast.getPLCodeMastListByCondi("PlCodeMastId IN ('PL3', 'PL4')").Tables[0];
            Assert.AreEqual(new object[] { 0, 12.5m, 0, 0m }, new[] { codes.Rows[0]["IntCode"], codes.Rows[0]["DecValue"], codes.Rows[1]["IntCode"], codes.Rows[1]["DecValue"] });
        }
    }
}
