// The app's JSON answer/request classes for its agency server (field names are the JSON names).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace datamap
{
	public class statusresult
	{
		public int errorCode;
		public string errorMessage;
		public List<retap> data;
	}

	public class statusresult1
	{
		public int errorCode;
		public string errorMessage;
	}

	// One job application.
	public class retap
	{
		public int JOBID;
		public int APPLICATIONID;
		public List<Xretapstatus> statuses;
	}

	public class Xretapstatus
	{
		public int status;
	}

	public class cvresult
	{
		public int errorCode;
		public List<CV> data;
	}

	public class CV
	{
		public int ID;
		public string name;
	}

	public class dataresult
	{
		public int errorCode;
		public string errorMessage;
		public Xperson data;
	}

	public class Xperson
	{
		public string First_Name;
		public string Last_Name;
		public string EmailAddress;
		public string GUID;
		public string Nickname;
		public string Phone;
		public string Password;
		public string Citizenship;
		public string extraStateProvince;
		public Xextradetail[] ExtraDetail;
	}

	public class Xextradetail
	{
		public string extraHouseNo;
		public string extraStreetAddress;
		public string extraCity;
		public string extraPostCode;
		public string extraStateProvince;
	}

	public class deviceresult
	{
		public int errorCode;
		public string errorMessage;
		public Xdevice data;
	}

	public class Xdevice
	{
		public string Phone;
	}

	// data holds a JSON document as text.
	public class extraresult
	{
		public string data;
	}

	public class extramessage
	{
		public List<Xmessage> data;
	}

	public class Xmessage
	{
		public int ID;
		public Xpushedmessage PushedMessage;
	}

	public class Xpushedmessage
	{
		public string Message;
		public int? ThreadID;
	}

	public class extrareferral
	{
		public List<referral> data;
	}

	public class referral
	{
		public DateTime Date;
		public string First_Name;
		public string Last_Name;
	}

	public class documentresult
	{
		public List<document> data;
	}

	public class document
	{
		public int ID;
		public string filename;
		public string name;
		public int type;
		public int size;
	}

	public class doctyperesult
	{
		public List<Xdoctype> data;
	}

	public class Xdoctype
	{
		public string Title;
		public int Number;
	}

	public class DocGroupResult
	{
		public Xdocgroup data;
	}

	public class Xdocgroup
	{
		public List<Xdocgrouptype> DocumentGroupTypes;
	}

	public class Xdocgrouptype
	{
		public Xdoctype DocType;
	}

	// A GDPR consent option of the agency and the candidate's choice.
	public class Gdpr
	{
		public int ID;
		public string Title;
		public string Description;
		public int Language;
		public bool Deleted;
		public bool? Required;
		public bool Ticked;
		public string IP;
		public DateTime date;
	}

	// A booking opportunity (bookings server).
	public class Oppts
	{
		public int ID;
		public string SubJect;
		public string Location;
	}

	// Extra data of agency 3246.
	public class nonstop
	{
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string txtPhoneNo;
		public string selNationality;
		public string txtJobTitle;
		public string[] roles;
		public string[] selSector;
		public string[] selLocation;
		public string txtSubsite;
		public string selPreferredLanguage;
		public JArray GDPR;
	}
}
