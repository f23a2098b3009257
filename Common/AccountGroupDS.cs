using System.Data;

namespace Common
{
    /// <summary>
    /// An account group: an Acmast row of type 1.
    /// </summary>
    public class AccountGroupDS : TypedDataSet
    {
        public AccountGroupDS()
        {
            addTable("Acmast", AccountDS.AcmastColumns);
        }

        public DataTable Acmast
        {
            get { return Tables["Acmast"]; }
        }
    }
}
