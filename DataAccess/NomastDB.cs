using System;
using System.Data;
using Common;
using Common.Model;

namespace DataAccess
{
    /// <summary>
    /// The SQL of the number series (Nomast), their configurations (NoConfig), counters (NoTran)
    /// and masks (NoMaskDet: see db/schema.sql for its element types).
    /// </summary>
    public class NomastDB : DataBase
    {
        private const string SELECT = "SELECT Nomast.* FROM Nomast WHERE ";
        private const string ORDER = " ORDER BY Nomast.Name";

        public void fillByID(NomastDS ds, string noMastId)
        {
            string condition = " WHERE NoMastId = " + quote(noMastId);
            fill(ds, "Nomast", "SELECT * FROM Nomast" + condition, string.Empty);
            fill(ds, "NoConfig", "SELECT * FROM NoConfig" + condition + " ORDER BY Dt", string.Empty);
            fill(ds, "NoMastMask", "SELECT * FROM NoMastMask" + condition, string.Empty);
        }

        public DataSet getNoMastList(int tState)
        {
            return getNoMastListByCondi("coalesce(Nomast.T, 0) = " + tState);
        }

        public DataSet getNoMastListByCondi(string condition)
        {
            return getDataSet(SELECT + condition + ORDER);
        }

        /// <summary>
        /// The series configured for the section or for any.
        /// </summary>
        public DataSet getNoMastListBySecId(string secId)
        {
            return getNoMastListByCondi("Nomast.NoMastId IN (SELECT NoMastId FROM NoConfig WHERE NoSecId IN ('#ALL', " + quote(secId) + "))");
        }

        public string getByName(string name)
        {
            return getString("SELECT NoMastId FROM Nomast WHERE Name = " + quote(name));
        }

        public DataSet getentityproperty(string noMastId)
        {
            return getDataSet(SELECT + "Nomast.NoMastId = " + quote(noMastId));
        }

        public string getNoGenCode(string noMastId)
        {
            return getString("SELECT NoGenCode FROM Nomast WHERE NoMastId = " + quote(noMastId));
        }

        /// <summary>
        /// The series of the voucher type and of its sub types.
        /// </summary>
        public DataSet GetNoMastByVcTypeID(string vcTypeId)
        {
            return getNoMastListByCondi("Nomast.NoMastId IN (SELECT NoId FROM Allmast WHERE AllMastId = " + quote(vcTypeId) + " OR AllParentId = " + quote(vcTypeId) + ")");
        }

        /// <summary>
        /// The configuration of the series in force on dt at the location and section: the latest
        /// from-date, a location's or section's own before one for all. The location counts only
        /// where the series keeps a counter per location (NoGenCode L, LS), the section likewise (S, LS).
        /// </summary>
        private DataSet getConfig(string noMastId, DateTime dt, string locId, string secId, IDbConnection connection)
        {
            return getDataSet("SELECT NoConfig.* FROM NoConfig JOIN Nomast ON Nomast.NoMastId = NoConfig.NoMastId"
                + " WHERE NoConfig.NoMastId = " + quote(noMastId) + " AND (NoConfig.Dt IS NULL OR NoConfig.Dt <= " + quote(dt.ToString("yyyy-MM-dd")) + ")"
                + " AND (NoConfig.NoLocId IN ('#ALL', " + quote(locId) + ") OR coalesce(Nomast.NoGenCode, '') NOT IN ('L', 'LS'))"
                + " AND (NoConfig.NoSecId IN ('#ALL', " + quote(secId) + ") OR coalesce(Nomast.NoGenCode, '') NOT IN ('S', 'LS'))"
                + " ORDER BY NoConfig.Dt DESC NULLS LAST, NoConfig.NoLocId = " + quote(locId) + " DESC, NoConfig.NoSecId = " + quote(secId) + " DESC LIMIT 1", connection);
        }

