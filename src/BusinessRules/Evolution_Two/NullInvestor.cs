/*
 * An Investor whose tax rate and tax liability are fixed at zero, whatever income is passed to the
 * base constructor.
 */
namespace BusinessRules.Evolution_Two
{
	internal class NullInvestor : Investor
	{
		internal NullInvestor(double income) : base(income) { }

		public override double TaxRate
		{
			get { return taxRate; }
		}

		public override double TaxLiability
		{
			get { return taxLiability; }
		}

		private readonly double taxRate = 0.00;
		private readonly double taxLiability = 0.00;
	}
}
