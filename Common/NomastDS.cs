namespace Common
{
    /// <summary>
    /// A number series (Nomast), its configurations by date, location and section (NoConfig)
    /// and the mask of its own (NoMastMask).
    /// </summary>
    public class NomastDS : TypedDataSet
    {
        public NomastDS()
        {
            addTable("Nomast", "NoMastId", "Name", "NoMastType", "NoGenCode", "BrPrefixType", "HasOwnNoMask", "T", "MId");
            addTable("NoConfig", "NoConfigId", "NoMastId", "Dt", "PrdTypeId", "StartNo", "EndNo", "Pfix", "Sfix",
                "NoEntryType", "NoLocId", "NoSecId", "SqFillType", "ChkDupli");
            addTable("NoMastMask", "NoMastId", "NoMaskId");
        }
    }
}
