/*
 * Works in two modes chosen by the "CatID" string extra. Without it, the screen lists visible job
 * categories, and a tap opens this activity again with that category's id. With it, the screen
 * lists that category's matching jobs, and a tap sets Vacancies.JobID and bJob and opens
 * AgencyJobItem. Both lists are filled again in OnResume, which Android calls after OnCreate and
 * on each return.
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
	/// The job categories; with the extra "CatID" the jobs of that category, listed as search lists them.
	/// </summary>
	[Activity(Label = "")]
	public class joblist : ActivityA
	{
		CustomListAdapter catAdapter;
		JobListAdapter2 listAdapter;
		int nCat;

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Vacancies.DoMenu(this, item.ItemId, 8);
			Finish();
			return true;
		}

		protected override void OnResume()
		{
			base.OnResume();
			// Read again, so counts and read marks changed on the job screen show.
			if (nCat == 0)
			{
				// Only the adapter for the current mode exists, so nCat decides which one is
				// refreshed.
				catAdapter.items = Categories();
				catAdapter.NotifyDataSetChanged();
			}
			else
			{
				// In job mode, OnCreate leaves the adapter empty, and this is where the jobs are
				// first loaded.
				listAdapter.items = Jobs();
				listAdapter.NotifyDataSetChanged();
			}
		}

		CSList<JobCat> Categories()
		{
			// Vacancies.koop keeps the last category list built here, since the result is stored
			// there as well as returned.
			Vacancies.koop = CSObject<JobCat>.All().Where("Visible = 1");
			// IndustrySelection sets the industry before it opens this list.
			if (Vacancies.IndustryID != 0)
				Vacancies.koop = Vacancies.koop.Where("IndustryID = @IndustryID", "@IndustryID", Vacancies.IndustryID);
			Vacancies.koop = Vacancies.koop.OrderedBy("Title");
			return Vacancies.koop;
		}

		QueryResult[] Jobs()
		{
			// A job must be in this category and have visible attributes of this agency. It is
			// grouped by job, and its distinct attribute count must equal Vacancies.ats, which
			// fills {0}. The jobtype test needs every bit of job.jobtype to be in the agency's
			// JobtypeSetting. For example, setting 5 lets jobtype 4 through (4&5=4) but not 2
			// (2&5=0). Results are ordered by Viewed, then by newest date first.
			string myQuery = string.Format(
				"select JobID from job,agency where agency.agencyid =" + Vacancies.nAgency.ToString() + " and ((agency.JobtypeSetting & job.jobtype ) = job.jobtype) and" + Vacancies.Salary() +
				" jobid in (select jobid from (SELECT distinct catjobs.jobid,Attribute.AttributeId " +
				" FROM catjobs " +
				" inner join jobcat " +
				" on jobcat.catid = catjobs.catid inner join attribjob on attribjob.jobid = catjobs.jobid inner join AttributeItem on attributeItem.AttributeItemId = attribjob.AttributeItemId " +
				" inner join Attribute on attribute.AttributeID = AttributeItem.AttributeID " +
				" inner join job on job.JobID = catjobs.jobid" +
				" WHERE attribute.AgencyID =" + Vacancies.nAgency.ToString() + " and AttributeItem.Visible = 1 and jobcat.catid = " + nCat.ToString() +
				")  group by jobid" + "  having count(attributeId)={0}) order by job.Viewed,job.date DESC"
				, Vacancies.ats
			);
			return CSDatabase.RunQuery<QueryResult>(myQuery);
		}

		protected override void OnCreate(Bundle bundle)
		{
			if ((int)Build.VERSION.SdkInt < 11)
				RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.ListViewA);
			SetDB();
			// A missing extra gives "0", so the screen opens in category mode. Otherwise "12", for
			// example, shows category 12.
			nCat = System.Convert.ToInt32(Intent.GetStringExtra("CatID") ?? "0");
			if (nCat == 0)
				Caption = Vacancies.Find("Jobs", 0);
			else
			{
				Vacancies.currentCat = JobCat.ReadSafe(nCat);
				// CatID and currentCatID are both updated, and currentCat holds the row.
				Vacancies.CatID = Vacancies.currentCatID = nCat;
				Caption = Vacancies.currentCat.Title.Replace("&amp;", "&");
			}
			base.OnCreate(bundle);

			ListView listView = FindViewById<ListView>(Resource.Id.listView);
			if (Vacancies.bTableViews)
				listView.DividerHeight = 0;
			Vacancies.SetBackGround(Window.PeekDecorView() as ViewGroup);
			if (nCat == 0)
			{
				catAdapter = new CustomListAdapter(this, Categories());
				listView.Adapter = catAdapter;
			}
			else
			{
				listAdapter = new JobListAdapter2(this, null);
				listView.Adapter = listAdapter;
			}
			listView.ItemClick += listView_ItemClick;
		}

		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			if (nCat == 0)
			{
				var jobs = new Android.Content.Intent(this, typeof(joblist));
				// CatID is passed as a string because OnCreate reads it back with GetStringExtra.
				jobs.PutExtra("CatID", catAdapter.GetItemAtPosition(e.Position).CatID.ToString());
				StartActivity(jobs);
				return;
			}
			Vacancies.JobID = listAdapter.GetItemAtPosition(e.Position).JobID;
			Vacancies.bJob = true;
			StartActivity(typeof(AgencyJobItem));
		}
	}
}
