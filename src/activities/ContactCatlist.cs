/*
 * Lists the contact categories from the local database with ContactCatListAdapter. A tap stores
 * the category's id in Vacancies.ContactCatID and opens contactlist, which reads that id to show
 * the category's pages. Any options-menu choice is handed to Vacancies.DoMenu, and then this
 * screen closes.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using datamap;
using Vici.CoolStorage;

namespace belreria
{
	/// <summary>
	/// The contact categories ("About"); titles starting with "_" are hidden categories and not listed.
	/// </summary>
	[Activity(Label = "")]
	public class ContactCatlist : ActivityA
	{
		ContactCatListAdapter listAdapter;

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Vacancies.DoMenu(this, item.ItemId, 10);
			Finish();
			return true;
		}

		protected override void OnCreate(Bundle bundle)
		{
			// Below API 11 there is no action bar, so the title bar is dropped. This has to come
			// before SetContentView, because Android refuses window features once content is
			// added.
			if ((int)Build.VERSION.SdkInt < 11)
				RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.ListViewA);
			// Points CoolStorage at pol.db3 before the first read. Caption then sets the screen
			// title, unless Find returns an empty string.
			SetDB();
			Caption = Vacancies.Find("About", 0);
			base.OnCreate(bundle);

			listAdapter = new ContactCatListAdapter(this, CSObject<ContactCat>.All().Where(c => !c.Title.StartsWith("_")));
			ListView listView = FindViewById<ListView>(Resource.Id.listView);
			if (Vacancies.bTableViews)
				listView.DividerHeight = 0;
			Vacancies.SetBackGround(Window.PeekDecorView() as ViewGroup);
			listView.Adapter = listAdapter;
			listView.ItemClick += listView_ItemClick;
		}

		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// The id has to be stored before StartActivity, because contactlist reads
			// Vacancies.ContactCatID in its OnCreate.
			Vacancies.ContactCatID = listAdapter.GetItemAtPosition(e.Position).CatID;
			StartActivity(typeof(contactlist));
		}
	}
}
