// The per-agency "extra data" JSON classes (field names are the JSON names) and the app's other plain data classes.
using Newtonsoft.Json.Linq;

namespace datamap
{
	public class Cyleren
	{
		public string selSector;
		public string txtCity;
		public string selBand;
	}

	public class Evvovik
	{
		public string selSector;
		public string txtPhoneNo;
	}

	public class RDB
	{
		public string selTitle;
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string txtPhoneNo;
		public string txtPostCode;
		public string selSector;
		public string txtBuilding;
		public string txtDistrict;
		public string txtStreet;
		public string txtCity;
		public string txtCounty;
		public JArray GDPR;
	}

	public class NDData
	{
		public string txtPostCode;
		public string txtFirstName;
		public string txtLastName;
		public string txtPhoneNo;
		public string txtEmail;
		public string txtBuilding;
		public string txtCity;
		public string txtCounty;
		public string txtDistrict;
		public string txtStreet;
	}

	public class SpecData
	{
		public string txtPostCode;
		public string selJobTitle;
		public string txtFirstName;
		public string txtLastName;
		public string txtPhoneNo;
		public string txtEmail;
		public string txtBuilding;
		public string txtCity;
		public string txtCounty;
		public string txtDistrict;
		public string txtGOCNumber;
		public string txtStreet;
	}

	public class VWAData
	{
		public string txtPostCode;
		public string selJobTitle;
		public string txtPhoneNo;
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
	}

	public class QLS
	{
		public string txtPostCode;
		public string selJobTitle;
		public string txtPhoneNo;
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string selAvailable;
		public string selSector;
		public string selLocation;
		public string selSpeciality;
	}

	public class Sirona
	{
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string txtPhoneNo;
		public string selSector;
		public JArray GDPR;
	}

	public class Nursco
	{
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string txtPhoneNo;
		public string selSector;
		public string txtCity;
		public string selBand;
	}

	public class Borne
	{
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string txtPhoneNo;
		public string selSector;
		public string selCountry;
	}

	public class Search
	{
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string txtPhoneNo;
		public string selSpecial;
		public string selLocation;
	}

	public class J4crew
	{
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string txtPhoneNo;
		public string selSector;
		public string selCountry;
		public string txtDateOfBirth;
	}

	public class FSS
	{
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string txtPhoneNo;
		public string txtJobType;
		public string txtDateOfBirth;
	}

	public class EACG
	{
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string txtPhoneNo;
		public string txtDateOfBirth;
	}

	public class TDA
	{
		public string txtPostcode;
		public string selSector;
		public string txtPosition;
		public string txtPhoneNo;
		public string txtFirstName;
		public string txtLastName;
		public string txtEmail;
		public string selSectorEmail;
	}

	public class Story
	{
		public string title;
		public string body;
	}

	// Expense claims of agency 3065.
	public class ExpenseClaim
	{
		public Vehicle Vehicle;
	}

	public class Vehicle
	{
		public string strMake;
		public string strModel;
		public string strReg;
		public int EngineCC;
		public int Milometer;

		public bool IsValid()
		{
			return !string.IsNullOrEmpty(strMake) && !string.IsNullOrEmpty(strReg);
		}
	}

	public class Receipt
	{
	}

	// Pay period of the payroll calculator (agency 3088).
	public enum TPayrollPeriod
	{
		ppWeekly
	}
}

namespace datamap.proxy
{
	internal class ProxyNamespace
	{
	}
}
