// The app's pol.db3 entities (Vici.CoolStorage) and the row classes of its raw SQL queries; tables as in Assets/pol.sql.
using System;
using Vici.CoolStorage;

namespace datamap
{
	[MapTo("Agency")]
	public class Agency : CSObject<Agency, int>
	{
		[PrimaryKey] public int AgencyID { get; set; }
		public string Name { get; set; }
		public string Twitter { get; set; }
		public int JobtypeSetting { get; set; }
		public int TotalAt { get; set; }

		public CSList<Attribute> Attributes => Attribute.List("AgencyID = @AgencyID", "@AgencyID", AgencyID);
		public CSList<JobCat> JobCats => JobCat.List("AgencyID = @AgencyID", "@AgencyID", AgencyID);
		public CSList<ContactCat> ContactCats => ContactCat.List("AgencyID = @AgencyID", "@AgencyID", AgencyID);
		public CSList<Office> Offices => Office.List("AgencyID = @AgencyID", "@AgencyID", AgencyID).OrderedBy("OfficeID");
	}

	[MapTo("Office")]
	public class Office : CSObject<Office, int>
	{
		[PrimaryKey] public int OfficeID { get; set; }
		public int AgencyID { get; set; }
		public string Telephone { get; set; }
	}

	[MapTo("Attribute")]
	public class Attribute : CSObject<Attribute, int>
	{
		[PrimaryKey] public int AttributeID { get; set; }
		public int AgencyID { get; set; }
		public string Title { get; set; }

		public CSList<AttributeItem> AttributeItems => AttributeItem.List("AttributeID = @AttributeID", "@AttributeID", AttributeID);
	}

	[MapTo("AttributeItem")]
	public class AttributeItem : CSObject<AttributeItem, int>
	{
		[PrimaryKey] public int AttributeItemID { get; set; }
		public int AttributeID { get; set; }
		public string Title { get; set; }
		public bool Visible { get; set; }

		public Attribute Attribute => Attribute.ReadSafe(AttributeID);
	}

	[MapTo("Industry")]
	public class Industry : CSObject<Industry, int>
	{
		[PrimaryKey] public int IndustryID { get; set; }
		public string Title { get; set; }
		public bool Visible { get; set; }

		public CSList<JobCat> JobCats => JobCat.List("IndustryID = @IndustryID", "@IndustryID", IndustryID);
	}

	[MapTo("JobCat")]
	public class JobCat : CSObject<JobCat, int>
	{
		[PrimaryKey] public int CatID { get; set; }
		public int AgencyID { get; set; }
		public int IndustryID { get; set; }
		public string Title { get; set; }
		public bool Visible { get; set; }
		public int Jobs { get; set; }
		public int NewOnes { get; set; }
		public DateTime Date { get; set; }

		public Industry Industry => Industry.ReadSafe(IndustryID);
	}

	[MapTo("Job")]
	public class Job : CSObject<Job, int>
	{
		[PrimaryKey] public int JobID { get; set; }
		public string Title { get; set; }
		public string Headline { get; set; }
		public string Body { get; set; }
		public string Location { get; set; }
		public string Reference { get; set; }
		public DateTime Date { get; set; }
		public DateTime Expires { get; set; }
		public int Viewed { get; set; }
		public int JobType { get; set; }
		public string CurrCode { get; set; }
		public decimal MinSalary { get; set; }
		public decimal MaxSalary { get; set; }
		public int SalaryType { get; set; }
	}

	[MapTo("CatJobs")]
	public class CatJobs : CSObject<CatJobs, int>
	{
		public int CatID { get; set; }
		public int JobID { get; set; }
	}

	[MapTo("ContactCat")]
	public class ContactCat : CSObject<ContactCat, int>
	{
		[PrimaryKey] public int CatID { get; set; }
		public int AgencyID { get; set; }
		public string Title { get; set; }

		public CSList<Contact> Contacts => Contact.List("CatID = @CatID", "@CatID", CatID);
	}

	[MapTo("Contact")]
	public class Contact : CSObject<Contact, int>
	{
		[PrimaryKey] public int ContactID { get; set; }
		public int CatID { get; set; }
		public string Title { get; set; }
		public string Body { get; set; }
		public DateTime Date { get; set; }
	}

	[MapTo("NewCat")]
	public class NewCat : CSObject<NewCat, int>
	{
		[PrimaryKey] public int CatID { get; set; }
		public int AgencyID { get; set; }
		public string Title { get; set; }

		public CSList<NewStory> NewStories => NewStory.List("CatID = @CatID", "@CatID", CatID);
	}

	[MapTo("NewStory")]
	public class NewStory : CSObject<NewStory, int>
	{
		[PrimaryKey] public int StoryID { get; set; }
		public int CatID { get; set; }
		public string Title { get; set; }
		public string Body { get; set; }
		public DateTime Date { get; set; }
		public bool Viewed { get; set; }
	}

	// The signed-in candidate: always row 1.
	[MapTo("User")]
	public class User : CSObject<User, int>
	{
		[Identity] public int UserID { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Email { get; set; }
		public string GUID { get; set; }
		public string Nickname { get; set; }
		public string Password { get; set; }
		public string PhoneNo { get; set; }
		public string Citizenship { get; set; }
		public string Line1 { get; set; }
		public string Line2 { get; set; }
		public string City { get; set; }
		public string PostCode { get; set; }
		public string Eligible { get; set; }
		public bool SignedIn { get; set; }
	}

	// Row 1: when the content was built; row 2: when the app last asked for news.
	[MapTo("Updates")]
	public class Updates : CSObject<Updates, int>
	{
		[Identity] public int UpdateID { get; set; }
		public DateTime Updated { get; set; }
		public int Version { get; set; }
	}

	public class QueryResult
	{
		public int JobID;
	}

	public class doubleResult
	{
		public int view;
		public int total;
	}
}
