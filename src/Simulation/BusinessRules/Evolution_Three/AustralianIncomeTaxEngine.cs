/*
 * Applies Australian bands to an income passed in on each call and keeps no state of its own. The
 * rate picks the band holding the income. The liability adds precomputed full-band amounts for
 * bands below it, such as 29999.996 = (150000.99 - 75001.00) × 0.4, plus the taxed share of its
 * own band.
 */
namespace BusinessRules.Evolution_Three
{
  internal class AustralianIncomeTaxEngine : IncomeTaxEngine
  {
    public override double CalculateTaxRate(double income)
    {
      if (income >= 0.0 && income <= 6000.99)
        return 0.0;
      else if (income >= 6001.00 && income <= 25000.99)
        return 0.15;
      else if (income >= 25001.00 && income <= 75000.99)
        return 0.30;
      else if (income >= 75001.00 && income <= 150000.99)
        return 0.40;
      else
        return 0.45;
    }

    public override double CalculateTaxLiability(double income)
    {
      double liability = 0.0;

      if (income >= 6001.00 && income <= 25000.99)
      {
        liability += ((income - 6000.99) * 0.15);
      }

      if (income > 25000.99)
      {
        liability += 2849.9985;
      }

      if (income > 75000.99)
      {
        liability += 14999.997;
      }

      if (income >= 25001.00 && income <= 75000.99)
      {
        liability += ((income - 25001.00) * 0.3);
      }

      if (income > 150000.99)
      {
        liability += 29999.996;
      }

      if (income >= 75001.00 && income <= 150000.99)
      {
        liability += ((income - 75001.00) * 0.4);
      }

      // Above 150000.99 the 45% share is measured from 150000.99 itself.
      if (income > 150000.99)
      {
        liability += ((income - 150000.99) * 0.45);
      }

      return liability;
    }
  }
}
