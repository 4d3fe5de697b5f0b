// The bookings server's availability JSON classes (namespace connex).
using System;
using System.Collections.Generic;

namespace connex
{
	// Request and answer of the bookings json.aspx; Events is a field (passed by ref).
	public class Availability
	{
		public string command;
		public string candidate_guid;
		public string username;
		public string password;
		public string agency_guid;
		public List<Event> Events;
	}

	// One diary entry.
	public class Event
	{
		public int EventID;
		public int ParentID;
		public string DayState;
		public string Subject;
		public string Description;
		public string Location;
		public DateTime StartDateTime;
		public DateTime EndDateTime;
		public bool Dirty;
		public bool Local;
		public bool Gone;
	}
}
