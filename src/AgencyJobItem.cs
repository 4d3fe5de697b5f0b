/*
 * Shows one stored job in a WebView and wires up what a candidate can do with it: apply, cancel an
 * application, share by email or tweet, ask for a call back, refer, mark a favourite and open a
 * pay calculator. OnCreate picks a layout, reads the job named by Vacancies.JobID and attaches the
 * click handlers. OnResume then calls Reload, which builds the job HTML, loads it and rebinds the
 * apply button to either applying or cancelling. Most state is shared through static Vacancies
 * fields such as signedin, cancancel, cancelled, AppID and status, and updateVac derives the flags
 * from the saved application list. Links inside the page are caught by the nested WebViewClientEx
 * and sent back to this activity. All plain messages go through one reusable dialog that
 * showCustomDialog and OnPrepareDialog fill in.
 */
using System;

using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Widget;
using Android.Webkit;
using datamap;
using System.Linq;
using Android.Text;
using Android.Views;
using Android.Content;
using System.IO;
using Android.Graphics;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Newtonsoft.Json;
using System.Web;


namespace belreria
{
    [Activity(Label = "")]			
	public partial class AgencyJobItem : ActivityA 
	{
		/// <summary>
		/// Holds the message dialog once OnPrepareDialog has prepared it, so dismissDialog can
		/// close it before another dialog opens. It stays null until the message dialog has been
		/// shown once, and the other dialog ids never store themselves here.
		/// </summary>
		protected Dialog currentDialog;
		/// <summary>
		/// Text for the next dialog. showCustomDialog, shareIt and the apply helpers set it just
		/// before ShowDialog; OnPrepareDialog and OnCreateDialog read it, and the message dialog's
		/// OK handler checks it for a ring-number prompt.
		/// </summary>
		private string dialogMessage;
		/// <summary>
		/// Dialog id for the general message box. It must stay different from ids 1, 3, 4 and 8,
		/// which OnCreateDialog builds as other dialogs.
		/// </summary>
		protected const int MESSAGE_DIALOG = 2;

        /// <summary>
        /// The job on screen, read in OnCreate from Vacancies.JobID. The nested web client reaches
        /// it through the activity, so it must be set before any page loads or link is tapped.
        /// </summary>
        public datamap.Job item;
        WebView webItem;
        /// <summary>
        /// The click handlers are kept in fields so Reload can remove and re-add the same delegate
        /// instances with -= and +=. A lambda written anew on each reload could not be removed, and
        /// repeated reloads would stack duplicate handlers on one button.
        /// </summary>
        EventHandler handleshare;
        EventHandler handleapply;
        EventHandler handlecancel;
        EventHandler handletweet;
        EventHandler handlepayslip;
        EventHandler handlerefer;
        EventHandler handlecallme;

        /// <summary>
        /// Formats the job's pay as display text: currency symbol, amount or range, and a period
        /// suffix. Amounts from 1001 up are shown in thousands. For example, GBP with type 5, min
        /// 25000 and max 30000 gives 25000/1000 = 25; the "###.#" format drops the empty decimal,
        /// so the result is "£25k - £30k/Year". It returns an empty string when salaries are
        /// hidden, or when there is no figure and no negotiable label.
        /// </summary>
        string getsalary(datamap.Job jb)
        {
            // Vacancies.bSalary turns off all salary text; the 3246 header then simply has an
            // empty blue line.
            if (!Vacancies.bSalary) return "";
            string strS = "/Day";
            string strB = "";
            if (jb.CurrCode == "GBP") strB = "£";
            if (jb.CurrCode == "EUR") strB = "€";
            if (jb.CurrCode == "USD" || jb.CurrCode == "CAD" || jb.CurrCode == "AUD" || jb.CurrCode == "NZD" || jb.CurrCode == "SGD") strB = "$";
            if (jb.CurrCode == "DKK" || jb.CurrCode == "SEK" || jb.CurrCode == "NOK") strB = "kr";
            if (jb.CurrCode == "PLN") strB = "zł";
            if (jb.CurrCode == "ANG") strB = "ƒ";
            if (jb.CurrCode == "RUB") strB = "руб";
            // A code with no symbol above falls back to its own lower-case code, so "CHF" becomes
            // "chf".
            if (strB == "") strB = jb.CurrCode.ToLower();
            // This runs before any return below, so Vacancies.current always holds the symbol of
            // the last job formatted, even when the function returns an empty string.
            Vacancies.current = strB;
            // A MaxSalary of zero means no figure is set. With bNeg on, the result is the symbol
            // plus "Neg", or "MRKT" when nAgency is 3168; otherwise it is empty.
            if (jb.MaxSalary == 0)
            {
                if (Vacancies.bNeg)
                {
                    string strNeg = "Neg";
                    if (Vacancies.nAgency == 3168) strNeg = "MRKT";	 
                    return strB + strNeg;
                }
                return "";
            }
            // Types 1, 3, 4 and 5 map to hour, week, month and year. Type 2 and any other value
            // keep the "/Day" default set above.
            if (jb.SalaryType == 1) strS = "/Hour";
            if (jb.SalaryType == 3) strS = "/Week";
            if (jb.SalaryType == 4) strS = "/Month";
            if (jb.SalaryType == 5) strS = "/Year";
            // For agency 3010 a range from 1001 up is shown as an OTE figure with no period
            // suffix. For example, min 30000 and max 45000 in GBP give "£30k(£45k OTE)".
            if (Vacancies.nAgency == 3010)
            {
                if (jb.MinSalary > 1000)
                {
                    if (jb.MinSalary == jb.MaxSalary) return strB + (jb.MinSalary / 1000).ToString("###.#") + "k" + strS;
                    return strB + (jb.MinSalary / 1000).ToString("###.#") + "k(" + strB + (jb.MaxSalary / 1000).ToString("###.#") + "k OTE)";
                }
                if (jb.MinSalary == jb.MaxSalary) return strB + jb.MinSalary.ToString("##.##") + strS;
                return strB + jb.MinSalary.ToString("##.##") + " - " + strB + jb.MaxSalary.ToString("##.##") + strS;
            }
                
            // Only MinSalary is tested against 1000. A job with min 900 and max 1200 therefore
            // takes the plain path and shows "£900 - £1200" with the period suffix, not thousands.
            if (jb.MinSalary > 1000)
            {
                if (jb.MinSalary == jb.MaxSalary) return strB + (jb.MinSalary / 1000).ToString("###.#") + "k" + strS;
                return strB + (jb.MinSalary / 1000).ToString("###.#") + "k - " + strB + (jb.MaxSalary / 1000).ToString("###.#") + "k" + strS;
            }
            // Equal min and max give one figure, so a 12.5 hourly rate shows as "£12.5/Hour". The
            // "##.##" format prints at most two decimals and no trailing zeros.
            if (jb.MinSalary == jb.MaxSalary) return strB + jb.MinSalary.ToString("##.##") + strS;
            return strB + jb.MinSalary.ToString("##.##") + " - " + strB + jb.MaxSalary.ToString("##.##") + strS;
        }

