/*
 * Computes a marginal tax rate and a total tax liability for an income passed in.
 */
namespace BusinessRules.Evolution_Five
{
  public interface IIncomeTaxEngine
  {
    double CalculateTaxRate(double income);

    double CalculateTaxLiability(double income);
  }
}
