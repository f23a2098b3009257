/*
 * Declares one operation that builds the list of TaxBand objects.
 */
using System.Collections.Generic;

namespace BusinessRules.Evolution_Five
{
  public interface ITaxBandGenerator
  {
    List<TaxBand> CreateTaxBands();
  }
}
