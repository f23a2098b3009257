/*
 * Supplies one band from 0.0 up to double.MaxValue at rate 0.0, so every non-negative income falls
 * in a zero-rate band.
 */
using System.Collections.Generic;

namespace BusinessRules.Evolution_Five
{
    internal class NullTaxBandGenerator : TaxBandGenerator
    {
        public override List<TaxBand> CreateTaxBands()
        {
            return	new List<TaxBand> 
                        { 
                            new TaxBand( 0.0, double.MaxValue, 0.0) 
                        };
        }
    }
}
