/*
 * Lists the job categories of the industry whose ID is held in Vacancies.IndustryID, and each tap
 * toggles one category's visibility. NumberOn counts the visible categories, and the parent
 * industry's Visible flag follows that count when it reaches zero or one. For some agencies, or
 * when there are more than six categories, bulk buttons switch the industry and all its categories
 * together. The industry ID and caption are saved with the instance state, so a recreated activity
 * reads the same industry.
 */
using System;
using datamap;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Vici.CoolStorage;

namespace belreria
{
	[Activity (Label = "")]			
	public class itemfilterlist : ActivityA 
	{
		protected override void OnResume ()
		{
			base.OnResume ();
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
			// These values are read back in OnCreate before the database read, so a recreated
			// activity shows the same industry.
			outState.PutInt ("IndustryID", Vacancies.IndustryID);
			outState.PutString ("Category", Vacancies.Category);
			
			base.OnSaveInstanceState (outState);
		}

		protected override void OnRestoreInstanceState (Bundle savedState)
		{
			base.OnRestoreInstanceState (savedState);
			// Only IndustryID is restored here, and Category is read from the bundle in OnCreate.
			Vacancies.IndustryID = savedState.GetInt ("IndustryID");
		}
		

		CategoryListAdapter listAdapter;
		/// <summary>
		/// Number of visible categories in the list, counted in OnCreate and updated by item clicks
		/// and both bulk buttons.
		/// </summary>
		int NumberOn = 0;
        Industry ind;	
		protected override void OnCreate (Bundle bundle)
		{
			if ((int)Android.OS.Build.VERSION.SdkInt < 11)
				RequestWindowFeature (WindowFeatures.NoTitle);
			SetContentView (Resource.Layout.listinnerframe);
			if (bundle != null) {
				Vacancies.IndustryID = bundle.GetInt ("IndustryID");
				Vacancies.Category = bundle.GetString ("Category");	
			}
			
			
			SetDB ();		
			// When Vacancies.Category is null or empty, the industry's own title is used as the
			// caption.
			ind = Vici.CoolStorage.CSObject<Industry, int>.ReadSafe (Vacancies.IndustryID);
					
			if (String .IsNullOrEmpty ( Vacancies.Category )) {
				Caption = ind.Title ;
			} else {
				Caption = Vacancies.Category;
			}	
			base.OnCreate (bundle);


            // Agency 3073 keeps the default category order, agencies 3032 and 3022 sort by Date,
            // and all others sort by Title.
            CSList <JobCat> jc = null;
            if(Vacancies.nAgency == 3073){
                jc = ind.JobCats;
            }
            else if (Vacancies.nAgency == 3032 || Vacancies.nAgency == 3022){
                jc = ind.JobCats.OrderedBy("Date");
            }
            else{
                jc = ind.JobCats.OrderedBy("Title");
            }
			
			for (int x = 0; x < jc.Count; x++) {
				if (jc[x].Visible) {
					NumberOn++;	}
			}
			int nLHW = 0;
			
			ListView listView = FindViewById<ListView> (Resource.Id.listView);
			
			
			listAdapter = new CategoryListAdapter (this, jc, nLHW);
			
			
			int buttonHeight = 180;
			// The bulk buttons appear for lists of more than six categories and always for
			// agencies 3049 and 3246.
			if (jc.Count > 6 || Vacancies.nAgency == 3049 || Vacancies.nAgency == 3246)
			{
				var Bottom = (Android.Widget.LinearLayout)FindViewById (Resource.Id.LLBottom);
				Bottom.Visibility = ViewStates.Visible;
				Button btnAllOff = FindViewById<Button> (Resource.Id.btnCamera);
				var metrics = Resources.DisplayMetrics;			
				
				// Same height rule as the industry list: 14% of the screen height scaled by
				// Ydpi/160, with a floor of 180.
				buttonHeight = (int)(metrics.HeightPixels * 0.14 * (metrics.Ydpi / 160f));
				
				if (buttonHeight < 180) {
					buttonHeight = 180;
				}					
				helper.ButtonColor (btnAllOff);
				btnAllOff.SetHeight (buttonHeight);
				
				btnAllOff.Text = "Turn All Off";
				btnAllOff.Visibility = ViewStates.Visible;
				// The industry and all its categories are hidden in one transaction, and NumberOn
				// drops to zero to match.
				btnAllOff.Click += delegate {
					using (CSTransaction trans = new CSTransaction(System.Data.IsolationLevel.ReadCommitted)) {
						ind.Visible = false ;
						ind.Save();
						for (int x = 0; x < jc.Count; x++) {
							jc[x].Visible = false;	
							jc[x].Save();}
						NumberOn =0;
						trans.Commit ();
					}
					listAdapter.NotifyDataSetChanged ();			
					
				};
				
				Button btnAllOn = FindViewById<Button> (Resource.Id.btnRemove);
				helper.ButtonColor (btnAllOn);
				btnAllOn.SetHeight (buttonHeight);
				btnAllOn.Text = "Turn All On";
				btnAllOn.Visibility = ViewStates.Visible;
				
				btnAllOn.Click += delegate {
					
					// The industry is saved before the transaction opens, the categories are saved
					// inside it, and NumberOn then equals the list size.
					ind.Visible = true ;
					ind.Save();
					using (CSTransaction trans = new CSTransaction(System.Data.IsolationLevel.ReadCommitted)) {
						for (int x = 0; x < jc.Count; x++) {
							jc[x].Visible = true;	
							jc[x].Save();}
						trans.Commit ();
					}
					NumberOn =jc.Count;
					listAdapter.NotifyDataSetChanged ();			
					
				};				
			}
			
			listView.Adapter = listAdapter;
			if (Vacancies.bImages) {
				if (Vacancies.nAgency == 3269) {
					((View)listView.Parent).SetBackgroundDrawable(Vacancies.background2);
				} else {
				((View)listView.Parent).SetBackgroundDrawable (Vacancies.background);
				}
			} else {
				((View)listView.Parent).SetBackgroundColor (Vacancies.WindowColor);
			}

			listView.ItemClick += new System.EventHandler<AdapterView.ItemClickEventArgs> (listView_ItemClick);
		}
				
		void listView_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
			JobCat jc = listAdapter.GetItemAtPosition (e.Position);
			// The tapped category's flag is flipped and saved at once, and NumberOn is moved by
			// one in the same direction.
			jc.Visible =!jc.Visible;	
			jc.Save();
			if(jc.Visible ){
				NumberOn++;
			}
			else{
				NumberOn--;				
			}
			
			// When the last visible category is switched off, the industry is hidden. Reaching
			// one, whether up from zero or down from two, makes the industry visible, and other
			// counts leave it unchanged.
			if(NumberOn ==0)
			{	
			ind.Visible = false ;
			ind.Save();
			}
			else if(NumberOn ==1){
				ind.Visible = true;
				ind.Save();}
			listAdapter.NotifyDataSetChanged ();
		}
		
	}

}
