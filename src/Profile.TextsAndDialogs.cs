/*
 * Fills in and restyles the profile form's labels, value fields and pick-list rows, based on
 * Vacancies.nAgency, Vacancies.bPhone and strings saved under keys such as "selSector" or "Date".
 * It also drives two reusable dialogs. initTexts sets the texts of a layout, with agency branches
 * that run in order, so a later branch can overwrite an earlier one. showPickerRows reveals extra
 * rows and wires their taps to other activities, while showSelections and showSpecialistRows later
 * refresh some of those rows from the saved keys. Messages go through showCustomDialog, which
 * stores the text in dialogMessage and picks the password-reminder dialog or the plain message
 * dialog; OnCreateDialog builds each once and OnPrepareDialog fills the message dialog's text
 * before each showing.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Net;
using Newtonsoft.Json;

namespace belreria
{
    public partial class Profile : ActivityA
    {

        /// <summary>
        /// Shows a string resource in the TextView with id i inside layout, and does nothing when
        /// layout has no such view. On non-phone screens (bPhone false) the size becomes 22, which
        /// the TextSize property treats as scaled pixels. The label text always passes through
        /// Vacancies.Find, unlike the literal text given to setLabelText.
        /// </summary>
        private void setCustomText(ViewGroup layout, int i, int a)
        {
            var myText = layout.FindViewById(i) as TextView;
            if (myText != null)
            {
                if (!Vacancies.bPhone)
                {
                    myText.TextSize = 22.0f;
                }
                // SetText(a) must run first, so that Find receives the resolved resource string
                // rather than the resource id; Find's result then replaces it.
                myText.SetText(a);
                myText.Text  = Vacancies.Find(myText.Text, 0);
                myText.SetTextColor(Vacancies.TextColor);
            }
        }


        /// <summary>
        /// Reads the EditText with id i and returns its text even when it is empty, so callers must
        /// test the result themselves. When bValid is true and the text is null or empty, a "Please
        /// enter" prompt naming string resource s is shown, but only if the field is visible.
        /// Hidden fields are never reported. Passing bValid false reads optional fields with no
        /// prompt.
        /// </summary>
        private String getText(ViewGroup layout, int i, int s, bool bValid = true)
        {
            var text = (layout.FindViewById(i) as EditText).Text;

            if (bValid && String.IsNullOrEmpty(text))
            {
                if ((layout.FindViewById(i) as EditText).Visibility == ViewStates.Visible)
                {
                    // Posting through RunOnUiThread lets the prompt be shown even when getText
                    // runs on another thread. The prompt reaches showCustomDialog, which opens the
                    // plain message dialog unless the label text contains "@".
                    RunOnUiThread(() =>
                    {
                        showCustomDialog("Please enter " + GetString(s));
                    });

                }
            }

            return text;
        }

        private void Enabled(ViewGroup layout, int i, bool state)
        {
            (layout.FindViewById(i) as EditText).Enabled = state;
        }

        /// <summary>
        /// Puts s into the EditText with id i (empty by default) and applies Vacancies.TextColor
        /// with a transparent background. initTexts calls it with "" to clear the inputs.
        /// </summary>
        private void setText(ViewGroup layout, int i, String s = "")
        {
            EditText view = layout.FindViewById(i) as EditText;
            view.Text = s;
            view.SetTextColor(Vacancies.TextColor);
            view.SetBackgroundColor(Color.Transparent);
        }

        /// <summary>
        /// Like setCustomText, this enlarges the text to 22 on non-phone screens. It differs in
        /// three ways: it takes literal text, does not pass it through Vacancies.Find, and also
        /// clears the background, so s is shown exactly as given.
        /// </summary>
        private void setLabelText(ViewGroup layout, int i, String s = "")
        {
            TextView view = layout.FindViewById(i) as TextView;
            if (!Vacancies.bPhone)
            {
                view.TextSize = 22.0f;
            }
            view.Text = s;
            view.SetTextColor(Vacancies.TextColor);
            view.SetBackgroundColor(Color.Transparent);
        }

        /// <summary>
        /// Applies the labels and saved values for the current agency to layout. Branches test
        /// Vacancies.nAgency independently and run top to bottom, so an agency matched by several
        /// branches gets all of them, with later ones overwriting shared views. Agency 3251, for
        /// instance, gets the l11v1 label, job1 in l6v from the 3188/3251/3252 branch, and four
        /// saved selections in l10v to l13v. The listed EditTexts are cleared at the end, so they
        /// start empty each time this runs.
        /// </summary>
        private void initTexts(ViewGroup layout)
        {

            // Only layout 2 relabels l1t and l2t, choosing the profile label for signed-in users
            // and the sign-up label otherwise.
            if (Vacancies.nLayout == 2)
            {
                setCustomText(layout, Resource.Id.l1t, Resource.String.user);

                if (Vacancies.signedin)
                {
                    setCustomText(layout, Resource.Id.l2t, Resource.String.profile);
                }
                else
                {
                    setCustomText(layout, Resource.Id.l2t, Resource.String.signup);
                }
            }

            // The agency number decides which labels l6t and l7t show; agencies not named in these
            // branches keep whatever text those labels already had.
            if (Vacancies.nAgency == 3142)
            {
                setCustomText(layout, Resource.Id.l6t, Resource.String.idnumber);
                setCustomText(layout, Resource.Id.l7t, Resource.String.specialistdivision);
            }

            if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3280)
            {
                setCustomText(layout, Resource.Id.l7t, Resource.String.specialistdivision);

                // The value stored under "selTitle" is shown in l3v for these two agencies.
                var job = NSUserDefaults.StandardUserDefaults.StringForKey("selTitle");
                (layout.FindViewById(Resource.Id.l3v) as TextView).Text = job;

                (layout.FindViewById(Resource.Id.l3v) as TextView).SetTextColor(Vacancies.TextColor);
            }

            if (Vacancies.nAgency == 3118)
            {
                setCustomText(layout, Resource.Id.l6t, Resource.String.icasacode);
                setCustomText(layout, Resource.Id.l7t, Resource.String.icasualcategory);
            }

            if (Vacancies.nAgency == 3141)
            {
                setCustomText(layout, Resource.Id.l6t, Resource.String.facilitycode);
                setCustomText(layout, Resource.Id.l7t, Resource.String.icasualcategory);
            }

            // These labels are set for every agency.
            setCustomText(layout, Resource.Id.l8t, Resource.String.male);
            setCustomText(layout, Resource.Id.l9t, Resource.String.female);
            setCustomText(layout, Resource.Id.l10t, Resource.String.nospec);
            setCustomText(layout, Resource.Id.l11t, Resource.String.preferno);
            setCustomText(layout, Resource.Id.l14t, Resource.String.password);

            setCustomText(layout, Resource.Id.l15t, Resource.String.forename);
            setCustomText(layout, Resource.Id.l16t, Resource.String.surname);


            if (Vacancies.nAgency == 3251)
            {
                setCustomText(layout, Resource.Id.l11v1, Resource.String.icasualcategory);
            }

            // The l12t label is "special" for 3269 and "citizen" otherwise; the citizen view below
            // shows Vacancies.strCitizen in either case.
            if (Vacancies.nAgency == 3269)
            {
                setCustomText(layout, Resource.Id.l12t, Resource.String.special);
            }
            else
            {
                setCustomText(layout, Resource.Id.l12t, Resource.String.citizen);
            }

            (layout.FindViewById(Resource.Id.citizen) as TextView).Text = Vacancies.strCitizen;

            // job1 is read once and used twice: in Password2 for most agencies, and in l6v for
            // 3188, 3251 and 3252.
            var job1 = NSUserDefaults.StandardUserDefaults.StringForKey("CJobTitle");

            (layout.FindViewById(Resource.Id.Password2) as TextView).SetTextColor(Vacancies.TextColor);

            // Password2 takes job1 only when the agency is none of the nine listed and the saved
            // value is non-empty; otherwise it keeps its current text but still gets the colour
            // set above. For example, agency 3097 with "CJobTitle" saved shows it here, while 3251
            // shows it in l6v instead.
            if (Vacancies.nAgency != 3283 && Vacancies.nAgency != 3280 && Vacancies.nAgency != 3269 && Vacancies.nAgency != 3221 && Vacancies.nAgency != 3108 && Vacancies.nAgency != 3196 && Vacancies.nAgency != 3188 && Vacancies.nAgency != 3251 && Vacancies.nAgency != 3252 &&!String.IsNullOrEmpty(job1))
            {
                (layout.FindViewById(Resource.Id.Password2) as TextView).Text = job1;
            }

            if (!Vacancies.bPhone)
            {
                (layout.FindViewById(Resource.Id.Password2) as TextView).TextSize = 22.0f;
            }

            // For 3097, l6v shows the string saved under "Location".
            if (Vacancies.nAgency == 3097)
            {

                var loc1 = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
                (layout.FindViewById(Resource.Id.l6v) as TextView).Text = loc1;
                (layout.FindViewById(Resource.Id.l6v) as TextView).SetTextColor(Vacancies.TextColor);

                if (!Vacancies.bPhone)
                {
                    (layout.FindViewById(Resource.Id.l6v) as TextView).TextSize = 22.0f;
                }
            }

            // Agencies 3032, 3258 and 3082 each put the saved "Date" string into l5v.
            if (Vacancies.nAgency == 3032)
            {

                var date = NSUserDefaults.StandardUserDefaults.StringForKey("Date");
                (layout.FindViewById(Resource.Id.l5v) as TextView).Text = date;
                (layout.FindViewById(Resource.Id.l5v) as TextView).SetTextColor(Vacancies.TextColor);

                if (!Vacancies.bPhone)
                {
                    (layout.FindViewById(Resource.Id.l5v) as TextView).TextSize = 22.0f;
                }
            }

            if (Vacancies.nAgency == 3258)
            {

                var date = NSUserDefaults.StandardUserDefaults.StringForKey("Date");
                (layout.FindViewById(Resource.Id.l5v) as TextView).Text = date;
                (layout.FindViewById(Resource.Id.l5v) as TextView).SetTextColor(Vacancies.TextColor);

                if (!Vacancies.bPhone)
                {
                    (layout.FindViewById(Resource.Id.l5v) as TextView).TextSize = 22.0f;
                }
            }

            if (Vacancies.nAgency == 3082)
            {

                var date = NSUserDefaults.StandardUserDefaults.StringForKey("Date");
                (layout.FindViewById(Resource.Id.l5v) as TextView).Text = date;
                (layout.FindViewById(Resource.Id.l5v) as TextView).SetTextColor(Vacancies.TextColor);

                if (!Vacancies.bPhone)
                {
                    (layout.FindViewById(Resource.Id.l5v) as TextView).TextSize = 22.0f;
                }

                // 3082 also shows the saved "CJobType" in l5v1.
                var type = NSUserDefaults.StandardUserDefaults.StringForKey("CJobType");
                (layout.FindViewById(Resource.Id.l5v1) as TextView).Text = type;
                (layout.FindViewById(Resource.Id.l5v1) as TextView).SetTextColor(Vacancies.TextColor);

                if (!Vacancies.bPhone)
                {
                    (layout.FindViewById(Resource.Id.l5v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l5v1) as TextView).TextSize = 22.0f;
                }

            }

 
            // 3121 fills three rows at once: "Title" in l3v, "Location" in l6v and "Date" in l5v.
            if (Vacancies.nAgency == 3121)
            {
                var loc1 = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
                var job2 = NSUserDefaults.StandardUserDefaults.StringForKey("Title");
                var date = NSUserDefaults.StandardUserDefaults.StringForKey("Date");
                (layout.FindViewById(Resource.Id.l3v) as TextView).Text = job2;
                (layout.FindViewById(Resource.Id.l3v) as TextView).SetTextColor(Vacancies.TextColor);

                (layout.FindViewById(Resource.Id.l6v) as TextView).Text = loc1;
                (layout.FindViewById(Resource.Id.l6v) as TextView).SetTextColor(Vacancies.TextColor);

                (layout.FindViewById(Resource.Id.l5v) as TextView).Text = date;
                (layout.FindViewById(Resource.Id.l5v) as TextView).SetTextColor(Vacancies.TextColor);

                if (!Vacancies.bPhone)
                {
                    (layout.FindViewById(Resource.Id.l6v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l5v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l3v) as TextView).TextSize = 22.0f;
                }
            }

            // For these three agencies l6v shows job1 with no emptiness test, unlike the Password2
            // case above.
            if (Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252)
            {

                if (!Vacancies.bPhone)
                {

                    (layout.FindViewById(Resource.Id.l6v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l7v) as TextView).TextSize = 22.0f;
                }


                (layout.FindViewById(Resource.Id.l6v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l7v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l6v) as TextView).Text = job1;

            }

            (layout.FindViewById(Resource.Id.citizen) as TextView).SetTextColor(Vacancies.TextColor);

            // For 3257, l10v gets "selSector" here and is made visible further down.
            if (Vacancies.nAgency == 3257)
            {
      
                (layout.FindViewById(Resource.Id.l10v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l10v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");


            }


            // 3251 shows four saved selections: "selSpeciality" in l11v, "selSector" in l10v,
            // "selLocation" in l12v and "selAvailable" in l13v.
            if (Vacancies.nAgency == 3251)
            {
                if (!Vacancies.bPhone)
                {
                    (layout.FindViewById(Resource.Id.l10v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l11v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l12v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l13v) as TextView).TextSize = 22.0f;
                }

                (layout.FindViewById(Resource.Id.l11v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l11v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSpeciality");

                (layout.FindViewById(Resource.Id.l10v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l10v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");

                (layout.FindViewById(Resource.Id.l12v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l12v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selLocation");

                (layout.FindViewById(Resource.Id.l13v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l13v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selAvailable");

            }

            if (Vacancies.nAgency == 3257)
            {
                (layout.FindViewById(Resource.Id.l10v) as TextView).Visibility = ViewStates.Visible;
            }

            // These rows are found through the activity's own FindViewById, not through layout, so
            // they must be part of the activity's current content view. The value views then take
            // "selSpeciality", "selRegion" and "selBand".
            if (Vacancies.nAgency == 3278)
            {
                FindViewById<TableRow>(Resource.Id.rowl10).Visibility = ViewStates.Visible;
                FindViewById<TableRow>(Resource.Id.rowl11).Visibility = ViewStates.Visible;
                FindViewById<TableRow>(Resource.Id.rowl8).Visibility = ViewStates.Visible;

                (layout.FindViewById(Resource.Id.l10v) as TextView).Visibility = ViewStates.Visible;
                (layout.FindViewById(Resource.Id.l11v) as TextView).Visibility = ViewStates.Visible;
                (layout.FindViewById(Resource.Id.l12v) as TextView).Visibility = ViewStates.Visible;

                if (!Vacancies.bPhone)
                {
                    (layout.FindViewById(Resource.Id.l10v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l11v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l12v) as TextView).TextSize = 22.0f;
                }

                (layout.FindViewById(Resource.Id.l11v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l11v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSpeciality");

                (layout.FindViewById(Resource.Id.l10v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l10v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selRegion");

                (layout.FindViewById(Resource.Id.l12v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l12v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selBand");

            }

            // 3267 fills l11v with "selSpecial" and l12v with "selLocation"; showSpecialistRows
            // performs the same refresh.
            if (Vacancies.nAgency == 3267)
            {

                if (!Vacancies.bPhone)
                {
                    (layout.FindViewById(Resource.Id.l10v) as TextView).TextSize = 22.0f;
                    (layout.FindViewById(Resource.Id.l12v) as TextView).TextSize = 22.0f;
                }

                (layout.FindViewById(Resource.Id.l11v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l11v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSpecial");

                (layout.FindViewById(Resource.Id.l12v) as TextView).SetTextColor(Vacancies.TextColor);
                (layout.FindViewById(Resource.Id.l12v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selLocation");
            }

            if (!Vacancies.bPhone)
            {
                (layout.FindViewById(Resource.Id.citizen) as TextView).TextSize = 22.0f;

            }


            // The logo gets the phone drawable and is tinted with Vacancies.TintColor by
            // multiplication only when Vacancies.screen is non-zero, so screen 0 shows the
            // drawable's own colours.
            ImageView logo = layout.FindViewById(Resource.Id.logo) as ImageView;

            logo.SetImageResource(Resource.Drawable.phone);
            if (Vacancies.screen != 0)
                logo.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);

            // Input fields are cleared last, after all labels are set, so any text these EditTexts
            // held is discarded each time initTexts runs.
            setText(layout, Resource.Id.Password1, "");
            setText(layout, Resource.Id.editText9, "");
            setText(layout, Resource.Id.editText16, "");
            setText(layout, Resource.Id.editText15, "");

            setText(layout, Resource.Id.editText7, "");
            setText(layout, Resource.Id.editText8, "");

            // editl6 and editl7 are cleared only for 3118 and 3141, the same agencies that relabel
            // l6t and l7t above.
            if (Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141)
            {
                setText(layout, Resource.Id.editl6, "");
                setText(layout, Resource.Id.editl7, "");
            }




        }

        /// <summary>
        /// Refreshes three value views from saved selections through the activity's FindViewById:
        /// "selSector" into l11v, "selRegion" into l10v and "selBand" into l12v. The 3278 branch of
        /// initTexts puts "selSpeciality" into l11v instead, so whichever of the two runs last
        /// decides what l11v shows.
        /// </summary>
        private void showSelections()
        {
            (FindViewById(Resource.Id.l11v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");
            (FindViewById(Resource.Id.l10v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selRegion");
            (FindViewById(Resource.Id.l12v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selBand");
        }

        /// <summary>
        /// Resets the l2t label in the view field to the sign-up string, matching what initTexts
        /// shows for signed-out users on layout 2.
        /// </summary>
        private void showSignupLabel()
        {
            setCustomText(view, Resource.Id.l2t, Resource.String.signup);
        }

        /// <summary>
        /// Reveals the rowl8 and rowl11 rows and labels them with literal English text through
        /// setLabelText, so that text skips Vacancies.Find. It then refreshes l11v and l12v from
        /// "selSpecial" and "selLocation". LocationRow is reused as a temporary and ends up holding
        /// rowl11.
        /// </summary>
        private void showSpecialistRows()
        {
      
            LocationRow = FindViewById<TableRow>(Resource.Id.rowl8);
            LocationRow.Visibility = ViewStates.Visible;
            setLabelText(view, Resource.Id.l7v1, "Specialist Division");
            (FindViewById(Resource.Id.imgl7) as ImageView).SetImageResource(Resource.Drawable.phone);

            LocationRow = FindViewById<TableRow>(Resource.Id.rowl11);
            LocationRow.Visibility = ViewStates.Visible;
            setLabelText(view, Resource.Id.l11v1, "Search Office");
            (FindViewById(Resource.Id.imgl11) as ImageView).SetImageResource(Resource.Drawable.phone);


            if (!Vacancies.bPhone)
            {
                (FindViewById(Resource.Id.l10v) as TextView).TextSize = 22.0f;
                (FindViewById(Resource.Id.l12v) as TextView).TextSize = 22.0f;
            }

            (FindViewById(Resource.Id.l11v) as TextView).SetTextColor(Vacancies.TextColor);
            (FindViewById(Resource.Id.l11v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selSpecial");

            (FindViewById(Resource.Id.l12v) as TextView).SetTextColor(Vacancies.TextColor);
            (FindViewById(Resource.Id.l12v) as TextView).Text = NSUserDefaults.StandardUserDefaults.StringForKey("selLocation");
 
        }

        /// <summary>
        /// Reveals the rows that open picker screens and attaches their tap handlers; which rows
        /// appear depends on nAgency. LocationRow is overwritten for each row, so after the call it
        /// refers to the last row handled. Handlers are added with +=, not replaced, so each
        /// further call of this method adds one more activity start per tap on the same row.
        /// </summary>
        private void showPickerRows()
        {

            (FindViewById<TableRow>(Resource.Id.rowl3)).Visibility = ViewStates.Visible;
            (FindViewById<TableRow>(Resource.Id.rowl12)).Visibility = ViewStates.Visible;
            (FindViewById<TableRow>(Resource.Id.rowl7)).Visibility = ViewStates.Visible;

            var titleText = FindViewById<TextView>(Resource.Id.l3t);
            extraRow = FindViewById<TableRow>(Resource.Id.rowl2);

            titleText.Visibility = ViewStates.Visible;

            // rowl2 is shown only for 3188 and 3088; 3088 also skips the professions row below.
            if (Vacancies.nAgency == 3188 || Vacancies.nAgency == 3088)
            {
                extraRow.Visibility = ViewStates.Visible;
            }

            LocationRow = FindViewById<TableRow>(Resource.Id.rowl6);
            LocationRow.Visibility = ViewStates.Visible;
            setCustomText(view, Resource.Id.l6v1, Resource.String.specialistdivision);

            if (Vacancies.nAgency != 3088)
            {
                LocationRow = FindViewById<TableRow>(Resource.Id.rowl4);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l4v1, Resource.String.professions);
                (FindViewById(Resource.Id.imgl4) as ImageView).SetImageResource(Resource.Drawable.phone);
                // The professions row opens Position. With NewTask and SingleTop, a Position
                // already at the top of its task is reused rather than stacked again.
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = null;
                    activity = new Intent(this, typeof(Position));
                    activity.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
                    StartActivity(activity);
                };

            }

            if (Vacancies.nAgency == 3278)
            {

                LocationRow = FindViewById<TableRow>(Resource.Id.rowl8);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l7v1, Resource.String.sector);
                (FindViewById(Resource.Id.imgl7) as ImageView).SetImageResource(Resource.Drawable.phone);
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = null;
                    activity = new Intent(this, typeof(Position));
                    activity.SetFlags(ActivityFlags.NewTask | ActivityFlags.SingleTop);
                    StartActivity(activity);
                };


                LocationRow = FindViewById<TableRow>(Resource.Id.rowl10);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l10v1, Resource.String.workingregion);
                (FindViewById(Resource.Id.imgl10) as ImageView).SetImageResource(Resource.Drawable.phone);
                // The AttributeView rows differ only in the "Value" extra they send: "Region"
                // here, then "Band" for rowl11.
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = new Intent(this, typeof(AttributeView));
                    activity.PutExtra("Value", "Region");
                    StartActivity(activity);
                };

                LocationRow = FindViewById<TableRow>(Resource.Id.rowl11);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l11v1, Resource.String.icasualcategory);
                (FindViewById(Resource.Id.imgl11) as ImageView).SetImageResource(Resource.Drawable.phone);
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = new Intent(this, typeof(AttributeView));
                    activity.PutExtra("Value", "Band");
                    StartActivity(activity);
                };
            }

            // The GDPR text is fetched from Vacancies.GDPR plus agency_guid, and a non-empty reply
            // is saved under "GDPR". When the fetch returns null or empty, the saved copy is read
            // instead, so an earlier reply stays stored.
            if (Vacancies.nAgency == 3246)
            {   
                LocationRow = FindViewById<TableRow>(Resource.Id.rowl9);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l9v1, Resource.String.gdpr_policy);
                (FindViewById(Resource.Id.imgl9) as ImageView).SetImageResource(Resource.Drawable.phone);

                string strGDPR = Vacancies.GetWeb(Vacancies.GDPR + Vacancies.agency_guid);
                if (!String.IsNullOrEmpty(strGDPR))
                {
                    NSUserDefaults.StandardUserDefaults.SetString(strGDPR, "GDPR");
                }
                else
                {
                    strGDPR = NSUserDefaults.StandardUserDefaults.StringForKey("GDPR");
                }

                LocationRow = FindViewById<TableRow>(Resource.Id.rowl9);
                LocationRow.Visibility = ViewStates.Visible;
                // Tapping the row opens the GDPR activity with "Value" set to "GDPR".
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = new Intent(this, typeof(GDPR));
                    activity.PutExtra("Value", "GDPR");
                    StartActivity(activity);
                };
            }

            // 3283 and 3280 run the same fetch-and-save as 3246 and show rowl9 without relabelling
            // it. They then add a sector row that opens SelCategory instead of AttributeView.
            if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3280)
            {

                string strGDPR = Vacancies.GetWeb(Vacancies.GDPR + Vacancies.agency_guid);
                if (!String.IsNullOrEmpty(strGDPR))
                {
                    NSUserDefaults.StandardUserDefaults.SetString(strGDPR, "GDPR");
                }
                else
                {
                    strGDPR = NSUserDefaults.StandardUserDefaults.StringForKey("GDPR");
                }

                LocationRow = FindViewById<TableRow>(Resource.Id.rowl9);
                LocationRow.Visibility = ViewStates.Visible;
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = new Intent(this, typeof(GDPR));
                    activity.PutExtra("Value", "GDPR");
                    StartActivity(activity);
                };

                LocationRow = FindViewById<TableRow>(Resource.Id.rowl8);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l7v1, Resource.String.sector);
                (FindViewById(Resource.Id.imgl7) as ImageView).SetImageResource(Resource.Drawable.phone);
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = new Intent(this, typeof(SelCategory));
                    activity.PutExtra("Value", "Sector");
                    StartActivity(activity);
                };

            }

            // 3251 shows four picker rows (rowl8, rowl10, rowl11, rowl13), each sending its own
            // "Value" to AttributeView: "Sector", "Speciality", "Location" and "Available". The
            // row labelled workingregion sends "Speciality", and rowl13 is labelled through l12v1
            // and imgl12.
            if (Vacancies.nAgency == 3251)
            {
                LocationRow = FindViewById<TableRow>(Resource.Id.rowl8);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l7v1, Resource.String.sector);
                (FindViewById(Resource.Id.imgl7) as ImageView).SetImageResource(Resource.Drawable.phone);
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = new Intent(this, typeof(AttributeView));
                    activity.PutExtra("Value", "Sector");
                    StartActivity(activity);
                };


                LocationRow = FindViewById<TableRow>(Resource.Id.rowl10);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l10v1, Resource.String.workingregion);
                (FindViewById(Resource.Id.imgl10) as ImageView).SetImageResource(Resource.Drawable.phone);
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = new Intent(this, typeof(AttributeView));
                    activity.PutExtra("Value", "Speciality");
                    StartActivity(activity);
                };



                LocationRow = FindViewById<TableRow>(Resource.Id.rowl11);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l11v1, Resource.String.icasualcategory);
                (FindViewById(Resource.Id.imgl11) as ImageView).SetImageResource(Resource.Drawable.phone);
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = new Intent(this, typeof(AttributeView));
                    activity.PutExtra("Value", "Location");
                    StartActivity(activity);
                };


                LocationRow = FindViewById<TableRow>(Resource.Id.rowl13);
                LocationRow.Visibility = ViewStates.Visible;
                setCustomText(view, Resource.Id.l12v1, Resource.String.earliest);
                (FindViewById(Resource.Id.imgl12) as ImageView).SetImageResource(Resource.Drawable.phone);
                LocationRow.Click += (a, b) =>
                {
                    Intent activity = new Intent(this, typeof(AttributeView));
                    activity.PutExtra("Value", "Available");
                    StartActivity(activity);
                };

            }
        }



        /// <summary>
        /// Builds a managed dialog the first time ShowDialog is called with a given id. Android
        /// keeps and reuses that dialog, so content that changes per showing must come from
        /// OnPrepareDialog or be read when a button is clicked. Other ids fall through to the base
        /// implementation.
        /// </summary>
        protected override Dialog OnCreateDialog(int id)
        {
            switch (id)
            {
                case PASSWORD_DIALOG:

                    {

                        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                        builder.SetMessage("Send Password Reminder?");


                        // The handler reads dialogMessage when clicked, not when the dialog is
                        // built, so the reused dialog sends the email from the latest
                        // showCustomDialog call.
                        builder.SetPositiveButton(Resource.String.yes, delegate
                        {
                            // Here dialogMessage holds the email typed by the user, the text that
                            // sent showCustomDialog to dialog 1. It is escaped for the query string,
                            // so a "+" or "&" in it stays part of the email.
                            String data = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency + "&Request=forgotpassword&email=" + System.Uri.EscapeDataString(dialogMessage));

                            bool bOk = false;

                            // A null or empty reply ends the handler with no message to the user.
                            if (String.IsNullOrEmpty(data))
                            {
                                return;
                            }

                            datamap.statusresult rt = null;
                            rt = JsonConvert.DeserializeObject<datamap.statusresult>(data);
                            // errorCode 0 is the only success value; any other code gives the
                            // no-match message. Neither reply contains "@", so both open the
                            // message dialog rather than the password dialog again.
                            if (rt.errorCode == 0)
                            {
                                bOk = true;
                            }

                            if (bOk)
                            {
                                showCustomDialog("Your Password has been sent.");
                            }
                            else
                            {
                                showCustomDialog("The email supplied does not match any known account.");

                            }

                        });

                        builder.SetNegativeButton(Resource.String.no, delegate
                        {
                            return;
                        });


                        return builder.Create();
                    }

                case MESSAGE_DIALOG:
                    {
                        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                        // Giving the builder a message here makes the dialog include a message
                        // area, which OnPrepareDialog fills with dialogMessage before each
                        // showing; an AlertDialog built without a message has no area for a later
                        // SetMessage to use.
                        builder.SetMessage("                                 ");

                        // The OK button only closes the dialog.
                        builder.SetPositiveButton(Resource.String.OK, delegate
                        {

                        });



                        return builder.Create();
                    }

                default:
                    return base.OnCreateDialog(id);

            }
        }


        /// <summary>
        /// Runs before every showing of a managed dialog. For the message dialog it copies
        /// dialogMessage in and records the dialog in currentDialog, so dismissDialog can close it.
        /// The password dialog keeps its fixed question and is not recorded.
        /// </summary>
        protected override void OnPrepareDialog(int id, Dialog dialog, Bundle args)
        {
            if (id == MESSAGE_DIALOG)
            {
                ((Android.App.AlertDialog)dialog).SetMessage(dialogMessage);
                currentDialog = dialog;
            }
            else
            {
                base.OnPrepareDialog(id, dialog, args);
            }

        }

        /// <summary>
        /// Entry point for all messages: closes a showing message dialog, stores text in
        /// dialogMessage, then picks the dialog by looking for "@". An email typed by the user
        /// contains "@" and opens the password-reminder question, while "Your Password has been
        /// sent." opens the message dialog. Any text containing "@" takes the password path, so
        /// plain messages must not contain it.
        /// </summary>
        protected void showCustomDialog(String text)
        {
            // Dismissing first closes only currentDialog, the last message dialog shown; an open
            // password dialog is not tracked.
            dismissDialog();
            dialogMessage = text;

            //if there is a @ in the message it is for the forgot password else it is for the popup message
            if (text.IndexOf("@") != -1)
            {
                ShowDialog(PASSWORD_DIALOG);
            }
            else
            {
                ShowDialog(MESSAGE_DIALOG);
            }


        }

        /// <summary>
        /// Closes currentDialog only if one was recorded and is on screen, so calling it before any
        /// message dialog was shown does nothing.
        /// </summary>
        protected void dismissDialog()
        {
            if ((currentDialog != null) && currentDialog.IsShowing)
            {
                currentDialog.Dismiss();
            }
        }



    }
}
