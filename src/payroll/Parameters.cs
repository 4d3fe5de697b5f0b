/*
 * Holds the inputs of one payroll calculation, preset to a weekly cycle, week-one basis, tax
 * letter "L", NI letter "A" and age 21.
 */
using System;
using datamap;
using Newtonsoft.Json;

namespace belreria.payroll
{
	using Vici.CoolStorage;
       
	public class Parameters
	{
		public decimal m_dWeekNo,m_dMonthNo,m_dPastTax,m_dPastPay,m_dMargin,m_dExpenses,m_dXml,m_dHours,
			m_dRate,m_dRateU,m_dTaxCode,m_dMax,m_dMin,m_dPer;
		private decimal m_dAdditionalExpenses, m_dPaymentFee;
		public String m_strTaxLetter,m_strNiLetter;
		public TPayrollPeriod m_pCycle;
		public Boolean m_bWeekOne,m_bRetain;
		public Decimal m_dAge;

		public Parameters()
		{
			m_dAge = 21;
			m_dWeekNo = decimal.One;
			m_dMonthNo = decimal.One;
			m_bWeekOne = true;
			m_dHours = decimal.One;
			m_dTaxCode = 1000;
			m_dExpenses = 10000;
			m_strNiLetter = "A";
			m_strTaxLetter = "L";
			m_pCycle = TPayrollPeriod.ppWeekly;
			// This later assignment replaces the earlier value of one, so new instances start with
			// 37.5 hours.
			m_dHours = 37.5M;
			m_dRate = 15;
			m_dMax = 27.75M;
			m_dMin = 10;
			m_dPer = 8;
			m_dPastPay = 0;
			m_dPastTax = 0;
			m_dAdditionalExpenses = 0;
			m_dPaymentFee = 0;
			m_bRetain = false;
		}
	}
}
