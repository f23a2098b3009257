namespace Common
{
    /// <summary>
    /// The racks items are kept in.
    /// </summary>
    public class RackDS : TypedDataSet
    {
        public RackDS()
        {
            addTable("Rack", "RackId", "Name", "NoMastId", "Type");
        }
    }
}
