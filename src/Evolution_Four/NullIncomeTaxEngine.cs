/*
 * Fallback engine whose rate and liability delegates return zero for any investor and ignore
 * income.
 */
namespace BusinessRules.Evolution_Four
{
   internal class NullIncomeTaxEngine : IncomeTaxEngine
   {
      public override Calculation<Investor> CalculateTaxRate()
      {
         return investor => 0;
      }

      public override Calculation<Investor> CalculateTaxLiability()
      {
         return investor => 0;
      }
   }
}
