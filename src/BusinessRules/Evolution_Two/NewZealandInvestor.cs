/*
 * Supplies New Zealand's three bands (19.5%, 33% and 39%) over the Income held by the Investor
 * base, which the constructor fills. TaxLiability adds the tax of each full lower band and then
 * the part inside the current band.
 */
namespace BusinessRules.Evolution_Two
{
  internal class NewZealandInvestor : Investor
  {
    internal NewZealandInvestor(double income)
      : base(income)
    {
    }

    public override double TaxRate
    {
      get
      {
        double income = Income;

        if (income >= 0.0 && income <= 19500.99)
          taxRate = 0.195;
        else if (income >= 19501.00 && income <= 60000.99)
          taxRate = 0.33;
        else
          taxRate = 0.39;

        return taxRate;
      }
    }

    public override double TaxLiability
    {
      get
      {
        double liability = 0.0;

        double income = Income;

        if (income > 19500.99)
        {
          liability += 3802.69305;
        }

        if (income <= 19500.99)
        {
          liability += income * 0.195;
        }

        if (income > 60000.99)
        {
          liability += 13364.9967;
        }

        if (income >= 19501.00 && income <= 60000.99)
        {
          liability += ((income - 19501.00) * 0.33);
        }

        // The top band is measured from 60000.99, so 65000 gives 3802.69305 + 13364.9967 + 4999.01
        // × 0.39 ≈ 19117.30.
        if (income > 60000.99)
        {
          liability += ((income - 60000.99) * 0.39);
        }

        return liability;
      }
    }

    private double taxRate;
  }
}
