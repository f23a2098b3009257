/*
 * Holds the standard narrations in one NarrationMast table, built in the constructor.
 */
namespace Common
{
    /// <summary>
    /// The standard narrations.
    /// </summary>
    public class NarrationMastDS : TypedDataSet
    {
        public NarrationMastDS()
        {
            addTable("NarrationMast", "NarrationMastId", "Narration", "T", "MId");
        }
    }
}
