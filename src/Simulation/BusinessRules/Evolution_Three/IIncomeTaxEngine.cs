/*
 * Computes a marginal rate and a total liability for an income passed on each call.
 */
namespace BusinessRules.Evolution_Three
{
  public interface IIncomeTaxEngine
  {
    double CalculateTaxRate(double income);

    double CalculateTaxLiability(double income);
  }
}
