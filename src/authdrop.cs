/*
 * Completes a LinkedIn sign-in or authorization for the app. When no access token is held in
 * Vacancies.accessToken2, OnCreate loads Vacancies.dropurl into a web view. Once a token exists,
 * Login and OnActivityResult read the current member profile through LinkedINSharp, build a
 * registration JSON from it and send it to the agency API. Some agencies are first sent to a
 * branch or extra-details screen, and that screen's return re-enters OnActivityResult.
 * DoLoginProcess then saves the local user, refreshes device, job status, extra data and CV list
 * from the server, and finishes or reopens Profile. All state passes through static fields on
 * Vacancies, so the order in which they are set matters.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;

namespace belreria
{
	/// <summary>
	/// The label here is replaced at runtime by Caption in OnCreate, which picks Welsh or English
	/// text by Vacancies.nIRet; AdjustResize shrinks the window when the keyboard opens so the
	/// page's inputs stay visible.
	/// </summary>
	[Activity(Label = "Authorize LinkedIn", WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
	public class authdrop : ActivityA
	{
		/// <summary>
		/// Assigned in OnCreate from the webpage layout; Reload uses it and assumes OnCreate has
		/// already run.
		/// </summary>
		Android.Webkit.WebView webItem;
		/// <summary>
		/// Attached to webItem in OnCreate, so page navigation in the web view is routed through
		/// WebViewClientEx.
		/// </summary>
		WebViewClientEx wb;
        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
        {
            // Building the menu is left to Vacancies.Menus; returning true makes it show.
            Vacancies.Menus(menu);
            return true;
        }

		/// <summary>
		/// Runs whenever any child screen returns, whatever its requestCode or resultCode: the
		/// branch screen (33) and the extra-details screens (44) started here. Unlike Login, it
		/// skips the social login attempt and goes straight to a full registration.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Agency 3023 uses the second credential pair; the client reuses the token already
			// held in Vacancies.accessToken2.
			string CLIENT_ID = "YOUR_LINKEDIN_CLIENT_ID";
			string CLIENT_SECRET = "YOUR_LINKEDIN_CLIENT_SECRET";
			if (Vacancies.nAgency == 3023)
			{
				CLIENT_ID = "YOUR_LINKEDIN_CLIENT_ID_2";
				CLIENT_SECRET = "YOUR_LINKEDIN_CLIENT_SECRET_2";
			}
            // The dialog is kept on Vacancies so every early return below can hide it.
            Vacancies.progress = ProgressDialog.Show(this, "Connecting to LinkedIn              ", "Please Wait...", true);

            Vacancies.client = new LinkedINSharp.LinkedINRestClient(CLIENT_ID, CLIENT_SECRET, Vacancies.accessToken2);

			LinkedINSharp.Model.People.Person person = Vacancies.client.RetrieveCurrentMemberProfile(LinkedINSharp.Model.People.ProfileField.All);
			string email = person.EmailAddress;
			string countryCode = person.Location.Country.Code;
			string fname = person.FirstName;
			string lname = person.LastName;
			string strAcToken = Vacancies.accessToken2.Token;
			// Only the first phone number is used; with none, the text "Not Supplied" is sent.
			string phone = "Not Supplied";
			if (person.PhoneNumbers.Count > 0)
			{
				phone = person.PhoneNumbers[0].PhoneNumber;
			}

			// state and state2 stay empty and are joined with "!" in the payload, so
			// extraStateProvince is always sent as "!".
			string state = "";
			string state2 = "";
			string zip = "";
			string city = "";
			string line2 = "";
			string line1 = "";
			string title = "";
			string country = "";

			if (person.Location != null)
			{
				city = person.Location.Name;
				country = person.Location.Country.Code;
			}

			// The first position's title becomes the part after "!" in Nickname, e.g. "Engineer"
			// gives "!Engineer".
			if (person.Positions.Count > 0)
			{
				title = person.Positions[0].Title;
			}

			string nick = "";

			// extraPostCode defaults to the branch number, e.g. nBranch 12 sends "12", unless the
			// bExtra2 branch overwrites it.
			zip = Vacancies.nBranch.ToString();

			string strdata;

			// With bExtra2 set, address fields carry company names. line1 takes the first
			// position's company and zip the second's, each "Not provided" when missing. Positions
			// at A and B give extraHouseNo "A" and extraPostCode "B".
			if (Vacancies.bExtra2)
			{
				line1 = "Not provided";
				zip = "Not provided";

				if (person.Positions.Count > 0)
				{
					line1 = person.Positions[0].Company.Name;
				}
				if (person.Positions.Count > 1)
				{
					zip = person.Positions[1].Company.Name;
				}

				line2 = "Not provided";

				// Agencies 3108 and 3196 keep their details in ExtraGeneral instead, so these
				// preference keys are written only for other agencies.
				if (Vacancies.nAgency != 3108 && Vacancies.nAgency != 3196)
				{
					NSUserDefaults.StandardUserDefaults.SetString(title, "CJobTitle");
					NSUserDefaults.StandardUserDefaults.SetString(line1, "Address1");
					NSUserDefaults.StandardUserDefaults.SetString(line2, "Address2");
					NSUserDefaults.StandardUserDefaults.SetString(city, "Town");
					NSUserDefaults.StandardUserDefaults.SetString(zip, "PostCode");
				}
			}

			// For 3108, registration waits until ExtraGeneral holds a JSON object with every value
			// filled. Otherwise an alert offers the ExtraGeneral screen, and its return calls this
			// method again.
			if (Vacancies.nAgency == 3108)
			{
				string strData = NSUserDefaults.StandardUserDefaults.StringForKey("ExtraGeneral");
				if (string.IsNullOrEmpty(strData))
				{
					AlertDialog.Builder alert = new AlertDialog.Builder(this);
					alert.SetMessage("Please update your extra details");
					alert.SetPositiveButton(Resource.String.assign, (a, b) =>
					{
						Intent extra = new Intent(this, typeof(ExtraGeneral));
						StartActivityForResult(extra, 44);
					});
					alert.Show();
					Vacancies.progress.Hide();
					return;
				}
				else
				{
					if (!string.IsNullOrEmpty(strData))
					{
                        foreach (var item in Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JContainer>(strData))
                        {
                            // Each property prints as "key": "value" and is split on ':'. The key
                            // loses quotes, underscores become spaces and "txt" is removed, so
                            // "txtJob_Title" shows as "Job Title". Only the text before a second
                            // colon counts as the value.
                            string[] sItem = item.ToString().Split(':');
                            sItem[0] = sItem[0].Replace("\"", "").Replace("_", " ").Replace("txt", "");
                            sItem[1] = sItem[1].Replace("\"", "").Trim();

                            if (string.IsNullOrEmpty(sItem[1]))
                            {
                                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                                alert.SetMessage("Please update your details for" + sItem[0]);
                                alert.SetPositiveButton(Resource.String.assign, (a, b) =>
                                {
                                    Intent extra = new Intent(this, typeof(ExtraGeneral));
                                    StartActivityForResult(extra, 44);
                                });
                                alert.Show();
                                Vacancies.progress.Hide();
                                return;
                            }
                        }
					}
				}
			}

			// Same check for 3196, but a toast is shown and ExtraGeneral247 opens at once, without
			// waiting for a tap.
			if (Vacancies.nAgency == 3196)
			{
				string strData = NSUserDefaults.StandardUserDefaults.StringForKey("ExtraGeneral");
				if (string.IsNullOrEmpty(strData))
				{
					Android.Widget.Toast toast = Android.Widget.Toast.MakeText(this, "Please update your extra details", Android.Widget.ToastLength.Long);
					toast.SetGravity(Android.Views.GravityFlags.Center, 0, 0);
					toast.Show();

					Intent extra = new Intent(this, typeof(ExtraGeneral247));
					StartActivityForResult(extra, 44);
					Vacancies.progress.Hide();
					return;
				}
				else
				{
					if (!string.IsNullOrEmpty(strData))
					{
                        foreach (var item in Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JContainer>(strData))
                        {
                            string[] sItem = item.ToString().Split(':');
                            // "selWhat" is removed before "sel", so a key "selWhatSector" becomes
                            // "Sector" rather than "WhatSector".
                            sItem[0] = sItem[0].Replace("\"", "").Replace("_", " ").Replace("txt", "").Replace("selWhat", "").Replace("sel", "");
                            sItem[1] = sItem[1].Replace("\"", "").Trim();
                            if (string.IsNullOrEmpty(sItem[1]))
                            {
                                Android.Widget.Toast toast = Android.Widget.Toast.MakeText(this, "Please update your details for " + sItem[0], Android.Widget.ToastLength.Long);
                                toast.SetGravity(Android.Views.GravityFlags.Center, 0, 0);
                                toast.Show();
                                Intent extra = new Intent(this, typeof(ExtraGeneral247));
                                StartActivityForResult(extra, 44);
                                Vacancies.progress.Hide();
                                return;
                            }
                        }
					}
				}
			}

			// The JSON is built by concatenation. Password is the URL-encoded access token, and
			// Nickname is nick plus "!" plus title. The date, sex, availability and permit fields
			// are fixed values.
			strdata = "{\"PushToken\":\"" + Vacancies.Token + "\",\"extraStateProvince\":\"" + state + "!" + state2 + "\",\"extraDateOfBirth\":\"\\/Date(1325376000000)\\/\",\"extraSex\":\"M\",\"extraPostCode\":\"" + zip + "\",\"extraCity\":\"" + city + "\",\"extraStreetAddress\":\"" + line2 + "\",\"extraHouseNo\":\"" + line1 + "\",\"EmailAddress\":\"" + email + "\",\"First_Name\":\"" + fname + "\",\"Availability\":1,\"HasWorkPermit\":true,\"RequireSponsorship\":false,\"DeviceMD5\":\"" + Vacancies.DeviceId + "\",\"Nickname\":\"" + nick + "!" + title + "\",\"Phone\":\"" + phone + "\",\"Last_Name\":\"" + lname + "\",\"Citizenship\":\"" + country + "\",\"Password\":\"" + System.Web.HttpUtility.UrlEncode(strAcToken) + "\"}";

			// The whole JSON is EscapeDataString-encoded into the Register query parameter; an
			// empty reply ends the flow after hiding the dialog.
			string strResult = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=register&Register=" + System.Uri.EscapeDataString(strdata));
			if (string.IsNullOrEmpty(strResult))
			{
                if (Vacancies.progress != null)
				{
                    Vacancies.progress.Hide();
				}
				return;
			}
			// The response's ExtraDetails is renamed to ExtraDetail to match the member name on
			// datamap.dataresult, so that array deserializes.
			strResult = strResult.Replace("ExtraDetails", "ExtraDetail");
			datamap.dataresult people;
			people = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.dataresult>(strResult);
			Vacancies.strGUID = people.data.GUID;
            // linkedin.aspx is told the new GUID, token secret and token with Send=1; an empty
            // reply only hides the dialog and the login continues.
            strResult = Vacancies.GetWeb(Vacancies.strProdUrl+"linkedin.aspx?AgencyID=" + Vacancies.nAgency.ToString() + "&UserID=" + Vacancies.strGUID + "&Secret=" + Vacancies.accessToken2.Secret + "&SToken=" + Vacancies.accessToken2.Token + "&Send=1");
            if (string.IsNullOrEmpty(strResult))
            {
				if (Vacancies.progress != null)
				{
                    Vacancies.progress.Hide();
                }
			}
		
			// For these agencies the stored ExtraGeneral is uploaded as ExtraData with "*" values
			// emptied, e.g. {"selSector":"*"} becomes {"selSector":""}. The reply is not
			// inspected.
			if (Vacancies.nAgency == 3108 || Vacancies.nAgency == 3196)
			{
				string strData = NSUserDefaults.StandardUserDefaults.StringForKey("ExtraGeneral");
				strData = strData.Replace("\"*\"", "\"\"");

				strResult = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=extradata&GUID=" + Vacancies.strGUID, "ExtraData", strData, true);
			}

			// The access token is passed on and ends up as Vacancies.strPassword.
			DoLoginProcess(people, strAcToken);
		}

		/// <summary>
		/// Turns a register or login response into local signed-in state, then calls the server in
		/// turn for device, jobstatus, extradata and listcvs. An empty reply from device, jobstatus
		/// or listcvs returns early, which also skips the Finish and navigation at the end.
		/// </summary>
		public void DoLoginProcess(datamap.dataresult people, string strPassword)
		{
			datamap.User user = null;

            // A single User row with key 1 is kept; it is created when absent, so every login
            // overwrites the same record.
            user = Vici.CoolStorage.CSObject<datamap.User, int>.ReadSafe(1);
			if (user == null)
			{
				user = Vici.CoolStorage.CSObject<datamap.User>.New();
			}

			user.FirstName = people.data.First_Name;
			user.LastName = people.data.Last_Name;
			user.Email = people.data.EmailAddress;
			user.GUID = people.data.GUID;
			user.Nickname = people.data.Nickname;
			// The phone number is replaced only when the server sends one; otherwise the stored
			// number stays.
			if (!string.IsNullOrEmpty(people.data.Phone))
			{
				user.PhoneNo = people.data.Phone;
			}
			user.Password = people.data.Password;
            user.Citizenship = people.data.Citizenship;
            // strCitizen is cleared here and set again only in the agency 3246 branch below.
            Candidate.strCit = user.Citizenship;
            Vacancies.strCitizen = "";

			Vacancies.strPassword = people.data.Password;
			Vacancies.strGUID = user.GUID;

			// Address fields come from the first ExtraDetail entry. For agencies 3084, 3091, 3061
			// and 3094 the post code is also parsed as the branch number. "12" sets nBranch to 12,
			// while "AB1" throws, the catch swallows it and nBranch is left unchanged.
			if (people.data.ExtraDetail != null)
				if (people.data.ExtraDetail.Length > 0)
				{
					user.Line1 = people.data.ExtraDetail[0].extraHouseNo;
					user.Line2 = people.data.ExtraDetail[0].extraStreetAddress;
					user.City = people.data.ExtraDetail[0].extraCity;
					user.PostCode = people.data.ExtraDetail[0].extraPostCode;
					if (Vacancies.nAgency == 3084 || Vacancies.nAgency == 3091 || Vacancies.nAgency == 3061 || Vacancies.nAgency == 3094)
					{
						if (!string.IsNullOrEmpty(user.PostCode))
						{
							try
							{
								Vacancies.nBranch = Convert.ToInt32(user.PostCode);
							}
							catch { }
						}
					}

					user.Eligible = people.data.ExtraDetail[0].extraStateProvince;
				}

             // The user is saved as signed in before the network calls below, so the local state
             // says signed in even if those calls fail.
             user.SignedIn = true;

 
             user.Save();
 



             Vacancies.signedin = true;

             Vacancies.strPhoneNo = user.PhoneNo;
             // This replaces the server Password assigned to strPassword above with the access
             // token passed in.
             Vacancies.strPassword = strPassword;

 
             // Registers this device under the GUID; on errorCode 0 the server's phone number
             // replaces the local one and the user is saved again.
             string strdev = "{\"DeviceMD5\":\"" + Vacancies.DeviceId + "\"}";
             string strResult = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=device&GUID=" + people.data.GUID + "&Device=" + strdev);
             if (string.IsNullOrEmpty(strResult))
             {
                 return;
             }
 
             datamap.deviceresult device;
             device = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.deviceresult>(strResult);
             if (device.errorCode == 0)
             {
                 Vacancies.strPhoneNo = device.data.Phone;
                 user.PhoneNo = device.data.Phone;
                 user.Save();
             }
 

            strResult = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=jobstatus&GUID=" + Vacancies.strGUID);
            if (string.IsNullOrEmpty(strResult))
            {
                return;
            }

			if (!string.IsNullOrEmpty(strResult))
			{
				datamap.statusresult status;
 				status = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.statusresult>(strResult);
 				if (status != null)
 				{
 					if (status.errorCode == 0)
 					{
 						if (status.data != null)
						{
					        if (status.data.Count > 0)
					        {
						        // Each returned job id is replaced by the result of a lookup in
						        // the local job table. The backward loop then removes every entry
						        // whose id is 0, going from the end so RemoveAt never shifts an
						        // unvisited item.
						        foreach (datamap.retap data in status.data)
						        {
							        int nJID = Vici.CoolStorage.CSDatabase.GetScalar<int>(string.Format("select jobid from job where JobID={0}", data.JOBID.ToString()));
							        data.JOBID = nJID;
						        }

 						        for (int ntas = status.data.Count - 1; ntas >= 0; ntas--)
						        {
							        if (status.data[ntas].JOBID == 0)
								        status.data.RemoveAt(ntas);
						        }

 					        }
						}

 
						// The filtered status is written to App.json under Vacancies.strPath and
						// kept in Vacancies.status, but only when errorCode is 0.
						System.IO.StreamWriter outputFile = new System.IO.StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "App.json"));
 						outputFile.Write(Newtonsoft.Json.JsonConvert.SerializeObject(status));
 						outputFile.Close();
 
 						Vacancies.status = status;
 					}
				}

				// An extradata request with an empty payload fetches the stored extra details. A
				// null reply becomes "", which Json.NET deserializes to null, hence the null
				// checks below.
				strResult = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=extradata&GUID=" + Vacancies.strGUID, "ExtraData", "", true);
				
				datamap.extraresult extra;
				extra = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.extraresult>(strResult ?? "");
  					
                if (extra != null && !string.IsNullOrEmpty(extra.data))
                {
                    NSUserDefaults.StandardUserDefaults.SetString(extra.data, "ExtraGeneral");
                }

				if (extra != null && !string.IsNullOrEmpty(extra.data))
				{
                    NSUserDefaults.StandardUserDefaults.SetString(extra.data, "ExtraGeneral");

					string strdat = extra.data;
					if (!string.IsNullOrEmpty(strdat))
					{
						// HTML-encoded quotes are decoded before parsing. "*" values are emptied,
						// and each top-level property is saved as a preference under its own key.
						// Splitting with a limit of 2 keeps colons inside values, e.g.
						// "txtJobTitle": "Dev: Lead" stores "Dev: Lead".
						if (strdat.IndexOf("&quot;") != -1)
						{
							strdat = System.Web.HttpUtility.HtmlDecode(strdat);
						}
						strdat = strdat.Replace("\"*\"", "\"\"");

                        foreach (var item1 in Newtonsoft.Json.JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JContainer>(strdat))
                        {
                            string[] string1 = item1.ToString().Split(new[] { ':' }, 2);
                            string1[0] = string1[0].Replace("\"", "");
							NSUserDefaults.StandardUserDefaults.SetString(string1[1].Replace("\"", "").Trim(), string1[0]);
						}

						// For 3246 the nationality has the form CODE|NAME, and only the code
						// before "|" becomes strCitizen. An empty value falls back to "GB|UNITED
						// KINGDOM", giving "GB". A value without "|" leaves strCitizen empty.
						if (Vacancies.nAgency == 3246)
						{
                            datamap.nonstop rest = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.nonstop>(extra.data);

							string str1 = rest.selNationality;
							if (string.IsNullOrEmpty(str1))
							{
								str1 = "GB|UNITED KINGDOM";
							}
							int nat = str1.IndexOf("|");
							if (nat != -1)
							{
								str1 = str1.Substring(0, nat);
							}
							else
							{
								str1 = "";
							}
							if (!string.IsNullOrEmpty(str1))
							{
								Vacancies.strCitizen = str1;
							}

							// Sector, location and roles are stored as JSON text. selCountry is
							// written only when a nationality was given, and a failure serializing
							// roles is ignored.
							NSUserDefaults.StandardUserDefaults.SetString(rest.txtJobTitle, "txtJobTitle");
                            NSUserDefaults.StandardUserDefaults.SetString(Newtonsoft.Json.JsonConvert.SerializeObject(rest.selSector), "selSector");
                            NSUserDefaults.StandardUserDefaults.SetString(Newtonsoft.Json.JsonConvert.SerializeObject(rest.selLocation), "selLocation");
							if (!string.IsNullOrEmpty(rest.selNationality))
							{
								NSUserDefaults.StandardUserDefaults.SetString(rest.selNationality, "selCountry");
							}
							try
							{
                                NSUserDefaults.StandardUserDefaults.SetString(Newtonsoft.Json.JsonConvert.SerializeObject(rest.roles), "Role");
							}
							catch { }
							NSUserDefaults.StandardUserDefaults.SetString(rest.txtSubsite, "Subsite");
						}
					}
				}

				 // On errorCode 0 the raw CV list reply is written to CV.json and the parsed form
				 // kept in Vacancies.myCV.
				 strResult = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + people.data.GUID);
				if (string.IsNullOrEmpty(strResult))
				{
					return;
				}


				datamap.cvresult cv;
				cv = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.cvresult>(strResult);
				if (cv.errorCode == 0)
				{
					System.IO.StreamWriter cvfile = new System.IO.StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "CV.json"));
					cvfile.Write(strResult);
					cvfile.Close();

					Vacancies.myCV = cv;
				}
			}

			// Callers that came from the availability or call-me screens just get this activity
			// closed. Otherwise Profile is started with SingleTop and NewTask so it reloads.
			Vacancies.bLinkedReg = false;
			
			if (Vacancies.bFromAvail || Vacancies.bFromcallme)
			{
				Vacancies.bFromAvail = false;
				Vacancies.bFromcallme = false;
				this.Finish();
			}
			else
			{
				// reload profile
				this.Finish();
                Intent myintent = new Intent(this, typeof(Profile));
                myintent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
				this.StartActivity(myintent);
			}
		}

		/// <summary>
		/// Tries a social login first by registering with the Social flag, the email and the
		/// URL-encoded token. errorCode 0 logs the existing account in directly. errorCode 3 leads
		/// to the full registration below. Any other code reparses the first reply and continues
		/// into DoLoginProcess.
		/// </summary>
		public void Login()
		{
			// nIRet 1 selects the Welsh texts.
			Vacancies.progress = ProgressDialog.Show(this, Vacancies.nIRet == 1 ? "Cysylltu â LinkedIn              " : "Connecting to LinkedIn              ", Vacancies.nIRet == 1 ? "Os gwelwch yn dda Aros ..." : "Please Wait...", true);

			string CLIENT_ID = "YOUR_LINKEDIN_CLIENT_ID";
			string CLIENT_SECRET = "YOUR_LINKEDIN_CLIENT_SECRET";
			if (Vacancies.nAgency == 3023)
			{
				CLIENT_ID = "YOUR_LINKEDIN_CLIENT_ID_2";
				CLIENT_SECRET = "YOUR_LINKEDIN_CLIENT_SECRET_2";
			}
			Vacancies.client = new LinkedINSharp.LinkedINRestClient(CLIENT_ID, CLIENT_SECRET, Vacancies.accessToken2);

			LinkedINSharp.Model.People.Person person = Vacancies.client.RetrieveCurrentMemberProfile(LinkedINSharp.Model.People.ProfileField.All);
			string email = person.EmailAddress;
			string countryCode = person.Location.Country.Code;
			string fname = person.FirstName;
			string lname = person.LastName;
			string strAcToken = Vacancies.accessToken2.Token;
			string phone = "Not Supplied";
			if (person.PhoneNumbers.Count > 0)
			{
				phone = person.PhoneNumbers[0].PhoneNumber;
			}

            string state = "";
            string state2 = "";
            string zip = "";
            string city = "";
            string line2 = "";
            string line1 = "";
            string title = "";
            string country = "";

			if (person.Location != null)
			{
				city = person.Location.Name;
				country = person.Location.Country.Code;
			}
			if (person.Positions.Count > 0)
			{
				title = person.Positions[0].Title;
			}

            string nick = "";

			zip = Vacancies.nBranch.ToString();


			if (Vacancies.bExtra2)
			{
				line1 = "Not provided";
				zip = "Not provided";
				if (person.Positions.Count > 0)
				{
					line1 = person.Positions[0].Company.Name;
				}
				if (person.Positions.Count > 1)
				{
					zip = person.Positions[1].Company.Name;
				}

				line2 = "Not provided";

				if (Vacancies.nAgency != 3108 && Vacancies.nAgency != 3196)
				{
					NSUserDefaults.StandardUserDefaults.SetString(title, "CJobTitle");
					NSUserDefaults.StandardUserDefaults.SetString(line1, "Address1");
					NSUserDefaults.StandardUserDefaults.SetString(line2, "Address2");
					NSUserDefaults.StandardUserDefaults.SetString(city, "Town");
					NSUserDefaults.StandardUserDefaults.SetString(zip, "PostCode");
				}
				else
				{
					// For 3108 and 3196 the title is cleared, so Nickname is sent as "!".
					title = "";
				}
			}

			string strResult = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=register", "Register", "{\"Social\":\"true\",\"Password\":\"" + System.Web.HttpUtility.UrlEncode(strAcToken) + "\",\"EmailAddress\":\"" + email + "\"}");
			if (string.IsNullOrEmpty(strResult))
			{
				Vacancies.progress.Hide();
				return;
			}

			strResult = strResult.Replace("ExtraDetails", "ExtraDetail");
			datamap.dataresult people = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.dataresult>(strResult);
			if (people.errorCode == 0)
			{
                // With bLinkedReg set, an existing account notifies linkedin.aspx with Send=0,
                // where new registrations use Send=1.
                if (Vacancies.bLinkedReg)
                {
                    Vacancies.strGUID = people.data.GUID;
                    strResult = Vacancies.GetWeb(Vacancies.strProdUrl+"linkedin.aspx?AgencyID=" + Vacancies.nAgency.ToString() + "&UserID=" + Vacancies.strGUID + "&Secret=" + Vacancies.accessToken2.Secret + "&SToken=" + Vacancies.accessToken2.Token + "&Send=0");
                    if (string.IsNullOrEmpty(strResult))
                    {
						if (Vacancies.progress != null)
						{
                            Vacancies.progress.Hide();
                        }
                    }
                }
                DoLoginProcess(people, strAcToken);        
			}
			else
			{
			
				if (people.errorCode == 3)
				{

                    if (Vacancies.nAgency == 3061)
                    {
                        // Agency 3061 sends Vacancies.screen as the post code instead of the
                        // branch.
                        zip = Vacancies.screen.ToString();
                    }

					// These agencies need a branch. With nBranch 0 the branch screen opens and
					// this method stops, and registration resumes in OnActivityResult when it
					// returns.
					if (Vacancies.nAgency == 3084 || Vacancies.nAgency == 3091 || Vacancies.nAgency == 3094)
					{
						if (Vacancies.nBranch == 0)
						{
							Intent myintent = new Intent(this, typeof(branch));
							StartActivityForResult(myintent, 33);
							if (Vacancies.progress != null)
							{
                                Vacancies.progress.Hide();
                            }
							return;
						}
						else
						{
							zip = Vacancies.nBranch.ToString();
						}
					}

				    // For 3108 this path always stops at the alert; its registration happens only
				    // in OnActivityResult after ExtraGeneral returns.
				    if (Vacancies.nAgency == 3108)
				    {
					    if (Vacancies.progress != null)
						{
                            Vacancies.progress.Hide();
                        }

					    AlertDialog.Builder alert = new AlertDialog.Builder(this);
					    alert.SetMessage("Please update your details");
					    alert.SetPositiveButton(Resource.String.assign, (a, b) =>
					    {
						    Intent extra = new Intent(this, typeof(ExtraGeneral));
						    StartActivityForResult(extra, 44);
					    });
					    alert.Show();
					    return;
				    }

					// Agencies 3084 and 3196 need Vacancies.strExtra; when it is empty, their
					// detail screen opens and the flow resumes in OnActivityResult.
					if (Vacancies.nAgency == 3084 && string.IsNullOrEmpty(Vacancies.strExtra))
					{
						Intent extra = new Intent(this, typeof(ExtraDetailsITS));
						StartActivityForResult(extra, 44);
						if (Vacancies.progress != null)
						{
                            Vacancies.progress.Hide();
                        }
						return;
					}

					if (Vacancies.nAgency == 3196 && string.IsNullOrEmpty(Vacancies.strExtra))
					{
						Intent extra = new Intent(this, typeof(ExtraGeneral247));
						StartActivityForResult(extra, 44);
						if (Vacancies.progress != null)
						{
                            Vacancies.progress.Hide();
                        }
						return;
					}

                    // Same payload as in OnActivityResult, with zip possibly replaced by the
                    // screen or branch value chosen above.
                    var strdata = "{\"PushToken\":\"" + Vacancies.Token + "\",\"extraStateProvince\":\"" + state + "!" + state2 + "\",\"extraDateOfBirth\":\"\\/Date(1325376000000)\\/\",\"extraSex\":\"M\",\"extraPostCode\":\"" + zip + "\",\"extraCity\":\"" + city + "\",\"extraStreetAddress\":\"" + line2 + "\",\"extraHouseNo\":\"" + line1 + "\",\"EmailAddress\":\"" + email + "\",\"First_Name\":\"" + fname + "\",\"Availability\":1,\"HasWorkPermit\":true,\"RequireSponsorship\":false,\"DeviceMD5\":\"" + Vacancies.DeviceId + "\",\"Nickname\":\"" + nick + "!" + title + "\",\"Phone\":\"" + phone + "\",\"Last_Name\":\"" + lname + "\",\"Citizenship\":\"" + country + "\",\"Password\":\"" + System.Web.HttpUtility.UrlEncode(strAcToken) + "\"}";
					strResult = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=register&Register=" + System.Uri.EscapeDataString(strdata));
					if (string.IsNullOrEmpty(strResult))
					{
						if (Vacancies.progress != null)
						{
                            Vacancies.progress.Hide();
                        }
						return;
					}
				}

				// After errorCode 3 this parses the full registration reply; for any other nonzero
				// code it reparses the first reply.
				strResult = strResult.Replace("ExtraDetails", "ExtraDetail");
                people = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.dataresult>(strResult);
				Vacancies.strGUID = people.data.GUID;
				// notify website we are using Linkedin..
				strResult = Vacancies.GetWeb(Vacancies.strProdUrl+ "linkedin.aspx?AgencyID=" + Vacancies.nAgency.ToString() + "&UserID=" + Vacancies.strGUID + "&Secret=" + Vacancies.accessToken2.Secret + "&SToken=" + Vacancies.accessToken2.Token + "&Send=1");
				if (string.IsNullOrEmpty(strResult))
				{
					if (Vacancies.progress != null)
					{
                        Vacancies.progress.Hide();
                    }
				}
				
				DoLoginProcess(people, strAcToken);
			}

			// Hides the dialog on every path that did not return early.
			if (Vacancies.progress != null)
			{
                Vacancies.progress.Hide();
            }
		}

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            int id = item.ItemId;

            // Any item is handled by Vacancies.DoMenu, and this activity then closes.
            Vacancies.DoMenu(this, id);
            this.Finish();

            return true;
        }

        /// <summary>
        /// Refreshes the page the same way OnCreate does: Vacancies.linkedin() runs before dropurl
        /// is read, and API level 15 gets the window colour while other levels get a transparent
        /// background.
        /// </summary>
        public void Reload()
        {
            Vacancies.linkedin();

            if ((int)Build.VERSION.SdkInt == 15)
            {
                webItem.SetBackgroundColor(Vacancies.WindowColor);
            }
            else
            {
                webItem.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }

            webItem.LoadUrl(Vacancies.dropurl);
        }

        protected override void OnCreate(Bundle bundle)
        {
            // RequestWindowFeature has to come before SetContentView.
            if ((int)Build.VERSION.SdkInt < 11)
            {
                RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            }
            SetContentView(Resource.Layout.webpage);

            // Caption is set before base.OnCreate; nIRet 1 gives the Welsh text.
            if (Vacancies.bLinkedReg)
            {
                this.Caption = Vacancies.nIRet == 1 ? "Mewngofnodi gyda LinkedIn" : "Login with LinkedIn";
            }
            else
            {
                this.Caption = Vacancies.nIRet == 1 ? "Awdurdodi LinkedIn" : "Authorize LinkedIn";
            }
            base.OnCreate(bundle);
            var view = (Android.Views.ViewGroup)this.Window.DecorView;

            wb = new WebViewClientEx();
            webItem = FindViewById<Android.Webkit.WebView>(Resource.Id.web_area);
            webItem.SetWebViewClient(wb);
            Vacancies.SetBackGround(view);

            if ((int)Build.VERSION.SdkInt == 15)
            {
                webItem.SetBackgroundColor(Vacancies.WindowColor);
            }
            else
            {
                webItem.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
            webItem.Settings.JavaScriptEnabled = true;

            Vacancies.linkedin();

            string strURL = Vacancies.dropurl;

            // With a token already held, no page is shown. bLinkedReg runs Login; otherwise
            // linkedin.aspx is told the token without a Send value and the CV list is refreshed.
            if (Vacancies.accessToken2 != null)
            {
                if (Vacancies.bLinkedReg)
                {
                    Login();
                }        
                else
                {
                    // This reply is overwritten by the next call without being read.
                    string strResult = Vacancies.GetWeb(Vacancies.strProdUrl + "linkedin.aspx?AgencyID=" + Vacancies.nAgency.ToString() + "&UserID=" + Vacancies.strGUID + "&Secret=" + Vacancies.accessToken2.Secret + "&SToken=" + Vacancies.accessToken2.Token);

                    strResult = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + Vacancies.strGUID);
                    if (string.IsNullOrEmpty(strResult))
                    {
                        return;
                    }

                    datamap.cvresult cv;
                    cv = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.cvresult>(strResult);
                    if (cv.errorCode == 0)
                    {
                        System.IO.StreamWriter cvfile = new System.IO.StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "CV.json"));
                        cvfile.Write(strResult);
                        cvfile.Close();
                        Vacancies.myCV = cv;

                        // FileAdded is set to 2 and the activity finishes only when the CV list
                        // comes back with errorCode 0.
                        Vacancies.FileAdded = 2;

                        this.Finish();
                        return;
                    }

                }
            }
            else
            {
                // Without a token, the LinkedIn page at dropurl loads in the web view with
                // JavaScript enabled.
                Vacancies.progress = ProgressDialog.Show(this, "Connecting to LinkedIn              ", "Please Wait...", true);
                webItem.LoadUrl(strURL);
            }
        }
	}
}
