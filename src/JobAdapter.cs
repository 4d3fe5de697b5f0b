/*
 * Provides the list adapters and two small activities behind the job and contact screens.
 * CustomListAdapter, ContactItemListAdapter and JobListAdapter2 each turn a collection of records
 * into rows. They reuse recycled rows, stripe them when table views are on, and take colours,
 * tints and text sizes from the shared Vacancies settings. Layout and text choices switch on
 * Vacancies.nAgency. JobListAdapter2 holds only query results and reads each Job from storage by
 * id whenever a row is drawn or fetched. vehicledetails edits and saves the current expense
 * claim's vehicle, and VideoImage plays the video whose URI arrives in its intent.
 */
using System;
using Vici.CoolStorage;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using datamap;
using Android.Content;
using Android.Media;

using System.Linq;

using Uri = Android.Net.Uri;
using datamap.proxy;
using Android.Util;
using Android.OS;
using Android.Text;
using Android.Text.Style;

using JavaMath = Java.Lang.Math;

namespace belreria
{
    public class CustomListAdapter : BaseAdapter
    {
        Activity context;
        public CSList<JobCat> items;

        bool bPhone;


        public CustomListAdapter(Activity context, CSList<JobCat> it)
        {
            
            // Looked up once here; GetView uses it to pick larger text sizes for screens that are
            // not phones.
            bPhone = Vacancies.IsPhone(context);
            this.context = context;
            items = it;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {

            return position;
        }



        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            RelativeLayout view = null;
            // Agency 3245 inflates its own row layout, and the bullet and arrow images below are
            // set only for the other agencies.
            if (Vacancies.nAgency == 3245)
                view = convertView as RelativeLayout ?? context.LayoutInflater.Inflate(Resource.Layout.JobTopListItemlocation, parent, false) as RelativeLayout;
            else
                view = convertView as RelativeLayout ?? context.LayoutInflater.Inflate(Resource.Layout.JobTopListItem, parent, false) as RelativeLayout;

            if (Vacancies.bTableViews)
            {
                if ((position % 2) == 0)
                    view.SetBackgroundColor(Vacancies.WindowColorA);
                else
                    view.SetBackgroundColor(Vacancies.WindowColor);

            }
            
            TextView title = view.FindViewById(Resource.Id.jobtitle) as TextView;
            TextView body = view.FindViewById(Resource.Id.TextView3) as TextView;

            if (Vacancies.nAgency != 3245)
            {
            ImageView iv = view.FindViewById(Resource.Id.imageHeader) as ImageView;
            ImageView iv2 = view.FindViewById(Resource.Id.ImageView1) as ImageView;
                iv.SetImageResource(Resource.Drawable.yellowbullet);
                if (Vacancies.screen != 0)
                {
                    iv.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
                }
                iv2.SetImageResource(Resource.Drawable.nextblue);
                if (Vacancies.screen != 0)
                {
                    iv2.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
                }

            }

            // Only the &amp; entity is turned back into "&"; any other entities stay as they are.
            title.SetText(item.Title.Replace("&amp;", "&"), TextView.BufferType.Normal);
            title.SetTextColor(Vacancies.TitleColor);
            title.SetTypeface(null, TypefaceStyle.Bold);

            string strEntries;
            // For agency 3168 the word depends on NewOnes: 1 or less gives " Opportunity " and
            // more gives " Opportunities ". Every other agency uses " Entries ".
            if (Vacancies.nAgency == 3168)
            {
                if (item.NewOnes > 1)
                {
                    strEntries = " Opportunities ";
                }
                else
                {
                    strEntries = " Opportunity ";
                }
            }
            else
            {
                strEntries = " Entries ";
            }


            // With NewOnes 3 and Jobs 10 this reads "3 Entries 10 unread".
            body.SetText(item.NewOnes.ToString() + strEntries + item.Jobs.ToString() + " unread", TextView.BufferType.Normal);
            body.SetTextColor(Vacancies.HeadlineColor);



            

            // Sizes change only on screens that are not phones; phone rows keep the sizes set in
            // the layout.
            if (!bPhone)
            {
                title.TextSize = 22;
                body.TextSize = 18;
            }

            return view;
        }



        public JobCat GetItemAtPosition(int position)
        {
            return items[position];
        }


    }

    public class ContactItemListAdapter : BaseAdapter
    {
        Activity context;
        public CSList<Contact> items;
        bool bPhone;

