/*
 * Holds an investor's income and works out New Zealand tax from it in two getters. TaxRate returns
 * the rate of the band the whole income falls in, while TaxLiability adds each band's share in
 * turn. Both recompute from Income on every read, so a later Income change alters later results.
 */
namespace BusinessRules.Evolution_One
{
   public class NewZealandInvestor : IInvestor
   {
      private double income;
      private double taxRate;

      public NewZealandInvestor(double income)
      {
         this.income = income;
      }

      public double Income
      {
         get { return income; }
         set { income = value; }
      }

      public double TaxLiability
      {
         get
         { // http://www.ird.govt.nz/how-to/file-return/assistance/tax-rates/
            double taxLiability = 0;
            double income = this.Income;

            if (income > 19500.99)
               taxLiability += 0.195 * 19500.99;

            if (income <= 19500.99)
               taxLiability += income * 0.195;

            // Above 60000.99 the middle band counts in full, 0.33 × (60000.99 − 19501) ≈ 13365.00;
            // inside that band only the part above 19501 is taxed.
            if (income > 60000.99)
               taxLiability += 0.33 * (60000.99 - 19501);

            if (income >= 19501 && income <= 60000.99)
               taxLiability += (income - 19501) * 0.33;

            // Worked: 28000 never reaches this step and totals 3802.69 + (28000 − 19501) × 0.33 =
            // 6607.36.
            if (income > 60000.99)
               taxLiability += (income - 60000.99)*0.39;

            return taxLiability;
         }
      }

      public double TaxRate
      {
         get
         { // http://www.ird.govt.nz/how-to/file-return/assistance/tax-rates/
            double income = this.Income;

            if (income >= 0 && income <= 19500.99)
               taxRate = 0.195;
            else if (income >= 19501 && income <= 60000.99)
               taxRate = 0.33;
            else
               taxRate = 0.39;

            return taxRate;
         }
      }
   }
}
