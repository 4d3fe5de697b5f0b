using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using datamap;
using Vici.CoolStorage;

namespace belreria
{
	/// <summary>
	/// The news categories; a tap opens the stories of one in storylist.
	/// </summary>
	[Activity(Label = "")]
	public class newslist : ActivityA
	{
		NewsCatListAdapter listAdapter;

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Vacancies.DoMenu(this, item.ItemId, 6);
			Finish();
			return true;
		}

		protected override void OnCreate(Bundle bundle)
		{
			if ((int)Build.VERSION.SdkInt < 11)
				RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.ListViewA);
			SetDB();
			Caption = Vacancies.Find("News", 0);
			base.OnCreate(bundle);

			listAdapter = new NewsCatListAdapter(this, CSObject<NewCat>.All().OrderedBy("Title"));
			ListView listView = FindViewById<ListView>(Resource.Id.listView);
			if (Vacancies.bTableViews)
				listView.DividerHeight = 0;
			Vacancies.SetBackGround(Window.PeekDecorView() as ViewGroup);
			listView.Adapter = listAdapter;
			listView.ItemClick += listView_ItemClick;
		}

		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			Vacancies.NewsCatID = listAdapter.items[e.Position].CatID;
			StartActivity(typeof(storylist));
		}
	}

	/// <summary>
	/// Rows of news categories, drawn like the contact categories.
	/// </summary>
	public class NewsCatListAdapter : BaseAdapter
	{
		Activity context;
		public CSList<NewCat> items;

		public NewsCatListAdapter(Activity context, CSList<NewCat> it)
		{
			this.context = context;
			items = it;
		}

		public override int Count
		{
			get { return items.Count; }
		}

		public override Java.Lang.Object GetItem(int position)
		{
			return position;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			RelativeLayout view = convertView as RelativeLayout;
			if (view == null)
				view = context.LayoutInflater.Inflate(Resource.Layout.ContactTopListItem, parent, false) as RelativeLayout;
			if (Vacancies.bTableViews)
				view.SetBackgroundColor((position % 2) == 0 ? Vacancies.WindowColorA : Vacancies.WindowColor);
			(view.FindViewById(Resource.Id.imageHeader) as ImageView).SetImageResource(Resource.Drawable.yellowbullet);
			(view.FindViewById(Resource.Id.ImageView1) as ImageView).SetImageResource(Resource.Drawable.nextgreen);
			TextView title = view.FindViewById(Resource.Id.jobtitle) as TextView;
			title.SetText(Vacancies.Find(items[position].Title), TextView.BufferType.Normal);
			title.SetTextColor(Vacancies.TextColor);
			title.SetTypeface(null, TypefaceStyle.Bold);
			return view;
		}
	}
}