        public ContactItemListAdapter(Activity context, CSList<Contact> it)
        {
            this.context = context;
            items = it;
            bPhone = Vacancies.IsPhone(context);
        }

        public override int Count
        {
            get { return items.CountFast; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {

            return position;
        }



        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            RelativeLayout view = convertView as RelativeLayout;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.ContactTitleTopListItem, parent, false) as RelativeLayout;

            if (Vacancies.bTableViews)
            {
                if ((position % 2) == 0)
                    view.SetBackgroundColor(Vacancies.WindowColorA);
                else
                    view.SetBackgroundColor(Vacancies.WindowColor);

            }
            ImageView iv = view.FindViewById(Resource.Id.imageHeader) as ImageView;
            TextView title = view.FindViewById(Resource.Id.jobtitle) as TextView;
            ImageView iv2 = view.FindViewById(Resource.Id.ImageView1) as ImageView;

            iv.SetImageResource(Resource.Drawable.yellowbullet);

            // The title is shown as stored; unlike ContactCatListAdapter, no industry prefixes or
            // markers are stripped.
            string st = item.Title;

            if (Vacancies.screen != 0)
            {
                iv.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
            }

            title.SetText(st, TextView.BufferType.Normal);
            title.SetTextColor(Vacancies.TextColor);
            title.SetTypeface(null, TypefaceStyle.Bold);

            if (!bPhone)
            {
                title.TextSize = 22;
            }

            // The arrow image is set but not tinted here, unlike the bullet.
            iv2.SetImageResource(Resource.Drawable.nextblue);


            return view;
        }

        public Contact GetItemAtPosition(int position)
        {
            return items[position];
        }


    }

    public class JobListAdapter2 : BaseAdapter
    {
        Activity context;
        /// <summary>
        /// Only JobID is read from each QueryResult; the Job itself is loaded from storage whenever
        /// a row is drawn or fetched.
        /// </summary>
        public QueryResult[] items;
        bool bPhone;


        public JobListAdapter2(Activity context, QueryResult[] it)
        {
            
            bPhone = Vacancies.IsPhone(context);
            this.context = context;
            items = it;
        }

