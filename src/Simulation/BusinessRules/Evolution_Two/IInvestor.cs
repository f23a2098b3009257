/*
 * Investor contract with a settable income and a read-only tax rate and liability.
 */
namespace BusinessRules.Evolution_Two
{
  public interface IInvestor
  {
    double Income { get; set; }

    double TaxLiability { get; }

    double TaxRate { get; }
  }
}
