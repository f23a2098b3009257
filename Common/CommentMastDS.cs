namespace Common
{
    /// <summary>
    /// The standard comments of a fact table.
    /// </summary>
    public class CommentMastDS : TypedDataSet
    {
        public CommentMastDS()
        {
            addTable("CommentMast", "CommentMastId", "Name", "FactTableId", "T", "MId");
        }
    }
}
