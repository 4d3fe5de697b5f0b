/*
 * Signs a candidate in from the profile screen and loads their saved details into local storage
 * and the form. SignIn checks the email and password fields, then posts them as a register
 * request. On error code 0 it fills the local user record and shared Vacancies state. It then
 * makes extradata, device, jobstatus and listcvs requests, and branches on Vacancies.nAgency to
 * store agency-specific keys and fill views. Network and parsing work runs on a background task,
 * and every view change is posted through RunOnUiThread. The user row is saved as signed in only
 * after all these steps succeed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System.IO;
using Android.Util;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.Graphics;
using System.Web;
using Android.Content.Res;
using Vici.CoolStorage;
using Android.Net.Wifi;
using Java.Interop;

namespace belreria
{
    public partial class Profile : ActivityA
    {
        /// <summary>
        /// Export makes the method callable from the Java side under the name signin_user, and
        /// JavascriptInterface also marks it as callable through a WebView bridge; the View
        /// argument is never read.
        /// </summary>
        [Android.Webkit.JavascriptInterface]
        [Export("signin_user")]
        async void SignIn(View sender)
        {
            // The dialog cannot be cancelled, so the user cannot dismiss it while requests are
            // running; every exit path below hides it again, including the outer catch.
            var progress = new ProgressDialog(this);
            progress.SetCancelable(false);
            // Vacancies.nIRet == 1 picks the first of the two fixed texts; any other value picks
            // the second. The same switch is used for the invalid-email message below.
            progress.SetMessage(Vacancies.nIRet == 1 ? "Gofynnaf yn awr" : "Requesting now...");
            progress.Show();

            // The whole sign-in runs in a pool thread delegate, so every view or dialog access
            // inside it is wrapped in RunOnUiThread.
            await Task.Factory.StartNew(
                delegate
                {
                    // The outer try turns any exception not handled further in into a dialog
                    // showing ex.Message, so nothing escapes this async void method.
                    try
                    {
                        // An empty email value stops the attempt here; only the progress dialog is
                        // hidden and no dialog is shown from this method.
                        string strEmailAddress = getText(view, Resource.Id.email, Resource.Id.email_wrap, true);
                        if (String.IsNullOrEmpty(strEmailAddress))
                        {
                            RunOnUiThread(() => { progress.Hide(); });
                            return;
                        }
                        else
                        {
                            // The address format is checked locally before any network call, so an
                            // invalid address never reaches the server.
                            if (!helper.IsValidEmail(strEmailAddress))
                            {
                                RunOnUiThread(() => { progress.Hide(); showCustomDialog(Vacancies.nIRet == 1 ? "Annilys Cyfeiriad e-bost" : "Invalid Email Address"); });
                                return;
                            }
                        }

                        // An empty password ends the attempt the same way as an empty email, with
                        // no request sent.
                        string strPassword = getText(view, Resource.Id.pass, Resource.Id.pass_wrap, true);
                        if (String.IsNullOrEmpty(strPassword))
                        {
                            RunOnUiThread(() => { progress.Hide(); });
                            return;
                        }

                        // Each request URL is built as Vacancies.strAPI, then the agency number,
                        // then a Request parameter; the later extradata, device, jobstatus and
                        // listcvs calls use the same pattern with a GUID added.
                        string strURL = Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=register";

                        string result = "";
                        // The JSON body is built by hand. The password is URL-encoded first, so "a
                        // b&c" is sent as "a+b%26c". The email is placed in the body exactly as
                        // read from the field.
                        result = Vacancies.uploadWeb(strURL, "Register", "{\"Password\":\"" + HttpUtility.UrlEncode(strPassword) + "\",\"EmailAddress\":\"" + strEmailAddress + "\"}", false);

                        // An empty reply is reported as "Communication Problem L1." and nothing
                        // local is changed.
                        if (String.IsNullOrEmpty(result))
                        {
                            RunOnUiThread(() => { progress.Hide(); showCustomDialog("Communication Problem L1."); });
                            return;
                        }

                        // CheckAllowed runs only after a non-empty register reply and before that
                        // reply is parsed.
                        Vacancies.CheckAllowed();

                        // Renaming the key lets the deserializer fill the ExtraDetail member that
                        // is read below.
                        result = result.Replace("ExtraDetails", "ExtraDetail");

                        datamap.dataresult people = JsonConvert.DeserializeObject<datamap.dataresult>(result);
                        // Error code 0 is the only success path; every other code goes to the
                        // branch at the end that shows a message and returns.
                        if (people.errorCode == 0)
                        {
                            // The app keeps one local user row, with key 1. If no row comes back,
                            // a new one is created and is first written by the Save call further
                            // down.
                            datamap.User userx = CSObject<datamap.User, Int32>.ReadSafe(1);
                            if (userx == null)
                            {
                                userx = CSObject<datamap.User>.New();
                            }

                            // These fields are copied from the server reply onto the local record.
                            // The GUID and password are also kept in Vacancies for the later
                            // requests.
                            userx.FirstName = people.data.First_Name;
                            userx.LastName = people.data.Last_Name;
                            userx.Email = people.data.EmailAddress;
                            userx.GUID = people.data.GUID;
                            userx.Nickname = people.data.Nickname;
                            userx.PhoneNo = people.data.Phone;
                            userx.Password = people.data.Password;
                            userx.Citizenship = people.data.Citizenship;
                            // Vacancies.strGUID is the GUID the jobstatus request uses later, so
                            // it must be set before that call.
                            Vacancies.strGUID = people.data.GUID;
                            Vacancies.strPassword = people.data.Password;

                            // Vacancies.strCitizen is cleared here. It may be filled again later
                            // by the 3246 nationality step or the selCountry case.
                            Candidate.strCit = people.data.Citizenship;
                            Vacancies.strCitizen = "";

                            // Any exception while reading the extra details aborts sign-in with
                            // "Communication Problem E1.", before the user row is saved or marked
                            // signed in.
                            try
                            {
                                // Only the first extra-detail entry is used; a null or empty array
                                // skips all address handling.
                                if (people.data.ExtraDetail != null && people.data.ExtraDetail.Length > 0)
                                {
                                    if (people.data.ExtraDetail[0] != null)
                                    {
                                        userx.Line1 = people.data.ExtraDetail[0].extraHouseNo;
                                        userx.Line2 = people.data.ExtraDetail[0].extraStreetAddress;
                                        userx.City = people.data.ExtraDetail[0].extraCity;
                                        userx.PostCode = people.data.ExtraDetail[0].extraPostCode;
                                        userx.Eligible = people.data.ExtraDetail[0].extraStateProvince;

                                        // For agency 3121 the text before the first '!' of
                                        // extraStateProvince is stored as Title, so "Dr!x" stores
                                        // "Dr". A failure here, such as a null value, is ignored.
                                        if (Vacancies.nAgency == 3121)
                                        {
                                            try
                                            {
                                                NSUserDefaults.StandardUserDefaults.SetString(people.data.ExtraDetail[0].extraStateProvince.Split('!')[0], "Title");
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // Agencies 3118 and 3141 store that same first '!' segment
                                        // under the GMC key instead.
                                        if (Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141)
                                        {
                                            try
                                            {
                                                NSUserDefaults.StandardUserDefaults.SetString(people.data.ExtraDetail[0].extraStateProvince.Split('!')[0], "GMC");
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        // The nickname is treated as '!'-separated parts.
                                        // "Ann!Nurse!Leeds" stores "Nurse" as CJobTitle and
                                        // "Leeds" as Location. "Ann!Nurse" stores only CJobTitle.
                                        // A nickname without '!' stores neither key.
                                        if (Vacancies.bExtra2 || Vacancies.nAgency == 3032 || Vacancies.nAgency == 3121 || Vacancies.nAgency == 3097 || Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141)
                                        {
                                            string[] subs = null;
                                            if (people.data.Nickname.IndexOf('!') != -1)
                                            {
                                                subs = people.data.Nickname.Split('!');
                                            }
                                            if (subs != null)
                                            {
                                                if (subs.Length > 1)
                                                {
                                                    NSUserDefaults.StandardUserDefaults.SetString(subs[1], "CJobTitle");
                                                    if (subs.Length == 3)
                                                    {
                                                        NSUserDefaults.StandardUserDefaults.SetString(subs[2], "Location");
                                                    }
                                                }
                                                else
                                                {
                                                    NSUserDefaults.StandardUserDefaults.SetString("", "CJobTitle");
                                                }
                                            }

                                            // Agencies 3032 and 3121 are excluded from storing the
                                            // address keys, even though they enter the nickname
                                            // step above.
                                            if (Vacancies.nAgency != 3032 && Vacancies.nAgency != 3121)
                                            {
                                                NSUserDefaults.StandardUserDefaults.SetString(userx.Line1, "Address1");
                                                NSUserDefaults.StandardUserDefaults.SetString(userx.Line2, "Address2");
                                                NSUserDefaults.StandardUserDefaults.SetString(userx.City, "Town");
                                                NSUserDefaults.StandardUserDefaults.SetString(userx.PostCode, "PostCode");
                                            }
                                        }

                                        // For these agencies the post code field holds a branch
                                        // number, so "12" sets nBranch to 12. Text that is not a
                                        // number leaves nBranch unchanged.
                                        if (Vacancies.nAgency == 3084 || Vacancies.nAgency == 3091 || Vacancies.nAgency == 3061 || Vacancies.nAgency == 3094)
                                        {
                                            if (!String.IsNullOrEmpty(userx.PostCode))
                                            {
                                                try
                                                {
                                                    Vacancies.nBranch = Convert.ToInt32(userx.PostCode);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                        }

                                    }
                                }
                            }
                            catch
                            {
                                RunOnUiThread(() => { progress.Hide(); showCustomDialog("Communication Problem E1."); });
                                return;
                            }

                            // The extradata request is optional: an empty reply gives a null
                            // jsonResponse2, and the whole agency block is skipped without ending
                            // sign-in.
                            result = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=extradata&GUID=" + people.data.GUID, this, false);
                            var jsonResponse2 = String.IsNullOrEmpty(result) ? null : JsonConvert.DeserializeObject<datamap.extraresult>(result);

                            if (jsonResponse2 != null && !String.IsNullOrEmpty(jsonResponse2.data))
                            {
                                // The raw data text is always kept under ExtraGeneral before any
                                // agency-specific parsing, so it is stored even if that parsing
                                // throws.
                                NSUserDefaults.StandardUserDefaults.SetString(jsonResponse2.data, "ExtraGeneral");

                                // For agency 3278 each value keeps only the trimmed text after the
                                // first '|', so "4| Acute " becomes "Acute". txtCity is stored
                                // under selRegion, and the views are then refreshed on the UI
                                // thread.
                                if (Vacancies.nAgency == 3278)
                                {
                                    datamap.Nursco r = JsonConvert.DeserializeObject<datamap.Nursco>(jsonResponse2.data);

                                    if (!string.IsNullOrEmpty(r.selSector) && r.selSector.IndexOf("|") != -1)
                                    {
                                        r.selSector = r.selSector.Substring(r.selSector.IndexOf("|") + 1).Trim();
                                    }

                                    if (!string.IsNullOrEmpty(r.txtCity) && r.txtCity.IndexOf("|") != -1)
                                    {
                                        r.txtCity = r.txtCity.Substring(r.txtCity.IndexOf("|") + 1).Trim();
                                    }

                                    if (!string.IsNullOrEmpty(r.selBand) && r.selBand.IndexOf("|") != -1)
                                    {
                                        r.selBand = r.selBand.Substring(r.selBand.IndexOf("|") + 1).Trim();
                                    }

                                    NSUserDefaults.StandardUserDefaults.SetString(r.selSector, "selSector");
                                    NSUserDefaults.StandardUserDefaults.SetString(r.txtCity, "selRegion");
                                    NSUserDefaults.StandardUserDefaults.SetString(r.selBand, "selBand");
                                    RunOnUiThread(RefreshSelections);
                                }

                                if (Vacancies.nAgency == 3246)
                                {
                                    datamap.nonstop r = JsonConvert.DeserializeObject<datamap.nonstop>(jsonResponse2.data);

                                    string x = r.selNationality;

                                    if (string.IsNullOrEmpty(x))
                                    {
                                        x = "GB|UNITED KINGDOM";
                                    }

                                    // A nationality of "GB|UNITED KINGDOM", which is also the
                                    // default for an empty value, keeps the text before '|' and
                                    // sets strCitizen to "GB". A value with no '|' becomes empty,
                                    // and strCitizen is left as it was.
                                    int i = x.IndexOf("|");
                                    if (i != -1)
                                    {
                                        x = x.Substring(0, i);
                                    }
                                    else
                                    {
                                        x = "";
                                    }

                                    if (!string.IsNullOrEmpty(x))
                                    {
                                        Vacancies.strCitizen = x;
                                    }

                                    NSUserDefaults.StandardUserDefaults.SetString(r.txtPhoneNo, "txtPhoneNo");
                                    NSUserDefaults.StandardUserDefaults.SetString(r.txtJobTitle, "txtJobTitle");
                                    RunOnUiThread(() => { setText(view, Resource.Id.jobtitle, r.txtJobTitle); });

                                    // Unlike the other branches, the sector and location are
                                    // stored as serialized JSON text rather than as plain strings.
                                    NSUserDefaults.StandardUserDefaults.SetString(JsonConvert.SerializeObject(r.selSector), "selSector");
                                    NSUserDefaults.StandardUserDefaults.SetString(JsonConvert.SerializeObject(r.selLocation), "selLocation");
                                    if (!string.IsNullOrEmpty(r.selNationality))
                                    {
                                        NSUserDefaults.StandardUserDefaults.SetString(r.selNationality, "selCountry");
                                    }
                                    // A failure while serializing the roles is ignored, so the
                                    // Role key is then not updated.
                                    try
                                    {
                                        NSUserDefaults.StandardUserDefaults.SetString(JsonConvert.SerializeObject(r.roles), "Role");
                                    }
                                    catch
                                    {
                                    }
                                    NSUserDefaults.StandardUserDefaults.SetString(r.txtSubsite, "Subsite");
                                }

                                // For agency 3267 every property of the data becomes its own
                                // stored key.
                                if (Vacancies.nAgency == 3267)
                                {
                                    string v = jsonResponse2.data;
                                    if (!string.IsNullOrEmpty(v))
                                    {
                                        // HTML entities are decoded only when the text contains
                                        // &quot;, so that escaped quotes become real JSON quotes
                                        // before parsing.
                                        if (v.IndexOf("&quot;") != -1)
                                        {
                                            v = HttpUtility.HtmlDecode(v);
                                        }
                                        // A value of exactly "*" is turned into an empty string,
                                        // so {"a":"*"} stores an empty value under a.
                                        v = v.Replace("\"*\"", "\"\"");
                                        var z = (JContainer)JsonConvert.DeserializeObject(v);
                                        foreach (var item in z)
                                        {
                                            // Each property's text is split on ':'. The first
                                            // part, without quotes, is the key, and only the part
                                            // between the first and second colon, without quotes,
                                            // is stored as the value.
                                            string[] subs = item.ToString().Split(':');
                                            subs[0] = subs[0].Replace("\"", "");
                                            NSUserDefaults.StandardUserDefaults.SetString(subs[1].Replace("\"", ""), subs[0]);
                                        }
                                    }
                                }

                                if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3280 || Vacancies.nAgency == 3269 || 
                                    Vacancies.nAgency == 3221 || Vacancies.nAgency == 3258 || Vacancies.nAgency == 3088 ||
                                    Vacancies.nAgency == 3082 || Vacancies.nAgency == 3032 || Vacancies.nAgency == 3188 ||
                                    Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252
                                    )
                                {
                                    // Property names are normalized before the switch by removing
                                    // quotes, turning underscores into spaces and removing every
                                    // "txt". "txtPhoneNo" matches the PhoneNo case, and "selTitle"
                                    // is unchanged.
                                    foreach (JProperty prop in JObject.Parse(jsonResponse2.data).Properties())
                                    {
                                        string strValue = prop.Name.Replace("\"", "").Replace("_", " ").Replace("txt", "");
                                        // Values are trimmed text. Most cases below keep only what
                                        // follows the first '|', so "7|Nursing" becomes "Nursing".
                                        string xx = prop.Value.ToString().Trim();

                                        switch (strValue)
                                        {
                                            case "selTitle":
                                                {
                                                    string x = "";
                                                    if (xx.IndexOf("|") != -1)
                                                    {
                                                        x = xx.Substring((xx.IndexOf("|") + 1));
                                                    }
                                                    else
                                                    {
                                                        x = xx;
                                                    }
                                                    // Only agencies 3283 and 3280 store and show the
                                                    // title; for the other listed agencies this case
                                                    // changes nothing.
                                                    if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3280)
                                                    {
                                                        NSUserDefaults.StandardUserDefaults.SetString(x, "selTitle");
                                                        RunOnUiThread(() => { (FindViewById(Resource.Id.title) as TextView).Text = x; });
                                                    }
                                                }
                                                break;
                                            case "DateOfBirth":
                                                {
                                                    string x = xx;
                                                    // If parsing fails, the raw text is kept as x, and
                                                    // the DateTime.Now start value is not used.
                                                    DateTime result_date = DateTime.Now;

                                                    try
                                                    {
                                                        var culture = CultureInfo.CreateSpecificCulture("en-GB");
                                                        // The date is read in en-GB day-month order, so
                                                        // "03/04/1990" is 3 April 1990. It is then written
                                                        // back as a long date string in the app's current
                                                        // culture.
                                                        result_date = DateTime.Parse(x, culture);

                                                        x = result_date.Date.ToLongDateString();
                                                    }
                                                    catch
                                                    {
                                                    }

                                                    NSUserDefaults.StandardUserDefaults.SetString(x, "Date");
                                                    RunOnUiThread(() => { (FindViewById(Resource.Id.date) as TextView).Text = x; });
                                                }
                                                break;
                                            case "selCountry":
                                                {
                                                    string x;
                                                    // The position of '|' is kept because it is used
                                                    // twice: to take the display name after it and the
                                                    // code before it.
                                                    int i = xx.IndexOf("|");
                                                    if (i != -1)
                                                    {
                                                        x = xx.Substring((i + 1));
                                                    }
                                                    else
                                                    {
                                                        x = xx;
                                                    }

                                                    NSUserDefaults.StandardUserDefaults.SetString(x, "selCountry");
                                                    // "GB|UNITED KINGDOM" stores "UNITED KINGDOM" as
                                                    // selCountry and strCitizen, and "GB" as
                                                    // selCountryValue. Without '|', no selCountryValue
                                                    // is written.
                                                    Vacancies.strCitizen = x;

                                                    if (i != -1)
                                                    {
                                                        NSUserDefaults.StandardUserDefaults.SetString(xx.Substring(0, i), "selCountryValue");
                                                    }

                                                    RunOnUiThread(() => { (FindViewById(Resource.Id.country) as TextView).Text = x; });
                                                }
                                                break;
                                            case "selLocation":
                                                {
                                                    string x = "";
                                                    if (xx.IndexOf("|") != -1)
                                                    {
                                                        x = xx.Substring(xx.IndexOf("|") + 1);
                                                    }
                                                    else
                                                    {
                                                        x = xx;
                                                    }

                                                    NSUserDefaults.StandardUserDefaults.SetString(x, "selLocation");
                                                    RunOnUiThread(() => { (FindViewById(Resource.Id.location) as TextView).Text = x; });
                                                }
                                                break;
                                            case "selSpeciality":
                                                {
                                                    string x = "";
                                                    if (xx.IndexOf("|") != -1)
                                                    {
                                                        x = xx.Substring(xx.IndexOf("|") + 1);
                                                    }
                                                    else
                                                    {
                                                        x = xx;
                                                    }

                                                    NSUserDefaults.StandardUserDefaults.SetString(x, "selSpeciality");
                                                    RunOnUiThread(() => { (FindViewById(Resource.Id.speciality) as TextView).Text = x; });
                                                }
                                                break;
                                            case "selAvailable":
                                                {
                                                    string x = "";
                                                    if (xx.IndexOf("|") != -1)
                                                    {
                                                        x = xx.Substring(xx.IndexOf("|") + 1);
                                                    }
                                                    else
                                                    {
                                                        x = xx;
                                                    }

                                                    NSUserDefaults.StandardUserDefaults.SetString(x, "selAvailable");
                                                    RunOnUiThread(() => { (FindViewById(Resource.Id.available) as TextView).Text = x; });
                                                }
                                                break;
                                            case "selSector":
                                                {
                                                    string x = "";
                                                    if (xx.IndexOf("|") != -1)
                                                    {
                                                        x = xx.Substring(xx.IndexOf("|") + 1);
                                                    }
                                                    else
                                                    {
                                                        x = xx;
                                                    }

                                                    // For these agencies the sector goes to the
                                                    // selSector key and the sector view. All other
                                                    // listed agencies store it as CJobTitle and show it
                                                    // in the cjobtitle view.
                                                    if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3257 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3258 || Vacancies.nAgency == 3280)
                                                    {
                                                        NSUserDefaults.StandardUserDefaults.SetString(x, "selSector");
                                                        RunOnUiThread(() => { (FindViewById(Resource.Id.sector) as TextView).Text = x; });
                                                    }
                                                    else
                                                    {
                                                        NSUserDefaults.StandardUserDefaults.SetString(x, "CJobTitle");
                                                        RunOnUiThread(() => { (FindViewById(Resource.Id.cjobtitle) as TextView).Text = x; });
                                                    }
                                                }
                                                break;
                                            case "PhoneNo":
                                                    // The phone number is stored under two keys and
                                                    // shown in the phone field.
                                                    NSUserDefaults.StandardUserDefaults.SetString(xx, "CPhoneNo");
                                                    NSUserDefaults.StandardUserDefaults.SetString(xx, "txtPhoneNo");
                                                    RunOnUiThread(() => { setText(view, Resource.Id.phone, xx); });
                                                break;
                                            case "PostCode":
                                                // The post code is stored under two keys and shown
                                                // in the field with id city.
                                                NSUserDefaults.StandardUserDefaults.SetString(xx, "CPostCode");
                                                NSUserDefaults.StandardUserDefaults.SetString(xx, "txtPostCode");
                                                RunOnUiThread(() => { setText(view, Resource.Id.city, xx); });
                                                break;
                                            case "selJobTitle":
                                                    NSUserDefaults.StandardUserDefaults.SetString(xx, "CJobTitle");
                                                    NSUserDefaults.StandardUserDefaults.SetString(xx, "selJobTitle");
                                                RunOnUiThread(() =>
                                                {
                                                    // Agencies 3221 and 3269 show the job title in the
                                                    // sector view instead; the return only leaves this
                                                    // lambda, not the loop.
                                                    if (Vacancies.nAgency == 3221 || Vacancies.nAgency == 3269)
                                                    {
                                                        (FindViewById(Resource.Id.sector) as TextView).Text = xx;
                                                        return;
                                                    }
                                                    (FindViewById(Resource.Id.seljobtitle) as TextView).Text = xx;
                                                });
                                                break;
                                            case "JobType":
                                                // The job type is stored as CJobType and shown in
                                                // the ftcontract view.
                                                NSUserDefaults.StandardUserDefaults.SetString(xx, "CJobType");
                                                RunOnUiThread(() => { (FindViewById(Resource.Id.ftcontract) as TextView).Text = xx; });
                                            break;
                                            default:
                                                break;
                                        }
                                    }
                                }

                                // Agency 3142 has its own mapping of the same normalized names.
                                // Keys are compared exactly, so "Postcode" here does not match the
                                // "PostCode" case above.
                                if (Vacancies.nAgency == 3142)
                                {
                                    foreach (JProperty prop in JObject.Parse(jsonResponse2.data).Properties())
                                    {
                                        string strValue = prop.Name.Replace("\"", "").Replace("_", " ").Replace("txt", "");
                                        string xx = prop.Value.ToString().Trim();
                                        switch (strValue)
                                        {
                                            case "Postcode":
                                                // The post code is stored as Location and shown in
                                                // the jobtitle field, and Position is stored under
                                                // the GMC key below.
                                                NSUserDefaults.StandardUserDefaults.SetString(xx, "Location");
                                                RunOnUiThread(() => { setText(view, Resource.Id.jobtitle, xx); });
                                                break;
                                            case "selSector":
                                                NSUserDefaults.StandardUserDefaults.SetString(xx, "CJobTitle");
                                                RunOnUiThread(() => { (FindViewById(Resource.Id.cjobtitle) as TextView).Text = xx; });
                                                break;
                                            case "Position":
                                                NSUserDefaults.StandardUserDefaults.SetString(xx, "GMC");
                                                RunOnUiThread(() => { setText(view, Resource.Id.type, xx); });
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }

                            }

                            // The device request sends Vacancies.DeviceId. On error code 0, the
                            // device phone replaces the one from the register reply, or clears
                            // strPhoneNo when no device data comes back.
                            result = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=device&GUID=" + people.data.GUID + "&DeviceMD5=" + Vacancies.DeviceId, this, false);
                            if (!String.IsNullOrEmpty(result))
                            {
                                datamap.deviceresult device = JsonConvert.DeserializeObject<datamap.deviceresult>(result);
                                if (device.errorCode == 0)
                                {
                                    if (device.data != null)
                                    {
                                        Vacancies.strPhoneNo = device.data.Phone;
                                        userx.PhoneNo = device.data.Phone;
                                    }
                                    else
                                    {
                                        Vacancies.strPhoneNo = "";
                                    }
                                }
                            }

                            string rawjson = "";
                            // The jobstatus request uses Vacancies.strGUID, which was set from
                            // this same reply above.
                            rawjson = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=jobstatus&GUID=" + Vacancies.strGUID, this, false);
                            if (!String.IsNullOrEmpty(rawjson))
                            {
                                datamap.statusresult jsonResponse = JsonConvert.DeserializeObject<datamap.statusresult>(rawjson);
                                if (jsonResponse != null && jsonResponse.errorCode == 0)
                                {
                                    if (jsonResponse.data != null)
                                    {
                                        int j = 0;

                                        if (jsonResponse.data.Count > 0)
                                        {
                                            foreach (var item in jsonResponse.data)
                                            {
                                                // Each job id is replaced by the id found in the
                                                // local job table for it.
                                                j = CSDatabase.GetScalar<Int32>(String.Format("select jobid from job where JobID={0}", item.JOBID.ToString()));
                                                item.JOBID = j;
                                            }

                                            // Entries whose looked-up id is 0 are removed. The
                                            // loop walks backwards so that RemoveAt does not shift
                                            // entries not yet visited: ids [5,0,9] lose index 1
                                            // and become [5,9].
                                            for (int i = jsonResponse.data.Count - 1; i >= 0; i--)
                                            {
                                                if (jsonResponse.data[i].JOBID == 0)
                                                {
                                                    jsonResponse.data.RemoveAt(i);
                                                }
                                            }
                                        }
                                        
                                        // The filtered status is written to App.json under
                                        // Vacancies.strPath and also kept in Vacancies.status.
                                        StreamWriter sw = new StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "App.json"));
                                        sw.Write(JsonConvert.SerializeObject(jsonResponse));
                                        sw.Close();

                                        Vacancies.status = jsonResponse;
                                    }
                                }

                                // The CV list is requested only when the jobstatus reply was not
                                // empty. An empty CV reply aborts with "Communication Problem V1."
                                // before the user row is marked signed in.
                                rawjson = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + people.data.GUID, this, false);

                                if (String.IsNullOrEmpty(rawjson))
                                {
                                    RunOnUiThread(() => { progress.Hide(); showCustomDialog("Communication Problem V1."); });
                                    return;
                                }

                                datamap.cvresult cvs = JsonConvert.DeserializeObject<datamap.cvresult>(rawjson);
                                if (cvs.errorCode == 0)
                                {
                                    Vacancies.myCV = cvs;
                                    // CV.json gets the raw reply text, while Vacancies.myCV holds
                                    // the parsed copy; both are set only on error code 0.
                                    StreamWriter swcv = new StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "CV.json"));
                                    swcv.Write(rawjson);
                                    swcv.Close();
                                }
                            }
                            

                            if (Vacancies.nLayout == 2)
                            {
                                // The header change is only queued here; it runs on the UI thread
                                // after this point.
                                RunOnUiThread(() => { showThankYouHeader(); });
                            }

                            // The user row is saved as signed in only here, after every step that
                            // can return early, so any failed attempt leaves the stored signed-in
                            // flag unchanged.
                            userx.SignedIn = true;
                            userx.Save();

                            Vacancies.signedin = true;

                            // These agency-specific view updates are queued after
                            // Vacancies.signedin has been set to true.
                            if (Vacancies.nAgency == 3267)
                            {
                                RunOnUiThread(() => { refreshprofile(); });
                            }

                            if (Vacancies.nAgency == 3088 || Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252)
                            {
                                RunOnUiThread(() => { Saints(); });
                            }
                        }
                        else
                        {
                            // Error code 3 shows the entered email address as the dialog text; any
                            // other code shows the server's errorMessage.
                            if (people.errorCode == 3)
                            {
                                RunOnUiThread(() => { progress.Hide(); showCustomDialog(strEmailAddress); });
                            }
                            else
                            {
                                RunOnUiThread(() => { progress.Hide(); showCustomDialog(people.errorMessage); });
                            }
                            return;
                        }

                        // This UI block is reached only on the success path, after all requests
                        // have finished.
                        RunOnUiThread(() => 
                        { 
                            // SignOut(true) runs first, and the visibility changes and Populate
                            // run after it, so those later steps decide how the form is left.
                            SignOut(true);

                            signin.Visibility = ViewStates.Gone;
                            // cvspace may be null, so it is checked before use; the other views
                            // are used without a check.
                            if (cvspace != null)
                            {
                                cvspace.Visibility = ViewStates.Visible;
                            }

                            // For agencies 3065 and 3188 the cv view is not made visible.
                            if (Vacancies.nAgency != 3065 && Vacancies.nAgency != 3188)
                            {
                                cv.Visibility = ViewStates.Visible;
                            }

                            update.Visibility = ViewStates.Visible;
                            signout.Visibility = ViewStates.Visible;
                            register.Visibility = ViewStates.Gone;

                            // The email field is disabled after sign-in except for agencies 3088,
                            // 3188, 3252 and 3251.
                            if (Vacancies.nAgency != 3088 && Vacancies.nAgency != 3188 && Vacancies.nAgency != 3252 && Vacancies.nAgency != 3251)
                            {
                                Enabled(view, Resource.Id.email, false);
                            }

                            // The form is filled before the dialog is hidden, so the user sees the
                            // filled form when the dialog closes.
                            Populate(view, true);
                            progress.Hide();

                            if (Vacancies.bFromAvailable)
                            {
                                // The flag is cleared before Finish, so a later sign-in does not
                                // close the screen again.
                                Vacancies.bFromAvailable = false;
                                Finish();
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        // Any unhandled failure hides the dialog and shows the exception message;
                        // the user row is not saved in that case.
                        RunOnUiThread(() => { progress.Hide(); showCustomDialog(ex.Message); });
                    }
                });
        }

        // Agency 3278 branch: the picked sector, region and band are shown again.
        private void RefreshSelections()
        {
            // Runs on the UI thread after the 3278 step has stored selSector, selRegion and
            // selBand, so showSelections is called with those keys already written.
            showSelections();
        }

        // Home layout 2: after sign-in the header thanks the candidate, as the other sign-in does.
        private void showThankYouHeader()
        {
            // Queued only when Vacancies.nLayout is 2, before the user row is saved as signed in.
            setCustomText(view, Resource.Id.headerEdit, Resource.String.Thankyou2);
        }

        // Agency 3267 branch.
        private void refreshprofile()
        {
            // Queued after Vacancies.signedin is set, so showSpecialistRows runs with the
            // signed-in flag on and any keys from the 3267 extradata step already stored.
            showSpecialistRows();
        }

        // Agencies 3088/3188/3251/3252 branch.
        private void Saints()
        {
            // Queued after sign-in state is saved, and after any keys stored by the listed-agency
            // extradata switch, which also covers these four agencies.
            showPickerRows();
        }
    }
}
