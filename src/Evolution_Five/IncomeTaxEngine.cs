/*
 * Computes tax liability and rate for a given income from a list of tax bands. The list is built
 * once, at construction, by a TaxBandGenerator that comes either from the default factory or from
 * the supplied culture source, and it is reused by every call.
 */
using System.Collections.Generic;


namespace BusinessRules.Evolution_Five
{
    public class IncomeTaxEngine : IIncomeTaxEngine
    {
        private const double ZeroValue = 0.0;
        private List<TaxBand> taxBands;
        private ITaxBandGenerator generator;

        public IncomeTaxEngine()
        {
            generator = TaxBandGenerator.CreateInstance();
            taxBands = generator.CreateTaxBands();   
        }
        
        public IncomeTaxEngine( ICurrentCultureInfo cultureInfo )
        {
            generator = TaxBandGenerator.CreateInstance( cultureInfo );
            taxBands = generator.CreateTaxBands();   
        }

        public double CalculateTaxLiability( double income )
        {
            double taxLiability = ZeroValue;
            // Every band contributes its portion for this income, and the portions are summed into
            // the total.
            taxBands.ForEach( delegate( TaxBand taxBand )
            { 
                taxLiability += taxBand.CalculateTaxPortion( income ); 
            } );
            return taxLiability;
        }
        public double CalculateTaxRate( double income )
        {
            // The rate comes from the first band whose inclusive range contains the income. With
            // the USA bands, 50000 gives 0.25.
            TaxBand taxBand = taxBands.Find( delegate( TaxBand taxBandToCheck )
            { 
                return ( ( income >= taxBandToCheck.LowerLimitAmount ) && ( income <= taxBandToCheck.UpperLimitAmount ) );
            });

            return taxBand.TaxRate;
        }
    }
}
