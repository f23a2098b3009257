namespace Common.Model
{
    /// <summary>
    /// The settings of a bill type that a bill checks: validateVat 1 where its VAT is validated.
    /// </summary>
    public class BillSet
    {
        public int validateVat;
    }
}
