/*
 * Shows one contact entry as HTML in a WebView and turns special in-page links into app actions.
 * OnCreate picks the text either from a stored contact record or from the "Dynamic" and "DynamicT"
 * user defaults. It expands link tokens in that text, wraps it in a colored font tag and loads it.
 * WebViewClientEx catches link taps and finished page loads and sends them to other screens,
 * email, the dialer or a call-back upload. Dialogs 2, 3 and 4 are built once in OnCreateDialog;
 * showCustomDialog, OnPrepareDialog and dismissDialog share dialogMessage and currentDialog to
 * reuse dialog 2 for any message.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Graphics.Drawables;
using System.IO;
using Vici.CoolStorage;

namespace belreria
{
	[Activity (Label = "")]			
	public class ContactItem : ActivityA
	{
		/// <summary>
		/// The last message dialog shown, kept so dismissDialog can close it before the next
		/// message replaces it.
		/// </summary>
		protected Dialog currentDialog;
		/// <summary>
		/// Text passed from showCustomDialog to OnPrepareDialog, which writes it into dialog 2 each
		/// time it is shown.
		/// </summary>
		private string dialogMessage;
		private string strText = "";
		protected const Int32 MESSAGE_DIALOG = 2;

		datamap.Contact item;
		WebView webItem;
		WebViewClient wb;
		public override Boolean OnKeyDown (Keycode keyCode, KeyEvent e)
		{
			// Back steps through the WebView's link history first and only leaves the activity
			// once there is nothing to go back to.
			if ((keyCode == Keycode.Back) && webItem.CanGoBack())
			{
				webItem.GoBack();
				return true;
			}
			return base.OnKeyDown(keyCode, e);
		}

		/// <summary>
		/// Rebuilds the same HTML as OnCreate from the current strText, including the Lato font for
		/// agency 3151.
		/// </summary>
		void Reload()
		{
			string s, t;
			s = "";
			t = "";
			if (Vacancies.nAgency == 3151)
			{
				s = "<style>@font-face {font-family:Lato; src:url('file:///android_asset/Lato-Bold.ttf');   }</style>";
				t = "face='Lato'";
			}
			// The color keeps only the RGB part: opaque white gives ToArgb as ffffffff,
			// upper-cased to FFFFFFFF, and Substring(2) leaves FFFFFF.
			webItem.LoadDataWithBaseURL("file:///android_asset", s + "<font " + t + " color='#" + Vacancies.TextColor.ToArgb().ToString("x").ToUpper().Substring(2) + "'>" + strText + "</font>", "text/html", "utf-8", "");
		}

		protected override void OnCreate (Bundle bundle)
		{
			string s;

			if (Build.VERSION.SdkInt < BuildVersionCodes.Honeycomb)
			{
				RequestWindowFeature (WindowFeatures.NoTitle);
			}
			SetContentView(Resource.Layout.contactitem);
			if (bundle != null)
				Vacancies.ContactID = bundle.GetInt("ContactID");
			SetDB();
			// An ID of -1 means there is no stored contact, so both body and caption come from
			// user defaults and item stays null.
			if (Vacancies.ContactID == -1)
			{
				strText = NSUserDefaults.StandardUserDefaults.StringForKey("Dynamic");
				s = NSUserDefaults.StandardUserDefaults.StringForKey("DynamicT");
				Caption = s;
			}
			else
			{
				item = datamap.Contact.ReadSafe(Vacancies.ContactID);
				// Underscores are removed from the caption, so a title "Jobs_Board" is shown as
				// "JobsBoard".
				if (item.Title.IndexOf("_") == -1)
				{
					Caption = item.Title;
				} 
				else 
				{
					Caption = item.Title.Replace("_", "");
				}
			}
			base.OnCreate (bundle);

			var activityView = (ViewGroup) this.Window.DecorView;

			webItem = FindViewById<WebView>(Resource.Id.webAbout);
			wb = new WebViewClientEx();
			webItem.SetWebViewClient(wb);
			if (Vacancies.bWebImages)
			{
				activityView.SetBackgroundDrawable(Vacancies.background);
			} else {
				activityView.SetBackgroundColor(Vacancies.WindowColor);
			}
			// Bare tokens in the body become full vendor URLs, so a tap reaches
			// ShouldOverrideUrlLoading as an exact URL it can match.
			if (item != null)
			{
				strText = item.Body.Replace("#candrefer", "http://www.appvendor.example/#candrefer").Replace("#listref", "http://www.appvendor.example/#listref").Replace("#contact", "http://www.appvendor.example/#contact");
			} else {
				strText = strText.Replace("#candrefer", "http://www.appvendor.example/#candrefer").Replace("#listref", "http://www.appvendor.example/#listref").Replace("#contact", "http://www.appvendor.example/#contact");
			}
			webItem.Settings.JavaScriptEnabled = true;
			s = "";
			string t = "";
			if (Vacancies.nAgency == 3151)
			{
				s = "<style>@font-face {font-family:Lato; src:url('file:///android_asset/Lato-Bold.ttf');   }</style>";
				t = "face='Lato'";
			}
			webItem.LoadDataWithBaseURL("file:///android_asset", s + "<font " + t + " color='#" + Vacancies.TextColor.ToArgb().ToString("x").ToUpper().Substring(2) + "'>" + strText + "</font>", "text/html", "utf-8", "");
			if (Vacancies.bWebImages)
			{
				if (((int) Build.VERSION.SdkInt) == (int) BuildVersionCodes.IceCreamSandwich)
				{
					webItem.SetBackgroundColor(Vacancies.WindowColor);
				} else {
					webItem.SetBackgroundColor(Android.Graphics.Color.Transparent);
				}
			}
			// The final WebView background is transparent when web images are on, letting the
			// decor background set above show through, and otherwise the window color.
			if (Vacancies.bWebImages)
				webItem.SetBackgroundColor(Android.Graphics.Color.Transparent);
			else
				webItem.SetBackgroundColor(Vacancies.WindowColor);

			// Opening a contact lowers the Jobs count of the current category by one and saves it.
			if (Vacancies.currentCat != null)
			{
				Vacancies.currentCat.Jobs--;
				Vacancies.currentCat.Save();
			}
		}


		public string getCustomString(int id)
		{
			return base.GetString(id);
		}

		public override Boolean OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		protected override void OnResume()
		{
			base.OnResume();
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			// OnCreate reads the shown contact back from the saved state after a restart.
			outState.PutInt("ContactID", Vacancies.ContactID);
			base.OnSaveInstanceState(outState);
		}

		public override Boolean OnOptionsItemSelected(IMenuItem item)
		{
			int nIndex;

			nIndex = item.ItemId;
			Vacancies.DoMenu(this, nIndex);
			// The activity closes after any menu choice, whatever DoMenu did.
			Finish();
			return true;
		}

		protected override Dialog OnCreateDialog(Int32 id)
		{
			AlertDialog.Builder builder;
			switch (id)
			{
				// Confirmation after a call-back request: OK returns Result.Ok to the caller and
				// closes, "Ring Us" dials the agency.
				case 3:
					builder = new AlertDialog.Builder(this);
					if (Vacancies.nAgency == 3278)
					{
						builder.SetMessage("Thank you. Your Help Desk request has been sent. A dedicated team member will be in touch as soon as possible.");
					} else {
						builder.SetMessage("Thank You. Your call back request has been sent. A dedicated team member will be in touch as soon as possible.");
					}
					builder.SetPositiveButton (Resource.String.textOk, (a, b) => 
						{
							Intent intent = new Intent();
							this.SetResult(Result.Ok, intent);
							this.Finish();
						});
					builder.SetNegativeButton ("Ring Us", (a, b) => 
						{
							// The number is the first office's telephone; agency 3188 uses a fixed
							// number instead.
							string strphone = datamap.Agency.ReadSafe(Vacancies.nAgency).Offices[0].Telephone;
							if (Vacancies.nAgency == 3188)
							{
								strphone = "01632960001";
							}
							// Devices that cannot place calls get the number in a message instead
							// of an ACTION_CALL intent.
							if (!Vacancies.IsPhone(this))
							{
								showCustomDialog("Please Ring " + strphone);
								return;
							}
                            Intent callIntent = new Intent (Intent.ActionCall);
							callIntent.SetData(Android.Net.Uri.Parse ("tel:" + strphone));
							StartActivity(callIntent);
						});
					return builder.Create();
				// Shown when a referral link is tapped without a GUID; its button opens LoginView
				// if bLoginView is set, otherwise Social.
				case 4:
					builder = new AlertDialog.Builder(this);
					builder.SetMessage("Please register or login to refer a Colleague.");
					builder.SetNegativeButton(Vacancies.Find("Close", 0), (a, b) => 
						{
							Intent intent = new Intent(this, typeof(Social));
							if (Vacancies.bLoginView)
								intent = new Intent(this, typeof(LoginView));
							this.StartActivity(intent);
						});
					return builder.Create();
	            
				case MESSAGE_DIALOG:
					builder = new AlertDialog.Builder(this);
					// The blank message gives the dialog a message area from the start, which
					// OnPrepareDialog then fills with the real text.
					builder.SetMessage("                                 ");
					builder.SetPositiveButton (Resource.String.textOk, (a, b) => 
						{
						});
					return builder.Create();
				default :
					return base.OnCreateDialog(id);
			}
		}

		private void SendAndReport()
		{
			string s, t, v;

			s = NSUserDefaults.StandardUserDefaults.StringForKey("selAvailable");
			t = "";
			// t is always empty here, so the request body is the "selAvailable" value followed by
			// "<br/>".
			v = s + "<br/>" + t.Replace("\n", "<br/>");
			// A null or empty reply from uploadWeb counts as failure; any other reply shows
			// confirmation dialog 3.
			if (string.IsNullOrEmpty(Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=messagecall&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId, "Details", v, false)))
			{
				showCustomDialog("Message failed. Please try again.");
			} else {
				ShowDialog(3);
			}
		}
		protected override void OnPrepareDialog(Int32 id, Dialog dialog, Bundle args)
		{
			if (id == MESSAGE_DIALOG)
			{
				AlertDialog messageDialog = (AlertDialog) dialog;
				messageDialog.SetMessage(dialogMessage);
				currentDialog = messageDialog;
			} else {
				base.OnPrepareDialog(id, dialog, args);
			}
		}

		/// <summary>
		/// Closes any message already showing, then shows dialog 2 with the new text.
		/// </summary>
		protected void showCustomDialog(String text)
		{
			dismissDialog();
			dialogMessage = text;
			ShowDialog(MESSAGE_DIALOG);
		}

		protected void dismissDialog()
		{
			if ((currentDialog != null) && currentDialog.IsShowing)
			{
				currentDialog.Dismiss();
			}
		}


		public class WebViewClientEx : WebViewClient
		{
			public override void OnPageFinished(WebView view, string url)
			{
				base.OnPageFinished(view, url);
				// Loads that finish at a page other than the asset root are routed like a link
				// tap, so redirects and loaded links still reach the handlers below.
				if (!url.Equals("file:///android_asset/"))
					ShouldOverrideUrlLoading(view, url);
			}

			public override Boolean ShouldOverrideUrlLoading(WebView view, string url)
			{
				if (url.Equals("file:///android_asset"))
					return true;

				// The cast assumes the WebView lives inside a ContactItem; the handlers below call
				// its methods and its item.
				ContactItem con = (ContactItem) view.Context;
				System.Console.WriteLine("In ===" + url);
				// Token expansion can double the base URL: a body holding the full URL ending in
				// #contact becomes base+base+#contact. These three replacements, in this order,
				// collapse https and http doubles to a single http base so the exact matches below
				// work.
				url = url.Replace("https://www.appvendor.example/http://www.appvendor.example/", "http://www.appvendor.example/");
				url = url.Replace("http://www.appvendor.example/http://www.appvendor.example/", "http://www.appvendor.example/");
				url = url.Replace("https://www.appvendor.example/", "http://www.appvendor.example/");
				
				// Special code for looking up locations in outside app Google Map
				if (url.StartsWith("https://www.google.co.uk/maps") && url.Contains("&dg=brw"))
				{
					view.StopLoading();
					Intent icm = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
					con.StartActivity(icm);
					return true;
				}

				if (url == "http://www.appvendor.example/#contact")
				{
					view.StopLoading();
					// Tells ContactUs this contact request is not about a job.
					NSUserDefaults.StandardUserDefaults.SetString("NO", "Job");
					Intent icm = new Intent(con, typeof(ContactUs));
					icm.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
					con.StartActivity(icm);
					return true;
				}

				if (url == "http://www.appvendor.example/#call")
				{
					view.StopLoading();
					con.SendAndReport();
					return true;
				}

				if (url == "http://www.appvendor.example/#candrefer")
				{
					view.StopLoading();
					// An empty GUID means no login, so both referral screens fall back to the
					// register or login prompt.
					if (!string.IsNullOrEmpty(Vacancies.strGUID))
					{
						con.StartActivity(typeof(RefCandidate));
					} else {
						con.ShowDialog(4);
					}
					return true;

				}

				if (url == "http://www.appvendor.example/#listref")
				{
					view.StopLoading();
					if (!string.IsNullOrEmpty(Vacancies.strGUID))
					{
						con.StartActivity(typeof(ListReferrals));
					} else {
						con.ShowDialog(4);
					}
					return true;

				}
				if (url.StartsWith("mailto:"))
				{
					// Everything after "mailto:" becomes the recipient; the subject is the contact
					// title, or empty for text from user defaults.
					string addressee = url.Replace("mailto:", "");

					Intent isend = new Intent(Intent.ActionSend);
					isend.SetType("text/plain");
					isend.PutExtra(Intent.ExtraSubject, con.item != null ? con.item.Title : "");
					isend.PutExtra(Intent.ExtraEmail, new String[] { addressee });
					con.StartActivity(Intent.CreateChooser(isend, "Send Email"));
					return true;
				}
				// Any other URL goes to whatever app handles ACTION_VIEW; if starting it throws,
				// returning false lets the WebView load the URL itself.
				try
				{
					Intent icmm = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
					con.StartActivity(icmm);
					return true;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}
	}
}
