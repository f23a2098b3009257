/*
 * Engines return delegates that compute a figure from an Investor, rather than taking an income
 * and returning numbers.
 */
namespace BusinessRules.Evolution_Four
{
  public delegate double Calculation<T>(T domainObject) where T : IInvestor;

  public interface IIncomeTaxEngine
  {
    Calculation<Investor> CalculateTaxRate();

    Calculation<Investor> CalculateTaxLiability();
  }
}