        public override int Count
        {
            get
            {
                // A null array counts as an empty list, so the list shows no rows.
                if (items == null)
                    return 0;

                return items.Length;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {

            return position;
        }

        /// <summary>
        /// Builds a job's salary text from three parts: a currency symbol, the amount or range, and
        /// a pay period. Codes with no symbol in the chain below are shown in lower case, so CHF
        /// gives "chf".
        /// </summary>
        private string getsalary(Job jb)
        {

            string stSalType = "/Day";
            string cur = "";
            if (jb.CurrCode == "GBP")
            {
                cur = "£";
            }
            else if (jb.CurrCode == "EUR")
            {
                cur = "€";
            }
            else if (jb.CurrCode == "USD" || jb.CurrCode == "CAD" || jb.CurrCode == "AUD" || jb.CurrCode == "NZD" || jb.CurrCode == "SGD")
            {
                cur = "$";
            }
            else if (jb.CurrCode == "DKK" || jb.CurrCode == "SEK" || jb.CurrCode == "NOK")
            {
                cur = "kr";
            }
            else if (jb.CurrCode == "PLN")
            {
                cur = "zł";
            }
            else if (jb.CurrCode == "ANG")
            {
                cur = "ƒ";
            }
            else if (jb.CurrCode == "RUB")
            {
                cur = "руб";
            }
            if (string.IsNullOrEmpty(cur)) cur = jb.CurrCode.ToLower();

            // The chosen symbol is stored in Vacancies.current on every call, even when no amount
            // is returned.
            Vacancies.current = cur;


            // A MaxSalary of 0 means there is no amount: the result is the symbol plus "Neg" (for
            // example "£Neg") when Vacancies.bNeg is set, and an empty string otherwise.
            if (jb.MaxSalary == 0)
            {
                if (Vacancies.bNeg)
                    return cur + "Neg";
                return "";
            }

            // SalaryType 1, 3, 4 and 5 pick hour, week, month and year; any other value keeps
            // /Day.
            if (jb.SalaryType == 1)
                stSalType = "/Hour";
            else if (jb.SalaryType == 3)
                stSalType = "/Week";
            else if (jb.SalaryType == 4)
                stSalType = "/Month";
            else if (jb.SalaryType == 5)
                stSalType = "/Year";

            // Agency 3010 shows the upper figure as an OTE note with no period. For example, 25000
            // to 30000 in GBP gives "£25k(£30k OTE)".
            if (Vacancies.nAgency == 3010)
            {
                if (jb.MinSalary > 1000)
                {
                    if (jb.MinSalary == jb.MaxSalary)
                        return cur + (jb.MinSalary / 1000).ToString("###.#") + "k" + stSalType;
                    return cur + (jb.MinSalary / 1000).ToString("###.#") + "k(" + cur + (jb.MaxSalary / 1000).ToString("###.#") + "k OTE)";
                }
                else
                {
                    if (jb.MinSalary == jb.MaxSalary)
                        return cur + (jb.MinSalary).ToString("##.##") + stSalType;
                    return cur + (jb.MinSalary).ToString("##.##") + " - " + cur + (jb.MaxSalary).ToString("##.##") + stSalType;
                }
            }
            else
            {
                // Amounts over 1000 are shown in thousands: GBP 25000 to 30000 yearly gives "£25k
                // - £30k/Year", and equal bounds give "£25k/Year". Smaller amounts print as they
                // are, so 10 to 12 hourly gives "£10 - £12/Hour".
                if (jb.MinSalary > 1000)
                {
                    if (jb.MinSalary == jb.MaxSalary)
                        return cur + (jb.MinSalary / 1000).ToString("###.#") + "k" + stSalType;
                    return cur + (jb.MinSalary / 1000).ToString("###.#") + "k - " + cur + (jb.MaxSalary / 1000).ToString("###.#") + "k" + stSalType;
                }
                else
                {
                    if (jb.MinSalary == jb.MaxSalary)
                        return cur + (jb.MinSalary).ToString("##.##") + stSalType;
                    return cur + (jb.MinSalary).ToString("##.##") + " - " + cur + (jb.MaxSalary).ToString("##.##") + stSalType;
                }
            }
        }

        // 0 = favourite
        // 1 = new, 2 = read

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            // The Job is read by id on every call, so each row drawn costs one storage read.
            Job job = Job.ReadSafe(items[position].JobID);


            RelativeLayout view = null;

            // Agencies 3245, 3049 and 3032 each inflate their own row layout; all other agencies
            // share JobListItem.
            if (Vacancies.nAgency == 3245)
            {
                view = convertView as RelativeLayout ?? context.LayoutInflater.Inflate(Resource.Layout.JobListItemhighighted, parent, false) as RelativeLayout;
            }
            else if (Vacancies.nAgency == 3049)
            {
                view = convertView as RelativeLayout ?? context.LayoutInflater.Inflate(Resource.Layout.JobListItemKSB, parent, false) as RelativeLayout;
            }
            else if (Vacancies.nAgency == 3032)
            {
                view = convertView as RelativeLayout ?? context.LayoutInflater.Inflate(Resource.Layout.JobListItemIan, parent, false) as RelativeLayout;
            }
            else
            {
                view = convertView as RelativeLayout ?? context.LayoutInflater.Inflate(Resource.Layout.JobListItem, parent, false) as RelativeLayout;
            }

            if (Vacancies.bTableViews)
            {
                if ((position % 2) == 0)
                    view.SetBackgroundColor(Vacancies.WindowColorA);
                else
                    view.SetBackgroundColor(Vacancies.WindowColor);

            }

            ImageView iv = view.FindViewById(Resource.Id.imageHeader) as ImageView;
            TextView title = view.FindViewById(Resource.Id.TextView1) as TextView;
            ImageView iv2 = view.FindViewById(Resource.Id.ImageView1) as ImageView;
            int nRead = job.Viewed;
            // Agencies 3246 and 3245 leave the bullet image as the layout has it. Others pick it
            // from Viewed, and a Viewed value other than 0, 1 or 2 sets no image.
            if (Vacancies.nAgency != 3246 && Vacancies.nAgency != 3245)
            {
                if (nRead == 1)
                {
                    iv.SetImageResource(Resource.Drawable.yellowbullet);
                }
                else if (nRead == 2)
                {
                    iv.SetImageResource(Resource.Drawable.yellowbulletenq);
                }
                else if (nRead == 0)
                {
                    iv.SetImageResource(Resource.Drawable.redbullet);
                }
            }

            if (Vacancies.screen != 0)
            {
                // Agencies 3079 and 3061 tint favourite bullets yellow instead of using the theme
                // tint.
                if (nRead == 0 && (Vacancies.nAgency == 3079 || Vacancies.nAgency == 3061))
                {
                    iv.SetColorFilter(Color.Yellow, PorterDuff.Mode.Multiply);
                }
                else
                {
                    iv.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
                }
            }


            if (Vacancies.nAgency == 3245)
            {
                TextView title2 = view.FindViewById(Resource.Id.jobtitle) as TextView;
                TextView location = view.FindViewById(Resource.Id.jobtitle2) as TextView;
                TextView tvSalary = view.FindViewById(Resource.Id.TextView5) as TextView;

                title2.SetText(job.Title, TextView.BufferType.Normal);
                location.SetText(job.Location, TextView.BufferType.Normal);
                location.SetTextColor(Vacancies.TextColor);
                tvSalary.SetTextColor(Vacancies.TextColor);
                title2.SetTextColor(Vacancies.TextColor);
                title2.SetTypeface(null, TypefaceStyle.Bold);

                // Slashes become " Per ", so "£25k - £30k/Year" shows as "£25k - £30k Per Year" on
                // a light grey padded background. An empty salary gets no span.
                string st = getsalary(job).Replace("/", " Per ");
                int pad = 10;
                tvSalary.SetPadding(pad, pad, pad, pad);
                ISpannable span = new SpannableStringBuilder(st);
                if (span.Length() > 0)
                    span.SetSpan(new PaddingBackgroundColorSpan(Color.LightGray,pad), 0, span.Length() - 1, SpanTypes.ExclusiveExclusive);
                tvSalary.SetText(span, TextView.BufferType.Normal);

                if (!bPhone)
                {
                    title2.TextSize = 18;
                    location.TextSize = 18;
                    tvSalary.TextSize = 18;
                }
                else
                {
                    title2.TextSize = 12;
                    location.TextSize = 12;
                    tvSalary.TextSize = 12;
                }
            }
            else if (Vacancies.nAgency == 3049)
            {
                TextView title2 = view.FindViewById(Resource.Id.jobtitle) as TextView;
                TextView location = view.FindViewById(Resource.Id.TextView3) as TextView;

                title2.SetText(job.Title, TextView.BufferType.Normal);
                location.SetTextColor(Vacancies.TextColor);
                title2.SetTextColor(Vacancies.TextColor);
                title2.SetTypeface(null, TypefaceStyle.Bold);

                
                string st = "";
                // Collects the titles of the categories linked to this job through CatJobs, one
                // per line in row order. A row whose category cannot be read adds nothing.
                CSList<CatJobs> Rows = CatJobs.All().Where("JobID = " + job.JobID);
                for (int i = 0; i < Rows.CountFast; i++)
                {
                    JobCat jobCat = JobCat.ReadSafe(Rows[i].CatID);
                    if (jobCat != null)
                    if (i > 0)
                    {
                        st += "\n" + jobCat.Title;
                    }
                    else
                    {
                        st += jobCat.Title;
                    }

                }
            
                
                // In this layout the headline view holds the category list, not the headline.
                title.SetText(st, TextView.BufferType.Normal);
                location.SetText(job.Location, TextView.BufferType.Normal);

                if (!bPhone)
                {
                    title2.TextSize = 22;
                    location.TextSize = 18;
                }
                else
                {
                    title2.TextSize = 16;
                    location.TextSize = 12;
                }
            }

            else if (Vacancies.nAgency == 3032)
            {
                // Agency 3032 fills in only the headline, followed by two blank lines.
                title.SetText(job.Headline + "\n\n", TextView.BufferType.Normal);
            }
            else
            {

                TextView Date = view.FindViewById(Resource.Id.TextView2) as TextView;
                TextView title2 = view.FindViewById(Resource.Id.jobtitle) as TextView;
                TextView location = view.FindViewById(Resource.Id.TextView3) as TextView;
                TextView tvSalary = view.FindViewById(Resource.Id.TextView4) as TextView;

                if (Vacancies.nAgency == 3257)
                {
                    // Agencies 3257 and 3263 show the job body instead of the headline. Only the
                    // tags and entities listed here are removed, by plain text replacement, and
                    // any other markup stays.
                    string st3 = job.Body.Replace("</p>", "").Replace("<p>", "").Replace("</sup>", "").Replace("<sup>", "").Replace("</h1>", "").Replace("<h1>", "").Replace("&amp;","&").Replace("<br />","").Replace("<br>","").Replace("&ndash;","-").Replace("</strong>","").Replace("<strong>","").Replace("&#160;"," ");
                    title.SetText(st3, TextView.BufferType.Normal);
                }
                else if (Vacancies.nAgency == 3263)
                {
                    string st3 = job.Body.Replace("</p>", "").Replace("<p>", "").Replace("</sup>", "").Replace("<sup>", "").Replace("</h1>", "").Replace("<h1>", "").Replace("&amp;","&").Replace("<br />","").Replace("<br>","").Replace("&ndash;","-").Replace("</strong>","").Replace("<strong>","").Replace("&#160;"," ");
                    title.SetText(st3, TextView.BufferType.Normal);
                }
                else
                {
                    title.SetText(job.Headline + "\n\n", TextView.BufferType.Normal);
                }
                
                string stlocation = job.Location;

                // For these agencies, a location longer than 30 characters on a phone, or 60
                // elsewhere, is cut. For example, a 45-character location on a phone shows its
                // first 30 characters followed by "...".
                if (Vacancies.nAgency == 3263 || Vacancies.nAgency == 3090 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252)
                {
                    int nFindAmount = 30;
                    if (!bPhone)
                        nFindAmount = 60;

                    if (stlocation.Length > nFindAmount)
                    {
                        stlocation = stlocation.Substring(0, nFindAmount) + "...";
                    }
                }
                // The date format depends on the agency: day, month and two-digit year for 3007,
                // month before day for 3168, and day and month for all others.
                if (Vacancies.nAgency == 3007)
                {
                    Date.SetText(job.Date.ToString("dd MMM yy"), TextView.BufferType.Normal);
                }
                else if (Vacancies.nAgency == 3168)
                {
                    Date.SetText(job.Date.ToString("MMM dd"), TextView.BufferType.Normal);
                }
                else
                {
                    Date.SetText(job.Date.ToString("dd MMM"), TextView.BufferType.Normal);
                }

                if (Vacancies.nAgency == 3263)
                {
                    // For 3263, a job whose Date equals its Expires shows "ASAP" instead of the
                    // date just written.
                    if (job.Date == job.Expires)
                    {
                        Date.SetText("ASAP", TextView.BufferType.Normal);
                    }
                }
                title2.SetText(job.Title.Replace("&amp;", "&"), TextView.BufferType.Normal);
                title2.SetTypeface(null, TypefaceStyle.Bold);


                location.SetText(stlocation, TextView.BufferType.Normal);

                // The salary view is written only when Vacancies.bSalary is set.
                if (Vacancies.bSalary)
                {
                    tvSalary.SetText(getsalary(job), TextView.BufferType.Normal);
                }

                if (Vacancies.nAgency == 3050)
                {
                    location.SetTypeface(null, TypefaceStyle.Bold);
                }


                // These per-agency changes run after the texts above, so they override them: 3088
                // hides the headline, 3082 hides date and salary, and 3110 hides the date and puts
                // the unstripped body in the headline view.
                if (Vacancies.nAgency == 3088)
                {
                    title.Visibility = ViewStates.Gone;
                }

                if (Vacancies.nAgency == 3082)
                {
                    Date.Visibility = ViewStates.Gone;
                    tvSalary.Visibility = ViewStates.Gone;
                }
                if (Vacancies.nAgency == 3110)
                {
                    Date.Visibility = ViewStates.Gone;
                    title.SetText(job.Body, TextView.BufferType.Normal);
                }

                // Agency 3246 colours the job title with the theme tint; all other agencies use
                // TitleColor.
                if (Vacancies.nAgency == 3246)
                {
                    title2.SetTextColor(Vacancies.TintColor);
                }
                else
                {
                    title2.SetTextColor(Vacancies.TitleColor);
                }
                tvSalary.SetTextColor(Vacancies.TextColor);
                Date.SetTextColor(Vacancies.TextColor);
                location.SetTextColor(Vacancies.TextColor);

                if (!bPhone)
                {
                    title2.TextSize = 22;
                    Date.TextSize = 18;
                    location.TextSize = 18;
                    tvSalary.TextSize = 18;
                }
                else
                {
                    title2.TextSize = 16;
                    Date.TextSize = 12;
                    location.TextSize = 12;
                    tvSalary.TextSize = 12;
                }

            }

            // Runs after every agency branch, so the headline view always ends up in HeadlineColor
            // at 18 or 12 whatever the branch wrote.
            title.SetTextColor(Vacancies.HeadlineColor);

            if (!bPhone)
            {
                title.TextSize = 18;
            }
            else
            {
                title.TextSize = 12;
            }


            // Agencies 3246 and 3245 also keep the layout's own arrow image.
            if (Vacancies.nAgency != 3246 && Vacancies.nAgency != 3245)
            {
                iv2.SetImageResource(Resource.Drawable.nextblue);
                if (Vacancies.screen != 0)
                {
                    iv2.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
                }
            }
            return view;
        }

        public Job GetItemAtPosition(int position)
        {
            // Reads the Job again by id rather than returning an object kept from GetView.
            return Job.ReadSafe(items[position].JobID);
        }


    }

