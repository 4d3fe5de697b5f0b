/*
 * Holds one consent choice: its id, tick state, IP address and date.
 */
using System;

namespace belreria
{
	public class GdprChoice
	{
		public int id { get; set; }
		public bool tick { get; set; }
		public string IP { get; set; }
		public DateTime date { get; set; }
	}
}
