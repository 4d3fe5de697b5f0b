/*
 * Shows a list of industries whose visibility the user can switch. A tap in the left third of the
 * screen toggles the industry and all its job categories. A tap elsewhere stores the industry's ID
 * and title in Vacancies and opens itemfilterlist. When there are more than six industries, "Turn
 * All Off" and "Turn All On" buttons set every industry and category at once. The touch handler
 * records where the finger landed, and the click handler reads that value, so the two handlers
 * work as a pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using datamap;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Vici.CoolStorage;

namespace belreria
{
	[Activity (Label = "")]			
	public class industrylist : ActivityA 
	{
		IndustryListAdapter listAdapter;
		/// <summary>
		/// OnCreate sets this to false so the first OnResume skips the reload, and every OnPause
		/// sets it back to true so each later resume re-reads the list.
		/// </summary>
		bool bResume = true;
        /// <summary>
        /// X position of the last touch on the list, set by listView_ItemTouch and read by
        /// listView_ItemClick to choose between toggling and opening.
        /// </summary>
        private float touchX;



		protected override void OnPause ()
		{
			base.OnPause ();
			bResume = true;
		}
		
		protected override void OnResume ()
		{
			base.OnResume ();
		
			if (bResume) {
				if (listAdapter != null) {
					// The list is re-read as the first load read it: for agency 3263 from the job
					// categories, for others ordered by Title.
					if (Vacancies .nAgency ==3263 ){
						industries = (from p in Vici.CoolStorage.CSObject<JobCat>.All() select p.Industry).Distinct().ToList();	}
					else {
						industries = Vici.CoolStorage.CSObject<Industry>.All().OrderedBy("Title").ToList ();	
					}
					// The adapter is given the same list object as industries, so a position in
					// the adapter indexes industries too, which ToggleIndustry relies on.
					listAdapter.items = industries;
					listAdapter.NotifyDataSetChanged ();
				}
			}
		}

		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			Vacancies.Menus (menu);
			return true;
		}
		

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			int id = item.ItemId;
			Vacancies.DoMenu (this, id, -1);
			Finish ();
			return true;
		}

		public override void OnBackPressed ()
		{
			base.OnBackPressed ();
		}
		protected override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);
		}

		protected override void OnRestoreInstanceState (Bundle savedState)
		{
			base.OnRestoreInstanceState (savedState);
		}

		private List<Industry> industries;
		
		protected override void OnCreate (Bundle bundle)
		{
		
			if ((int)Android.OS.Build.VERSION.SdkInt < 11)
				RequestWindowFeature (WindowFeatures.NoTitle);
			SetDB ();
			bResume = false;
			
			
			// Default caption, used for any agency that has no case below.
			Caption = "Industries";
			switch(Vacancies .nAgency ){
			
			case 3278:
				Caption = "Job Families";
				break;
			case 3151:
				Caption = "Job Role";
				break;
			case 3101:
				Caption = "Division";
				break;
			case 3084:
				Caption = "Job Role";
				break;
			case 3083:
				Caption = "Disciplines";
				break;
			case 3008:
				Caption = "Specialism";
				break;
			case 3091:
			case 3007:
			case 3172:
				Caption = "Categories"; 
				break;
			case 3086:
				Caption = "School Phase";
				break;
			case 2998:
			case 3001:
			case 3090:
			case 3267:
			case 3246:
			case 3263:
			case 3105:
			case 3139:
			case 3108:
			case 3078:
			case 3054:
				// some use 2 titles
				if (Vacancies.nAgency == 3263) {
					Caption = "Role";
				} else {
					// For these agencies the caption is the text that Vacancies.Find returns for
					// "Sector".
					Caption = Vacancies.Find ("Sector", 0);
				}
				break;	
			case 3049:
				Caption = "Speciality";
				break;

			}
			

			SetContentView (Resource.Layout.listinnerframe);
			base.OnCreate (bundle);

			if (Vacancies .nAgency ==3263 ){
				// need to get those jobroles in the visible role people
				CSList<JobCat> all = Vici.CoolStorage.CSObject<JobCat>.All();
				industries = (from p in all select p.Industry).Distinct().ToList();	}
			else {
				industries = Vici.CoolStorage.CSObject<Industry>.All().OrderedBy("Title").ToList ();
			}
			// Fallback height for the bulk buttons, used as a floor when they are shown.
			int buttonHeight =180;

			ListView listView = FindViewById<ListView> (Resource.Id.listView);
			listAdapter = new IndustryListAdapter (this, industries, 1);
			// The bulk buttons are shown only when there are more than six industries, so a short
			// list has no bottom bar.
			if (industries.Count > 6) {
				var Bottom = (Android.Widget.LinearLayout)FindViewById (Resource.Id.LLBottom);
				Bottom.Visibility = ViewStates.Visible;
				Button btnAllOff = FindViewById<Button> (Resource.Id.btnCamera);
				helper.ButtonColor (btnAllOff);
				btnAllOff.Text = "Turn All Off";
				btnAllOff.Visibility = ViewStates.Visible;
				
				var metrics = Resources.DisplayMetrics;			
				
				// The height is 14% of the screen height scaled by Ydpi/160. For example, 1280 px
				// at 320 dpi gives 1280 × 0.14 × 2 = 358, and any result under 180 is raised to
				// 180.
				buttonHeight = (int)(metrics.HeightPixels * 0.14 * (metrics.Ydpi / 160f));
				
				if (buttonHeight < 180) {
					buttonHeight = 180;
				}

				btnAllOff.Click += delegate {
					// Every industry and each of its job categories is hidden and saved inside one
					// transaction, which is committed after the loop.
					using (CSTransaction trans = new CSTransaction(System.Data.IsolationLevel.ReadCommitted)) {
						for (int x = 0; x < industries.Count; x++) {
							industries[x].Visible = false;	
							industries[x].Save();
							foreach(JobCat jk in industries[x].JobCats){
								jk.Visible = false;
								jk.Save();
							}
						}
						trans.Commit ();
					}
					// The adapter holds the same objects as industries, so a redraw is enough to show the
					// new flags.
					listAdapter.NotifyDataSetChanged ();			
					
				};
				btnAllOff.SetHeight (buttonHeight);
				
				Button btnAllOn = FindViewById<Button> (Resource.Id.btnRemove);
				helper.ButtonColor (btnAllOn);
				btnAllOn.Text = "Turn All On";
				btnAllOn.Visibility = ViewStates.Visible;
				btnAllOn.SetHeight (buttonHeight);
				
				btnAllOn.Click += delegate {
					// This is the reverse of "Turn All Off": every industry and category is made
					// visible inside one committed transaction.
					using (CSTransaction trans = new CSTransaction(System.Data.IsolationLevel.ReadCommitted)) {
						for (int x = 0; x < industries.Count; x++) {
							industries[x].Visible = true;	
							industries[x].Save();
							foreach(JobCat jk in industries[x].JobCats){
								jk.Visible = true;
								jk.Save();
							}
						}
						trans.Commit ();
					}
					listAdapter.NotifyDataSetChanged ();			
					
				};

			}
			listView.Adapter = listAdapter;

			// Agency 3269 uses the second background image, and every other agency uses the first.
			if (Vacancies.bImages) {
				if (Vacancies.nAgency == 3269) {
					((View)listView.Parent).SetBackgroundDrawable(Vacancies.background2);
				} else {
				((View)listView.Parent).SetBackgroundDrawable(Vacancies.background);
				}
			} else {
				((View)listView.Parent).SetBackgroundColor(Vacancies.WindowColor);
				listView.SetBackgroundColor(Vacancies.WindowColor);
			}
			listView.ItemClick += new System.EventHandler<AdapterView.ItemClickEventArgs>(listView_ItemClick);
            listView.Touch += new EventHandler<View.TouchEventArgs>(listView_ItemTouch);

		}

        void listView_ItemTouch(object sender, View.TouchEventArgs e)
        {
            // Handled is left false so the list still processes the touch and raises ItemClick
            // afterwards.
            touchX = e.Event.GetX();
            e.Handled = false;
        }

		   void ToggleIndustry(AdapterView.ItemClickEventArgs e)
		{
			
			// The industry is saved outside the transaction, while its job categories are set to
			// the new flag and saved inside it.
			Industry ind = industries [e.Position];
			ind.Visible =!ind.Visible;	
			ind.Save();
			using (CSTransaction trans = new CSTransaction(System.Data.IsolationLevel.ReadCommitted)) {
				foreach(JobCat jk in ind.JobCats){
					jk.Visible = ind.Visible ;
					jk.Save();}
				trans.Commit ();
			}
			listAdapter.NotifyDataSetChanged ();			

		}

		void listView_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            DisplayMetrics metrics = Resources.DisplayMetrics;

            // A tap in the left third of the width toggles the industry. For example, on a 1080 px
            // wide screen an X below 360 toggles it, and 360 or more opens the category list.
            if (touchX < metrics.WidthPixels / 3)
            {
                ToggleIndustry(e);
                return;
            }
			// Category is set from the title so that itemfilterlist can use it as its caption.
			Industry ind = listAdapter.GetItemAtPosition (e.Position);
			Vacancies.IndustryID = ind.IndustryID ;
			Vacancies.Category = ind.Title ;
			StartActivity (typeof(itemfilterlist));
		}


	}
}