    [Activity(WindowSoftInputMode = Android.Views.SoftInput.AdjustPan, Label = "")]
    public class vehicledetails : MonoDroid.Dialog.DialogActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // An empty Vehicle is created first because every field below takes its starting value
            // from it.
            if (Vacancies.ExpenseClaim.Vehicle == null)
            {
                Vacancies.ExpenseClaim.Vehicle = new Vehicle();
            }

            var Make = new MonoDroid.Dialog.EntryElement("Make", Vacancies.ExpenseClaim.Vehicle.strMake, Resource.Layout.splitentry);
            var Model = new MonoDroid.Dialog.EntryElement("Model", Vacancies.ExpenseClaim.Vehicle.strModel, Resource.Layout.splitentry);
            // Engine CC and Milometer are numeric fields that show their current values as text.
            var Engine = new MonoDroid.Dialog.EntryElement("Engine CC", Vacancies.ExpenseClaim.Vehicle.EngineCC.ToString()) {Numeric=true};
            var Reg = new MonoDroid.Dialog.EntryElement("Registration No", Vacancies.ExpenseClaim.Vehicle.strReg, Resource.Layout.splitentry);
            var Milo = new MonoDroid.Dialog.EntryElement("Milometer", Vacancies.ExpenseClaim.Vehicle.Milometer.ToString()) { Numeric = true };

