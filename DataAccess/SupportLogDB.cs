namespace DataAccess
{
    /// <summary>
    /// The support log is posted by DataBase.post to the table SupportLog.
    /// </summary>
    public class SupportLogDB : DataBase
    {
    }
}
