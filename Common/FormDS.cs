/*
 * Holds the form definitions in one Form table, built with all its columns in the constructor.
 */
namespace Common
{
    /// <summary>
    /// The form definitions.
    /// </summary>
    public class FormDS : TypedDataSet
    {
        public FormDS()
        {
            addTable("Form", "FormId", "FormName", "UID", "UCID", "UN", "AP", "UC", "AID", "EDt", "CDt",
                "LocId", "SecId", "SlNo", "MID", "Tno");
        }
    }
}
