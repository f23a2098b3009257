/*
 * Implements New Zealand's three brackets for IncomeTaxEngine. The rate comes from ascending range
 * checks, with 0.39 for anything else. The liability adds whole-bracket amounts below the income
 * plus a share of its own bracket.
 */
namespace BusinessRules.Evolution_Three
{
   internal class NewZealandIncomeTaxEngine : IncomeTaxEngine
   {
      public override double CalculateTaxRate(double income)
      {  // http://www.ird.govt.nz/how-to/file-return/assistance/tax-rates/
         if (income >= 0 && income <= 19500.99)
            return 0.195;
         else if (income >= 19501 && income <= 60000.99)
            return 0.33;
         else
            return 0.39;
      }

      public override double CalculateTaxLiability(double income)
      {
         double taxLiability = 0;

         if (income > 19500.99)
            taxLiability += 3802.6930500000003;

         if (income <= 19500.99)
            taxLiability += income*0.195;

         if (income > 60000.99)
            taxLiability += 13364.9967;

         if (income >= 19501 && income <= 60000.99)
            taxLiability += (income - 19501) * 0.33;

         if (income > 60000.99)
            taxLiability += (income - 60000.99) * 0.39;

         return taxLiability;
      }
   }
}
