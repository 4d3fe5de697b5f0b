/*
 * Shows three notice-period choices as a tappable list. Tapping one reads the saved user with key
 * 1 and joins the GUID, trimmed email, phone number and the chosen caption with asterisks. It
 * sends them to the availability web endpoint and reports the result in an alert. The root element
 * tree is built before base OnCreate runs.
 */
using System;
using System.Collections.Generic;

using Vici.CoolStorage;

using MonoDroid.Dialog;
using DialogFactory = Android.Support.V4.App.DialogFragment;

using Android.Views;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.Views.InputMethods;
using Android.App;
using Android.Widget;
using Android.Support.V4.App;


using datamap;
using Newtonsoft.Json;
using System.Net.Http;

namespace belreria
{	
	[Activity(Label = "Availability", WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class BorneAvail : DialogActivity
	{
		Section main;

		private void GetRoot ()
		{
			var root = new RootElement("Availability");
			main = new Section();
			root.Add(main);
			var notices = new List<string>{"Immediate","1 Weeks' notice","1 Months' notice"};
			for (int nplace = 0; nplace < notices.Count; nplace++) {
				StringElement item1 = null;
				// item1 is declared before it is assigned so the lambda can capture it and read
				// its own Caption when tapped.
				item1 = new StringElement(notices[nplace], () =>
				{
					User user = CSObject<User,int>.ReadSafe(1);
					var strAvail = item1.Caption;
					var strEmail = user.Email.Trim();
					String Doc = Vacancies.GetWeb("http://availability.example/selectavail.aspx?prox=" + Vacancies.strGUID + "*" + strEmail + "*"  + Vacancies.strPhoneNo + "*" + strAvail, null, false);
					// Any non-empty response text is treated as a failure. An empty response
					// counts as success, and that alert's OK button closes the activity.
					if (!string.IsNullOrEmpty(Doc)) {
						var dialog = new AlertDialog.Builder(this);
						dialog.SetMessage("There has been a problem, please try again.");
						dialog.SetPositiveButton(Resource.String.OK, (a, b) => { return; });
						dialog.Show();
					}
					else
					{
						var dialog = new AlertDialog.Builder(this);
						dialog.SetMessage("Your availability has been sent.");
						dialog.SetPositiveButton(Resource.String.OK, (a, b) => { Finish();return; });
						dialog.Show();
					}
				});
				main.Add(item1);
			}
			Root = root;
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			// Root must be set before the base dialog activity creates its view from it.
			GetRoot ();
			base.OnCreate (savedInstanceState);
		}
	}
}
