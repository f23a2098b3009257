namespace Common
{
    /// <summary>
    /// The location kinds: groups (type 1) and kinds (type 2).
    /// </summary>
    public class KindDS : TypedDataSet
    {
        public KindDS()
        {
            addTable("LocKind", "LocKindId", "Name", "Type", "EntityId");
        }
    }
}
