/*
 * Applies US federal rates as six bands with whole-dollar lower edges and .99 upper edges.
 * CalculateTaxRate returns the single rate of the band holding the income, and 0.35 for anything
 * past the listed ranges. CalculateTaxLiability adds up progressively: each band below the income
 * adds a fixed full-band amount, while the band holding the income adds only the part above its
 * lower edge.
 */
namespace BusinessRules.Evolution_Three
{
   class UsaIncomeTaxEngine : IncomeTaxEngine
   {
      public override double CalculateTaxRate(double income)
      {  // http://en.wikipedia.org/wiki/List_of_tax_rates#U.S._federal_income_tax_rates
         if (income >= 0 && income <= 7550.99)
            return 0.10;
         else if (income >= 7551 && income <= 30650.99)
            return 0.15;
         else if (income >= 30651 && income <= 74200.99)
            return 0.25;
         else if (income >= 74201 && income <= 154800.99)
            return 0.28;
         else if (income >= 154801 && income <= 336550.99)
            return 0.33;
         else
            return 0.35;
      }

      public override double CalculateTaxLiability(double income)
      {
         double taxLiability = 0;

         // Worked, for 65000: 755.10 + 0.15 × 23099.99 ≈ 3465.00, plus (65000 − 30651) × 0.25 =
         // 8587.25, gives 12807.35.
         if (income > 7550.99)
            taxLiability += 0.10 * 7550.99;

         if(income >= 0 && income <= 7550.99)
            taxLiability += income*0.10;

         if (income > 30650.99)
            taxLiability += 0.15 * (30650.99 - 7551);

         if (income >= 7551 && income <= 30650.99)
            taxLiability += (income - 7551)*0.15;

         if (income > 74200.99)
            taxLiability += 0.25 * (74200.99 - 30651);

         if (income >= 30651 && income <= 74200.99)
            taxLiability += (income - 30651)*0.25;

         if (income > 154800.99)
            taxLiability += 0.28 * (154800.99 - 74201);

         if (income >= 74201 && income <= 154800.99)
            taxLiability += (income - 74201)*0.28;

         if (income > 336550.99)
            taxLiability += 0.33 * (336550.99 - 154801);

         if (income >= 154801 && income <= 336550.99)
            taxLiability += (income - 154801)*0.33;

         if (income > 336551)
            taxLiability += (income - 336551) * 0.35;

         return taxLiability;
      }
   }
}
