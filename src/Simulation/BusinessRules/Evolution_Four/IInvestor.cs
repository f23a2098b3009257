/*
 * Investor with a settable income, read-only tax figures and a write-only tax engine.
 */
namespace BusinessRules.Evolution_Four
{
  public interface IInvestor
  {
    double Income { get; set; }

    double TaxLiability { get; }

    double TaxRate { get; }

    IIncomeTaxEngine TaxEngine { set; }
  }
}
