/*
 * Shows a sign-in choice screen whose caption and message text depend on Vacancies.nAgency, and
 * sends taps on two logo images to other activities. OnCreate builds the whole screen. OnResume
 * closes it once Vacancies.signedin is set, so coming back after signing in skips this screen.
 * Menu creation and handling go to Vacancies.Menus and Vacancies.DoMenu, and any menu choice also
 * finishes this activity. For agency 3196, both logo taps first ask a yes/no question and start
 * the next activity only on yes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.IO;
using Java.Lang;
using Java.Util;
using Java.Net;
using Android.Graphics;
using Newtonsoft.Json;

namespace belreria
{
	[Activity (Label = "Sign In With")]			
	public class Social : ActivityA
	{
		/// <summary>
		/// Window decor view, taken after base.OnCreate so the background and text lookups cover
		/// the whole window.
		/// </summary>
		ViewGroup view;

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (Vacancies.signedin)
				Finish();
		}
		public override bool OnOptionsItemSelected(IMenuItem item) 
		{ 
			int id = item.ItemId ; 
			Vacancies.DoMenu(this , id, -1);
			Finish();
			return true; 
		} 

		/// <summary>
		/// Sets the view with id i to the string resource a, a newline, then strExtra; does nothing
		/// if the id does not resolve to a TextView. The size is 16 on phones and 22 otherwise.
		/// </summary>
		void setCustomText(ViewGroup layout, int i, int a, string strExtra)
		{
			if (layout.FindViewById(i) is TextView)
			{
				var tv = layout.FindViewById(i) as TextView;
				tv.TextSize = 16;
				if (!Vacancies.bPhone)
					tv.TextSize = 22; 
				string str = GetString(a) + "\n" + strExtra;
				tv.SetText(str, TextView.BufferType.Normal);
				tv.SetTextColor(Vacancies.TextColor);
			}
		}
		/// <summary>
		/// Unlike the overload above, this leaves the default size on phones, raising it to 22 only
		/// on other devices, and adds no extra line.
		/// </summary>
		void setCustomText(ViewGroup layout, int i, int a)
		{
			if (layout.FindViewById(i) is TextView)
			{
				var tv = layout.FindViewById(i) as TextView;
				if (!Vacancies.bPhone)
					tv.TextSize = 22; 
				tv.SetText(a);
				tv.SetTextColor(Vacancies.TextColor);
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			// Window features must be requested before content is set, so this runs ahead of
			// SetContentView.
			if (Build.VERSION.SdkInt < BuildVersionCodes.Honeycomb)
				RequestWindowFeature(WindowFeatures.NoTitle);

			SetContentView (Resource.Layout.social);
			// Caption is chosen before base.OnCreate runs: a literal for 3085, one resource for
			// 3140 with nIRet 1, and another for every other agency.
			if (Vacancies.nAgency == 3085)
				Caption = "Log in with";
			else
				if (Vacancies.nAgency == 3140 && Vacancies.nIRet == 1)
					Caption = GetString(Resource.String.CaptionIrish);
				else
					Caption = GetString(Resource.String.CaptionSwedish);
				
			base.OnCreate(bundle);
			view = (ViewGroup)Window.PeekDecorView();

			Vacancies.SetBackGround(view, null);

			// ReadSafe can give null here, so the message text below falls back to an empty agency
			// name.
			datamap.Agency agency = Vici.CoolStorage.CSObject<datamap.Agency, int>.ReadSafe(Vacancies.nAgency);
			// Only agency 3085 shows the register button, which opens a web page through an
			// ActionView intent.
			if (Vacancies.nAgency == 3085)
			{
				setCustomText(view, Resource.Id.textViewRegister, Resource.String.register_message, "");
				var lb = FindViewById<Button>(Resource.Id.buttonReg);
				lb.Visibility = ViewStates.Visible;
				// A Button is a TextView, so the two-argument setCustomText styles the button
				// label too.
				setCustomText(view, Resource.Id.buttonReg, Resource.String.register);
				helper.ButtonColor(lb);
				lb.Click += delegate {
					Android.Net.Uri uri = Android.Net.Uri.Parse("http://www.jobs-portal.example/register/");
					StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, uri));
				};
			}
			else
				if (Vacancies.nAgency == 3140 && Vacancies.nIRet == 1) // Ireland
				{
					setCustomText(view, Resource.Id.textView1, Resource.String.CommitIrish, agency != null ? agency.Name : "");
				}
				else // Sweden
				{
					setCustomText(view, Resource.Id.textView1, Resource.String.CommitSwedish, agency != null ? agency.Name : "");
				}


			var trLinkedIn = FindViewById<TableRow> (Resource.Id.tableRowLinkedIn);
			trLinkedIn.SetBackgroundColor (Color.LightGray);
			var linkedInLogo = FindViewById<ImageView> (Resource.Id.linkedInLogo);
			// Tapping linkedInLogo starts Profile; the intent is built before any dialog so the
			// yes handler can reuse it.
			linkedInLogo.Click += delegate {
				Intent intent = new Intent(this, typeof(Profile));
				intent.SetFlags ( ActivityFlags.SingleTop | ActivityFlags.NewTask);
				if (Vacancies.nAgency == 3196)
				{
					AlertDialog.Builder alert = new AlertDialog.Builder(this);
					alert.SetMessage ("Do you have the right to work in the UK?");		
					// Yes starts the captured intent; No shows a second dialog whose Ok button
					// does nothing, leaving the user on this screen.
					alert.SetPositiveButton (Resource.String.yes, delegate {StartActivity(intent); });
					alert.SetNegativeButton (Resource.String.no, delegate {
						AlertDialog.Builder alert1 = new AlertDialog.Builder(this);
						alert1.SetMessage ("Sorry we can not process your applcation at this time?");		
						alert1.SetPositiveButton (Resource.String.Ok, delegate {});
						alert1.Show();
					});
					alert.Show();
				}
				else
					StartActivity (intent);
			};

  			var trFb = FindViewById<TableRow> (Resource.Id.tableRowFb);
			trFb.SetBackgroundColor (Color.ParseColor("#1C94CC"));
			var fbLogo = FindViewById<ImageView> (Resource.Id.fbLogo);
			fbLogo.Click += delegate {
				// The flag is set before the dialog, so it stays true even if the user then
				// answers no.
				Vacancies.bLinkedReg = true;
				Intent intent = new Intent(this, typeof(authdrop));
				intent.SetFlags ( ActivityFlags.SingleTop | ActivityFlags.NewTask);
				if (Vacancies.nAgency == 3196)
				{
					AlertDialog.Builder alert = new AlertDialog.Builder(this);
					alert.SetMessage ("Do you have the right to work in the UK?");		
					alert.SetPositiveButton (Resource.String.yes, delegate {StartActivity(intent); });
					alert.SetNegativeButton (Resource.String.no, delegate {
						AlertDialog.Builder alert1 = new AlertDialog.Builder(this);
						alert1.SetMessage ("Sorry we can not process your applcation at this time?");		
						alert1.SetPositiveButton (Resource.String.Ok, delegate {});
						alert1.Show();
					});
					alert.Show();
				}
				else
					StartActivity (intent);
			};

		}
	}
}
