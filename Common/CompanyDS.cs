using System;
using System.Data;

namespace Common
{
    /// <summary>
    /// The company record: its customer id, versions, lock dates, user limit and sync numbers.
    /// Its dates are DateTime, so that they are written the same in any culture.
    /// </summary>
    public class CompanyDS : TypedDataSet
    {
        public CompanyDS()
        {
            DataTable table = addTable("Company", "CompanyId", "Name", "PridalinCustomerId", "ActivePhId", "MajorVer", "ScriptVer",
                "VersionDt", "OldVersionDt", "AddLockDt", "EditLockDt", "UserLmt", "LastEntryDt", "LastSendTNo",
                "SoftwareId", "AppId", "SupportTeamId", "MACAddress", "PLTransferAcId");
            foreach (string column in new[] { "VersionDt", "OldVersionDt", "AddLockDt", "EditLockDt", "LastEntryDt" })
            {
                table.Columns[column].DataType = typeof(DateTime);
            }
        }
    }
}
