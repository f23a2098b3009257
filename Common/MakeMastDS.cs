namespace Common
{
    /// <summary>
    /// Makes (type 2) under their groups (type 1, parent '0').
    /// </summary>
    public class MakeMastDS : TypedDataSet
    {
        public MakeMastDS()
        {
            addTable("MakeMast", "MakeMastId", "Name", "ParentId", "Type");
        }
    }
}
