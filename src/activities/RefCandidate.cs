/*
 * Shows a form that refers a colleague by name and email, with labels in the language chosen by
 * Vacancies.nIRet. Pressing send checks that both fields are filled, then sends a refer request
 * built from Vacancies.strAPI, nAgency and strGUID on a pool thread while a progress dialog shows.
 * The JSON reply is read as a deviceresult, and its outcome is shown through showCustomDialog back
 * on the UI thread.
 */
using System;
using System.Web;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using datamap;
using Newtonsoft.Json;

namespace belreria
{
	/// <summary>
	/// Refers a colleague to the agency: the refer request of refer.cs without a job reference.
	/// </summary>
	[Activity(Label = "Refer A Colleague")]
	public class RefCandidate : ActivityA
	{
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Vacancies.DoMenu(this, item.ItemId);
			// The screen closes after Vacancies.DoMenu handles any menu item.
			Finish();
			return true;
		}

		protected override void OnCreate(Bundle bundle)
		{
			// Before API level 11 the title bar is dropped, and RequestWindowFeature has to run
			// before SetContentView.
			if ((int)Build.VERSION.SdkInt < 11)
				RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.refer);
			Caption = "Refer A Colleague";
			base.OnCreate(bundle);
			Vacancies.SetBackGround(Window.PeekDecorView() as ViewGroup);

			TextView label1 = FindViewById(Resource.Id.label1) as TextView;
			label1.Text = GetString(Vacancies.nIRet == 1 ? Resource.String.refer_label1_Welsh : Resource.String.refer_label1);
			label1.SetTextColor(Vacancies.TextColor);
			TextView label2 = FindViewById(Resource.Id.label2) as TextView;
			label2.Text = GetString(Vacancies.nIRet == 1 ? Resource.String.refer_label2_Welsh : Resource.String.refer_label2);
			label2.SetTextColor(Vacancies.TextColor);
			EditText fname = FindViewById(Resource.Id.fname) as EditText;
			fname.SetTextColor(Vacancies.TextColor);
			EditText femail = FindViewById(Resource.Id.femail) as EditText;
			femail.SetTextColor(Vacancies.TextColor);

			Button button1 = FindViewById(Resource.Id.button1) as Button;
			button1.SetBackgroundResource(Resource.Drawable.rounded_button);
			button1.Click += (object a, EventArgs b) =>
			{
				string strName = fname.Text;
				string strEmailAddress = femail.Text;
				// Only emptiness is checked, so the email is not validated here and is sent
				// URL-encoded as typed.
				if (string.IsNullOrEmpty(strName))
				{
					showCustomDialog(GetString(Resource.String.strIncomplete2));
					return;
				}
				if (string.IsNullOrEmpty(strEmailAddress))
				{
					showCustomDialog(GetString(Resource.String.valid_email));
					return;
				}
				ProgressDialog progress = ProgressDialog.Show(this, "Sending            ", "Please Wait...", true);
				System.Threading.ThreadPool.QueueUserWorkItem(o =>
				{
					// Runs off the UI thread so the blocking GetWeb call does not freeze the
					// screen, and Ref is sent empty.
					string response = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=refer&GUID=" + Vacancies.strGUID + "&Email=" + HttpUtility.UrlEncode(strEmailAddress) + "&Name=" + HttpUtility.UrlEncode(strName) + "&Ref=");
					string strMess = "Thank you. Your colleague has been referred.";
					// An empty or null reply is treated as no connection; otherwise a nonzero
					// errorCode replaces the thank-you text with the server's errorMessage.
					if (string.IsNullOrEmpty(response))
						strMess = "There has been a problem! No connection?";
					else
					{
						deviceresult result = JsonConvert.DeserializeObject<deviceresult>(response);
						if (result.errorCode != 0)
							strMess = result.errorMessage;
					}
					RunOnUiThread(() => { progress.Hide(); showCustomDialog(strMess); });
				});
			};

			Button button2 = FindViewById(Resource.Id.button2) as Button;
			button2.SetBackgroundResource(Resource.Drawable.rounded_buttonfilter_white);
			button2.Click += (object a, EventArgs b) => OnBackPressed();
		}

		void showCustomDialog(string text)
		{
			var alert = new AlertDialog.Builder(this);
			alert.SetMessage(text);
			// The OK button has an empty handler, so it only dismisses the dialog.
			alert.SetPositiveButton(Resource.String.strOK, (a, b) => { });
			alert.Show();
		}
	}
}