        /// <summary>
        /// How the number of an entry on dt is given (noEntryType 1: typed in), with the series prefix and suffix.
        /// </summary>
        public Number getNoConfig(string noMastId, DateTime dt, string locId, string secId, IDbConnection connection, IDbTransaction transaction)
        {
            DataTable config = getConfig(noMastId, dt, locId, secId, transaction != null ? transaction.Connection : connection).Tables[0];
            Number number = new Number();
            if (config.Rows.Count != 0)
            {
                int.TryParse(config.Rows[0]["NoEntryType"].ToString(), out number.noEntryType);
                number.pPfix = config.Rows[0]["Pfix"].ToString().Trim();
                number.sPfix = config.Rows[0]["Sfix"].ToString().Trim();
            }
            return number;
        }

        /// <summary>
        /// Gives a new entry (a voucher, bill, note, quotation or order row) whose number is not typed in (NoEntryType
        /// not 1) the next number of its series (NoMastId) at its location and section, as BillNo.
        /// </summary>
        public static void number(DataRow row, EntryEnum entry)
        {
            if (entry == EntryEnum.Insert && row["NoEntryType"].ToString() != "1" && row["BillNo"].ToString() == string.Empty)
            {
                row["BillNo"] = new NomastDB().newId(row["NoMastId"].ToString(), row["LocId"].ToString(), row["SecId"].ToString(),
                    new LocDB().getBrPfix(row["LocId"].ToString()), new LocDB().getBrPfix(row["SecId"].ToString()));
            }
        }

        /// <summary>
        /// Gives the next number of the series at the location and section, built by its mask;
        /// empty where the series has no configuration in force or its range is used up.
        /// The counter is kept per configuration, location (NoGenCode L, LS), section (S, LS)
        /// and period (PrdTypeId #YR, #MN, #DY); it starts at StartNo and, for #NB, stops at EndNo.
        /// </summary>
        public string newId(string noMastId, string locId, string secId, string locPfix, string secPfix)
        {
            DateTime dt = DateTime.Today;
            DataTable config = getConfig(noMastId, dt, locId, secId, null).Tables[0];
            if (config.Rows.Count == 0)
            {
                return string.Empty;
            }
            DataRow row = config.Rows[0];
            string genCode = getNoGenCode(noMastId);
            string loc = genCode == "L" || genCode == "LS" ? locId : "#ALL";
            string sec = genCode == "S" || genCode == "LS" ? secId : "#ALL";
            string prd = period(row["PrdTypeId"].ToString(), dt);
            int start = Math.Max(int.Parse(row["StartNo"].ToString()), 1);
            int end = row["PrdTypeId"].ToString() == "#NB" ? int.Parse(row["EndNo"].ToString()) : 0;
            string noConfigId = row["NoConfigId"].ToString();
            string vcNo = getString("INSERT INTO NoTran (NoTranId, NoConfigId, LocId, SecId, Prd, LastNo) VALUES ("
                + quote(noConfigId + "~" + loc + "~" + sec + "~" + prd) + ", " + quote(noConfigId) + ", " + quote(loc) + ", " + quote(sec) + ", " + quote(prd) + ", " + start
                + ") ON CONFLICT (NoTranId) DO UPDATE SET LastNo = greatest(NoTran.LastNo + 1, " + start + ")"
                + (end > 0 ? " WHERE NoTran.LastNo < " + end : string.Empty) + " RETURNING LastNo");
            if (vcNo == string.Empty)
            {
                return string.Empty;
            }
            Number number = new Number();
            number.locPfix = locPfix ?? string.Empty;
            number.secPfix = secPfix ?? string.Empty;
            number.pPfix = row["Pfix"].ToString().Trim();
            number.sPfix = row["Sfix"].ToString().Trim();
            number.vcNo = int.Parse(vcNo);
            return build(getNomaskDetByNomaskID(getNoMaskID(noMastId)).Tables[0], number, dt).no;
        }

