/*
 * Shows the user's job applications, read from App.json under Vacancies.strPath. setup
 * deserializes the file into a statusresult, stores it in Vacancies.status and turns each
 * application into a QueryResult holding only its JobID for the list adapter. A user who is not
 * signed in gets a dialog whose positive button opens a login screen. Tapping a job stores its ID
 * and reference and sets the cancel flags from its application status, then opens AgencyJobItem.
 */
using System;
using System.IO;
using datamap;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using Newtonsoft.Json;
using System.Linq;

namespace belreria
{
	[Activity (Label = "Job Applications")]			
	public class jobapps : ActivityA 
	{
        /// <summary>
        /// Remembered in OnPrepareDialog so that dismissDialog can close the open dialog before a
        /// new message is shown.
        /// </summary>
        protected Android.App.Dialog currentDialog;
        private string dialogMessage; 
        protected const int MESSAGE_DIALOG = 2;

        private JobListAdapter2 listAdapter;
        QueryResult[] koop;


        /// <summary>
        /// The dialog is built when its id is first shown, and the message given here is replaced
        /// in OnPrepareDialog each time it is shown.
        /// </summary>
        protected override Android.App.Dialog OnCreateDialog(int id)
        {
            switch (id)
            {
               
                case MESSAGE_DIALOG:
                    Android.App.AlertDialog.Builder builder = new AlertDialog.Builder(this);
                    builder.SetMessage("                                 ");
                    builder.SetNegativeButton(Resource.String.cancel, (a, b) => { });
                    // Opens LoginView when Vacancies.bLoginView is set, and Social otherwise, only
                    // if the user is still not signed in.
                    builder.SetPositiveButton(Resource.String.dialogLogin,delegate
                    {
                        if (!Vacancies.signedin)
                        {
                            Intent messageIntent = new Intent(this, typeof(Social));
                            if (Vacancies.bLoginView)
                            {
                                messageIntent = new Intent(this, typeof(LoginView));
                            }
                            
                            messageIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
                            StartActivity(messageIntent);
                        }
                    });
                    
                    return builder.Create();
                    
            }
            return base.OnCreateDialog(id);
        }

        protected override void OnPrepareDialog(int id, Android.App.Dialog dialog, Android.OS.Bundle args)
        {
            switch (id)
            {
                case MESSAGE_DIALOG:
                    ((AlertDialog)dialog).SetMessage(dialogMessage);
                    currentDialog = dialog;
                    break;
                default:
                    base.OnPrepareDialog(id, dialog, args);
                    break;
            }
        }

        /// <summary>
        /// The current dialog is closed first, and the text is stored so that OnPrepareDialog can
        /// put it on the dialog that ShowDialog brings up.
        /// </summary>
        protected void showCustomDialog(string text)
        {
            dismissDialog();
            dialogMessage = text;
            ShowDialog(MESSAGE_DIALOG);
        }

        protected void dismissDialog()
        {
            if (currentDialog != null && currentDialog.IsShowing)
            {
                currentDialog.Dismiss();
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
			Vacancies.DoMenu (this, id, 4	);
			Finish();
		
			return true;
		}
		protected void setup ()
		{

			string savedData =   System.IO.Path.Combine ( Vacancies .strPath ,"App.json");
			string read ="";
			// A missing or empty file leaves read empty, so koop keeps its previous value, which
			// is null on the first call.
			if (System.IO.File .Exists(savedData)){
				var reader = new StreamReader(savedData);
			        read = reader.ReadToEnd ();
				reader.Close ();
			}
			if (!String.IsNullOrEmpty (read)) {
				statusresult sr = Newtonsoft.Json.JsonConvert.DeserializeObject<statusresult> (read);
				Vacancies.status = sr;
				
				// The array is sized to the application count, or zero when data is null. For
				// example, three applications give three entries, each holding only a JOBID.
				koop = new QueryResult[sr.data != null ? sr.data.Count : 0];
				
				int itL = 0;
				if (sr.data != null) {
					if (sr.data.Count > 0) {
						foreach (retap application in sr.data) {
							koop [itL] = new QueryResult ();
							koop [itL++].JobID = application.JOBID;
						}
					}
				}			
			}
		}
		


        protected override void OnResume()
        {
            base.OnResume();
            // The prompt's wording depends on whether Vacancies.nIRet is 1, and returning early
            // leaves the list unchanged until the user is signed in.
            if (!Vacancies.signedin)
            {
                
                showCustomDialog(Vacancies .nIRet  ==1?"Mewngofnodwch i weld eich ceisiadau":"Please login to see your applications");
                return;
            }
            // koop stays null while no file data has been read, so each resume retries setup and
            // refreshes the adapter.
            if (koop == null)
            {
                setup();
                listAdapter.items = koop;
                listAdapter.NotifyDataSetChanged();
            }
        }
		protected override void OnCreate (Bundle bundle)
		{
            if ((int)Android.OS.Build.VERSION.SdkInt < 11)
                RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView (Resource.Layout.joblist2);
            Caption = Vacancies.Find("Job Applications", 0);
            base.OnCreate (bundle);		
			// setup must run before the adapter is built because the adapter takes koop, which may
			// still be null.
			setup();
			
			listAdapter = new JobListAdapter2 (this,koop);
			ListView listView = FindViewById<ListView> (Resource.Id.listView);
			if (Vacancies.bTableViews) {
				listView.DividerHeight = 0;}
			if (Vacancies.bImages) {
				((View)listView.Parent).SetBackgroundDrawable(Vacancies.background);
			} else {
				((View)listView.Parent).SetBackgroundColor(Vacancies.WindowColor);
				
			}
			listView.Adapter = listAdapter;
			listView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(listView_ItemClick);
			
			listAdapter.items = koop;
			listAdapter.NotifyDataSetChanged ();
			
		}
		

		void listView_ItemClick (object sender, AdapterView.ItemClickEventArgs e)
		{
            datamap.Job job = listAdapter.GetItemAtPosition(e.Position);
            Vacancies .JobID = job .JobID ;				
            
            Vacancies .strJobRef = job .Reference ;
            // Both flags are reset first so that a job with no application does not keep the
            // values from a previous click.
            Vacancies.cancancel = false;
            Vacancies.cancelled = false;
            if (Vacancies.status != null && Vacancies.status.data != null)
            {

                // The first application with this job's ID enables cancelling and sets AppID. If
                // any of its statuses equals 8, the application is marked cancelled and cannot be
                // cancelled again.
                retap application =  Vacancies.status.data.Where(p => p.JOBID == job .JobID ).FirstOrDefault ();
                if (application != null)
                { //for cancel button
                    Vacancies.cancancel = true;
                    Vacancies.AppID = application.APPLICATIONID.ToString();
                    var cancelled = application.statuses.Where(k => k.status == 8); 
                    if (cancelled .FirstOrDefault () != null)
                    {
                        Vacancies.cancancel = false;
                        Vacancies.cancelled = true;
                    }
                }

            }

            StartActivity(typeof(AgencyJobItem));
		}
		
	}
}
