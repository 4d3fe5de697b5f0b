/*
 * Holds the fixed rates and thresholds used by the payroll code: minimum wages, a holiday
 * percentage, tax bands, and NI earnings limits with employee and employer rates per category
 * letter. Each NI rate field is named by category, payer and earnings band; for example,
 * AEmployee_ET_UAP covers an employee in category A between ET and UAP. The constructor fills the
 * values, so every new instance starts with the same figures.
 */
namespace belreria.payroll
{
	using Vici.CoolStorage;
	using datamap;
	using Newtonsoft.Json;

	/// <summary>
	/// Statutory and unvarying values
	/// </summary>
	public class StatutoryValues
	{
		/* values */
		public decimal NatMinWage,
			NatMin20,
			NatMin18,
			NatMinAp,
			HolidayPercentage,
			BaseCode,
			NIEarnings_ST, NIEarnings_LEL, NIEarnings_ET, NIEarnings_UAP, NIEarnings_UEL,
			NIContributionRateAEmployee_ET_UAP, NIContributionRateAEmployee_UAP_UEL, NIContributionRateAEmployee_UEL,
			NIContributionRateAEmployer_ET_UAP, NIContributionRateAEmployer_UAP_UEL, NIContributionRateAEmployer_UEL,

			NIContributionRateBEmployee_ET_UAP, NIContributionRateBEmployee_UAP_UEL, NIContributionRateBEmployee_UEL,
			NIContributionRateBEmployer_ET_UAP, NIContributionRateBEmployer_UAP_UEL, NIContributionRateBEmployer_UEL,
			NIContributionRateCEmployee_ET_UAP, NIContributionRateCEmployee_UAP_UEL, NIContributionRateCEmployee_UEL,
			NIContributionRateCEmployer_ET_UAP, NIContributionRateCEmployer_UAP_UEL, NIContributionRateCEmployer_UEL,
			NIContributionRateDEmployee_ET_UAP, NIContributionRateDEmployee_UAP_UEL, NIContributionRateDEmployee_UEL,
			NIContributionRateDEmployer_ET_UAP, NIContributionRateDEmployer_UAP_UEL, NIContributionRateDEmployer_UEL,
			NIContributionRateJEmployee_ET_UAP, NIContributionRateJEmployee_UAP_UEL, NIContributionRateJEmployee_UEL,
			NIContributionRateJEmployer_ET_UAP, NIContributionRateJEmployer_UAP_UEL, NIContributionRateJEmployer_UEL,
			NIContributionRateEEmployee_ET_UAP, NIContributionRateEEmployee_UAP_UEL, NIContributionRateEEmployee_UEL,
			NIContributionRateEEmployer_ET_UAP, NIContributionRateEEmployer_UAP_UEL, NIContributionRateEEmployer_UEL,
			NIContributionRateLEmployee_ET_UAP, NIContributionRateLEmployee_UAP_UEL, NIContributionRateLEmployee_UEL,
			NIContributionRateLEmployer_ET_UAP, NIContributionRateLEmployer_UAP_UEL, NIContributionRateLEmployer_UEL,
			NIContributionRateFEmployee_ET_UAP, NIContributionRateFEmployee_UAP_UEL, NIContributionRateFEmployee_UEL,
			NIContributionRateFEmployer_ET_UAP, NIContributionRateFEmployer_UAP_UEL, NIContributionRateFEmployer_UEL,
			NIContributionRateGEmployee_ET_UAP, NIContributionRateGEmployee_UAP_UEL, NIContributionRateGEmployee_UEL,
			NIContributionRateGEmployer_ET_UAP, NIContributionRateGEmployer_UAP_UEL, NIContributionRateGEmployer_UEL,
			NIContributionRateSEmployee_ET_UAP, NIContributionRateSEmployee_UAP_UEL, NIContributionRateSEmployee_UEL,
			NIContributionRateSEmployer_ET_UAP, NIContributionRateSEmployer_UAP_UEL, NIContributionRateSEmployer_UEL,

			TaxRate1Rate, TaxRate1Threshold,
			TaxRate2Rate, TaxRate2Threshold,
			TaxRate3Rate, TaxRate3Threshold,
			TaxBaseRate, TaxMaxRate;

		/// <summary>
		/// Fields not assigned here, including NatMinAp, BaseCode and the rates for categories D,
		/// E, L, F, G and S, keep the decimal default of zero.
		/// </summary>
		public StatutoryValues()
		{
			NatMinWage = 6.50M;
			NatMin20 = 5.13M;
			NatMin18 = 3.79M;
			// Percentages are held in whole percent, so 12.08 rather than 0.1208; on pay of 100
			// this gives 100 × 12.08 / 100 = 12.08.
			HolidayPercentage = 12.08M;

			// Each tax band pairs a rate in percent with a threshold: band 1 has 0 at 0, band 2
			// has 20 at 31786, and band 3 has 40 at 150000. TaxMaxRate is 45.
			TaxRate1Rate = 0;
			TaxRate2Rate = 20;
			TaxRate3Rate = 40;
			TaxRate1Threshold = 0;
			TaxRate2Threshold = 31786;
			TaxRate3Threshold = 150000;
			TaxMaxRate = 45;
			TaxBaseRate = 20;

			// The limits ascend LEL < ET < ST < UAP < UEL (5824, 8060, 8112, 40040, 42385), giving
			// the bands that the rate field suffixes refer to.
			NIEarnings_LEL = 5824;
			NIEarnings_ET = 8060;
			NIEarnings_ST = 8112;
			NIEarnings_UAP = 40040;
			NIEarnings_UEL = 42385;
			// For category A, an employee pays 12 percent in both bands up to UEL and 2 above it,
			// while the employer pays 13.8 in all three.
			NIContributionRateAEmployee_ET_UAP = 12;
			NIContributionRateAEmployee_UAP_UEL = 12;
			NIContributionRateAEmployee_UEL = 2;
			NIContributionRateAEmployer_ET_UAP = 13.8M;
			NIContributionRateAEmployer_UAP_UEL = 13.8M;
			NIContributionRateAEmployer_UEL = 13.8M;
			NIContributionRateBEmployee_ET_UAP = 5.85M;
			NIContributionRateBEmployee_UAP_UEL = 5.85M;
			NIContributionRateBEmployee_UEL = 2;
			NIContributionRateBEmployer_ET_UAP = 13.8M;
			NIContributionRateBEmployer_UAP_UEL = 13.8M;
			NIContributionRateBEmployer_UEL = 13.8M;
			// Category C has no employee contribution in any band, only the employer's 13.8.
			NIContributionRateCEmployee_ET_UAP = 0;
			NIContributionRateCEmployee_UAP_UEL = 0;
			NIContributionRateCEmployee_UEL = 0;
			NIContributionRateCEmployer_ET_UAP = 13.8M;
			NIContributionRateCEmployer_UAP_UEL = 13.8M;
			NIContributionRateCEmployer_UEL = 13.8M;
			NIContributionRateJEmployee_ET_UAP = 2;
			NIContributionRateJEmployee_UAP_UEL = 2;
			NIContributionRateJEmployee_UEL = 2;
			NIContributionRateJEmployer_ET_UAP = 13.8M;
			NIContributionRateJEmployer_UAP_UEL = 13.8M;
			NIContributionRateJEmployer_UEL = 13.8M;
		}
	}
}