        private static string period(string prdTypeId, DateTime dt)
        {
            switch (prdTypeId)
            {
                case "#YR":
                    return dt.ToString("yyyy");
                case "#MN":
                    return dt.ToString("yyyyMM");
                case "#DY":
                    return dt.ToString("yyyyMMdd");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Sets number.no (and pZero) by the mask: its elements in their order, each filled to its
        /// width and with its separator. The series prefix, zeros, number and suffix together fill
        /// the width of the number (the widths of elements 4, 5 and 6); a prefix (4) or suffix (6) that the
        /// mask has no element for goes next to the number (5). Without a number element: prefix, number, suffix.
        /// </summary>
        private static Number build(DataTable mask, Number number, DateTime dt)
        {
            object width = mask.Compute("Sum(ElementWidth)", "NoElementType IN (4, 5, 6)");
            DataRow[] noRows = mask.Select("NoElementType = 5");
            string noFill = noRows.Length == 0 ? string.Empty : noRows[0]["PrefixChar"].ToString().Trim();
            int zeros = (width == DBNull.Value ? 0 : Convert.ToInt32(width)) - (number.pPfix + number.vcNo + number.sPfix).Length;
            number.pZero = zeros > 0 ? new string(noFill == string.Empty ? '0' : noFill[0], zeros) : string.Empty;
            if (noRows.Length == 0)
            {
                number.no = number.pPfix + number.pZero + number.vcNo + number.sPfix;
                return number;
            }
            bool hasPfix = mask.Select("NoElementType = 4").Length > 0;
            bool hasSfix = mask.Select("NoElementType = 6").Length > 0;
            number.no = string.Empty;
            foreach (DataRow row in mask.Rows)
            {
                int elementWidth = int.Parse(row["ElementWidth"].ToString());
                string fill = row["PrefixChar"].ToString().Trim();
                string text = string.Empty;
                switch (row["NoElementType"].ToString())
                {
                    case "1":
                        text = number.locPfix.Trim();
                        break;
                    case "2":
                        text = number.secPfix.Trim();
                        break;
                    case "3":
                        text = number.acPfix.Trim();
                        break;
                    case "5":
                        text = (hasPfix ? string.Empty : number.pPfix) + number.pZero + number.vcNo + (hasSfix ? string.Empty : number.sPfix);
                        elementWidth = 0;
                        break;
                    case "4":
                        text = number.pPfix;
                        elementWidth = 0;
                        break;
                    case "6":
                        text = number.sPfix;
                        elementWidth = 0;
                        break;
                    case "7":
                        text = dt.ToString("yyyy").Substring(elementWidth > 0 && elementWidth < 4 ? 4 - elementWidth : 0);
                        break;
                    case "8":
                        text = dt.ToString("MM");
                        break;
                }
                text = text.PadLeft(elementWidth, fill == string.Empty ? '0' : fill[0]);
                if (text != string.Empty)
                {
                    string separator = row["Saparator"].ToString();
                    number.no += row["SaparatorPosition"].ToString() == "1" ? text + separator : separator + text;
                }
            }
            return number;
        }

        /// <summary>
        /// The party number of the typed parts, by the party mask #NOMASK2.
        /// </summary>
        public Number setPartyNoAsPerNoMask(Number number)
        {
            return build(getNomaskDetByNomaskID("#NOMASK2").Tables[0], number, DateTime.Today);
        }

        /// <summary>
        /// The last number used in a table (BillMast ...) for the series.
        /// </summary>
        public DataSet getLastNo(string noMastId, string table, string condition)
        {
            return getDataSet("SELECT Pfix, Sfix, Vcno FROM " + table + " WHERE NoMastId = " + quote(noMastId)
                + (string.IsNullOrEmpty(condition) ? string.Empty : " AND " + condition) + " ORDER BY Vcno DESC LIMIT 1");
        }

        public DataSet getNoTranIdByNoConfigId(string noConfigId)
        {
            return getDataSet("SELECT NoTran.* FROM NoTran WHERE NoConfigId = " + quote(noConfigId));
        }

        public string getLastNoByNoMastID(string noMastId)
        {
            return getString("SELECT max(NoTran.LastNo) FROM NoTran JOIN NoConfig ON NoConfig.NoConfigId = NoTran.NoConfigId WHERE NoConfig.NoMastId = " + quote(noMastId));
        }

        public string getLatestConfigMastIdByNomastid(string noMastId)
        {
            return getString("SELECT NoConfigId FROM NoConfig WHERE NoMastId = " + quote(noMastId) + " ORDER BY Dt DESC NULLS LAST LIMIT 1");
        }

        public string getLatestNobyNoConfigID(string noConfigId)
        {
            return getString("SELECT max(LastNo) FROM NoTran WHERE NoConfigId = " + quote(noConfigId));
        }

        public string getNoPfixByID(string noMastId)
        {
            return getString("SELECT Pfix FROM NoConfig WHERE NoMastId = " + quote(noMastId) + " ORDER BY Dt DESC NULLS LAST LIMIT 1");
        }

        /// <summary>
        /// Whether the series has more than one configuration.
        /// </summary>
        public bool isAdditionalSequenceFound(string noMastId)
        {
            return int.Parse(getString("SELECT count(*) FROM NoConfig WHERE NoMastId = " + quote(noMastId))) > 1;
        }

        public DataSet GetNoGenCode()
        {
            return getGenCodes("1 = 1");
        }

        public DataSet GetNoGenCodeForParty()
        {
            return getGenCodes("IsParty = 1");
        }

        public DataSet GetNoGenCodeForShareAndTran()
        {
            return getGenCodes("IsShareTran = 1");
        }

        private DataSet getGenCodes(string condition)
        {
            return getDataSet("SELECT NoGenCode, Name FROM NoGenCode WHERE " + condition + " ORDER BY Name");
        }

        /// <summary>
        /// The first mask of the condition, on the masks with the series that own them
        /// (NoMastId, null for a mask of all series of its type NoMastType).
        /// </summary>
        public string GetNoMaskIDByCondi(string condition)
        {
            return getString("SELECT NoMask.NoMaskId FROM (SELECT NoMask.NoMaskId, NoMask.NoMaskType::text AS NoMastType, NoMastMask.NoMastId"
                + " FROM NoMask LEFT JOIN NoMastMask ON NoMastMask.NoMaskId = NoMask.NoMaskId) AS NoMask WHERE " + condition + " ORDER BY NoMask.NoMaskId LIMIT 1");
        }

        /// <summary>
        /// The mask of the series: its own, else the one of its type.
        /// </summary>
        private string getNoMaskID(string noMastId)
        {
            string noMaskId = GetNoMaskIDByCondi("NoMastId = " + quote(noMastId));
            return noMaskId != string.Empty ? noMaskId
                : GetNoMaskIDByCondi("NoMastId IS NULL AND NoMastType = (SELECT NoMastType::text FROM Nomast WHERE NoMastId = " + quote(noMastId) + ")");
        }

        public DataSet getNoMaskList()
        {
            return getDataSet("SELECT NoMask.* FROM NoMask ORDER BY NoMask.Name");
        }

        public DataSet getNoMaskListByNoGenCode(string noGenCode)
        {
            return getDataSet("SELECT NoMask.* FROM NoMask WHERE NoMask.NoGenCode = " + quote(noGenCode) + " ORDER BY NoMask.Name");
        }

        public DataSet getNomaskDetRows(string condition)
        {
            return getDataSet("SELECT NoMaskDet.* FROM NoMaskDet WHERE " + condition + " ORDER BY NoMaskDet.NoMaskId, NoMaskDet.NoElementOrd");
        }

        public DataSet getNomaskDetByNomaskID(string noMaskId)
        {
            return getNomaskDetRows("NoMaskDet.NoMaskId = " + quote(noMaskId));
        }

        public DataSet getNomaskDetByNoMaskDetID(string noMaskDetId)
        {
            return getNomaskDetRows("NoMaskDet.NoMaskDetId = " + quote(noMaskDetId));
        }

        /// <summary>
        /// The width of the number of the mask: series prefix, zeros, number and suffix.
        /// </summary>
        public int getNoWidthByNoMaskID(string noMaskId)
        {
            return int.Parse(getString("SELECT coalesce(sum(ElementWidth), 0) FROM NoMaskDet WHERE NoMaskId = " + quote(noMaskId) + " AND NoElementType IN (4, 5, 6)"));
        }
    }
}
