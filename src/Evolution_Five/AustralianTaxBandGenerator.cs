/*
 * Builds a fixed list of five TaxBand values, each given two ascending bounds and a rate rising
 * from 0.0 to 0.45; the last band's upper bound is double.MaxValue.
 */
using System.Collections.Generic;

namespace BusinessRules.Evolution_Five
{
   class AustralianTaxBandGenerator : TaxBandGenerator
   {
      public override List<TaxBand> CreateTaxBands()
      {
         return new List<TaxBand>
                   {
                      new TaxBand(0, 6000.99, 0.0),
                      new TaxBand(6001, 25000.99, 0.15),
                      new TaxBand(25001, 75000.99, 0.30),
                      new TaxBand(75001, 150000.99, 0.40),
                      new TaxBand(150001, double.MaxValue, 0.45)
                   };
      }
   }
}
