/*
 * Lists the current agency's jobs from the local database and lets the user narrow them by text.
 * OnCreate loads an unfiltered list into koop and binds it to one JobListAdapter2. DoSearch runs
 * from the Search and x buttons, the Enter key and later resumes; it turns the text into a LIKE
 * clause with makesearch, retries looser forms when nothing matches, ranks hits by title words and
 * swaps the new rows into the same adapter. Each query keeps only jobs whose count of visible
 * attributes equals Vacancies.ats. Tapping a row opens that job.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using datamap;
using Plugin.FilePicker.Abstractions;
using Android.Webkit;
using Android.Util;
using Android.Views.InputMethods;
using Android.Graphics.Drawables;
using Android.Graphics;

namespace belreria
{
    [Activity(Label = "")]
    public class search : ActivityA
    {
        JobListAdapter2 listAdapter;
        QueryResult[] koop;
        /// <summary>
        /// Builds the text-match part of the WHERE clause. Quotes are doubled for SQL literals, "
        /// and " becomes "&amp;" and " or " becomes "?". The "?" pieces are then joined by or, and
        /// the "&amp;" parts inside a piece by and. For example, "nurse and night or care" becomes
        /// "nurse&amp;night?care". That gives one group needing both nurse and night in title plus
        /// body, or a second group with care. An empty input yields a single like '%%' test.
        /// </summary>
        string makesearch(string strSearch)
        {
            strSearch = strSearch.Replace("'", "''");
            // Only lowercase operator words surrounded by single spaces are converted, because
            // Replace is case-sensitive.
            strSearch = strSearch.Replace(" and ", "&");
            strSearch = strSearch.Replace(" or ", "?");
            string[] strTemp = strSearch.Split('?');
            string strOr = "";
            string final = "";
            for (int t = 0; t < strTemp.Length; t++)
            {
                string strSplit = strTemp[t].Trim();

                if (strSplit.IndexOf('&') != -1)
                {
                    string[] newTemp = strSplit.Split('&');
                    string strAnd = "(job.title  || ' ' || job.body like ";
                    string strnAnd = "";
                    for (int i = 0; i < newTemp.Length; i++)
                    {
                        string strItem = "'%" + newTemp[i].Trim() + "%'";
                        strAnd += strnAnd + strItem;
                        // After the first item, each further word is joined with and, repeating
                        // the concatenated title-and-body test.
                        strnAnd = " and job.title || ' ' || job.body like";
                    }
                    final += strOr + strAnd + ")" ;
                    // strOr is empty for the first group, so the clause never starts with or.
                    strOr = " or ";
                }
                else
                {
                    string strItem = strOr + "(job.title || ' ' || job.body like '%" + strSplit + "%')";
                    strOr = " or ";
                    final += strItem;
                }
            }
            return final;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            Vacancies.Menus(menu);
            return true;
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            Vacancies.DoMenu(this,id,1);
            Finish();
            return true;
        }
        bool bResumed = false;
        /// <summary>
        /// Reruns the search when returning, for example from the filter screen, so the list
        /// reflects changes. The first resume, right after OnCreate, keeps the initial list.
        /// </summary>
        protected override void OnResume()
        {
            if (listAdapter != null && bResumed)
            {
                DoSearch();
                listAdapter.NotifyDataSetChanged();
            }
            bResumed = true;
            base.OnResume();
        }

        public override bool DispatchKeyEvent(KeyEvent e)
        {
            // Hide the soft keyboard
            if (e.KeyCode == Keycode.Enter)
            {
                InputMethodManager imm = this.GetSystemService(Context.InputMethodService) as InputMethodManager;
                if (imm != null)
                    imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
                // Enter also starts the search, and returning true keeps the key from being passed
                // on to the views.
                DoSearch();
                return true;
            }
            return base.DispatchKeyEvent(e);
        }
        public void DoSearch()
        {
            // For this agency ID, ats is set to 1, so the having clause below needs exactly one
            // counted attribute per job.
            if (Vacancies.nAgency == 3246)
            {
                Vacancies.ats = 1;
            }
            
            TextView myEdit = FindViewById<EditText>(Resource.Id.searchText);
            myEdit.SetTextColor(Vacancies.TextColor);
            string strSearch = myEdit.Text;

            if (Vacancies.nAgency == 3267)
            {
                // For this agency, the word job or jobs is removed. For example, "care jobs in
                // leeds" becomes "care in leeds" and "nurse job" becomes "nurse". The spaced forms
                // run first so a word in the middle leaves one space behind.
                strSearch = strSearch.Replace(" jobs ", " ");
                strSearch = strSearch.Replace(" job ", " ");
                strSearch = strSearch.Replace(" jobs", "");
                strSearch = strSearch.Replace(" job", "");
            }

            string strStuff = makesearch(strSearch);
            // The inner query counts each job's distinct attributes among visible attribute items
            // and categories that match the text clause. Only jobs whose count equals
            // Vacancies.ats are kept, ordered by Viewed ascending, then by date newest first.
            // Unlike OnCreate's query, no job-type mask test is included.
            string myQuery = string.Format(
                "select JobID from job,agency where agency.agencyid =" + Vacancies.nAgency.ToString() + " and " + Vacancies.Salary() +
                " jobid in (select jobid from (SELECT distinct catjobs.jobid,Attribute.AttributeId " +
                " FROM catjobs " +
                " inner join jobcat " +
                " on jobcat.catid = catjobs.catid inner join attribjob on attribjob.jobid = catjobs.jobid inner join AttributeItem on attributeItem.AttributeItemId = attribjob.AttributeItemId " +
                " inner join Attribute on attribute.AttributeID = AttributeItem.AttributeID " +
                " inner join job on job.JobID = catjobs.jobid" +
                " WHERE attribute.AgencyID =" + Vacancies.nAgency.ToString() + " and AttributeItem.Visible = 1 and jobcat.Visible = 1 " +
                " and (" + strStuff + "))" +
                "  group by jobid  having count(attributeId)={0}) order by job.Viewed,job.date DESC"
                , Vacancies.ats
            );

            // The first try uses the text as typed, so "night nurse" must appear as that exact
            // phrase.
            koop = Vici.CoolStorage.CSDatabase.RunQuery<QueryResult>(myQuery);
            if (koop.Length == 0)
            {
                // With no hit, spaces become " and ", so "night nurse" needs both words somewhere
                // in title plus body.
                strStuff = makesearch(strSearch.Replace(" ", " and "));
                myQuery = string.Format(
                    "select JobID from job,agency where agency.agencyid =" + Vacancies.nAgency.ToString() + " and " + Vacancies.Salary() +
                    " jobid in (select jobid from (SELECT distinct catjobs.jobid,Attribute.AttributeId " +
                    " FROM catjobs " +
                    " inner join jobcat " +
                    " on jobcat.catid = catjobs.catid inner join attribjob on attribjob.jobid = catjobs.jobid inner join AttributeItem on attributeItem.AttributeItemId = attribjob.AttributeItemId " +
                    " inner join Attribute on attribute.AttributeID = AttributeItem.AttributeID " +
                    " inner join job on job.JobID = catjobs.jobid" +
                   " WHERE attribute.AgencyID =" + Vacancies.nAgency.ToString() + " and AttributeItem.Visible = 1 and jobcat.Visible = 1 " +
                    " and (" + strStuff + "))" +
                    "  group by jobid  having count(attributeId)={0}) order by job.Viewed,job.date DESC"
                    , Vacancies.ats
                );

                koop = Vici.CoolStorage.CSDatabase.RunQuery<QueryResult>(myQuery);
                if (koop.Length == 0)
                {
                    // If there is still nothing, spaces become " or ", so either word is enough.
                    strStuff = makesearch(strSearch.Replace(" ", " or "));
                    myQuery = string.Format(
                        "select JobID from job,agency where agency.agencyid =" + Vacancies.nAgency.ToString() + " and " + Vacancies.Salary() +
                        " jobid in (select jobid from (SELECT distinct catjobs.jobid,Attribute.AttributeId " +
                        " FROM catjobs " +
                        " inner join jobcat " +
                        " on jobcat.catid = catjobs.catid inner join attribjob on attribjob.jobid = catjobs.jobid inner join AttributeItem on attributeItem.AttributeItemId = attribjob.AttributeItemId " +
                        " inner join Attribute on attribute.AttributeID = AttributeItem.AttributeID " +
                        " inner join job on job.JobID = catjobs.jobid" +
                        " WHERE attribute.AgencyID =" + Vacancies.nAgency.ToString() + " and AttributeItem.Visible = 1 and jobcat.Visible = 1 " +
                        " and (" + strStuff + "))" +
                        "  group by jobid  having count(attributeId)={0}) order by job.Viewed,job.date DESC"
                        , Vacancies.ats
                    );
                    koop = Vici.CoolStorage.CSDatabase.RunQuery<QueryResult>(myQuery);
                }
            }

            // Ranking puts hits whose titles contain several search words first, then single-word
            // title hits, then the rest in query order.
            if (koop != null && koop.Length != 0)
            {
                // Operators are dropped, and the text is split on single spaces into lowercase
                // words.
                string strRemoveWords = strSearch.Replace(" or ", " ").Replace(" and ", " ");

                string[] split = strRemoveWords.ToLower().Split(' ');

                if (!String.IsNullOrEmpty(strRemoveWords))
                {
                    List<QueryResult> results = new List<QueryResult>();
                    List<QueryResult> results1 = new List<QueryResult>();

                    // The loop walks koop from the end, so inside each title group the order is
                    // the reverse of the query's.
                    for (int i = koop.Length - 1; i >= 0; i--)
                    {
                        Job j = Job.ReadSafe(koop[i].JobID);

                        // The leading space lets " " + word match only at the start of a title
                        // word: " staff nurse" matches "nurse" but not "urse". An empty word from
                        // doubled spaces matches every title.
                        string strTitle = " " + j.Title.ToLower();

                        bool bFound = false;

                        int nBalance = 0;

                        for (int y = 0; y < split.Count(); y++)
                        {
                            if (strTitle.Contains(" " + split[y]))
                            {
                                bFound = true;
                                nBalance++;
                            }
                        }
                        if (bFound)
                        {
                            QueryResult qResult = new QueryResult();
                            qResult.JobID = koop[i].JobID;
                            // Two or more matching words put the job in results, and one puts it
                            // in results1. For example, the title "Night Nurse" with the search
                            // "night nurse" scores 2.
                            if (nBalance > 1)
                            {
                                results.Add(qResult);
                            }
                            else
                            {
                                results1.Add(qResult);
                            }
                            // The matched row is marked -1 in koop, so the final Where adds only
                            // jobs not already placed.
                            koop[i].JobID = -1;
                        }
                    }

                    if (results1.Count != 0)
                    {
                        results.AddRange(results1);
                    }
                    if (koop.Length != 0)
                    {
                        results.AddRange(koop.Where(x => x.JobID != -1));
                    }
                    koop = results.ToArray();
                }
            }
            // The adapter receives the array whether or not reranking happened; with no hits, it
            // gets the last query's rows.
            listAdapter.items = koop;
            listAdapter.NotifyDataSetChanged();
        }

        protected override void OnCreate(Bundle bundle)
        {
			if ((int) Build.VERSION.SdkInt < 11)
			{
				this.RequestWindowFeature(WindowFeatures.NoTitle);
			}
			this.SetContentView (Resource.Layout.search);
            Caption = Vacancies.Find("Search",0);
            
            // For this agency ID, the caption is looked up with the key Opportunities instead of
            // Search.
            if (Vacancies.nAgency == 3246)
            {
                Caption = Vacancies.Find("Opportunities", 0);
            }

            base.OnCreate (bundle);

            LinearLayout layoutm1 = FindViewById(Resource.Id.minuslayout1) as LinearLayout;
            layoutm1.SetBackgroundColor(Vacancies.TintColor);

            // The filter button appears only when Vacancies.bFilters is set. It opens
            // catfilterlist, and OnResume refreshes the list when the user comes back.
            if (Vacancies.bFilters)
            {
                Button buttonX = FindViewById(Resource.Id.filter) as Button;
                buttonX.Text = Vacancies.Find("Filters",0);
                buttonX.SetTextSize(ComplexUnitType.Pt, 8);
                buttonX.SetTextColor(Android.Graphics.Color.White);
                helper.ButtonColor(buttonX);
                buttonX.Visibility = ViewStates.Visible;

                buttonX.Click += (object a, EventArgs b) =>
                {
                    Intent myIntent = new Intent(this, typeof(catfilterlist));
                    myIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
                    StartActivity(myIntent);
                };
            }
            Android.Views.ViewGroup v = this.Window.PeekDecorView() as ViewGroup;

            // The initial list uses the same structure as DoSearch's query but without the text
            // clause. It adds a test that every bit of job.jobtype is set in
            // agency.JobtypeSetting: jobtype 4 passes with setting 6 but not with setting 3.
            string myQuery = string.Format(
                "select JobID from job,agency where agency.agencyid =" + Vacancies.nAgency.ToString() + " and ((agency.JobtypeSetting & job.jobtype ) = job.jobtype) and" + Vacancies.Salary() +
                " jobid in (select jobid from (SELECT distinct catjobs.jobid,Attribute.AttributeId " +
                " FROM catjobs " +
                " inner join jobcat " +
                " on jobcat.catid = catjobs.catid inner join attribjob on attribjob.jobid = catjobs.jobid inner join AttributeItem on attributeItem.AttributeItemId = attribjob.AttributeItemId " +
                " inner join Attribute on attribute.AttributeID = AttributeItem.AttributeID " +
                " inner join job on job.JobID = catjobs.jobid" +
                " WHERE attribute.AgencyID =" + Vacancies.nAgency.ToString() + " and AttributeItem.Visible = 1 and jobcat.Visible = 1" +
                ")  group by jobid" + "  having count(attributeId)={0}) order by job.Viewed,job.date DESC"
                , Vacancies.ats
            );

            koop = Vici.CoolStorage.CSDatabase.RunQuery<QueryResult>(myQuery);
            // The adapter is created once here; DoSearch and OnResume reuse it by swapping its
            // items.
            listAdapter = new JobListAdapter2(this,koop);
            ListView listView = FindViewById(Android.Resource.Id.List) as ListView;

            if (Vacancies.bTableViews)
            {
                listView.DividerHeight = 0;
            }
            Vacancies.SetBackGround(v);

            listView.Adapter = listAdapter;
			listView.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(listView_ItemClick);

			Button searchButton = FindViewById(Resource.Id.searchButton1) as Button;
            searchButton.SetTextColor(Vacancies.TextColor);
            searchButton.Text = "x";
            searchButton.Visibility = ViewStates.Visible;
            // The x button clears the text and reruns DoSearch. makesearch then produces a like
            // '%%' test, so the list falls back to the broadly matching set.
            searchButton.Click += (object a, EventArgs b) =>
            {
                FindViewById<EditText>(Resource.Id.searchText).Text = "";
                DoSearch();
            };

            Button searchButton2 = FindViewById(Resource.Id.searchButton2) as Button;
            searchButton2.Text = Vacancies.Find("Search",0);
            searchButton2.Visibility = ViewStates.Visible;
            helper.ButtonColor(searchButton2);

            TextView myEdit = FindViewById<EditText>(Resource.Id.searchText);
            myEdit.SetTextColor(Vacancies.TextColor);

            // On devices that Vacancies.IsPhone rejects, the search box gets twice its layout
            // width.
            if (!Vacancies.IsPhone(this.BaseContext))
            {
                LinearLayout.LayoutParams parms = new LinearLayout.LayoutParams(myEdit.LayoutParameters.Width * 2, myEdit.LayoutParameters.Height);
                myEdit.LayoutParameters = parms;
            }
            searchButton2.Click += (object a, EventArgs b) =>
            {
                DoSearch();
            };
        }

		void listView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e) 
		{
			// The tapped job's ID and bJob are set in Vacancies before AgencyJobItem starts.
			Vacancies.JobID = listAdapter.GetItemAtPosition (e.Position).JobID;
			Vacancies.bJob = true;
            StartActivity(typeof(AgencyJobItem)); // Job查看
    	} 
    }
}