            // Root is built before base.OnCreate; the lookups of lineC and btnSave come only after
            // that call.
            Root = new MonoDroid.Dialog.RootElement("Vehicle Details") {
                new MonoDroid.Dialog.Section("") {
                    Make,Model,Engine,Reg,Milo
                }, 
            };

            base.OnCreate(bundle);

            View lineC= FindViewById<View>(Resource.Id.lineC);

            lineC.SetBackgroundColor(Vacancies.TintColor);

            Button btnSave = FindViewById<Button>(Resource.Id.btnSaveE);

            btnSave.SetTextSize(Android.Util.ComplexUnitType.Pt, 6);
            helper.ButtonColor(btnSave);
            btnSave.Visibility = ViewStates.Visible;

          

            // The fields are copied to the claim's Vehicle first. The claims are saved and the
            // screen closed only when IsValid passes; otherwise the screen stays open.
            btnSave.Click += delegate
            {
                Vacancies.ExpenseClaim.Vehicle.strMake = Make.Value;
                Vacancies.ExpenseClaim.Vehicle.strModel = Model.Value;
                Vacancies.ExpenseClaim.Vehicle.strReg = Reg.Value;
                int engineCC;
                // Text that does not parse as a whole number stores 0; the same holds for the
                // milometer below.
                int.TryParse(Engine.Value, out engineCC);
                Vacancies.ExpenseClaim.Vehicle.EngineCC = engineCC;
                int milometer;
                int.TryParse(Milo.Value, out milometer);
                Vacancies.ExpenseClaim.Vehicle.Milometer = milometer;

                if (Vacancies.ExpenseClaim.Vehicle.IsValid())
                {
                    DefaultExpenses.Save();
                    Finish();
                }
            };
        }


    }

    [Activity(Label ="")]

    public class VideoImage : ActivityA
    {

        protected override void OnCreate(Bundle bundle)
        {
            // Below API 11 the title bar is removed; RequestWindowFeature has to run before
            // SetContentView.
            if ((int)Build.VERSION.SdkInt < 11)
            {
                this.RequestWindowFeature(WindowFeatures.NoTitle);
            }
            SetContentView(Resource.Layout.VideoImageView);
            base.OnCreate(bundle);

            // The video comes from the launching intent's data URI and starts playing straight
            // away.
            Uri u = Intent.Data;

            VideoView vid = FindViewById<VideoView>(Resource.Id.video);

            vid.SetVideoURI(u);
            vid.Start();
        }


    }
}
