using System.Data;

namespace Common
{
    /// <summary>
    /// The names of accounts in other languages.
    /// </summary>
    public class AcUnicodeDS : TypedDataSet
    {
        public AcUnicodeDS()
        {
            addTable("AcUnicode", "AcUnicodeId", "AcMastId", "Lang", "Name");
        }

        public DataTable AcUnicode
        {
            get { return Tables["AcUnicode"]; }
        }
    }
}
