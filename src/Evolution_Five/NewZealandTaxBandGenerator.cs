/*
 * Returns three New Zealand bands as (start, end, rate) values; the top band reaches
 * double.MaxValue, so every larger income falls into it.
 */
using System.Collections.Generic;

namespace BusinessRules.Evolution_Five
{
   class NewZealandTaxBandGenerator : TaxBandGenerator
   {
      public override List<TaxBand> CreateTaxBands()
      {
         return new List<TaxBand>
                   {
                      new TaxBand(0, 19500.99, 0.195),
                      new TaxBand(19501, 60000.99, 0.33),
                      new TaxBand(60001, double.MaxValue, 0.39)
                   };
      }
   }
}
