/*
 * Lists the news stories of category Vacancies.NewsCatID through NewsItemListAdapter and opens a
 * tapped story in JobItem. OnCreate restores the category id from a saved bundle, loads the
 * category and derives the caption. Tapping an unseen story marks it viewed, saves it and lowers
 * Vacancies.newBadge by one.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.IO;
using Android.Hardware;
using Android.Content;
using Android.Graphics;
using Java.Lang;
using datamap;
using System;
using Newtonsoft.Json;

using MonoDroid.Dialog;

namespace belreria
{
	[Activity (Label = "")]			
	public class storylist : ActivityA
	{
		NewsItemListAdapter listAdapter;
		ViewGroup view;

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;

		}

		public override bool OnOptionsItemSelected(IMenuItem item) 
		{ 
			int id = item.ItemId ; 
			Vacancies.DoMenu(this , id, -1);
			Finish();
				return true; 
		} 

		protected override void OnResume()
		{
			base.OnResume();
			// Redraws the rows on return, so changes made to stories elsewhere show up.
			listAdapter.NotifyDataSetChanged();

			Vacancies.SetBackGround(view, null);
		}

		protected override void OnCreate (Bundle bundle)
		{
			if (Build.VERSION.SdkInt < BuildVersionCodes.Honeycomb)
				RequestWindowFeature(WindowFeatures.NoTitle);

			SetContentView (Resource.Layout.storylist);

			// GetInt gives 0 if the key is absent.
			if (bundle != null) {
				Vacancies.NewsCatID = bundle.GetInt ("NewsCatID");
			}
			SetDB ();

			datamap.NewCat newContent = Vici.CoolStorage.CSObject<datamap.NewCat, int>.ReadSafe(Vacancies.NewsCatID);
			string title = newContent.Title;
			// With screen 2 the prefix is strIndustry[1]; if that is "X", a title "X-Jobs" becomes
			// "Jobs", and "General-Jobs" also becomes "Jobs".
			if (Vacancies.screen != 0)
			{
				string industry = Vacancies.strIndustry [Vacancies.screen - 1];
				if (title.Contains (industry + "-"))
					title = title.Replace(industry + "-", "");
				if (title.Contains ("General-"))
					title = title.Replace("General-", "");
			}
			Caption = Vacancies.Find(title);
			base.OnCreate (bundle);
			view = (ViewGroup)Window.PeekDecorView();

			listAdapter = new NewsItemListAdapter (this, newContent);
			var listView = FindViewById<ListView>(Resource.Id.listView1);
			if (Vacancies.bTableViews)
				listView.DividerHeight = 0;
			Vacancies.SetBackGround(view, null);
			listView.Adapter = listAdapter;
			listView.ItemClick += listView_ItemClick;
		}

		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			NewStory story = listAdapter.GetItemAtPosition(e.Position);
			// Checking Viewed first means each story lowers the badge count only once.
			if (!story.Viewed) {
				Vacancies.newBadge--;
				story.Viewed = true;
                story.Save ();
			}

            // The chosen story reaches JobItem through the shared Vacancies.StoryID, not through
            // intent extras.
            Vacancies.StoryID = story.StoryID;
			StartActivity(typeof (JobItem));
		}
	}
}
