/*
 * Investor contract: a settable income plus a read-only tax rate and liability.
 */
namespace BusinessRules.Evolution_One
{
  public interface IInvestor
  {
    double Income { get; set; }

    double TaxLiability { get; }

    double TaxRate { get; }
  }
}
