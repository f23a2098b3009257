/*
 * Computes an Australian investor's marginal rate and total tax from a stored income, recalculated
 * on every read. Incomes up to 6000.99 carry no tax. TaxLiability adds each full band below the
 * income as a precomputed constant, plus the taxed part of the band containing it.
 */
namespace BusinessRules.Evolution_One
{
  public class AustralianInvestor : IInvestor
  {
    public AustralianInvestor(double income)
    {
      this.income = income;
    }

    public double Income
    {
      get
      {
        return income;
      }

      set
      {
        income = value;
      }
    }

    /// <summary>
    /// The constants are full-band amounts; for example, 14999.997 = (75000.99 - 25001.00) × 0.3.
    /// At 84526 the total is 2849.9985 + 14999.997 + (84526 - 75001) × 0.4 = 21659.9955.
    /// </summary>
    public double TaxLiability
    {
      get
      {
        double liability = 0.0;

        double income = Income;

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

        if (income > 150000.99)
        {
          liability += ((income - 150000.99) * 0.45);
        }

        return liability;
      }
    }

    public double TaxRate
    {
      get
      {
        double income = Income;

        // A negative income matches no range and takes the 0.45 else branch.
        if (income >= 0.0 && income <= 6000.99)
          taxRate = 0.0;
        else if (income >= 6001.00 && income <= 25000.99)
          taxRate = 0.15;
        else if (income >= 25001.00 && income <= 75000.99)
          taxRate = 0.30;
        else if (income >= 75001.00 && income <= 150000.99)
          taxRate = 0.40;
        else
          taxRate = 0.45;

        return taxRate;
      }
    }

    private double income = 0.0;
    private double taxRate = 0.0;
  }
}
