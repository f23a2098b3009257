namespace Common
{
    /// <summary>
    /// The metadata of a table and of its fields.
    /// </summary>
    public class MetaTableDS : TypedDataSet
    {
        public MetaTableDS()
        {
            addTable("MetaTable", "MetaTableID", "MetaTableName", "FieldListType", "T", "MId");
            addTable("MetaField", "MetaFieldID", "MetaTableID", "FieldName", "Caption", "FieldType", "OrdNo");
        }
    }
}
