/*
 * Pairs a string with a DateTime; the constructor sets both, and the properties read or replace
 * them.
 */
using System;

namespace belreria
{
	public class Time
	{
		private string _b;
		private DateTime _d;

		public string OverTime
	    {
			// Calling ToString on _b throws NullReferenceException when it holds null.
			get { return _b.ToString(); }
		   set { _b = value; }
	    }
		public DateTime date
		{
			get { return _d; }
			set { _d = value; }
		}

		public Time(string b, DateTime d)
		{
			_b = b;
			_d = d;
		}
	}
}
