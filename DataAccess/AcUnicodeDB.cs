/*
 * Reads the rows of AcUnicode, the names of accounts kept by language, into a typed or plain data
 * set.
 */
using System.Data;
using Common;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the names of accounts in other languages.
    /// </summary>
    public class AcUnicodeDB : DataBase
    {
        public void fillByID(AcUnicodeDS ds, string acUnicodeID)
        {
            fill(ds, "AcUnicode", "SELECT * FROM AcUnicode WHERE AcUnicodeId = '" + acUnicodeID.Replace("'", "''") + "'", string.Empty);
        }

        public DataSet getAcUnicodeList()
        {
            return getDataSet("SELECT * FROM AcUnicode ORDER BY Lang, Name");
        }

        public DataSet getAccountListByLang(string lang)
        {
            // A null lang is read as empty, and each quote in it is doubled so the value stays one
            // SQL string.
            return getDataSet("SELECT * FROM AcUnicode WHERE Lang = '" + (lang ?? string.Empty).Replace("'", "''") + "' ORDER BY Name");
        }
    }
}
