/*
 * Shows a sign-in screen with email and password entries, a login/register button pair and a
 * forgot-password button. Login posts the credentials on a pool thread. On errorCode 0,
 * DoLoginProcess runs on another pool thread and copies the account into the local user with key 1
 * and into the static Vacancies fields. It then registers the device, fetches job status, extra
 * data and the CV list, and caches the results in files and user defaults. It finishes by closing
 * the screen or opening Profile. An empty response from the device, job status or CV request
 * returns early, before that navigation.
 */
using System;
using System.IO;

using Vici.CoolStorage;

using MonoDroid.Dialog;
using DialogFragment = Android.Support.V4.App.DialogFragment;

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
using System.Linq;
using System.Web;
using Newtonsoft.Json.Linq;

namespace belreria
{	
	[Activity(Label = "Email", WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class LoginView : DialogActivity
	{
		EntryElement Email, Password;
		bool inited = false;

		Section main;

		/// <summary>
		/// Expects a successful register result; every step reads people.data without a null check.
		/// </summary>
		public void DoLoginProcess(dataresult people, string strPassword)
		{
			User user = null;
			// Key 1 holds the single local user; it is created when absent, so each sign-in ends
			// with one saved row.
			user = CSObject<User, int>.ReadSafe(1);
			if (user == null) { user = CSObject<User>.New(); }

			user.FirstName = people.data.First_Name;
			user.LastName = people.data.Last_Name;
			user.Email = people.data.EmailAddress;
			user.GUID = people.data.GUID;
			user.Nickname = people.data.Nickname;
			
	        // Only a non-empty server phone overwrites the stored one, so an existing local number
	        // survives a blank value.
	        if (!string.IsNullOrEmpty(people.data.Phone)) {
				user.PhoneNo = people.data.Phone;
			}
			user.Password = people.data.Password;
			user.Citizenship = people.data.Citizenship;
			Candidate.strCit = people.data.Citizenship;
			// strCitizen is cleared here and may be refilled from the extra data when the agency
			// is 3246.
			Vacancies.strCitizen = "";
	        Vacancies.strPassword = people.data.Password;
			Vacancies.strGUID = user.GUID;

	        // Only the first ExtraDetail entry is used.
	        if (people.data.ExtraDetail != null && people.data.ExtraDetail.Length > 0) {
				user.Line1 = people.data.ExtraDetail[0].extraHouseNo;
				user.Line2 = people.data.ExtraDetail[0].extraStreetAddress;
				user.City = people.data.ExtraDetail[0].extraCity;
				user.PostCode = people.data.ExtraDetail[0].extraPostCode;
				// For these agencies the post code is parsed into nBranch: "12" sets 12, while a
				// non-numeric value throws, is swallowed, and leaves nBranch unchanged.
				if (Vacancies.nAgency == 3084 || Vacancies.nAgency == 3091 || Vacancies.nAgency == 3061 || Vacancies.nAgency == 3094) {
					if (!string.IsNullOrEmpty(user.PostCode)) {
						try{
						Vacancies.nBranch = Convert.ToInt32(user.PostCode);
						}
						catch{
						}
					}
				}
				user.Eligible = people.data.ExtraDetail[0].extraStateProvince;
			}

			// The user is saved as signed in before any later request, so the local state says
			// signed in even if those requests return early.
			user.SignedIn = true;
			user.Save();
			Vacancies.signedin = true;
			Vacancies.strPhoneNo = user.PhoneNo;
			// This replaces the server password stored in strPassword above with the one typed on
			// this screen.
			Vacancies.strPassword = strPassword;

			// The device id is wrapped in a small JSON object and appended to the query string as
			// is.
			string data =  "{\"DeviceMD5\":\"" + Vacancies.DeviceId + "\"}";
			String Doc = Vacancies.GetWeb (Vacancies.strAPI +Vacancies.nAgency.ToString() + "&Request=device&GUID=" + people.data.GUID + "&Device=" + data, null, false); 
			// Returning here skips job status, extra data, the CV list and the final navigation,
			// so the screen stays open.
			if (string.IsNullOrEmpty(Doc)) {
				return;	
			}
			deviceresult dr = JsonConvert.DeserializeObject<deviceresult> (Doc);
            // On success, the phone linked to the device replaces the user's phone and the user is
            // saved a second time.
            if (dr.errorCode == 0) {
				Vacancies.strPhoneNo = dr.data.Phone;
				user.PhoneNo = dr.data.Phone;
				user.Save();
			}
			Doc = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=jobstatus&GUID=" + Vacancies.strGUID, null, false);
			if (string.IsNullOrEmpty(Doc)) {
				return;	
			}
			if (!string.IsNullOrEmpty (Doc)) {
				statusresult r = JsonConvert.DeserializeObject<statusresult> (Doc);
                if (r != null) {
                    if (r.errorCode == 0) {
                        if (r.data != null && r.data.Count > 0) {
							// Each JOBID is replaced by the matching id from the local job table.
							// The backward loop then drops entries that came back 0; going from
							// the end keeps RemoveAt from shifting indices not yet visited.
							foreach (retap st in r.data) {
								int nj1 = CSDatabase.GetScalar<int> ("select jobid from job " + "where JobID=" + st.JOBID.ToString () + "");
								st.JOBID = nj1;
							}
							for(int i=r.data.Count -1; i >= 0 ;i--)
							{
								if (r.data [i].JOBID == 0) {
									r.data.RemoveAt (i);
								}
							}
						}
						// The filtered status is written to App.json under strPath and kept in
						// Vacancies.status.
						StreamWriter file1 = new StreamWriter (Path.Combine (Vacancies.strPath, "App.json"));
						file1.Write (JsonConvert.SerializeObject (r));
						file1.Close ();
						Vacancies.status = r;
					}
				}
				Doc = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=extradata&GUID=" + Vacancies.strGUID, "ExtraData", "", true);
				// A null response becomes "", which Json.NET deserializes to null, so md is
				// checked before use.
				extraresult md = JsonConvert.DeserializeObject<extraresult>(Doc ?? "");

                if (md != null && !string.IsNullOrEmpty(md.data)) {
					NSUserDefaults.StandardUserDefaults.SetString(md.data, "ExtraGeneral");
				}
                if (md != null && !string.IsNullOrEmpty(md.data)) {
					NSUserDefaults.StandardUserDefaults.SetString(md.data, "ExtraGeneral");
					
					var strData = md.data;

                    if (!string.IsNullOrEmpty(strData)) {
                        // HTML-encoded quotes are decoded so the text parses as JSON.
                        if (strData.IndexOf("&quot;") != -1) {
							strData = HttpUtility.HtmlDecode(strData);
						}
						// Values that are exactly "*" become empty strings.
						strData = strData.Replace("\"*\"", "\"\"");
                        // Each top-level property is turned into text and split at its first colon
                        // only, so colons inside the value survive. For example, "a": "b:c" is
                        // stored under key a with value b:c, quotes stripped and trimmed.
                        foreach (var item in JsonConvert.DeserializeObject<JContainer>(strData)) {
							var i = item.ToString().Split(new[] { ':' }, 2);
							i[0] = i[0].Replace("\"", "");
							NSUserDefaults.StandardUserDefaults.SetString(i[1].Replace("\"", "").Trim(), i[0]);
						}
                        if (Vacancies.nAgency == 3280) {
							RDB rs = JsonConvert.DeserializeObject<RDB>(md.data);
						}
                        // For this agency, sector, city and band keep only the trimmed text before
                        // the first "|", so "A | B" becomes "A". The city is stored under
                        // selRegion.
                        if (Vacancies.nAgency == 3278) {
							Cyleren rs = JsonConvert.DeserializeObject<Cyleren>(md.data);
							
                            if (!string.IsNullOrEmpty(rs.selSector)) {
                                if (rs.selSector.IndexOf("|") != -1) {
									rs.selSector = rs.selSector.Substring(0, (rs.selSector.IndexOf("|"))).Trim();
								}
							}
                            if (!string.IsNullOrEmpty(rs.txtCity)) {
                                if (rs.txtCity.IndexOf("|") != -1) {
									rs.txtCity = rs.txtCity.Substring(0, (rs.txtCity.IndexOf("|"))).Trim();
								}
							}
                            if (!string.IsNullOrEmpty(rs.selBand)) {
                                if (rs.selBand.IndexOf("|") != -1) {
									rs.selBand = rs.selBand.Substring(0, (rs.selBand.IndexOf("|"))).Trim();
								}
							}

							NSUserDefaults.StandardUserDefaults.SetString(rs.selSector, "selSector");
							NSUserDefaults.StandardUserDefaults.SetString(rs.txtCity, "selRegion");
							NSUserDefaults.StandardUserDefaults.SetString(rs.selBand, "selBand");
						}
                        if (Vacancies.nAgency == 3257) {
							Evvovik rs = JsonConvert.DeserializeObject<Evvovik>(md.data);
                            if (!string.IsNullOrEmpty(rs.selSector)) {
                                if (rs.selSector.IndexOf("|") != -1) {
									// Unlike the agency above, this one keeps the text after the
									// first "|", and its extra-data phone replaces
									// Vacancies.strPhoneNo.
									rs.selSector = rs.selSector.Substring(rs.selSector.IndexOf("|")+1).Trim();
								}
							}

							NSUserDefaults.StandardUserDefaults.SetString(rs.txtPhoneNo, "CPhoneNo");
							Vacancies.strPhoneNo = rs.txtPhoneNo;
							NSUserDefaults.StandardUserDefaults.SetString(rs.selSector, "selSector");
						}
                        if (Vacancies.nAgency == 3246) {
							nonstop rs = JsonConvert.DeserializeObject<nonstop>(md.data);
							// The citizenship code is the text before "|". A missing nationality
							// defaults to "GB|UNITED KINGDOM", giving "GB". A value without "|"
							// gives "", which leaves strCitizen empty.
							string strCit = rs.selNationality;
                            if (string.IsNullOrEmpty(strCit)) {
                                strCit = "GB|UNITED KINGDOM";
							}
							int nn = strCit.IndexOf("|");
                            if (nn != -1) {
								strCit = strCit.Substring(0, nn);
							}
							else
                            {
								strCit = "";
							}
                            if (!string.IsNullOrEmpty(strCit)) {
								Vacancies.strCitizen = strCit;
							}

							NSUserDefaults.StandardUserDefaults.SetString(rs.txtJobTitle, "txtJobTitle");

							// Sector and location are stored as serialized JSON rather than plain
							// text.
							NSUserDefaults.StandardUserDefaults.SetString(JsonConvert.SerializeObject(rs.selSector), "selSector");
							NSUserDefaults.StandardUserDefaults.SetString(JsonConvert.SerializeObject(rs.selLocation), "selLocation");

                            if (!string.IsNullOrEmpty(rs.selNationality)) {
								NSUserDefaults.StandardUserDefaults.SetString(rs.selNationality, "selCountry");
							}
                            // A failure to serialize roles is ignored, so the Subsite value is
                            // still stored.
                            try
                            {
								NSUserDefaults.StandardUserDefaults.SetString(JsonConvert.SerializeObject(rs.roles), "Role");
							}
							catch{
							}
							NSUserDefaults.StandardUserDefaults.SetString(rs.txtSubsite, "Subsite");
						}
					} 
				}
				Doc = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + people.data.GUID, null, false);
				if (string.IsNullOrEmpty(Doc)) {
					return;	
				}

				cvresult myCV = JsonConvert.DeserializeObject<cvresult>(Doc);
                // The raw response, not a re-serialized copy, is written to CV.json.
                if (myCV.errorCode == 0) {
					StreamWriter file1 = new StreamWriter (System.IO.Path.Combine (Vacancies.strPath, "CV.json"));
					file1.Write (Doc);
					file1.Close ();
					Vacancies.myCV = myCV;
				}
			}

			
			// Reached only when the device, job status and CV requests all returned text.
			Vacancies.bLinkedReg = false;
			
            // After a sign-in started from the availability or call-me flow, both flags are
            // cleared and this activity just closes. Otherwise Profile is opened with NewTask and
            // SingleTop before closing.
            if (Vacancies.bFromAvail || Vacancies.bFromcallme) {
				Vacancies.bFromAvail = false;
				Vacancies.bFromcallme = false;
                Finish();  
			}
			else
			{
				var activity2 = new Intent(this, typeof(Profile));
				activity2.SetFlags (ActivityFlags.NewTask | ActivityFlags.SingleTop);
				StartActivity(activity2);
				Finish();
			}
		}

		private void GetRoot ()
		{
			var root = new RootElement("Email");
			main = new Section();
			root.Add(main);
		    Email = new EntryElement("Email", "enter", "", false, true);
			Email.EmailAddress = true;
		    Password = new EntryElement("Password", "enter", "", false, true);
			Password.Password = true;
			main.Add (Email);
			main.Add (Password);
			// The first image and action are Login; the second are Register.
			var Login = new DoubleImageButtonElement("Login.png", () =>
			{
				string strEmail = Email.Value;
				string strPassword = Password.Value;
                // Empty fields stop the login with a prompt, and no request is sent.
                if (string.IsNullOrEmpty(strEmail)) {
					var dialog = new AlertDialog.Builder(this);
					dialog.SetMessage("Please enter your Email Address");
					dialog.SetPositiveButton(Resource.String.OK, (a, b) => { return; });
					dialog.Show();
					return;
				}
                if (string.IsNullOrEmpty(strPassword)) {
					var dialog = new AlertDialog.Builder(this);
					dialog.SetMessage("Please enter your Password");
					dialog.SetPositiveButton(Resource.String.OK, (a, b) => { return; });
					dialog.Show();
					return;
				}

				// Network work runs on the thread pool; dialog and progress changes are marshalled
				// back with RunOnUiThread.
				var progress = ProgressDialog.Show(this, "Signing In             ", "Please Wait...", true);
				System.Threading.ThreadPool.QueueUserWorkItem(w =>
				{
				string strRegister = JsonConvert.SerializeObject(new { Password = strPassword, EmailAddress = strEmail });
				String Doc = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=register", "Register", strRegister, false);
				// An empty register response only hides the progress dialog and shows no message.
				if (string.IsNullOrEmpty(Doc)) {
					RunOnUiThread(() => { progress.Hide(); });
					return;	
				}

				dataresult people = JsonConvert.DeserializeObject<dataresult>(Doc);

				RunOnUiThread(() =>
				{
				// A non-zero errorCode means the credentials were rejected. On success, the
				// progress dialog is hidden after DoLoginProcess returns, early returns included.
				if (people.errorCode == 0)
				{
					System.Threading.ThreadPool.QueueUserWorkItem(o =>
					{
						DoLoginProcess(people, strPassword);
						RunOnUiThread(() => 
						{
							progress.Hide();
						});
					});
				}
				else
				{
					progress.Hide();
					var dialog = new AlertDialog.Builder(this);
					dialog.SetMessage("Incorrect Email or Password!");
					dialog.SetPositiveButton(Resource.String.OK, (a, b) => { return; });
					dialog.Show();
					return;
				}
				});
				});
			},"Register.png", () =>
			{
				// Register opens Profile without flags and leaves this screen in place.
				var activity2 = new Intent(this, typeof(Profile));
				StartActivity(activity2);
			}, this);
			main.Add(Login);

			var forgotpw = new ImageButtonElement("forgotpassword.png", () =>
			{
				var strEmail = Email.Value;

                // Forgot-password needs only the email; the password field is ignored.
                if (string.IsNullOrEmpty(strEmail)) {
					var dialog = new AlertDialog.Builder(this);
					dialog.SetMessage("Please enter your Email Address");
					dialog.SetPositiveButton(Resource.String.OK, (a, b) => { return; });
					dialog.Show();
					return;
				}
				String Doc = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=forgotpassword&email=" + HttpUtility.UrlEncode(strEmail), null, false);
				if (string.IsNullOrEmpty(Doc)) {
					return;	
				}
				statusresult state = JsonConvert.DeserializeObject<statusresult>(Doc);

                if (state.errorCode == 0) {
					var dialog = new AlertDialog.Builder(this);
					dialog.SetMessage("Your Password has been sent.");
					dialog.SetPositiveButton(Resource.String.OK, (a, b) => { return; });
					dialog.Show();
				}
				else
				{
					var dialog = new AlertDialog.Builder(this);
					// The alert shows the server's own errorMessage text.
					dialog.SetMessage(state.errorMessage);
					dialog.SetPositiveButton(Resource.String.OK, (a, b) => { return; });
					dialog.Show();
				}
			}, this);
			main.Add(forgotpw);

			Root = root;
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			// Root is built before base OnCreate, and inited is set only after it.
			GetRoot ();
			base.OnCreate (savedInstanceState);
			inited = true;
		}

		protected override void OnStop ()
		{
			// inited goes false once the activity stops and true again only through OnCreate.
			base.OnStop ();
			inited = false;
		}
	}

}
