/*
 * Plain container for one payslip's period figures, their to-date totals, the tax code and a
 * week-one/month-one marker.
 */
using System;

namespace belreria.payroll
{
	public class PaySlip
	{
		public Decimal PAYETax, NetPay, FundsToBank, PaymentTotal, GrossTaxablePay, HoursWorked, Rate,
			EmployerNI, EmployeeNI, ToHolidayFund, AllowableExpenses, HolidayPay, Bonus, Dividend, DeductionTotal,
			PayslipPayeTaxTodate, PayslipEeNicTodate, PayslipErNicTodate, PayslipHolidayFundTodate, PayslipTaxablePayTodate;
		public String Week1Month1;
		public String strTaxCode;
	}
}
