/*
 * Base class for culture-specific tax band lists, plus a factory that picks a generator by culture
 * name; it reads the real culture unless an ICurrentCultureInfo is passed in.
 */
using System.Collections.Generic;

namespace BusinessRules.Evolution_Five
{
   public abstract class TaxBandGenerator : ITaxBandGenerator
   {
      public abstract List<TaxBand> CreateTaxBands();

      public static ITaxBandGenerator CreateInstance()
      {
         return CreateInstance(new CurrentCultureInfo());
      }

      public static ITaxBandGenerator CreateInstance(ICurrentCultureInfo cultureInfo)
      {
         switch (cultureInfo.CurrentCultureName)
         {
            case "en-NZ":
               return new NewZealandTaxBandGenerator();
            case "en-AU":
               return new AustralianTaxBandGenerator();
            case "en-US":
               return new UsaTaxBandGenerator();
            // Any other name, such as en-ZA, gets NullTaxBandGenerator instead of an exception.
            default:
               return new NullTaxBandGenerator();
         }
      }
   }
}
