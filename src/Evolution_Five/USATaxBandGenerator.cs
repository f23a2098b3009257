/*
 * Builds a fresh list of six US bands on each call. Each upper limit ends at .99, the next band
 * starts at the following whole amount, and the last band runs to double.MaxValue.
 */
using System.Collections.Generic;

namespace BusinessRules.Evolution_Five
{
    internal class UsaTaxBandGenerator : TaxBandGenerator
    {
        public override List<TaxBand> CreateTaxBands()
        {
            return  new List<TaxBand> 
                        { 
                            new TaxBand( 0.0, 7550.99, 0.10 ),
                           	new TaxBand( 7551.0, 30650.99, 0.15 ),
					        new TaxBand( 30651.0, 74200.99, 0.25 ),
					        new TaxBand( 74201.0, 154800.99, 0.28 ),
					        new TaxBand( 154801.0, 336550.99, 0.33 ),
					        new TaxBand( 336551.0, double.MaxValue, 0.35 ),
                        };
        }
    }
}
