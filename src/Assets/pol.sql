-- Schema of pol.db3, the app's local database (read through Vici.CoolStorage and raw SQL).
-- Exactly one agency row. Dates are text 'yyyy-MM-dd HH:mm:ss'. Booleans are 0/1.
-- Job.Viewed: 0 favourite, 1 new, 2 read. NewStory.Viewed: 0 unread.

CREATE TABLE Agency (
	AgencyID INTEGER PRIMARY KEY,
	Name TEXT,
	Twitter TEXT,
	JobtypeSetting INTEGER NOT NULL DEFAULT 7,
	TotalAt INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE Office (
	OfficeID INTEGER PRIMARY KEY,
	AgencyID INTEGER NOT NULL,
	Telephone TEXT
);

CREATE TABLE Industry (
	IndustryID INTEGER PRIMARY KEY,
	Title TEXT,
	Visible INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE JobCat (
	CatID INTEGER PRIMARY KEY,
	AgencyID INTEGER NOT NULL,
	IndustryID INTEGER NOT NULL DEFAULT 0,
	Title TEXT,
	Visible INTEGER NOT NULL DEFAULT 1,
	Jobs INTEGER NOT NULL DEFAULT 0,
	NewOnes INTEGER NOT NULL DEFAULT 0,
	Date TEXT
);

CREATE TABLE Job (
	JobID INTEGER PRIMARY KEY,
	Title TEXT,
	Headline TEXT,
	Body TEXT,
	Location TEXT,
	Reference TEXT,
	Date TEXT,
	Expires TEXT,
	Viewed INTEGER NOT NULL DEFAULT 1,
	JobType INTEGER NOT NULL DEFAULT 1,
	CurrCode TEXT,
	MinSalary REAL NOT NULL DEFAULT 0,
	MaxSalary REAL NOT NULL DEFAULT 0,
	SalaryType INTEGER NOT NULL DEFAULT 0,
	LocalMin REAL NOT NULL DEFAULT 0,
	LocalMax REAL NOT NULL DEFAULT 0
);

CREATE TABLE CatJobs (
	CatID INTEGER NOT NULL,
	JobID INTEGER NOT NULL,
	PRIMARY KEY (CatID, JobID)
);

CREATE TABLE Attribute (
	AttributeID INTEGER PRIMARY KEY,
	AgencyID INTEGER NOT NULL,
	Title TEXT
);

CREATE TABLE AttributeItem (
	AttributeItemID INTEGER PRIMARY KEY,
	AttributeID INTEGER NOT NULL,
	Title TEXT,
	Visible INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE AttribJob (
	JobID INTEGER NOT NULL,
	AttributeItemID INTEGER NOT NULL,
	PRIMARY KEY (JobID, AttributeItemID)
);

CREATE TABLE ContactCat (
	CatID INTEGER PRIMARY KEY,
	AgencyID INTEGER NOT NULL,
	Title TEXT
);

CREATE TABLE Contact (
	ContactID INTEGER PRIMARY KEY,
	CatID INTEGER NOT NULL,
	Title TEXT,
	Body TEXT,
	Date TEXT
);

CREATE TABLE NewCat (
	CatID INTEGER PRIMARY KEY,
	AgencyID INTEGER NOT NULL,
	Title TEXT
);

CREATE TABLE NewStory (
	StoryID INTEGER PRIMARY KEY,
	CatID INTEGER NOT NULL,
	Title TEXT,
	Body TEXT,
	Date TEXT,
	Viewed INTEGER NOT NULL DEFAULT 0
);

-- The signed-in candidate, row 1, made by the app.
CREATE TABLE User (
	UserID INTEGER PRIMARY KEY,
	FirstName TEXT,
	LastName TEXT,
	Email TEXT,
	GUID TEXT,
	Nickname TEXT,
	Password TEXT,
	PhoneNo TEXT,
	Citizenship TEXT,
	Line1 TEXT,
	Line2 TEXT,
	City TEXT,
	PostCode TEXT,
	Eligible TEXT,
	SignedIn INTEGER NOT NULL DEFAULT 0
);

-- Row 1 (when the content was built) ships in pol.db3; the app adds row 2.
CREATE TABLE Updates (
	UpdateID INTEGER PRIMARY KEY,
	Updated TEXT,
	Version INTEGER NOT NULL DEFAULT 0
);
