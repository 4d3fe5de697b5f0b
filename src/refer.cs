/*
 * Shows a refer-a-friend form whose labels switch to Welsh text when Vacancies.nIRet is 1. The
 * send button checks that the name and email are filled. It then calls the agency API on a pool
 * thread with the user's GUID, the friend's details and Vacancies.strJobRef, and reports success,
 * the server's error message or a connection problem. Every message goes through showCustomDialog,
 * which reuses one managed alert: OnCreateDialog builds it once, and OnPrepareDialog writes the
 * current dialogMessage into it before each showing.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;
using datamap;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Android.Webkit;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Web;

namespace belreria
{
	[Activity(Label = "Refer A Friend")]
    public class refer : ActivityA
    {
        /// <summary>
        /// The last shown message dialog, kept so dismissDialog can close it before another message
        /// appears.
        /// </summary>
        protected Dialog currentDialog;
        private string dialogMessage;
        protected const int MESSAGE_DIALOG = 2;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            Vacancies.Menus(menu);
            return true;
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            Vacancies.DoMenu(this,id);
            Finish();
            return true;
        }
        protected override void OnCreate(Bundle bundle) 
        {
			// Below API 11 the window title is removed; this request has to come before
			// SetContentView.
			if ((int) Build.VERSION.SdkInt < 11)
			{
				this.RequestWindowFeature(WindowFeatures.NoTitle);
			}
			this.SetContentView (Resource.Layout.refer);

			this.Caption = Vacancies.Find("Refer A Friend",0);
			base.OnCreate (bundle);
            Vacancies.SetBackGround(Window.PeekDecorView() as ViewGroup);
			TextView label1 = FindViewById(Resource.Id.label1) as TextView;
            label1.Text = GetString(Vacancies.nIRet == 1 ? Resource.String.refer_label1_Welsh:Resource.String.refer_label1);
            label1.SetTextColor(Vacancies.TextColor);

			TextView label2 = FindViewById(Resource.Id.label2) as TextView;
            label2.Text = GetString(Vacancies.nIRet == 1 ?Resource.String.refer_label2_Welsh:Resource.String.refer_label2);
            label2.SetTextColor(Vacancies.TextColor);

			Button button1 = FindViewById (Resource.Id.button1) as Button;
            // With a non-zero Vacancies.screen, the rounded drawable is tinted by multiplying its
            // pixels with TintColor; otherwise the plain resource is used.
            if (Vacancies.screen != 0)
            {
                var drawable = (BitmapDrawable)this.Resources.GetDrawable(Resource.Drawable.rounded_button);
                drawable.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
                button1.Background = drawable;
            }
            else
            {
                button1.SetBackgroundResource(Resource.Drawable.rounded_button);
            }
			EditText fname = FindViewById(Resource.Id.fname) as EditText;
            fname.SetTextColor(Vacancies.TextColor);
			EditText femail = FindViewById(Resource.Id.femail) as EditText;
            femail.SetTextColor(Vacancies.TextColor);

			button1.Click += (object a, EventArgs b) =>
			{
				string strName = fname.Text;
				// An empty name stops the send with a prompt. The email is only checked for
				// emptiness, not for format.
				if (string.IsNullOrEmpty(strName))
				{
					showCustomDialog(GetString(Resource.String.strIncomplete2));
					return;
				}
				femail.SetTextColor (Vacancies.TextColor);
				string strEmailAddress = femail.Text;
				if (string.IsNullOrEmpty(strEmailAddress))
				{
					showCustomDialog(GetString(Resource.String.valid_email));
					return;
				}
				// Without a stored user record, nothing is sent and no message appears.
				User u = User.ReadSafe(1);
                // strMess starts as the success text and is replaced only when the server returns
                // a non-zero errorCode.
                string strMess = Vacancies.nIRet == 1?"Mae eich cyfeirio ffrind wedi bod yn llwyddiannus" : "Your refer a friend has been successful";

                if (u!=null)
                {
                    // The progress dialog is opened on the UI thread. Each of the worker's three
                    // reporting paths dismisses it through RunOnUiThread, because views may only
                    // be touched from that thread.
                    ProgressDialog progress = ProgressDialog.Show(this, "Sending            ", "Please Wait...", true);

                    System.Threading.ThreadPool.QueueUserWorkItem(o =>
                    {
                        // The email, name and job reference are URL-encoded before being put into
                        // the query string; the agency number and GUID are appended as they are.
                        string response = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=refer&GUID=" + u.GUID + "&Email=" + HttpUtility.UrlEncode(strEmailAddress) + "&Name=" + HttpUtility.UrlEncode(strName) + "&Ref=" + HttpUtility.UrlEncode(Vacancies.strJobRef));

                        if (String.IsNullOrEmpty(response))
                        {
                            RunOnUiThread(() => { progress.Dismiss(); showCustomDialog("There has been a problem! No connection?"); });
                            return;
                        }

                        deviceresult result;
                        // An answer that is not JSON is shown as the same problem as no answer.
                        try
                        {
                            result = JsonConvert.DeserializeObject<deviceresult>(response);
                        }
                        catch
                        {
                            RunOnUiThread(() => { progress.Dismiss(); showCustomDialog("There has been a problem! No connection?"); });
                            return;
                        }
                        if (result.errorCode!=0)
                        {
                            strMess = result.errorMessage;
                        }

                        RunOnUiThread(() => { progress.Dismiss(); showCustomDialog(strMess); });
                    });
                }
			};

			Button button2 = FindViewById (Resource.Id.button2) as Button;
            if (Vacancies.screen != 0)
            {
                var drawable = (BitmapDrawable)this.Resources.GetDrawable(Resource.Drawable.rounded_buttonfilter_white);
                drawable.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
                button2.Background = drawable;
            }
            else
            {
                button2.SetBackgroundResource(Resource.Drawable.rounded_buttonfilter_white);
            }
            button2.Click += (object a, EventArgs b) =>
            {
                // The back button simply behaves like the system back key.
                OnBackPressed();
            };
		}
		protected override Dialog OnCreateDialog(int id)
		{
			if (id == MESSAGE_DIALOG)
			{
				var alert = new AlertDialog.Builder(this);
				// The blank message is only a starting value; OnPrepareDialog replaces it with
				// dialogMessage each time the dialog is shown.
				alert.SetMessage("                                 " );
				// OK has an empty handler, so pressing it just closes the alert.
				alert.SetPositiveButton(Resource.String.strOK, (a, b) => { });
				return alert.Create();
			}
			return base.OnCreateDialog(id);
		}
		protected override void OnPrepareDialog(int id, Dialog dialog, Bundle args)
		{
			if (id == MESSAGE_DIALOG)
			{
				(dialog as AlertDialog).SetMessage(dialogMessage);
				currentDialog = dialog;
				return;
			}
			base.OnPrepareDialog(id, dialog, args);
		}
		protected void showCustomDialog(string text)
		{
			// Any showing dialog is closed first. The text is then stored for OnPrepareDialog to
			// pick up when ShowDialog runs.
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

        
    }
}
