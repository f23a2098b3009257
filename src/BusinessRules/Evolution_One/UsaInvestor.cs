/*
 * Computes a US investor's marginal tax rate and total tax from an income held in one field. Both
 * getters recompute from Income on every read, so setting Income changes the next result.
 * TaxLiability adds a fixed amount for each band that lies wholly below the income, plus a partial
 * amount for the band that contains it.
 */
namespace BusinessRules.Evolution_One
{
  public class UsaInvestor : IInvestor
  {
    public UsaInvestor(double income)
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
    /// Each constant is a full band's tax; for example, 3464.9985 = (30650.99 - 7551.00) × 0.15. At
    /// 28000 the result is 755.099 + (28000 - 7551) × 0.15 = 3822.449.
    /// </summary>
    public double TaxLiability
    {
      get
      {
        double liability = 0.0;
        double income = Income;

        if (income > 7550.99)
        {
          liability += 755.099;
        }

        // A negative income fails this test and every other one, so the liability stays 0.0.
        if (income >= 0.0 && income <= 7550.99)
        {
          liability += income * 0.10;
        }

        if (income > 30650.99)
        {
          liability += 3464.9985;
        }

        if (income >= 7551.00 && income <= 30650.99)
        {
          liability += ((income - 7551.00) * 0.15);
        }

        if (income > 74200.99)
        {
          liability += 10887.4975;
        }

        if (income >= 30651.00 && income <= 74200.99)
        {
          liability += ((income - 30651.00) * 0.25);
        }

        if (income > 154800.99)
        {
          liability += 22567.9972;
        }

        if (income >= 74201.00 && income <= 154800.99)
        {
          liability += ((income - 74201.00) * 0.28);
        }

        if (income > 336550.99)
        {
          liability += 59977.4967;
        }

        if (income >= 154801.00 && income <= 336550.99)
        {
          liability += ((income - 154801.00) * 0.33);
        }

        if (income > 336551.00)
        {
          liability += ((income - 336551.00) * 0.35);
        }

        return liability;
      }
    }

    /// <summary>
    /// A negative income matches no range and falls to the else branch, which gives 0.35.
    /// </summary>
    public double TaxRate
    {
      get
      {
        double income = Income;

        if (income >= 0.0 && income <= 7550.99)
          taxRate = 0.10;
        else if (income >= 7551.00 && income <= 30650.99)
          taxRate = 0.15;
        else if (income >= 30651.00 && income <= 74200.99)
          taxRate = 0.25;
        else if (income >= 74201.00 && income <= 154800.99)
          taxRate = 0.28;
        else if (income >= 154801.00 && income <= 336550.99)
          taxRate = 0.33;
        else
          taxRate = 0.35;

        return taxRate;
      }
    }

    private double income;
    /// <summary>
    /// Holds only the last rate returned by TaxRate; the getter writes it before returning it.
    /// </summary>
    private double taxRate;
  }
}