        /// <summary>
        /// Derives this job's application flags from Vacancies.status. If an application for
        /// item.JobID is listed, cancancel becomes true and AppID keeps its APPLICATIONID for a
        /// later cancel request. It only ever sets flags and never clears them when the job is
        /// absent, so callers reset cancancel and cancelled first, as OnResume and the apply dialog
        /// do.
        /// </summary>
        protected void updateVac()
        {
            if (Vacancies.status != null && Vacancies.status.data != null)
            {
                retap rt = Vacancies.status.data.Where(p => p.JOBID == item.JobID).FirstOrDefault();
                if (rt != null)
                {
                    Vacancies.cancancel = true;
                    Vacancies.AppID = rt.APPLICATIONID.ToString();
                    // A status entry with code 8 on this application turns the state into
                    // cancelled with no cancel allowed. The apply button then shows the cancelled
                    // image and is disabled.
                    var stt = rt.statuses.Where(k => k.status == 8).FirstOrDefault();
                    if (stt != null)
                    {
                        Vacancies.cancancel = false;
                        Vacancies.cancelled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the shared application flags when the screen leaves view, so the next job opened
        /// does not inherit this job's apply or cancel state. OnResume rebuilds them for a
        /// signed-in user.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();
            Vacancies.bApplied = false;
            Vacancies.cancancel = false;
            Vacancies.cancelled = false;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // bApplied is raised when an application has just finished. Its Success value decides
            // whether cancel is offered, and strMessage is shown to the user before the status
            // list is checked for this job.
            if (Vacancies.bApplied)
            {
                Vacancies.bApplied = false;
                Vacancies.cancancel = Vacancies.Success;
                showCustomDialog(Vacancies.strMessage);
                updateVac();
            }
            else if (Vacancies.signedin)
            {
                Vacancies.cancancel = false;
                Vacancies.cancelled = false;
                updateVac();
            }
            // Reload runs on every resume, so the page and the apply button always match the flags
            // just computed. OnCreate itself never loads the page; the Android lifecycle calls
            // OnResume right after it.
            this.Reload();
        }

        /// <summary>
        /// Returns the job body with the hidden related-jobs element cut out. The opening marker is
        /// 20 characters long, and r + 14 skips the 14-character closing tag. For example,
        /// "ab&lt;job_related hidden&gt;X1,Y2&lt;/job_related&gt;cd" becomes "abcd". It also clears
        /// Vacancies.strLinked, so no linked-job query from an earlier job is left behind.
        /// </summary>
        public string strip()
        {
            string ret = item.Body;
            string body = "";
            body = item.Body;
            int pos = body.IndexOf("<job_related hidden>");
            Vacancies.strLinked = "";
            if (pos != -1)
            {
                pos = pos + 20;
                int r = body.IndexOf("<", pos);
                ret = body.Substring(0, pos - 20) + body.Substring(r + 14);
            }
            return ret;
        }
        /// <summary>
        /// Like strip, it removes the related-jobs element, but it also turns the element's
        /// reference list into a SQL condition in Vacancies.strLinked. It then prepends the decoded
        /// title and a rule. Email sharing uses this even when the body has no such element, in
        /// which case it just adds the title.
        /// </summary>
        public string build()
        {
            string ret = item.Body;
            string body = "";
            body = item.Body;
            int pos = body.IndexOf("<job_related hidden>");
            Vacancies.strLinked = "";
            if (pos != -1)
            {
                pos = pos + 20;
                int r = body.IndexOf("<", pos);
                ret = body.Substring(0, pos - 20) + body.Substring(r + 14);
                // The text between the marker and the next '<' is the comma-separated list of
                // references.
                string strWords = body.Substring(pos, (r - pos));
                string[] items = strWords.Split(',');
                string strQ = "";
                // Every item but the last ends with "or". So "A1,B'2" becomes " reference like
                // 'A1!%' or  reference like 'B''2!%' ". Single quotes are doubled to stay inside
                // the SQL string literal, and each pattern matches references that start with the
                // item followed by '!'.
                for (int i = 0; i < items.Length - 1; i++)
                {
                    strQ = strQ + " reference like '" + items[i].Replace("'", "''") + "!%' or ";
                }
                strQ = strQ + " reference like '" + items[items.Length - 1].Replace("'", "''") + "!%' ";
                Vacancies.strLinked = strQ;
                // Counts local jobs matching the condition. strLinked is kept only when at least
                // one such job exists, so an empty strLinked always means no linked jobs.
                int nH = Vici.CoolStorage.CSDatabase.GetScalar<int>("select Count(job.JobID) from job  where  " + strQ);
                if (nH == 0)
                {
                    Vacancies.strLinked = "";
                }
            }
            // The title has "&amp;" decoded and goes above a horizontal rule. The 3049 page and
            // every share email therefore start with the job title.
            ret = item.Title.Replace("&amp;", "&") + "<hr/>" + ret;
            return ret;
        }
        /// <summary>
        /// Builds the job page and loads it into webItem, then restyles the native button bar and
        /// rebinds the apply button from the current cancancel and cancelled flags. OnResume calls
        /// it, and the cancel paths call it after changing those flags.
        /// </summary>
        public void Reload()
        {
            string body = "";
            body = item.Body;
            // Viewed moves from 1 to 2 only once. The current category's job count drops by one on
            // that first view and is saved, so reopening the job does not lower the count again.
            if (item.Viewed == 1)
            {
                item.Viewed = 2;
                item.Save();
                if (Vacancies.currentCat != null)
                {
                    Vacancies.currentCat.Jobs = Vacancies.currentCat.Jobs - 1;
                    Vacancies.currentCat.Save();
                    Vacancies.reduceforjob(0);
                }
            }
            // Agency 3049 shows the output of build (title, rule and body, with linked jobs
            // prepared), while 3091 only strips the related-jobs element. All other agencies show
            // the stored body unchanged.
            if (Vacancies.nAgency == 3049)
            {
                body = build();
            }

            if (Vacancies.nAgency == 3091)
            {
                body = strip();
            }
            string styleT = "";
            string styleF = "";
            // The font file resolves from app assets because the page is loaded with the asset
            // folder as its base URL. styleF also goes onto the outer font tag below.
            if (Vacancies.nAgency == 3151)
            {
                styleT = "<style>@font-face {font-family:Lato; src:url('file:///android_asset/Lato-Bold.ttf');   }</style>";
                styleF = "face='Lato'";
            }
            string image = "";
            if (Vacancies.nAgency == 3139)
            {
                // A relative image name, also resolved against the asset base URL, shown above the
                // body for agency 3139.
                image = "<img src='LatestJobs.jpg' Width='100%'/>";
            }

            if (Vacancies.nAgency == 3246)
            {
                string strJ = "Long Term Contract";
                if (item.JobType != 1) strJ = "Permanent";
                // The reference shown is cut at its first '!', so "R123!7" displays as "#R123". A
                // reference here is expected to contain '!'. The job type is "Long Term Contract"
                // only when JobType is 1.
                image = "<font face=\"" + styleF + "\"><p><b>" + item.Title.Replace("&amp;", "&") + "</b><br/>" + item.Location + "<br/>" + strJ + "<br/><font color='blue'>" + getsalary(item) + "</font><hr/>#" + item.Reference.Substring(0, item.Reference.IndexOf('!')) + "<br/>" + item.Date.ToString("MMMM dd, yyyy") + "</p></font>";
                string strB = "<div style ='position: relative; left:-5px'><center>";
                if (Vacancies.cancancel)
                {
                    strB = strB + "<p style='margin: 4px;'><a href='link://#contact'><img src='ContactUs.png' width='305' height='45' border='0' /></a></p></center></div>";
                }

                else
                {
                    strB = strB + "<p style='margin: 4px;'><a href='link://#apply'><img src='ApplyJob.png' width='305' height='45' border='0' /></a></p>";
                    strB = strB + "<p style='margin: 4px;'><a href='link://#contact'><img src='ContactUs.png' width='305' height='45' border='0' /></a></p></center></div>";
                }
                body = body + strB + "<br/><br/><br/><br/><br/>";
            }
            // The text colour is written as six hex digits by dropping the alpha byte. For
            // example, ARGB 0xFF336699 formats as "ff336699", is uppercased and then trimmed to
            // "336699". The asset base URL lets the relative images and fonts above load.
            webItem.LoadDataWithBaseURL("file:///android_asset/", image + styleT + "<font " + styleF + " color='#" + Vacancies.TextColor.ToArgb().ToString("x").ToUpper().Substring(2) + "'>" + body + "</font>", "text/html", "utf-8", "");
            // Everything below works on the native button bar, which the 3246 layout does not
            // have.
            if (Vacancies.nAgency != 3246)	
            {
                
                var btnApply = FindViewById<ImageButton>(Resource.Id.btnApply);
                var btntable = FindViewById<TableLayout>(Resource.Id.btntable);
                // The bar starts with the theme's ButtonColor and then takes per-agency overrides.
                // They are the same colours OnCreate sets, so the bar keeps them after each
                // reload.
                btntable.SetBackgroundColor(Vacancies.ButtonColor);
                if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3172 || Vacancies.nAgency == 3007 || Vacancies.nAgency == 3258 || Vacancies.nAgency == 3257) btntable.SetBackgroundColor(Color.White);
                if (Vacancies.nAgency == 2997) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#2b4454"));
                if (Vacancies.nAgency == 3267 || Vacancies.nAgency == 3278) btntable.SetBackgroundColor(Color.White);
                if (Vacancies.nAgency == 3245) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#f6f6f6"));
                if (Vacancies.nAgency == 3240 || Vacancies.nAgency == 3263 || Vacancies.nAgency == 3221) btntable.SetBackgroundColor(Color.White);
                if (Vacancies.nAgency == 3198) btntable.SetBackgroundColor(Android.Graphics.Color.Black);
                if (Vacancies.nAgency == 3142) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#db7b39"));
                if (Vacancies.nAgency == 3038) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e5eff6"));
                if (Vacancies.nAgency == 3050) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#098ec4"));
                if (Vacancies.nAgency == 3139) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ececec"));
                if (Vacancies.nAgency == 3132) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#1e263a"));
                if (Vacancies.nAgency == 3140) btntable.SetBackgroundColor(Android.Graphics.Color.White);
                if (Vacancies.nAgency == 3156) btntable.SetBackgroundColor(Android.Graphics.Color.Transparent);
                if (Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#818384"));
                if (Vacancies.nAgency == 3008) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#86ac3f"));
                if (Vacancies.nAgency == 3280) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#053b93"));
                // A cancelled application shows its image and disables the button, so none of its
                // click handlers can fire.
                if (Vacancies.cancelled)
                {
                    btnApply.SetImageResource(Resource.Drawable.cancelled);
                    btnApply.Enabled = false;
                }
                // When the job can be cancelled, the apply handler is removed and the cancel
                // handler is attached exactly once. Removing before adding keeps one subscription
                // however often Reload runs.
                if (!Vacancies.cancelled && Vacancies.cancancel)
                {
                    btnApply.SetImageResource(Resource.Drawable.cancel);
                    btnApply.Click -= handleapply;
                    btnApply.Click -= handlecancel;
                    btnApply.Click += handlecancel;
                }
                else
                {
                    btnApply.Click -= handleapply;
                    btnApply.Click += handleapply;
                }
                // The pay calculator only handles GBP jobs with a salary. Its button is greyed out
                // otherwise, which matches the guards in handlepayslip.
                if (Vacancies.bPayslip)
                {
                    var btnPay = FindViewById<ImageButton>(Resource.Id.btnPay);
                    if (item.MaxSalary == 0 || item.CurrCode != "GBP")
                    {
                        btnPay.SetImageResource(Resource.Drawable.calc2);
                        btnPay.Enabled = false;
                    }
                }
            }
        }
        protected override void OnCreate(Bundle bundle)
		{
			// On devices below API level 11 the title bar is removed. Android needs this request
			// before SetContentView.
			if ((int)Android.OS.Build.VERSION.SdkInt < 11) RequestWindowFeature(WindowFeatures.NoTitle);
            
            // Agency 3246 gets its own layout with no button table, which is why later code skips
            // the table and native buttons for it. Payslip mode gets a layout that includes
            // btnPay.
            if (Vacancies.nAgency == 3246)
            {
                SetContentView(Resource.Layout.JobitemAsplundh);
            }
			else if(Vacancies.bPayslip)
                SetContentView (Resource.Layout.Jobitem_Payslip);
			else
            {
                SetContentView(Resource.Layout.Jobitem);
                // Agencies 3139 and 3155 may have an extra favourite button. It toggles Viewed
                // between 0 and 2 like the fav icon below, but it changes the fav view's
                // background rather than its image.
                if (Vacancies.nAgency == 3139 || Vacancies.nAgency == 3155)
                {
                    var btnfav = FindViewById<ImageView>(Resource.Id.btnfav);
                    if (btnfav != null)
                    {
                        var fava = FindViewById<ImageView>(Resource.Id.fav);
                        btnfav.Click += delegate
                        {
                            string strFav = "Favourites";
                            if (item.Viewed == 0)
                            {
                                item.Viewed = 2;
                                item.Save();
                                fava.SetBackgroundResource(Resource.Drawable.fav);
                                // The message depends on nIRet: 1 selects the alternate-language
                                // text, and any other value gives the plain text with the list
                                // name appended.
                                Toast.MakeText(this, (Vacancies.nIRet == 1) ? "Tynnu oddi ffefrynnau" : "Removed from " + strFav, ToastLength.Short).Show();
                            }
                            else
                            {
                                item.Viewed = 0;
                                item.Save();
                                fava.SetBackgroundResource(Resource.Drawable.unfav);
                                Toast.MakeText(this, (Vacancies.nIRet == 1) ? "Yn ychwanegol at ffefrynnau" : "Added to " + strFav, ToastLength.Short).Show();
                            }
                        };
                    }
                }
            }
			// After the activity is recreated, the job id and the application flags come back from
			// the saved bundle rather than from whatever the statics hold now.
			if (bundle != null)
			{
				Vacancies.JobID = bundle.GetInt("JobID");
                Vacancies.cancancel = bundle.GetBoolean("cancancel");
                Vacancies.cancelled = bundle.GetBoolean("cancelled");
			}
			SetDB ();
            // The job is read only after SetDB. strJobRef is kept in the shared state because the
            // apply and call-back requests send it as the Ref parameter.
            item = Vici.CoolStorage.CSObject<datamap.Job, int>.ReadSafe(Vacancies.JobID);
            Caption = item.Title.Replace("&amp;", "&");
            Vacancies.strJobRef = item.Reference;
            // Agencies 3027, 3030 and 3049 show a fixed caption instead of the job title.
            if(Vacancies.nAgency == 3027 ||Vacancies.nAgency == 3030 || Vacancies.nAgency == 3049)
                Caption = "Job Details";
            // base.OnCreate runs only after the layout, the job and Caption are all set.
            base.OnCreate(bundle);
            var image = "";
            var viewGroup = (ViewGroup)this.Window.DecorView;
            var wvc = new WebViewClientEx();
            var top = FindViewById<View>(Resource.Id.top);
            // The top strip always takes the tint colour; the button table, on every layout except
            // 3246's, takes ButtonColor with per-agency overrides.
            top.SetBackgroundColor(Vacancies.TintColor);
            if (Vacancies.nAgency != 3246)
            {
                var btntable = FindViewById<TableLayout>(Resource.Id.btntable);
                btntable.SetBackgroundColor(Vacancies.ButtonColor);
                if (Vacancies.nAgency == 2997) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#2b4454"));
                if (Vacancies.nAgency == 3267 || Vacancies.nAgency == 3278 || Vacancies.nAgency == 3257) btntable.SetBackgroundColor(Color.White);
                if (Vacancies.nAgency == 3245) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#f6f6f6"));
                if (Vacancies.nAgency == 3240 || Vacancies.nAgency == 3263 || Vacancies.nAgency == 3221) btntable.SetBackgroundColor(Color.White);
                if (Vacancies.nAgency == 3198) btntable.SetBackgroundColor(Android.Graphics.Color.Black);
                if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3172 || Vacancies.nAgency == 3007 || Vacancies.nAgency == 3258) btntable.SetBackgroundColor(Color.White);
                if (Vacancies.nAgency == 3142) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#db7b39"));
                if (Vacancies.nAgency == 3038) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#e5eff6"));
                if (Vacancies.nAgency == 3050) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#098ec4"));
                if (Vacancies.nAgency == 3139) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ececec"));
                if (Vacancies.nAgency == 3132) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#1e263a"));
                if (Vacancies.nAgency == 3140) btntable.SetBackgroundColor(Android.Graphics.Color.White);
                if (Vacancies.nAgency == 3156) btntable.SetBackgroundColor(Android.Graphics.Color.Transparent);
                if (Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#818384"));
                if (Vacancies.nAgency == 3008) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#86ac3f"));
                if (Vacancies.nAgency == 3280) btntable.SetBackgroundColor(Android.Graphics.Color.ParseColor("#053b93"));
            }
            var fav = FindViewById<ImageView>(Resource.Id.fav);
            // Agency 3246 has a share icon in place of native share buttons. It opens dialog 8,
            // which offers email and tweet.
            if (Vacancies.nAgency == 3246)
            {
                var shareBA = FindViewById<ImageView>(Resource.Id.ShareAs);
                shareBA.Visibility = ViewStates.Visible;
                shareBA.Click += delegate
                {
                    shareIt();
                };
            }
            // The icon shows the favourite image unless Viewed is 0, when it shows the unfavourite
            // image.
            fav.SetImageResource(Resource.Drawable.fav);
            if (item.Viewed == 0)
            {
                fav.SetImageResource(Resource.Drawable.unfav);
            }
            fav.Visibility = ViewStates.Visible;
            string strF = "Favourites";
            if (Vacancies.nAgency == 3168)
                strF = "Favorites";
            // Tapping toggles Viewed between 0 and 2 and saves at once. A Viewed of 1, meaning not
            // yet viewed, is treated like 2 here, since anything other than 0 goes to the else
            // branch.
            fav.Click += delegate
            {
                if (item.Viewed == 0)
                {
                    item.Viewed = 2;
                    item.Save();
                    fav.SetImageResource(Resource.Drawable.fav);
                    Toast.MakeText(this, (Vacancies.nIRet == 1) ? "Tynnu oddi ffefrynnau" : "Removed from " + strF, ToastLength.Short).Show();
                }
                else
                {
                    item.Viewed = 0;
                    item.Save();
                    fav.SetImageResource(Resource.Drawable.unfav);
                    Toast.MakeText(this, (Vacancies.nIRet == 1) ? "Yn ychwanegol at ffefrynnau" : "Added to " + strF, ToastLength.Short).Show();
                }
            };
            // The WebView gets a chrome client for JavaScript dialogs and the custom client for
            // links. Its cache and history are cleared, so every load comes fresh from
            // LoadDataWithBaseURL.
            webItem = FindViewById<WebView>(Resource.Id.itemdes);
            webItem.SetWebChromeClient(new WebChromeClient());
            webItem.SetWebViewClient(wvc);
            webItem.Settings.JavaScriptEnabled = true;
            webItem.ClearCache(true);
            webItem.ClearHistory();
            webItem.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            // The window shows either the shared background drawable or a plain colour. OnCreate's
            // tail makes the WebView transparent on most versions so this shows through.
            if (Vacancies.bWebImages)
                viewGroup.SetBackgroundDrawable(Vacancies.background);
            else
                viewGroup.SetBackgroundColor(Vacancies.WindowColor);
            if (Vacancies.nAgency != 3246)	
            {
                var btnShare = FindViewById<ImageButton>(Resource.Id.btnShare);
                // Opens a tweet draft through any app that handles ACTION_VIEW. The title is
                // decoded from "&amp;" and then URL-encoded, and the link carries the agency
                // number as refNumber.
                handletweet = delegate 
                {
                    Android.Net.Uri uri;
                    uri = Android.Net.Uri.Parse("https://twitter.com/intent/tweet?text=New Job : " +System.Web.HttpUtility.UrlEncode(item.Title.Replace("&amp;", "&")) + "&url=https://www.jobapp.example/app?refNumber=" + Vacancies.nAgency.ToString());
                    this.StartActivity(new Intent(Intent.ActionView, uri));
                };
                btnShare.Click += handletweet;
                var btnShareB = FindViewById<ImageButton>(Resource.Id.btnShareB);
                // Shares the job by email with the title as subject and build's HTML converted to
                // styled text as body. The recipient list holds one empty address, so the user
                // fills it in.
                handleshare = delegate 
                {
                    Android.Content.Intent emailIntent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
                    // set the type to 'email'
                    emailIntent.SetType("text/html");
                    string[] emailAddress = { "" };
                    emailIntent.PutExtra(Android.Content.Intent.ExtraEmail, emailAddress);
                    emailIntent.PutExtra(Android.Content.Intent.ExtraSubject, item.Title.Replace("&amp;", "&"));
                    emailIntent.PutExtra(Android.Content.Intent.ExtraText, Html.FromHtml(build()));
                    try
                    {
                        // Without an app that can send, the chooser start throws
                        // ActivityNotFoundException and a short toast is shown instead.
                        StartActivity(Android.Content.Intent.CreateChooser(emailIntent, "Send mail..."));
                    }
                    catch (Android.Content.ActivityNotFoundException ex)
                    {
                        Toast.MakeText(this, "There are no email clients installed.", ToastLength.Short).Show();
                    }
                };
                btnShareB.Click += handleshare;

                var btnReferC = FindViewById<ImageButton>(Resource.Id.btnReferC);


                // Referring needs a signed-in user. Otherwise a register prompt is shown, and its
                // OK button leads to the sign-in screens.
                handlerefer = delegate 
                {
                    if (Vacancies.signedin)
                    {
                        Intent referT = new Intent(this, typeof(refer));
                        referT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(referT);
                    }
                    else
                    {
                        showCustomDialog(getCustomString((Vacancies.nIRet == 1) ? Resource.String.registermsgw : Resource.String.registermsg));
                    }

                };
                btnReferC.Click += handlerefer;

                if (Vacancies.bPayslip)
                {
                    var btnPay = FindViewById<ImageButton>(Resource.Id.btnPay);
                    if (item.MaxSalary == 0 || item.CurrCode != "GBP")
                    {
                        btnPay.SetImageResource(Resource.Drawable.calc2);
                        btnPay.Enabled = false;
                    }
                    // Converts the job's maximum salary to an hourly rate for the pay calculator.
                    // A day is 7.5 hours, a week 37.5, a month 150 and a year 1800. For example, a
                    // yearly 27000 gives 27000/1800 = 15.00 and a daily 120 gives 16.00.
                    // Math.Round keeps two decimals, and an unknown type leaves the previous Rate
                    // unchanged.
                    handlepayslip = delegate 
                    {
                        if (item.MaxSalary == 0) return;
                        if (item.CurrCode != "GBP") return;
                        switch (item.SalaryType)
                        {
                            case 1:
                                Vacancies.Rate = Math.Round(item.MaxSalary, 2).ToString();
                                break;
                            case 2:
                                Vacancies.Rate = Math.Round(item.MaxSalary / Convert.ToDecimal(7.5), 2).ToString();
                                break;
                            case 3:
                                Vacancies.Rate = Math.Round(item.MaxSalary / Convert.ToDecimal(37.5), 2).ToString();
                                break;
                            case 4:
                                Vacancies.Rate = Math.Round((item.MaxSalary / 150), 2).ToString();
                                break;
                            case 5:
                                Vacancies.Rate = Math.Round((item.MaxSalary / 1800), 2).ToString();
                                break;
                        }
                        // Stores 0 under the "Monthly" key through NSUserDefaults before opening
                        // payecalculator.
                        NSUserDefaults.StandardUserDefaults.SetInt(0, "Monthly");
                        Intent payT = new Intent(this, typeof(payecalculator));
                        payT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(payT);
                    };
                    btnPay.Click += handlepayslip;
                }
                var btnCall = FindViewById<ImageButton>(Resource.Id.btnCall);
                // Call-back handler. When callus is set it rings a number directly; otherwise it
                // asks the server to have someone call the signed-in user.
                handlecallme = delegate 
                {
                    string strT = "";
                    if (Vacancies.callus)
                    {
                        // Agency 3258 first offers a choice between emailing and ringing.
                        if (Vacancies.nAgency == 3258)
                        {
                            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                            alert.SetMessage("Contact Us.");
                            alert.SetPositiveButton("Email", (senderAlert, er) =>
                            {
                                Android.Content.Intent emailIntent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
                                // set the type to 'email'
                                emailIntent.SetType("text/html");
                                string[] emailAddress = { "contact@agency.example" };
                                emailIntent.PutExtra(Android.Content.Intent.ExtraEmail, emailAddress);
                                emailIntent.PutExtra(Android.Content.Intent.ExtraSubject, item.Title.Replace("&amp;", "&"));
                                emailIntent.PutExtra(Android.Content.Intent.ExtraText, Html.FromHtml(build()));
                                try
                                {
                                    StartActivity(Android.Content.Intent.CreateChooser(emailIntent, "Send mail..."));
                                }
                                catch (Android.Content.ActivityNotFoundException ex)
                                {
                                    Toast.MakeText(this, "There are no email clients installed.", ToastLength.Short).Show();
                                }
                            });
                            alert.SetNegativeButton("Ring Us", (senderAlert, er) =>
                            {
                                // Starts from a default number, then uses the number inside the
                                // body's hidden call element if there is one. That marker is 17
                                // characters long.
                                strT = "+440000000000";
                                int pos = item.Body.IndexOf("<job_call hidden>");
                                if (pos != -1)
                                {
                                    pos = pos + 17;
                                    int r = item.Body.IndexOf("<", pos);
                                    // Spaces are removed and the number is turned into
                                    // international form. "00" becomes "+", and a single leading
                                    // "0" becomes "+44", so "0 20 1234" turns into "+44201234".
                                    strT = item.Body.Substring(pos, (r - pos)).Trim().Replace(" ", "");
                                    // Substring throws when fewer than two characters remain. The
                                    // catch then falls back to the default number.
                                    try
                                    {
                                        if (strT.Substring(0, 2) == "00")
                                        {
                                            strT = "+" + strT.Substring(2);
                                        }
                                        else
                                        {
                                            if (strT.Substring(0, 1) == "0")
                                            {
                                                strT = "+44" + strT.Substring(1);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        strT = "+440000000000";
                                    }

                                }
                                // Devices that cannot place calls only show the number. The OK
                                // button of that message skips the sign-in redirect because the
                                // text contains "Please Ring".
                                if (!Vacancies.IsPhone(this))
                                {
                                    showCustomDialog("Please Ring " + strT);
                                }
                                else
                                {
                                    Intent callIntentT = new Intent(Intent.ActionCall);
                                    callIntentT.SetData(Android.Net.Uri.Parse("tel:" + strT));

                                    StartActivity(callIntentT);
                                }
                            });

                            alert.Show();
                        }
                        else
                        {
                            // Other agencies ring the first office's telephone, so the agency
                            // record needs at least one office.
                            datamap.Agency ag = Vici.CoolStorage.CSObject<datamap.Agency, int>.ReadSafe(Vacancies.nAgency);
                            if (!Vacancies.IsPhone(this))
                            {

                                showCustomDialog("Please Ring " + ag.Offices[0].Telephone);
                            }
                            else
                            {
                                strT = ag.Offices[0].Telephone;
                                // For agencies 3258, 3056 and 3098 the body's hidden call number
                                // replaces the office number, normalised the same way as above but
                                // without the fallback catch.
                                if (Vacancies.nAgency == 3258 || Vacancies.nAgency == 3056 || Vacancies.nAgency == 3098)
                                {
                                    int pos = item.Body.IndexOf("<job_call hidden>");
                                    if (pos != -1)
                                    {
                                        pos = pos + 17;
                                        int r = item.Body.IndexOf("<", pos);
                                        strT = item.Body.Substring(pos, (r - pos)).Trim().Replace(" ", "");
                                        if (strT.Substring(0, 2) == "00")
                                        {
                                            strT = "+" + strT.Substring(2);
                                        }
                                        else
                                        {
                                            if (strT.Substring(0, 1) == "0")
                                            {
                                                strT = "+44" + strT.Substring(1);
                                            }
                                        }
                                    }
                                }
                                Intent callIntent = new Intent(Intent.ActionCall);
                                callIntent.SetData(Android.Net.Uri.Parse("tel:" + strT));

                                StartActivity(callIntent);
                            }
                        }
                        return;
                    }

                    // With no callus, a call back is requested from the server for the signed-in
                    // user, whose record is always row 1.
                    if (Vacancies.signedin)
                    {
                        datamap.User ous = Vici.CoolStorage.CSObject<datamap.User, int>.ReadSafe(1);
                        if (ous != null)
                        {
                            Vacancies.strGUID = ous.GUID;
                            // A call back needs a phone number. Dialog 4 explains this, and its
                            // Close button opens the profile screen.
                            if (string.IsNullOrEmpty(Vacancies.strPhoneNo) || Vacancies.strPhoneNo == "Not Supplied")
                            {
                                ShowDialog(4);

                            }
                            else
                            {
                                // Sends the CallJob request with the user GUID, device id and
                                // URL-encoded job reference, and posts the current filters. An
                                // empty reply is treated as no connection.
                                string strRet = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=CallJob&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId + "&Ref=" + HttpUtility.UrlEncode(Vacancies.strJobRef), "Filters", Vacancies.SendFilters());
                                if (string.IsNullOrEmpty(strRet))
                                {

                                    showCustomDialog("There has been a problem. No connection?");
                                }
                                else
                                {
                                    datamap.deviceresult myd = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.deviceresult>(strRet);
                                    string strMess = "One of our consultants will call you shortly";
                                    // errorCode 0 means success; otherwise the server's own
                                    // errorMessage is shown.
                                    if (myd.errorCode != 0) strMess = myd.errorMessage;
                                    showCustomDialog(strMess);
                                }
                            }
                        }
                    }
                    else 
                    {
                        showCustomDialog(getCustomString((Vacancies.nIRet == 1) ? Resource.String.callmwarnw : Resource.String.callmwarn));
                    }
                    return;

                };
                btnCall.Click += handlecallme;
                var btnApply = FindViewById<ImageButton>(Resource.Id.btnApply);
                // Apply handler. It needs a signed-in user and either sends them to choose a CV or
                // opens a no-CV dialog.
                handleapply = delegate 
                {
                    if (Vacancies.signedin)
                    {
                        // Agency 3108 first checks that every extra detail stored under
                        // "ExtraGeneral" has a value, and stops at the first empty one.
                        if (Vacancies.nAgency == 3108)
                        {
                            string strs = NSUserDefaults.StandardUserDefaults.StringForKey("ExtraGeneral");
                            if (!String.IsNullOrEmpty(strs))
                            {
                                foreach (Newtonsoft.Json.Linq.JToken eu in (JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JContainer>(strs)))
                                {
                                    string[] es = eu.ToString().Split(':');
                                    // Each JSON property is split on ':' and its name tidied for
                                    // the message. For example, "txt_Home_Town" loses its quotes,
                                    // its underscores turn into spaces and "txt" is removed,
                                    // giving " Home Town".
                                    es[0] = es[0].Replace("\"", "").Replace("_", " ").Replace("txt", "");
                                    es[1] = es[1].Replace("\"", "").Trim();
                                    if (string.IsNullOrEmpty(es[1]))
                                    {
                                        // The message is posted through RunOnUiThread, and return
                                        // leaves the whole handler, not only the loop.
                                        RunOnUiThread(() => showCustomDialog("Please fill in your Extra Details and Update for " + es[0]));
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                RunOnUiThread(() => showCustomDialog("Please fill in your Extra Details and Update"));
                                return;
                            }
                        }
                        string strRet = "";
                        datamap.User myu = Vici.CoolStorage.CSObject<datamap.User, int>.ReadSafe(1);
                        if (myu != null)
                        {
                            Vacancies.strGUID = myu.GUID;
                            // The CV list is fetched only once. A successful reply is kept in
                            // Vacancies.myCV and written unchanged to CV.json.
                            if (Vacancies.myCV == null)
                            {
                                strRet = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + Vacancies.strGUID);
                                if (!string.IsNullOrEmpty(strRet))
                                {
                                    datamap.cvresult myc = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.cvresult>(strRet);
                                    if (myc.errorCode == 0)
                                    {
                                        Vacancies.myCV = myc;
                                        StreamWriter streamWriter1 = new StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "CV.json"));
                                        streamWriter1.Write(strRet);
                                        streamWriter1.Close();
                                    }
                                }
                            }
                            // With at least one CV the user picks one in CVList, with Select set
                            // to "true", and that screen goes on with the application.
                            if (Vacancies.myCV != null && Vacancies.myCV.data.Count > 0)   // already got a CV
                            {
                                Intent lisT = new Intent(this, typeof(CVList));
                                lisT.PutExtra("Select", "true");
                                lisT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(lisT);
                            }
                            else
                            {

                                // Without a CV, bForceApply selects dialog 3, which only offers an
                                // upload. Otherwise dialog 1 lets the user apply without a CV.
                                if (Vacancies.bForceApply) showApplyWithout2("Apply"); else showApplyWithout("Apply");
                            }
                            return;

                        }
                    }
                    else
                    {
                        showCustomDialog(getCustomString((Vacancies.nIRet == 1) ? Resource.String.registerwarnw : Resource.String.registerwarn));
                    }
                };

                // Cancel handler. It withdraws the application whose id updateVac stored in AppID,
                // then refreshes the saved status.
                handlecancel = delegate 
                {
                    if (Vacancies.signedin)
                    {
                        datamap.User ous = Vici.CoolStorage.CSObject<datamap.User, int>.ReadSafe(1);
                        if (ous != null)
                        {
                            Vacancies.strGUID = ous.GUID;

                            // The cancel request names the application by AppID. An empty reply
                            // ends the handler silently.
                            string strRet = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=cancelapply&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId + "&ID=" + Vacancies.AppID);
                            if (string.IsNullOrEmpty(strRet))
                            {
                                return;
                            }
                            datamap.statusresult1 myc = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.statusresult1>(strRet);
                            string strMess = "Your Application has been Cancelled.";
                            if (myc.errorCode != 0) strMess = myc.errorMessage;
                            // The server's answer is shown whether or not it worked. Only
                            // errorCode 0 goes on to refresh the status.
                            showCustomDialog(strMess);
                            if (myc.errorCode == 0)
                            {
                                // Reloads the whole application list, so local state matches the
                                // server after the cancel.
                                strRet = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=jobstatus&GUID=" + Vacancies.strGUID);
                                if (!string.IsNullOrEmpty(strRet))
                                {
                                    datamap.statusresult myr = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.statusresult>(strRet);
                                    if (myr.errorCode == 0)
                                    {
                                        if (myr.data != null)
                                        {
                                            if (myr.data.Count > 0)
                                            {
                                                foreach (retap myre in myr.data)
                                                {
                                                    // Each server job id is looked up among the local
                                                    // jobs and replaced by the result of the query.
                                                    int nJobid = Vici.CoolStorage.CSDatabase.GetScalar<int>(string.Format("select jobid from job where JobID='{0}'", myre.JOBID.ToString()));
                                                    myre.JOBID = nJobid;
                                                }
                                                // Entries whose id came back as 0 are removed. The
                                                // loop goes backwards so RemoveAt does not shift
                                                // entries that have not been checked yet.
                                                for (int i = myr.data.Count - 1; i >= 0; i--)
                                                {
                                                    if (myr.data[i].JOBID == 0)
                                                        myr.data.RemoveAt(i);
                                                }
                                            }
                                        }
                                        // The cleaned list is written to App.json and becomes
                                        // Vacancies.status, which updateVac reads.
                                        StreamWriter streamWriter1 = new StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "App.json"));
                                        streamWriter1.Write(Newtonsoft.Json.JsonConvert.SerializeObject(myr));
                                        streamWriter1.Close();
                                        Vacancies.status = myr;
                                        // The flags are set to cancelled before updateVac and
                                        // Reload run, so the button redraws as cancelled and
                                        // disabled.
                                        Vacancies.cancancel = false;
                                        Vacancies.cancelled = true;
                                        updateVac();
                                        Reload();
                                        if (Vacancies.cancelled) btnApply.SetImageResource(Resource.Drawable.cancelled);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        showCustomDialog(getCustomString((Vacancies.nIRet == 1) ? Resource.String.registerwarnw : Resource.String.registerwarn));
                    }
                    return;

                };

                // The initial apply button state, set the same way as in Reload. Reload runs again
                // from OnResume and uses its -= step to avoid adding the same handler twice.
                if (Vacancies.cancelled)
                {
                    btnApply.SetImageResource(Resource.Drawable.cancelled);
                    btnApply.Enabled = false;
                }
                if (!Vacancies.cancelled && Vacancies.cancancel)
                {
                    btnApply.SetImageResource(Resource.Drawable.cancel);
                    btnApply.Click += handlecancel;
                }
                else
                {
                    btnApply.Click -= handleapply;
                    btnApply.Click += handleapply;
                }
            }
            string body = item.Body;
            webItem.Settings.JavaScriptEnabled = true;
            // The job is marked viewed here as well. Reload, which runs next from OnResume, then
            // finds Viewed already at 2 and does not lower the category count a second time.
            if (item.Viewed == 1)
            {
                item.Viewed = 2;
                item.Save();
                if (Vacancies.currentCat != null)
                {
                    Vacancies.currentCat.Jobs = Vacancies.currentCat.Jobs - 1;
                    Vacancies.currentCat.Save();
                    Vacancies.reduceforjob(0);
                }
            }
            if (Vacancies.nAgency == 3049)
            {
                body = build();
            }
            if (Vacancies.nAgency == 3091)
            {
                body = strip();
            }
            string styleF = "";
            if (Vacancies.nAgency == 3151)
            {
                styleF = "face='Lato'";
            }
            // Agency 3246 gets its header and HTML buttons built here too, the same way as in
            // Reload.
            if (Vacancies.nAgency == 3246)
            {
                string strJ = "Long Term Contract";
                if (item.JobType != 1) strJ = "Permanent";
                image = "<font face=\"" + styleF + "\"><p><b>" + item.Title.Replace("&amp;", "&") + "</b><br/>" + item.Location + "<br/>" + strJ + "<br/><font color='blue'>" + getsalary(item) + "</font><hr/>#" + item.Reference.Substring(0, item.Reference.IndexOf('!')) + "<br/>" + item.Date.ToString("MMMM dd, yyyy") + "</p></font>";
                
                string strB = "<div style ='position: relative; left:-5px'><center>";
                if (Vacancies.cancancel)
                {
                    strB = strB + "<p style='margin: 4px;'><a href='link://#contact'><img src='ContactUs.png' width='305' height='45' border='0' /></a></p></center></div>";
                }
                else
                {
                    strB = strB + "<p style='margin: 4px;'><a href='link://#apply'><img src='ApplyJob.png' width='305' height='45' border='0' /></a></p>";
                    strB = strB + "<p style='margin: 4px;'><a href='link://#contact'><img src='ContactUs.png' width='305' height='45' border='0' /></a></p></center></div>";
                }
                body = body + strB + "<br/><br/><br/><br/><br/>";
            }
            // On API 15 the WebView takes the window colour. Other versions get a transparent
            // WebView so the window background shows behind the text.
            if (Build.VERSION.SdkInt == BuildVersionCodes.IceCreamSandwichMr1)
            {
                webItem.SetBackgroundColor(Vacancies.WindowColor);
            }
            else
            {
                webItem.SetBackgroundColor(Color.Transparent);
            }
            // From API level 11 the WebView draws in a software layer.
            if((int)Android.OS.Build.VERSION.SdkInt >= 11)	
            {
                webItem.SetLayerType(LayerType.Software, null);
            }
        }
        /// <summary>
        /// Looks up an app string resource by id. The web client uses it to reach resources through
        /// the activity.
        /// </summary>
        public string getCustomString(int id)
        {
            return GetString(id);
        }
        /// <summary>
        /// The menu is built by the shared Vacancies.Menus, and returning true makes it shown.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            Vacancies.Menus(menu);
            return true;
        }
        /// <summary>
        /// Every menu choice is handed to Vacancies.DoMenu with -1 as its third argument, and then
        /// this screen is finished.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            Vacancies.DoMenu(this, id, -1);
            Finish();
            return true;
        }

        /// <summary>
        /// Builds the legacy managed dialogs. Android creates each id once and reuses it, so dialog
        /// 8 keeps the message it was built with, while the message dialog takes fresh text in
        /// OnPrepareDialog each time it is shown.
        /// </summary>
        protected override Dialog OnCreateDialog(int id)		
        {
            switch (id)	
            {
                case 8:
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                    alert.SetMessage(this.dialogMessage);
                    // The email button reads the job again by Vacancies.JobID and sends build's
                    // HTML with the decoded title as subject, like the native share button.
                    alert.SetPositiveButton(Vacancies.Find("Email"), (senderAlert, er) =>
                    {
                        string sharetext = "";
                        ISpanned htmlreport = null;
                        sharetext = Vici.CoolStorage.CSObject<datamap.Job, int>.ReadSafe(Vacancies.JobID).Title.Replace("&amp;", "&");
                        htmlreport = Html.FromHtml(build());
                        Android.Content.Intent emailIntent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
                        // set the type to 'email'
                        emailIntent.SetType("text/html");
                        string[] emailAddress = { "" };
                        emailIntent.PutExtra(Android.Content.Intent.ExtraEmail, emailAddress);
                        // the mail subject
                        emailIntent.PutExtra(Android.Content.Intent.ExtraSubject, sharetext);
                        emailIntent.PutExtra(Android.Content.Intent.ExtraText, htmlreport);
                        try
                        {
                            StartActivity(Android.Content.Intent.CreateChooser(emailIntent, "Send mail..."));
                        }
                        catch (Android.Content.ActivityNotFoundException ex)
                        {
                            Toast.MakeText(this, "There are no email clients installed.", ToastLength.Short).Show();
                        }
                    });
                    alert.SetNeutralButton(Vacancies.Find("cancel"), (senderAlert, er) =>
                    {
                        return;

                    });
                    // The tweet button also reads the job by Vacancies.JobID and opens the same
                    // tweet draft as handletweet.
                    alert.SetNegativeButton(Vacancies.Find("Tweet"), (senderAlert, er) =>
                    {

                        Android.Net.Uri uri;
                        datamap.Job myje = null;
                        myje = Vici.CoolStorage.CSObject<datamap.Job, int>.ReadSafe(Vacancies.JobID);
                        uri = Android.Net.Uri.Parse("https://twitter.com/intent/tweet?text=" + "New Job : " + System.Web.HttpUtility.UrlEncode(myje.Title.Replace("&amp;", "&")) + "&url=https://www.jobapp.example/app?refNumber=" + Vacancies.nAgency.ToString());


                        this.StartActivity(new Intent(Intent.ActionView, uri));
                    });
                    return alert.Create();
                // Explains that a phone number is needed. Its only button opens the profile screen
                // where the number can be entered.
                case 4:
                    Android.App.AlertDialog.Builder alert1 = new Android.App.AlertDialog.Builder(this);
                    alert1.SetMessage("Please enter a valid phone number in your profile");
                    alert1.SetNegativeButton(Vacancies.Find("Close"), (senderAlert, er) =>
                    {
                        Intent profileP = new Intent(this, typeof(Profile));
                        StartActivity(profileP);
                    });
                    return alert1.Create();
                // Shown when bForceApply is set and the user has no CV. Apart from closing, the
                // user can only go to CVList to upload, with Select set to "false".
                case 3:
                    Android.App.AlertDialog.Builder alert3 = new Android.App.AlertDialog.Builder(this);
                    alert3.SetMessage("You can not Apply Without a CV");
                    alert3.SetNegativeButton(Vacancies.Find("Close"), (senderAlert, er) =>
                    {
                        return;
                    });
                    alert3.SetPositiveButton("Upload CV", (senderAlert, er) =>
                    {
                        Intent uploadcvT = new Intent(this, typeof(CVList));
                        uploadcvT.PutExtra("Select", "false");
                        uploadcvT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(uploadcvT);
                    });
                    return alert3.Create();
                // Offers to apply without a CV or to upload one first.
                case 1:
                    Android.App.AlertDialog.Builder alert2 = new Android.App.AlertDialog.Builder(this);
                    alert2.SetMessage("Apply Without CV");
                    alert2.SetNeutralButton("Upload CV", (senderAlert, er) =>
                    {
                        Intent uploadcvT = new Intent(this, typeof(CVList));
                        uploadcvT.PutExtra("Select", "false");
                        uploadcvT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(uploadcvT);
                    });
                    alert2.SetNegativeButton(Vacancies.Find("Close"), (senderAlert, er) =>
                    {
                        return;
                    });
                    alert2.SetPositiveButton(Resource.String.btnapply, (senderAlert, er) =>
                    {
                        // The application is sent with CVID=0, meaning no CV, and with the job
                        // reference and local job id, posting the current filters. An empty reply
                        // does nothing.
                        string strRet = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=applyjob&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId + "&Ref=" + HttpUtility.UrlEncode(Vacancies.strJobRef) + "&CVID=0&ID=" + Vacancies.JobID.ToString(), "Filters", Vacancies.SendFilters());
                        if (!string.IsNullOrEmpty(strRet))
                        {
                            datamap.statusresult1 myc = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.statusresult1>(strRet);
                            string strMess = "Thank you\nYour job application has been received.";
                            // On failure the server's message replaces the thanks text. Only a
                            // success goes on to refresh the application list.
                            if (myc.errorCode != 0) strMess = myc.errorMessage;
                            else 
                            {
                                // Refreshes and cleans the application list the same way as the
                                // cancel path, then saves it to App.json and Vacancies.status.
                                string strRet2 = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=jobstatus&GUID=" + Vacancies.strGUID);
                                if (!string.IsNullOrEmpty(strRet2))
                                {
                                    datamap.statusresult myr = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.statusresult>(strRet2);
                                    if (myr != null)
                                    {
                                        if (myr.errorCode == 0)
                                        {
                                            if (myr.data != null)
                                            {
                                                if (myr.data.Count > 0)
                                                {
                                                    foreach (retap myre in myr.data)
                                                    {
                                                        int nJobid = Vici.CoolStorage.CSDatabase.GetScalar<int>(string.Format("select jobid from job where JobID={0}", myre.JOBID.ToString()));
                                                        myre.JOBID = nJobid;
                                                    }
                                                    for (int i = myr.data.Count - 1; i >= 0; i--)
                                                    {
                                                        if (myr.data[i].JOBID == 0) myr.data.RemoveAt(i);

                                                    }
                                                }
                                            }
                                            StreamWriter streamWriter1 = new StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "App.json"));
                                            streamWriter1.Write(Newtonsoft.Json.JsonConvert.SerializeObject(myr));
                                            streamWriter1.Close();
                                            Vacancies.status = myr;
                                        }
                                    }
                                }

                            }
                            // updateVac sets cancancel, with the AppID a cancel sends, once the
                            // refreshed status lists this job; a failed apply leaves it off.
                            Vacancies.cancancel = false;
                            updateVac();
                            // The result is shown and Reload redraws the button. It offers cancel
                            // if updateVac found this job in the refreshed list.
                            showCustomDialog(strMess);
                            Reload();
                        }
                    });
                    return alert2.Create();
                // The message dialog is created with a blank placeholder message. An AlertDialog
                // built without a message has no message view for OnPrepareDialog to fill in
                // later.
                case MESSAGE_DIALOG:
                    Android.App.AlertDialog.Builder alert4 = new Android.App.AlertDialog.Builder(this);
                    alert4.SetMessage("                                 ");
                    alert4.SetPositiveButton(Resource.String.btnok, (senderAlert, er) =>
                    {
                        // OK sends a user who is not signed in to Social, or to LoginView when
                        // bLoginView is set. Messages containing "Please Ring" never redirect, and
                        // for a signed-in user OK just closes.
                        if (dialogMessage.IndexOf("Please Ring") == -1)
                            if (!Vacancies.signedin)
                            {
                                Intent socialT = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView) socialT = new Intent(this, typeof(LoginView));
                                socialT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(socialT);
                            }
                    });
                    return alert4.Create();
                default:
                    return base.OnCreateDialog(id);
            }
        }

        /// <summary>
        /// Runs before each showing. For the message dialog it puts in the current dialogMessage
        /// and remembers the dialog so dismissDialog can close it later.
        /// </summary>
        protected override void OnPrepareDialog(int id, Dialog dialog, Bundle args)
        {

            if (id == MESSAGE_DIALOG)
            {
                ((AlertDialog)dialog).SetMessage(this.dialogMessage);
                this.currentDialog = dialog;
            }
            else
            {
                base.OnPrepareDialog(id, dialog, args);
            }
        }

        /// <summary>
        /// Closes any open message dialog, stores the text and shows the message dialog. Android
        /// reuses that dialog, and OnPrepareDialog puts the new text in.
        /// </summary>
        protected void showCustomDialog(string text)
        {
            dismissDialog();
            this.dialogMessage = text;
            ShowDialog(MESSAGE_DIALOG);
        }
        /// <summary>
        /// Opens dialog 3, the no-CV dialog used when bForceApply is set. The text stored here is
        /// not read by that dialog, whose message is fixed.
        /// </summary>
        protected void showApplyWithout2(string text)
        {
            dismissDialog();
            this.dialogMessage = text;
            ShowDialog(3);
        }

        /// <summary>
        /// Opens dialog 8 with the looked-up "Share" text. Because the dialog is created once, that
        /// text is read only the first time.
        /// </summary>
        protected void shareIt()
        {
            dismissDialog();
            dialogMessage = Vacancies.Find("Share");
            ShowDialog(8);
        }
        /// <summary>
        /// Opens dialog 1, which lets the user apply without a CV.
        /// </summary>
        protected void showApplyWithout(string text)
        {
            dismissDialog();
            this.dialogMessage = text;
            ShowDialog(1);
        }


        /// <summary>
        /// Only closes the remembered message dialog, and only while it is showing. The other
        /// dialogs are never stored in currentDialog.
        /// </summary>
        protected void dismissDialog()
        {
            if ((currentDialog != null) && (currentDialog.IsShowing))
            {
                currentDialog.Dismiss();
            }
        }

		public class WebViewClientEx : WebViewClient 
		{
            /// <summary>
            /// Any finished page other than the asset base is passed to ShouldOverrideUrlLoading,
            /// so a link that loaded without being intercepted still triggers its action.
            /// </summary>
            public override void OnPageFinished(WebView view, string url)
            {
                if (!url.Equals("file:///android_asset/"))
                    ShouldOverrideUrlLoading(view, url);
            }


            public override bool ShouldOverrideUrlLoading(WebView view, string request)
            {
                // The WebView's context must be the AgencyJobItem that owns it. The job, the
                // dialogs and the requests are all reached through this cast.
                AgencyJobItem aj = ((AgencyJobItem)view.Context);
                var url = request.Replace("http://www.jobapp.example/http://www.jobapp.example/", "link://");
                Console.WriteLine(url);
                if (url == "link://#tweet")
                {
                    view.StopLoading();
                    Android.Net.Uri uri;
                    uri = Android.Net.Uri.Parse("https://twitter.com/intent/tweet?text=New Job : " + System.Web.HttpUtility.UrlEncode(aj.item.Title.Replace("&amp;", "&")) + "&url=https://www.jobapp.example/app?refNumber=" + Vacancies.nAgency.ToString());
                    aj.StartActivity(new Intent(Intent.ActionView, uri));
                    return true;

                }
                // Sets NSUserDefaults "Job" to "Yes" before opening ContactUs.
                if (url == "link://#contact")
                {
                    view.StopLoading();
                    NSUserDefaults.StandardUserDefaults.SetString("Yes", "Job");
                    Android.Content.Intent contactT = new Intent(aj, typeof(ContactUs));
                    contactT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                    aj.StartActivity(contactT);
                    return true;

                }
                // Page version of the call-back button. Unlike handlecallme it has no
                // email-or-ring choice for 3258; it rings directly and uses the body's hidden
                // number without the fallback catch.
                if (url == "link://#callme")
                {
                    view.StopLoading();
                    string strT;
                    strT = "";
                    if (Vacancies.callus)
                    {

                        datamap.Agency ag = Vici.CoolStorage.CSObject<datamap.Agency, int>.ReadSafe(Vacancies.nAgency);
                       
                        if (!Vacancies.IsPhone(aj))
                        {

                            aj.showCustomDialog("Please Ring " + ag.Offices[0].Telephone);
                        }
                        else
                        {
                            strT = ag.Offices[0].Telephone;
                            if (Vacancies.nAgency == 3056 || Vacancies.nAgency == 3098 || Vacancies.nAgency == 3258)
                            {
                                int pos = aj.item.Body.IndexOf("<job_call hidden>");
                                if (pos != -1)
                                {
                                    pos = pos + 17;
                                    int r = aj.item.Body.IndexOf("<", pos);
                                    strT = aj.item.Body.Substring(pos, (r - pos)).Trim().Replace(" ", "");
                                    if (strT.Substring(0, 2) == "00")
                                    {
                                        strT = "+" + strT.Substring(2);
                                    }
                                    else
                                    {
                                        if (strT.Substring(0, 1) == "0")
                                        {
                                            strT = "+44" + strT.Substring(1);
                                        }
                                    }
                                }
                            }

                            Intent callIntent = new Intent(Intent.ActionCall);
                            callIntent.SetData(Android.Net.Uri.Parse("tel:" + strT));
                            aj.StartActivity(callIntent);
                        }
                        return true;
                    }
                    if (Vacancies.signedin)
                    {
                        datamap.User ous = Vici.CoolStorage.CSObject<datamap.User, int>.ReadSafe(1);
                        if (ous != null)
                        {
                            
                            Vacancies.strGUID = ous.GUID;
                            if (string.IsNullOrEmpty(Vacancies.strPhoneNo) || Vacancies.strPhoneNo == "Not Supplied")
                            {
                                // With no usable phone number, dialog 4 sends the user to the
                                // profile screen.
                                aj.ShowDialog(4);
                                return true;
                            }
                            else
                            {
                                url = Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=CallJob&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId + "&Ref=" + System.Web.HttpUtility.UrlEncode(Vacancies.strJobRef);
                                string strRet = Vacancies.uploadWeb(url, "Filters", Vacancies.SendFilters());
                                if (string.IsNullOrEmpty(strRet))
                                {
                                    aj.showCustomDialog("There has been a problem. No connection?");
                                }
                                else
                                {
                                    datamap.deviceresult myd = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.deviceresult>(strRet);
                                    string strMess = "One of our consultants will call you shortly";
                                    if (myd.errorCode != 0) strMess = myd.errorMessage;
                                    aj.showCustomDialog(strMess);
                                }
                            }

                        }
                    }
                    else 
                    {
                        // Unlike the native button, this always uses the callmwarn string and
                        // ignores nIRet.
                        aj.showCustomDialog(aj.getCustomString(Resource.String.callmwarn));
                    }
                    return true;

                }
                // Page version of handlecancel. It makes the same cancel request, status refresh
                // and App.json write, then redraws through updateVac and Reload on the activity.
                if (url == "link://#cancel")
                {
                    view.StopLoading();
                    if (Vacancies.signedin)
                    {
                        datamap.User ous = Vici.CoolStorage.CSObject<datamap.User, int>.ReadSafe(1);
                        if (ous != null)
                        {
                            Vacancies.strGUID = ous.GUID;

                            string strRet = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=cancelapply&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId + "&ID=" + Vacancies.AppID);
                            if (string.IsNullOrEmpty(strRet))
                            {
                                return true;
                            }
                            datamap.statusresult1 myc = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.statusresult1>(strRet);
                            string strMess = "Your Application has been Cancelled.";
                            if (myc.errorCode != 0) strMess = myc.errorMessage;
                            aj.showCustomDialog(strMess);
                            if (myc.errorCode == 0)
                            {
                                strRet = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=jobstatus&GUID=" + Vacancies.strGUID);
                                if (!string.IsNullOrEmpty(strRet))
                                {
                                    datamap.statusresult myr = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.statusresult>(strRet);
                                    if (myr.errorCode == 0)
                                    {
                                        if (myr.data != null)
                                        {
                                            if (myr.data.Count > 0)
                                            {
                                                foreach (retap myre in myr.data)
                                                {
                                                    int nJobid = Vici.CoolStorage.CSDatabase.GetScalar<int>(string.Format("select jobid from job where JobID='{0}'", myre.JOBID.ToString()));
                                                    myre.JOBID = nJobid;
                                                }
                                                for (int i = myr.data.Count - 1; i >= 0; i--)
                                                {
                                                    if (myr.data[i].JOBID == 0)
                                                        myr.data.RemoveAt(i);
                                                }
                                            }
                                        }
                                        StreamWriter streamWriter1 = new StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "App.json"));
                                        streamWriter1.Write(Newtonsoft.Json.JsonConvert.SerializeObject(myr));
                                        streamWriter1.Close();
                                        Vacancies.status = myr;
                                        Vacancies.cancancel = false;
                                        Vacancies.cancelled = true;
                                        aj.updateVac();
                                        aj.Reload();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        aj.showCustomDialog(aj.getCustomString((Vacancies.nIRet == 1) ? Resource.String.registerwarnw : Resource.String.registerwarn));
                    }

                    return true;

                }
                // Opens the Similar screen only for this exact URL string.
                if (url == "hlink://#similar")
                {
                    Intent similarT = new Intent(aj, typeof(Similar));
                    similarT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                    aj.StartActivity(similarT);
                    return true;
                }
                // Shares the job by email, the same way as the native share button.
                if (url == "link://#email")
                {
                    Android.Content.Intent emailIntent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
                    // set the type to 'email'
                    emailIntent.SetType("text/html");
                    string[] emailAddress = { "" };
                    emailIntent.PutExtra(Android.Content.Intent.ExtraEmail, emailAddress);
                    emailIntent.PutExtra(Android.Content.Intent.ExtraSubject, aj.item.Title.Replace("&amp;", "&"));
                    emailIntent.PutExtra(Android.Content.Intent.ExtraText, Html.FromHtml(aj.build()));
                    try
                    {
                        aj.StartActivity(Android.Content.Intent.CreateChooser(emailIntent, "Send mail..."));
                    }
                    catch (Android.Content.ActivityNotFoundException ex)
                    {
                        Toast.MakeText(aj, "There are no email clients installed.", ToastLength.Short).Show();
                    }
                    return true;

                }
                // Referring needs sign-in. This page path always uses the registermsg string.
                if (url == "link://#refer")
                {
                    if (Vacancies.signedin)
                    {
                        Intent referT = new Intent(aj, typeof(refer));
                        referT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        aj.StartActivity(referT);
                    }
                    else
                    {
                        aj.showCustomDialog(aj.getCustomString(Resource.String.registermsg));
                    }

                    return true;

                }
                // Page version of handleapply. It uses the same CV fetch and CVList or no-CV
                // dialog choice, but skips agency 3108's extra-details check.
                if (url == "link://#apply")
                {
                    view.StopLoading();
                    if (Vacancies.signedin)
                    {
                        string strRet = "";
                        datamap.User myu = Vici.CoolStorage.CSObject<datamap.User, int>.ReadSafe(1);
                        if (myu != null)
                        {
                            Vacancies.strGUID = myu.GUID;
                            if (Vacancies.myCV == null)
                            {
                                strRet = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + Vacancies.strGUID);
                                if (!string.IsNullOrEmpty(strRet))
                                {
                                    datamap.cvresult myc = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.cvresult>(strRet);
                                    if (myc.errorCode == 0)
                                    {
                                        Vacancies.myCV = myc;
                                        StreamWriter streamWriter1 = new StreamWriter(System.IO.Path.Combine(Vacancies.strPath, "CV.json"));
                                        streamWriter1.Write(strRet);
                                        streamWriter1.Close();
                                    }
                                }
                            }
                            if (Vacancies.myCV != null && Vacancies.myCV.data.Count > 0)   // already got a CV
                            {
                                Intent lisT = new Intent(aj, typeof(CVList));
                                lisT.PutExtra("Select", "true");
                                lisT.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                aj.StartActivity(lisT);
                                return true;
                            }
                            else
                            {

                                if (Vacancies.bForceApply) aj.showApplyWithout2("Apply"); else aj.showApplyWithout("Apply");
                            }
                            return true;

                        }
                    }
                    else
                    {
                        aj.showCustomDialog(aj.getCustomString(Resource.String.registerwarn));
                    }
                    return true;

                }
                // A mailto link opens a send chooser addressed to the text after the scheme, with
                // the job title as subject.
                if (url.StartsWith("mailto:"))
                {
                    string strE = url.Replace("mailto:", "");
                    Intent email = new Intent(Intent.ActionSend);
                    email.SetType("text/plain");
                    email.PutExtra(Intent.ExtraSubject, aj.item.Title.Replace("&amp;", "&"));
                    email.PutExtra(Intent.ExtraEmail, new string[] { strE });
                    aj.StartActivity(Intent.CreateChooser(email, "Send Email"));
                }
                // Any other URL is only logged. Returning true keeps the WebView on the job page.
                Console.WriteLine(url);
                return true;
            }
        }
	}
}
