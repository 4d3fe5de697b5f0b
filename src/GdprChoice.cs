using System;

namespace belreria
{
	public class imp
	{
		public int id { get; set; }
		public bool tick { get; set; }
		public string IP { get; set; }
		public DateTime date { get; set; }
	}
}
