/*
 * Lists the pages of the contact category whose id ContactCatlist stored in
 * Vacancies.ContactCatID. A tap stores the page's id in Vacancies.ContactID and opens ContactItem,
 * which shows that page.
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
	/// The pages of the contact category Vacancies.ContactCatID, newest first, as tigers lists its own.
	/// </summary>
	[Activity(Label = "")]
	public class contactlist : ActivityA
	{
		ContactItemListAdapter listAdapter;

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Vacancies.DoMenu(this, item.ItemId);
			Finish();
			return true;
		}

		protected override void OnCreate(Bundle bundle)
		{
			if ((int)Build.VERSION.SdkInt < 11)
				RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.ListViewA);
			SetDB();
			// This relies on ContactCatID having been set before this screen was started.
			ContactCat cat = CSObject<ContactCat, int>.ReadSafe(Vacancies.ContactCatID);
			// Hidden categories start with "_", so for example "_Staff" is titled "Staff".
			Caption = cat.Title.Replace("_", "");
			base.OnCreate(bundle);

			// "Date-" sorts the category's contacts by Date, descending.
			listAdapter = new ContactItemListAdapter(this, cat.Contacts.OrderedBy("Date-"));
			ListView listView = FindViewById<ListView>(Resource.Id.listView);
			if (Vacancies.bTableViews)
				listView.DividerHeight = 0;
			Vacancies.SetBackGround(Window.PeekDecorView() as ViewGroup);
			listView.Adapter = listAdapter;
			listView.ItemClick += listView_ItemClick;
		}

		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Set before StartActivity, so ContactItem finds the id when it creates itself.
			Vacancies.ContactID = listAdapter.GetItemAtPosition(e.Position).ContactID;
			StartActivity(typeof(ContactItem));
		}
	}
}
