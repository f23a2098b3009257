namespace DataAccess
{
    /// <summary>
    /// The SQL of the one-time scripts: a script that has run has its row.
    /// </summary>
    public class OneTimeScriptDB : DataBase
    {
        public bool isScriptUpdated(string scriptFileName)
        {
            return getString("SELECT count(*) FROM OneTimeScript WHERE ScriptFileName = '" + scriptFileName.Replace("'", "''") + "'") != "0";
        }
    }
}
