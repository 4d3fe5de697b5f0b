// The app's other name for its resources: lower-case views of the generated Resource class.
namespace belreria
{
	/// <summary>
	/// Each constant copies a generated Resource id at compile time. A renamed or removed resource
	/// breaks the build here.
	/// </summary>
	public static class RESID
	{
		public static class layout
		{
			public const int social = Resource.Layout.social;
			public const int storylist = Resource.Layout.storylist;
		}

		public static class id
		{
			public const int buttonMain = Resource.Id.buttonMain;
			public const int buttonReg = Resource.Id.buttonReg;
			public const int fbLogo = Resource.Id.fbLogo;
			public const int linkedInLogo = Resource.Id.linkedInLogo;
			public const int listView1 = Resource.Id.listView1;
			public const int tableRowFb = Resource.Id.tableRowFb;
			public const int tableRowLinkedIn = Resource.Id.tableRowLinkedIn;
			public const int textView1 = Resource.Id.textView1;
			public const int textViewRegister = Resource.Id.textViewRegister;
		}

		/// <summary>
		/// The class is named string1 because string is a C# keyword and cannot be a class name
		/// without @.
		/// </summary>
		public static class string1
		{
			public const int CaptionIrish = Resource.String.CaptionIrish;
			public const int CaptionSwedish = Resource.String.CaptionSwedish;
			public const int CommitIrish = Resource.String.CommitIrish;
			public const int CommitSwedish = Resource.String.CommitSwedish;
			public const int no = Resource.String.no;
			public const int Ok = Resource.String.Ok;
			public const int register = Resource.String.register;
			public const int register_message = Resource.String.register_message;
			public const int yes = Resource.String.yes;
		}
	}
}
