/*
 * Shows and edits the account details of the stored user, and picks which fields to fill, show and
 * save by the agency number in Vacancies.nAgency. OnResume sets the sign-in, sign-out, register,
 * update and CV controls from Vacancies.signedin, calls Populate to copy user record 1 into the
 * layout, and then applies agency-specific values read from NSUserDefaults.StandardUserDefaults.
 * OnPause writes some edited fields back under the same keys that OnResume reads, so they survive
 * leaving the screen. SignOut sets the stored signed-in state and, once signed out, clears the
 * saved CV data. OnDateSet and OnTypeSet are picker callbacks that store the chosen value and also
 * display it.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content.PM;
using Vici.CoolStorage;
using Newtonsoft.Json;

namespace belreria
{
    [Activity(Label = "Profile")]
    public partial class Profile : ActivityA
    {
        protected Android.App.Dialog currentDialog;
        private string dialogMessage;

        protected const int MESSAGE_DIALOG = 2;
        protected const int PASSWORD_DIALOG = 1;

        private Button signin;
        private Button signout;
        private Button register;
        private Button update;
        /// <summary>
        /// Root layout that Populate, setText, Enabled and getText search. It must be set before
        /// OnResume runs, or the first call using it throws inside OnResume's try block.
        /// </summary>
        private ViewGroup view;
        /// <summary>
        /// CV row. OnResume hides it when signed out, and shows it when signed in for every agency
        /// except 3065 and 3188.
        /// </summary>
        private TableRow cv;
        /// <summary>
        /// Optional row. Both OnResume branches check it for null before changing its visibility.
        /// </summary>
        private TextView cvspace;

        private TableRow extraRow;
        /// <summary>
        /// Assigned only in OnResume for agencies 3280 and 3283, where it is looked up as txtRow2
        /// and made visible.
        /// </summary>
        private TableRow LocationRow;
        private TableRow DateRow;
        private TableRow TypeRow;
        private TableRow TitleRow;

        /// <summary>
        /// Vacancies.Menus builds the items. Returning true lets Android display the menu.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            Vacancies.Menus(menu);
            return true;
        }
        /// <summary>
        /// Every item takes the same path: its id goes to Vacancies.DoMenu with the fixed value 3,
        /// and then this activity finishes, whichever item was picked.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            Vacancies.DoMenu(this, id, 3);
            Finish();
            return true;
        }
        /// <summary>
        /// bB is the new signed-in state, so SignOut(true) marks the user signed in. The
        /// agency-specific steps run first, then user record 1 is updated, and the final cleanup
        /// depends on the resulting Vacancies.signedin.
        /// </summary>
        protected void SignOut(bool bB)
        {
            // For agency 3088, signing out clears the Allowed flag, removes the Payslips and
            // TimeSheet keys and drops Vacancies.dv. CheckAllowed and the clearing of image slots
            // 13 to 16 run whatever bB is, after the flag has been stored.
            if (Vacancies.nAgency == 3088)
            {
                if (bB == false)
                {
                    Vacancies.ballowed = false;
                    NSUserDefaults.StandardUserDefaults.SetBool(Vacancies.ballowed, "Allowed");
                    NSUserDefaults.StandardUserDefaults.RemoveObject("Payslips");
                    NSUserDefaults.StandardUserDefaults.RemoveObject("TimeSheet");
                    Vacancies.dv = null;
                    Vacancies.signedin = bB;
                }
                Vacancies.CheckAllowed();
                Vacancies.images[13] = null;
                Vacancies.images[14] = null;
                Vacancies.images[15] = null;
                Vacancies.images[16] = null;
            }

            // For 3121, false only stores Allowed as false. True sets Vacancies.signedin before
            // CheckAllowed, so CheckAllowed sees the new state. Image slots 13 to 16 are cleared
            // in both cases.
            if (Vacancies.nAgency == 3121)
            {
                if (bB == false)
                {
                    Vacancies.ballowed = false;
                    NSUserDefaults.StandardUserDefaults.SetBool(Vacancies.ballowed, "Allowed");
                }
                else
                {
                    Vacancies.signedin = bB;
                    Vacancies.CheckAllowed();
                }
                Vacancies.images[13] = null;
                Vacancies.images[14] = null;
                Vacancies.images[15] = null;
                Vacancies.images[16] = null;
            }

            // Follows the same pattern as 3121, but only image slot 13 is cleared.
            if (Vacancies.nAgency == 3082)
            {
                if (bB == false)
                {
                    Vacancies.ballowed = false;
                    NSUserDefaults.StandardUserDefaults.SetBool(Vacancies.ballowed, "Allowed");
                }
                else
                {
                    Vacancies.signedin = bB;
                    Vacancies.CheckAllowed();
                }
                Vacancies.images[13] = null;
            }

            // Record 1 is the only user record read here. If it is missing, Vacancies.signedin is
            // not updated at this point and keeps whatever value the agency branches above left.
            datamap.User user = datamap.User.ReadSafe(1);
            if (user != null)
            {
                user.SignedIn = bB;
                Vacancies.signedin = bB;
                user.Save();
            }
            // Tests Vacancies.signedin, not bB. With no user record and an agency other than 3088,
            // a call with false leaves the earlier value in place and skips this cleanup.
            if (Vacancies.signedin == false)
            {
                NSUserDefaults.StandardUserDefaults.RemoveObject("ExtraGeneral");
                Vacancies.myCV = null;
                // The CV copy lives at Vacancies.strPath/CV.json. It is deleted together with the
                // in-memory Vacancies.myCV so the two stay consistent.
                if (File.Exists(Path.Combine(Vacancies.strPath, "CV.json")))
                {
                    File.Delete(Path.Combine(Vacancies.strPath, "CV.json"));
                }
            }
        }
        /// <summary>
        /// With bB true it fills the layout from user record 1 and leaves the layout unchanged if
        /// no record exists. With bB false it blanks the basic fields and clears both citizenship
        /// values.
        /// </summary>
        private void Populate(ViewGroup layout, bool bB)
        {
            if (bB)
            {
                datamap.User user = datamap.User.ReadSafe(1);
                if (user != null)
                {
                    setText(layout, Resource.Id.txtUserFirstName, user.FirstName);
                    setText(layout, Resource.Id.txtUserLastName, user.LastName);

                    // Stays empty unless the nickname contains "!", which means the job-title
                    // steps below show nothing for a plain nickname.
                    string jobTitle = "";
                    string nickname = user.Nickname;
                    // The nickname is split at its first "!". For example, "Sam!Nurse" gives
                    // nickname "Sam" and jobTitle "Nurse". Inside this branch, a non-empty stored
                    // CJobTitle then replaces the part after "!".
                    if (nickname.IndexOf("!") != -1)
                    {
                        jobTitle = nickname.Substring(nickname.IndexOf("!") + 1);
                        nickname = nickname.Substring(0, nickname.IndexOf("!"));
                        if (!string.IsNullOrEmpty(NSUserDefaults.StandardUserDefaults.StringForKey("CJobTitle")))
                            jobTitle = NSUserDefaults.StandardUserDefaults.StringForKey("CJobTitle");

                        // Apart from the listed agencies, a non-empty title is saved back to
                        // CJobTitle and shown in txtJobTitle. Agencies 3188, 3251 and 3252 get the
                        // title in txtJobLocation2 just below. The other listed agencies get no
                        // job title from Populate.
                        if (Vacancies.nAgency != 3283 && Vacancies.nAgency != 3280 && Vacancies.nAgency != 3269 && Vacancies.nAgency != 3221 &&
                            Vacancies.nAgency != 3108 && Vacancies.nAgency != 3188 && Vacancies.nAgency != 3251 && Vacancies.nAgency != 3252 &&
                            !string.IsNullOrEmpty(jobTitle))
                        {
                            NSUserDefaults.StandardUserDefaults.SetString(jobTitle, "CJobTitle");
                            TextView txtJobTitle = layout.FindViewById(Resource.Id.txtJobTitle) as TextView;
                            txtJobTitle.Text = jobTitle;
                        }
                    }
                    if (Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252)
                    {
                        if (!string.IsNullOrEmpty(jobTitle))
                        {
                            NSUserDefaults.StandardUserDefaults.SetString(jobTitle, "CJobTitle");
                            TextView txtJobTitle = layout.FindViewById(Resource.Id.txtJobLocation2) as TextView;
                            txtJobTitle.Text = jobTitle;
                        }
                    }
                    // GMC and Location are written only when non-empty, so a blank stored value
                    // does not overwrite what the layout already shows.
                    if (Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141)
                    {
                        string gmc = NSUserDefaults.StandardUserDefaults.StringForKey("GMC");
                        if (!string.IsNullOrEmpty(gmc))
                            setText(layout, Resource.Id.txtGMC, gmc);
                        string location = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
                        if (!string.IsNullOrEmpty(location))
                            setText(layout, Resource.Id.txtJobLocation, location);
                    }
                    // Uses the activity's FindViewById rather than the layout parameter. A missing
                    // view gives null and throws on the Text assignment.
                    if (Vacancies.nAgency == 3097)
                    {
                        string value = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
                        if (!string.IsNullOrEmpty(value))
                        {
                            TextView txtJobLocation = FindViewById(Resource.Id.txtJobLocation2) as TextView;
                            txtJobLocation.Text = value;
                        }
                    }
                    // Location, Date and Title are each applied only when non-empty. OnResume
                    // repeats the same steps for 3121, so they are reapplied even though Populate
                    // runs only when signed in.
                    if (Vacancies.nAgency == 3121)
                    {
                        string location = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
                        string title = NSUserDefaults.StandardUserDefaults.StringForKey("Title");
                        if (!string.IsNullOrEmpty(location))
                        {
                            TextView txtJobLocation = FindViewById(Resource.Id.txtJobLocation2) as TextView;
                            txtJobLocation.Text = location;
                        }
                        string date = NSUserDefaults.StandardUserDefaults.StringForKey("Date");
                        if (!string.IsNullOrEmpty(date))
                        {
                            TextView txtDate = FindViewById(Resource.Id.txtDate) as TextView;
                            txtDate.Text = date;
                        }
                        if (!string.IsNullOrEmpty(title))
                        {
                            TextView txtTitle = FindViewById(Resource.Id.txtTitle) as TextView;
                            txtTitle.Text = title;
                        }
                    }

                    // Only the part before any "!" is shown as the nickname.
                    setText(layout, Resource.Id.txtNickName, nickname);
                    // These four agencies skip the record's phone number. OnResume fills
                    // txtUserPhoneNo for them from the CPhoneNo key instead.
                    if (Vacancies.nAgency != 3088 && Vacancies.nAgency != 3188 && Vacancies.nAgency != 3252 && Vacancies.nAgency != 3251)
                        setText(layout, Resource.Id.txtUserPhoneNo, user.PhoneNo);
                    setText(layout, Resource.Id.txtUsername, user.Email);
                    setText(layout, Resource.Id.txtPassword, user.Password);
                    // Vacancies.strGUID takes the record's GUID on every signed-in Populate.
                    Vacancies.strGUID = user.GUID;

                    // An empty citizenship or the placeholder "--" falls back to the stored
                    // selCountryValue.
                    Candidate.strCit = user.Citizenship;
                    if (string.IsNullOrEmpty(Candidate.strCit) || Candidate.strCit == "--")
                        Candidate.strCit = NSUserDefaults.StandardUserDefaults.StringForKey("selCountryValue");

                    // The asset lookup runs only while Vacancies.strCitizen is empty, so a name
                    // found earlier is kept even if Candidate.strCit has since changed. If no line
                    // matches, the name stays empty.
                    if (string.IsNullOrEmpty(Vacancies.strCitizen) == true)
                    {
                        using StreamReader sr = new StreamReader(Assets.Open("ISO-3166-alpha2.en.json"));
                        string strL = "";
                        while (!sr.EndOfStream)
                        {
                            strL = sr.ReadLine();
                            // Each line is read as "code: name"; the text before the first colon
                            // is compared with the stored code, and everything after it becomes
                            // the display name, including any leading space or quotes. A line
                            // without a colon is skipped.
                            int nList = strL.IndexOf(":");
                            if (nList != -1 && strL.Substring(0, nList).Trim() == Candidate.strCit)
                            {
                                Vacancies.strCitizen = strL.Substring(nList + 1);
                                break;
                            }
                        }
                        sr.Close();
                    }
                    // The button text is set even when the lookup found nothing, in which case it
                    // shows an empty name.
                    Button btncitizen = FindViewById(Resource.Id.btnCitizenship) as Button;
                    btncitizen.Text = Vacancies.strCitizen;
                }
            }
            else
            {
                // Only the basic account fields are blanked here. Job title, GMC, location, date
                // and the other agency-specific fields keep their current text.
                setText(layout, Resource.Id.txtUserFirstName, "");
                setText(layout, Resource.Id.txtUserLastName, "");
                setText(layout, Resource.Id.txtNickName, "");
                setText(layout, Resource.Id.txtUserPhoneNo, "");
                setText(layout, Resource.Id.txtUsername, "");
                setText(layout, Resource.Id.txtPassword, "");
                Candidate.strCit = "";
                Vacancies.strCitizen = "";
            }
        }
        /// <summary>
        /// Each agency's edited fields are saved under the keys that OnResume reads back: Location
        /// and GMC for 3142, CPostCode and CPhoneNo for 3251 and 3252, and txtPostCode and
        /// txtPhoneNo for 3280 and 3283.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            if (Vacancies.nAgency == 3142)
            {
                NSUserDefaults.StandardUserDefaults.SetString(getText(view, Resource.Id.txtJobLocation, Resource.String.str_location, false), "Location");
                NSUserDefaults.StandardUserDefaults.SetString(getText(view, Resource.Id.txtGMC, Resource.String.str_gmc, false), "GMC");
            }
            if (Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252)
            {
                NSUserDefaults.StandardUserDefaults.SetString(getText(view, Resource.Id.txtPostCode, Resource.String.str_location, false), "CPostCode");
                NSUserDefaults.StandardUserDefaults.SetString(getText(view, Resource.Id.txtUserPhoneNo, Resource.String.str_phoneno, false), "CPhoneNo");
            }
            if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3280)
            {
                NSUserDefaults.StandardUserDefaults.SetString(getText(view, Resource.Id.txtPostCode, Resource.String.str_location, false), "txtPostCode");
                NSUserDefaults.StandardUserDefaults.SetString(getText(view, Resource.Id.txtUserPhoneNo, Resource.String.str_phoneno, false), "txtPhoneNo");
            }
        }
        protected override void OnStop()
        {
            base.OnStop();
        }
        /// <summary>
        /// The whole body is inside the try block. If any view lookup returns null for a field this
        /// agency's layout lacks, the Text assignment throws, the remaining steps are skipped, and
        /// the alert below is shown.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            try { 
            // When signed out, this branch makes sign-in visible except for 3283 and register
            // visible except for 3088. It hides update and the CV row and makes username and
            // password editable. Populate is not called here.
            if (Vacancies.signedin == false)
            {
                if (Vacancies.nAgency != 3283)
                {
                    signin.Visibility = ViewStates.Visible;
                }
                if (Vacancies.nAgency != 3088)
                {
                    register.Visibility = ViewStates.Visible;
                }
                update.Visibility = ViewStates.Gone;
                cv.Visibility = ViewStates.Gone;
                Enabled(view, Resource.Id.txtUsername, true);
                Enabled(view, Resource.Id.txtPassword, true);
                if (cvspace != null)
                    cvspace.Visibility = ViewStates.Gone;
                // Layout style 2 has its own screen title, which says registration when signed out
                // and account when signed in.
                if (Vacancies.nLayout == 2)
                    setCustomText(view, Resource.Id.txtScreenTitle, Resource.String.str_registration);
            }
            else
            {
                if (Vacancies.nLayout == 2)
                    setCustomText(view, Resource.Id.txtScreenTitle, Resource.String.str_account);
                signout.Visibility = ViewStates.Visible;
                update.Visibility = ViewStates.Visible;

                // Agencies 3065 and 3188 never have the CV row made visible.
                if (Vacancies.nAgency != 3065 && Vacancies.nAgency != 3188)
                {
                    cv.Visibility = ViewStates.Visible;
                }

                if (cvspace != null)
                    cvspace.Visibility = ViewStates.Visible;
                // Populate runs before the agency-specific blocks below, so any of those blocks
                // that write the same view replace what Populate put there.
                Populate(view, true);
                // Username and password are locked after sign-in, except for these four agencies,
                // which keep them editable.
                if (Vacancies.nAgency != 3088 && Vacancies.nAgency != 3188 && Vacancies.nAgency != 3252 && Vacancies.nAgency != 3251)
                {
                    Enabled(view, Resource.Id.txtUsername, false);
                    Enabled(view, Resource.Id.txtPassword, false);
                }
            }
            // Runs whether signed in or not, so agency 3097 shows the stored Location even without
            // a user record.
            if (Vacancies.nAgency == 3097)
            {
                string value = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
                if (!string.IsNullOrEmpty(value))
                {
                    TextView txtJobLocation = FindViewById(Resource.Id.txtJobLocation2) as TextView;
                    txtJobLocation.Text = value;
                }
            }
            if (Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141 || Vacancies.nAgency == 3142)
            {
                string value = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
                if (!string.IsNullOrEmpty(value))
                {
                    TextView txtJobLocation = FindViewById(Resource.Id.txtJobLocation) as TextView;
                    txtJobLocation.Text = value;
                }
            }
            // Unlike the blocks above, the values for 3142 are assigned without an empty check, so
            // a missing key gives the field whatever the store returns for it.
            if (Vacancies.nAgency == 3142)
            {
                string value4 = NSUserDefaults.StandardUserDefaults.StringForKey("CJobTitle");
                TextView txtJobTitle2 = FindViewById(Resource.Id.txtJobTitle) as TextView;
                txtJobTitle2.Text = value4;
                string value2 = NSUserDefaults.StandardUserDefaults.StringForKey("GMC");
                setText(view, Resource.Id.txtGMC, value2);
                string value3 = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
                setText(view, Resource.Id.txtJobLocation, value3);
            }

            // These agencies take phone number and post code from the C-prefixed keys. 3088 skips
            // the job title because its layout uses txtJobLocation2 differently from the other
            // three.
            if (Vacancies.nAgency == 3088 ||
                 Vacancies.nAgency == 3188 ||
                 Vacancies.nAgency == 3251 ||
                 Vacancies.nAgency == 3252)
            {
                string value = NSUserDefaults.StandardUserDefaults.StringForKey("CJobTitle");
                string postCode = NSUserDefaults.StandardUserDefaults.StringForKey("CPostCode");
                string phoneNo = NSUserDefaults.StandardUserDefaults.StringForKey("CPhoneNo");
                TextView txtJobPhoneNumber = FindViewById(Resource.Id.txtUserPhoneNo) as TextView;
                txtJobPhoneNumber.Text = phoneNo;

                setText(view, Resource.Id.txtPostCode, postCode);
                if (Vacancies.nAgency != 3088)
                {
                    TextView txtJobTitle = FindViewById(Resource.Id.txtJobLocation2) as TextView;
                    txtJobTitle.Text = value;
                }
            }
            // txtSel1 for 3245 is set again in a later block with the same key. Only this block
            // sets its colour.
            if (Vacancies.nAgency == 3245)
            {
                TextView sel = FindViewById(Resource.Id.txtSel1) as TextView;
                sel.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");
                sel.SetTextColor(Vacancies.TextColor);
            }
            if (Vacancies.nAgency == 3246)
            {
                string value = NSUserDefaults.StandardUserDefaults.StringForKey("txtPhoneNo");
                TextView txtJobPhoneNumber = FindViewById(Resource.Id.txtUserPhoneNo) as TextView;
                txtJobPhoneNumber.Text = value;
            }
            // Shows the location row with its label and arrow image. The stored sector and title
            // are cut at the first "|" and trimmed, so "A | B" displays as "B". Text is 16 on
            // phones and 22 when Vacancies.bPhone is false.
            if (Vacancies.nAgency == 3280 || Vacancies.nAgency == 3283)
            {
                LocationRow = FindViewById<TableRow>(Resource.Id.txtRow2);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.txtLabel15, Resource.String.job_location);
                (FindViewById(Resource.Id.btnJobLocation) as ImageView).SetImageResource(Resource.Drawable.arrow_right2);

                string val = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");
                if (!string.IsNullOrEmpty(val))
                {
                    if (val.IndexOf("|") != -1)
                    {
                        val = val.Substring(val.IndexOf("|") + 1).Trim();
                    }
                }
                TextView l1 = FindViewById(Resource.Id.txtSel1) as TextView;
                l1.Text = val;
                l1.SetTextColor(Vacancies.TextColor);

                TextView txtPostCode = FindViewById(Resource.Id.txtPostCode) as TextView;
                txtPostCode.Text = NSUserDefaults.StandardUserDefaults.StringForKey("txtPostCode");
                txtPostCode.SetTextColor(Vacancies.TextColor);

                string phoneNo = NSUserDefaults.StandardUserDefaults.StringForKey("txtPhoneNo");
                TextView txtJobPhoneNumber = FindViewById(Resource.Id.txtUserPhoneNo) as TextView;
                txtJobPhoneNumber.Text = phoneNo;
                txtJobPhoneNumber.SetTextColor(Vacancies.TextColor);

                string t1 = NSUserDefaults.StandardUserDefaults.StringForKey("selTitle");
                if (!string.IsNullOrEmpty(t1))
                {
                    if (t1.IndexOf("|") != -1)
                    {
                        t1 = t1.Substring(t1.IndexOf("|") + 1).Trim();
                    }
                }
                TextView text = FindViewById(Resource.Id.txtTitle) as TextView;
                text.Text = t1;
                text.SetTextColor(Vacancies.TextColor);
                l1.TextSize = 16;
                text.TextSize = 16;
                if (!Vacancies.bPhone)
                {
                    l1.TextSize = 22;
                    text.TextSize = 22;
                }
            }
            // Unlike 3280 and 3283, selJobTitle is shown as stored, with no "|" split, and the
            // text size is fixed at 18.
            if (Vacancies.nAgency == 3269)
            {
                string val = NSUserDefaults.StandardUserDefaults.StringForKey("selJobTitle");
                TextView l1 = FindViewById(Resource.Id.txtSel1) as TextView;
                l1.Text = val;
                l1.SetTextColor(Vacancies.TextColor);

                TextView txtPostCode = FindViewById(Resource.Id.txtPostCode) as TextView;
                txtPostCode.Text = NSUserDefaults.StandardUserDefaults.StringForKey("txtPostCode");

                string phoneNo = NSUserDefaults.StandardUserDefaults.StringForKey("txtPhoneNo");
                txtPostCode.SetTextColor(Vacancies.TextColor);
                TextView txtJobPhoneNumber = FindViewById(Resource.Id.txtUserPhoneNo) as TextView;
                txtJobPhoneNumber.Text = phoneNo;
                txtJobPhoneNumber.SetTextColor(Vacancies.TextColor);
                l1.TextSize = 18;
                TextView txtCitizenship = FindViewById(Resource.Id.btnCitizenship) as TextView;
                txtCitizenship.TextSize = 18;
            }
            // 3221 reads the C-prefixed keys that Populate also consults for job title, but shows
            // the title in txtSel1.
            if (Vacancies.nAgency == 3221)
            {
                string val = NSUserDefaults.StandardUserDefaults.StringForKey("CJobTitle");
                TextView l1 = FindViewById(Resource.Id.txtSel1) as TextView;
                l1.Text = val;
                l1.SetTextColor(Vacancies.TextColor);

                TextView txtPostCode = FindViewById(Resource.Id.txtPostCode) as TextView;
                txtPostCode.Text = NSUserDefaults.StandardUserDefaults.StringForKey("CPostCode");

                string phoneNo = NSUserDefaults.StandardUserDefaults.StringForKey("CPhoneNo");
                txtPostCode.SetTextColor(Vacancies.TextColor);
                TextView txtJobPhoneNumber = FindViewById(Resource.Id.txtUserPhoneNo) as TextView;
                txtJobPhoneNumber.Text = phoneNo;
                txtJobPhoneNumber.SetTextColor(Vacancies.TextColor);
            }
            if (Vacancies.nAgency == 3245)
            {
                TextView l1 = FindViewById(Resource.Id.txtSel1) as TextView;
                l1.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");
            }
            // Three stored selections go into txtSel1 to txtSel3 as stored, with no split or
            // colour.
            if (Vacancies.nAgency == 3278)
            {
                TextView l1 = FindViewById(Resource.Id.txtSel1) as TextView;
                l1.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");
                TextView l2 = FindViewById(Resource.Id.txtSel2) as TextView;
                l2.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selRegion");
                TextView l3 = FindViewById(Resource.Id.txtSel3) as TextView;
                l3.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selBand");
            }
            // Runs after the 3251 block above, adding four selection fields to the job title, post
            // code and phone already set there.
            if (Vacancies.nAgency == 3251)
            {
                TextView l1 = FindViewById(Resource.Id.txtSel1) as TextView;
                l1.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");
                TextView l2 = FindViewById(Resource.Id.txtSel2) as TextView;
                l2.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSpeciality");
                TextView l3 = FindViewById(Resource.Id.txtSel3) as TextView;
                l3.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selLocation");
                TextView l4 = FindViewById(Resource.Id.txtSel4) as TextView;
                l4.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selAvailable");
            }
            // Only txtSel1 and txtSel3 are filled. txtSel2 is left as it is.
            if (Vacancies.nAgency == 3267)
            {
                TextView l1 = FindViewById(Resource.Id.txtSel1) as TextView;
                l1.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSpecial");
                TextView l3 = FindViewById(Resource.Id.txtSel3) as TextView;
                l3.Text = NSUserDefaults.StandardUserDefaults.StringForKey("selLocation");
            }
            // Date is applied only when non-empty, but the phone and job type are assigned as
            // stored. CJobType comes from OnTypeSet and Date from OnDateSet.
            if (Vacancies.nAgency == 3082)
            {
                string value = NSUserDefaults.StandardUserDefaults.StringForKey("Date");
                if (!string.IsNullOrEmpty(value))
                {
                    TextView txtDate = FindViewById(Resource.Id.txtDate) as TextView;
                    txtDate.Text = value;
                }
                string number = NSUserDefaults.StandardUserDefaults.StringForKey("CPhoneNo");
                TextView txtJobPhoneNumber = FindViewById(Resource.Id.txtUserPhoneNo) as TextView;
                txtJobPhoneNumber.Text = number;

                string ty = NSUserDefaults.StandardUserDefaults.StringForKey("CJobType");
                TextView txtJobType = FindViewById(Resource.Id.txtJobType) as TextView;
                txtJobType.Text = ty;
            }
            // The sector is cut at the first "|" as in the 3280 block, and txtSel1 is made visible
            // because this agency's layout may have it hidden.
            if (Vacancies.nAgency == 3257)
            {
                string val = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");
                if (!string.IsNullOrEmpty(val) && val.IndexOf("|") != -1)
                {
                    val = val.Substring(val.IndexOf("|") + 1).Trim();
                }
                TextView l1 = FindViewById(Resource.Id.txtSel1) as TextView;
                l1.Visibility = ViewStates.Visible;
                l1.Text = val;
                string number = NSUserDefaults.StandardUserDefaults.StringForKey("CPhoneNo");
                TextView txtJobPhoneNumber = FindViewById(Resource.Id.txtUserPhoneNo) as TextView;
                txtJobPhoneNumber.Text = number;
            }
            // For 3121 this repeats Populate's Location, Date and Title steps. CJobTitle is
            // applied for both agencies, but only when non-empty.
            if (Vacancies.nAgency == 3032 || Vacancies.nAgency == 3121)
            {
                string value = NSUserDefaults.StandardUserDefaults.StringForKey("CJobTitle");
                if (!string.IsNullOrEmpty(value))
                {
                    TextView txtJobtitle = FindViewById(Resource.Id.txtJobTitle) as TextView;
                    txtJobtitle.Text = value;
                }
                if (Vacancies.nAgency == 3121)
                {
                    value = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
                    if (!string.IsNullOrEmpty(value))
                    {
                        TextView txtJobLocation = FindViewById(Resource.Id.txtJobLocation2) as TextView;
                        txtJobLocation.Text = value;
                    }
                    value = NSUserDefaults.StandardUserDefaults.StringForKey("Date");
                    if (!string.IsNullOrEmpty(value))
                    {
                        TextView txtDate = FindViewById(Resource.Id.txtDate) as TextView;
                        txtDate.Text = value;
                    }
                    value = NSUserDefaults.StandardUserDefaults.StringForKey("Title");
                    if (!string.IsNullOrEmpty(value))
                    {
                        TextView txtTitle = FindViewById(Resource.Id.txtTitle) as TextView;
                        txtTitle.Text = value;
                    }
                }
            }

            // The citizenship button and Candidate.strCit are reset from the shared values each time
            // after the agency-specific steps.
            Button btncountry = FindViewById(Resource.Id.btnCitizenship) as Button;
            btncountry.Text = Vacancies.strCitizen;
            Candidate.strCit = Vacancies.strCitvalue;
            }
            catch (Exception)
            {
                // Any exception from the steps above ends up here. The OK handler does nothing
                // further, so the screen stays with whatever fields were set before the failure.
                new AlertDialog.Builder(this)
                          .SetMessage("Resume Error.")
                          .SetPositiveButton(Resource.String.GenericOk, (a, b) => { return; })
                          .Show();

            }
        }
        /// <summary>
        /// The date is stored and shown as ToLongDateString text, so its format follows the current
        /// culture. OnResume reads it back as Date for 3082 and 3121, as does Populate for 3121.
        /// </summary>
        private void OnDateSet(Object sender, DatePickerDialog.DateSetEventArgs e)
        {
            NSUserDefaults.StandardUserDefaults.SetString(e.Date.ToLongDateString(), "Date");
            TextView txtDate = FindViewById(Resource.Id.txtDate) as TextView;
            txtDate.Text = e.Date.ToLongDateString();
        }
        /// <summary>
        /// which.Which indexes the three choices in order: 0 gives Temporary, 1 gives Permanent and
        /// 2 gives Both. Any other index throws. The text is stored as CJobType, which OnResume
        /// shows for agency 3082.
        /// </summary>
        private void OnTypeSet(Object sender, DialogClickEventArgs which)
        {
            string[] sel = new String[] { "Temporary", "Permanent", "Both" };
            string str = sel[which.Which];

            NSUserDefaults.StandardUserDefaults.SetString(str, "CJobType");
            TextView txtJobType = FindViewById(Resource.Id.txtJobType) as TextView;
            txtJobType.Text = str;
        }
    }
}
