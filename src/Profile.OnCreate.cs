/*
 * Builds the profile screen of the Profile activity: it picks a layout, shows agency-specific rows
 * and wires each to the picker screen it opens, then attaches the update, sign out, sign in and
 * register handlers. Update, sign in and register run on a thread-pool thread: they read the form
 * through getText, validate in a fixed order, call the web API through Vacancies, deserialize a
 * dataresult, save the local User row 1 and upload agency-specific extra data, sending every
 * dialog and visibility change back through RunOnUiThread. Choices made on other screens reach
 * this code through the NSUserDefaults key-value store (CJobTitle, selSector, Date, sendGDPR,
 * ExtraGeneral and others), so those screens must have stored them before a button is pressed. The
 * buttons' starting visibility comes from Vacancies.signedin at the end of OnCreate and each
 * handler flips it again. JsonEscape supplies the string escaping for the hand-built register
 * JSON.
 */
using System;
using System.Timers;
using System.Threading;
using System.Collections.Generic;
using System.Web;
using System.IO;

using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Provider;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.Net;
using Android.Text;
using Android.Text.Method;

using Vici.CoolStorage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Java.Util;
using Android.Util;
using Android.Hardware;

using datamap;

namespace belreria
{
	public partial class Profile : ActivityA
	{
		/// <summary>
		/// Order matters: the content view is set before base.OnCreate and before any FindViewById,
		/// and signout, signin and register are assigned before the closing visibility block reads
		/// them; the click handlers touch signin and register only when clicked, by which time all
		/// three fields are set.
		/// </summary>
		protected override void OnCreate (Bundle bundle)
		{
			if (Vacancies.nAgency == 3246) {
				if(NSUserDefaults.StandardUserDefaults.StringForKey ("Step") == "Two1") {
					NSUserDefaults.StandardUserDefaults.SetString ("Two1", "Step");
				}
			}

			// RequestWindowFeature only takes effect before SetContentView, which is why the
			// no-title request for API levels below 11 comes first.
			if ((int)Build.VERSION.SdkInt < 11) {
				RequestWindowFeature(WindowFeatures.NoTitle);
			}
			// When the activity is recreated, the number stored in the bundle under "Layout"
			// replaces Vacancies.nLayout so the same layout resource is inflated again; a bundle
			// without that key gives 0.
			if (bundle != null) {
				Vacancies.nLayout = bundle.GetInt("Layout");
			}
			// Layout 2 and agency 3001 both inflate Profile3001 and every other case inflates
			// Profile3022, so the FindViewById calls below expect their ids in whichever of the
			// two is used.
			if (Vacancies.nLayout != 2) {
				if (Vacancies.nAgency == 3001) {
					SetContentView(Resource.Layout.Profile3001);
				} else {
					SetContentView(Resource.Layout.Profile3022);
				}
			} else {
				SetContentView(Resource.Layout.Profile3001);
			}
			// Caption comes from Vacancies.Find and is reused later as the title of the job-type
			// dialog.
			Caption = Vacancies.Find("Profile");
			base.OnCreate(bundle);
			// The decor view is the root passed to initTexts, setText, getText, Enabled and
			// Populate, so those helpers search the whole window for their ids.
			view = (ViewGroup) Window.PeekDecorView();
			initTexts(view);

			Vacancies.SetBackGround (view, null);

			// signout is assigned early because its background, its click handler and the closing
			// visibility block all use it.
			signout = FindViewById<Button>(Resource.Id.signout);

			// Every agency block below reuses the LocationRow field for each row it touches; each
			// click delegate is attached to the row object current at that moment and never reads
			// the field, so reassigning it does not redirect earlier handlers.
			if (Vacancies.nAgency == 3246) {
				LocationRow = FindViewById<TableRow>(Resource.Id.LocationRow);
				LocationRow.Visibility = ViewStates.Visible;
			}

			// For 3142 both the GMC row and the location row are shown; update reads GMCEdit and
			// LocationEdit and stores them under "GMC" and "Location".
			if (Vacancies.nAgency == 3142) {
				LocationRow = FindViewById<TableRow>(Resource.Id.GMCRow);
				LocationRow.Visibility = ViewStates.Visible;
				LocationRow = FindViewById<TableRow>(Resource.Id.LocationRow);
				LocationRow.Visibility = ViewStates.Visible;
			}

			// Agencies 3118 and 3141 show the GMC row, whose entry update and register require to
			// be exactly 7 characters for 3118 and 8 for 3141.
			if (Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141) { //GMC
				LocationRow = FindViewById<TableRow>(Resource.Id.GMCRow);
				LocationRow.Visibility = ViewStates.Visible;
				LocationRow = FindViewById<TableRow>(Resource.Id.LocationRow);
				LocationRow.Visibility = ViewStates.Visible;
			}	

			// The county is chosen on the Location screen; register requires the "Location" key
			// for 3097 and appends it to the nickname after "!!".
			if (Vacancies.nAgency == 3097) { //COUNTY
				LocationRow = FindViewById<TableRow>(Resource.Id.CountyRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.CountyEdit, Resource.String.County);
				((ImageView)FindViewById (Resource.Id.CountyImage)).SetImageResource (Resource.Drawable.right_bullet); 
				// SingleTop with ClearTop brings back an existing instance of the target screen
				// instead of stacking a new one; the same flags recur on most pickers below.
				LocationRow.Click += delegate {					
					Intent Act = null;
					Act = new Intent (this, typeof(Location));
					Act.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
					this.StartActivity (Act);
				};
			}

			// From here one else-if chain gives at most one agency its block of picker rows; an
			// agency not listed gets none of them.
			if (Vacancies.nAgency == 3257) {
				LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow); // industry
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.SectorText, Resource.String.Industry);
				((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(SelCategory));
					Act.PutExtra("Value","Sectors");
					this.StartActivity (Act);
				};

				LocationRow = FindViewById<TableRow>(Resource.Id.GDPRRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.GDPRText, Resource.String.GDPR);
				((ImageView)FindViewById (Resource.Id.GDPRImage)).SetImageResource (Resource.Drawable.right_bullet); 
				// get GDPR settings
				string strGDPR = Vacancies.GetWeb(Vacancies.GDPR + Vacancies.agency_guid, null, false);
				// The GDPR options are fetched on every create; a non-empty reply is cached under
				// the "GDPR" key and an empty one falls back to the cached copy, so the last good
				// reply stays available under that key.
				if(!string.IsNullOrEmpty(strGDPR)){
					NSUserDefaults.StandardUserDefaults.SetString (strGDPR, "GDPR");
				}  else {
					strGDPR = NSUserDefaults.StandardUserDefaults.StringForKey ("GDPR");
				}
				LocationRow = FindViewById<TableRow>(Resource.Id.GDPRRow);
				LocationRow.Visibility = ViewStates.Visible;
				// The GDPR screen opens with Value "GDPR"; register, and update when
				// Vacancies.bGDPR is set, refuse to continue until the "sendGDPR" key holds the
				// answers.
				LocationRow.Click += delegate {
					var Act = new Intent (this, typeof(GDPR));
					Act.PutExtra("Value","GDPR");
					this.StartActivity (Act);
				};
			} else if (Vacancies.nAgency == 3246) 
			{
				LocationRow = FindViewById<TableRow>(Resource.Id.GDPRRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.GDPRText, Resource.String.GDPR);
				((ImageView)FindViewById (Resource.Id.GDPRImage)).SetImageResource (Resource.Drawable.right_bullet); 
				// get GDPR settings
				string strGDPR = Vacancies.GetWeb(Vacancies.GDPR + Vacancies.agency_guid, null, false);
				if(!string.IsNullOrEmpty(strGDPR)){
					NSUserDefaults.StandardUserDefaults.SetString (strGDPR, "GDPR");
				} else {
					strGDPR = NSUserDefaults.StandardUserDefaults.StringForKey ("GDPR");
				}
				LocationRow = FindViewById<TableRow>(Resource.Id.GDPRRow);
				LocationRow.Visibility = ViewStates.Visible;
				LocationRow.Click += delegate {
					var Act = new Intent (this, typeof(GDPR));
					Act.PutExtra("Value","GDPR");
					this.StartActivity (Act);
				};

				// For 3246 the job title is read from "txtJobTitle" into LocationEdit; update and
				// register write the field back to the same key, so it round-trips through the
				// store.
				string s = NSUserDefaults.StandardUserDefaults.StringForKey ("txtJobTitle");
				setText (view, Resource.Id.LocationEdit, s);
				setCustomText (view, Resource.Id.LocationText, Resource.String.looking3246);

				//Industry
				LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.SectorText, Resource.String.Industry);
				((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
				// Agency 3246 uses multi-select screens for industry and locations; the location
				// picker also gets Name "selLocation", the key that sign out blanks and 3267's
				// payload reads.
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(MultiIndustryView));
					Act.PutExtra("Value","Sectors");
					this.StartActivity (Act);
				};
				//Location
				LocationRow = FindViewById<TableRow>(Resource.Id.BandRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.BandText, Resource.String.LOCATIONS);
				((ImageView)FindViewById (Resource.Id.BandImage)).SetImageResource (Resource.Drawable.right_bullet); 
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(MultiAttribView));
					Act.PutExtra("Value","Locations");
					Act.PutExtra("Name", "selLocation");
					this.StartActivity (Act);
				};

			} else if (Vacancies.nAgency == 3278) {
				// Agency 3278 labels its rows with literal strings instead of string resources;
				// register stops unless "selSector", "selRegion" and "selBand" are all set, so
				// these three pickers must be visited first.
				LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow);
				LocationRow.Visibility = ViewStates.Visible;
				setLabelText (view, Resource.Id.SectorText, "Job Title");
				((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(Position));
					Act.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
					this.StartActivity (Act);
				};

				LocationRow = FindViewById<TableRow>(Resource.Id.SpecialityRow);
				LocationRow.Visibility = ViewStates.Visible;
				setLabelText (view, Resource.Id.SpecialityText, "Region");
				((ImageView)FindViewById (Resource.Id.SpecialityImage)).SetImageResource (Resource.Drawable.right_bullet); 
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(AttributeView));
					Act.PutExtra("Value","Region");
					this.StartActivity (Act);
				};

				LocationRow = FindViewById<TableRow>(Resource.Id.BandRow);
				LocationRow.Visibility = ViewStates.Visible;
				setLabelText (view, Resource.Id.BandText, "Band");
				((ImageView)FindViewById (Resource.Id.BandImage)).SetImageResource (Resource.Drawable.right_bullet); 
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(AttributeView));
					Act.PutExtra("Value","Band");
					this.StartActivity (Act);
				};
			} else if (Vacancies.nAgency == 3245) {
				// Agency 3245 reaches the Position picker from its sector row, with the same
				// SingleTop and ClearTop flags.
				LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.SectorText, Resource.String.Industry);
				((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(Position));
					Act.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
					this.StartActivity (Act);
				};
			} else if (Vacancies.nAgency == 3269) {
				// MineRow is shown with its label but gets no click handler; only the sector row
				// opens a picker here.
				LocationRow = FindViewById<TableRow>(Resource.Id.MineRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.MineText, Resource.String.WhereFrom);

				LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.SectorText, Resource.String.looking3246);
				((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(AttributeView));
					Act.PutExtra("Value","Job Title");
					this.StartActivity (Act);
				};
			} else if (Vacancies.nAgency == 3221) {
				// Agency 3221 shows the same MineRow label plus a sector row that opens Position.
				LocationRow = FindViewById<TableRow>(Resource.Id.MineRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.MineText, Resource.String.WhereFrom);

				LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.SectorText, Resource.String.Industry);
				((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(Position));
					Act.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
					this.StartActivity (Act);
				};

			} else if (Vacancies.nAgency == 3267) {
				//Specialist
				RunOnUiThread(() => {
					// OnCreate already runs on the UI thread, where RunOnUiThread executes the
					// action at once, so these rows are set up before the method continues.
					LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow);
					LocationRow.Visibility = ViewStates.Visible;
					setLabelText (view, Resource.Id.SectorText, "Specialist Division");
					((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
					LocationRow.Click += delegate {					
						var Act = new Intent (this, typeof(SelIndustry));
						this.StartActivity (Act);
					};
					//Location
					LocationRow = FindViewById<TableRow>(Resource.Id.BandRow);
					LocationRow.Visibility = ViewStates.Visible;
					setLabelText (view, Resource.Id.BandText, "Search Office");
					((ImageView)FindViewById (Resource.Id.BandImage)).SetImageResource (Resource.Drawable.right_bullet); 
					LocationRow.Click += delegate {					
						var Act = new Intent (this, typeof(SelList));
						this.StartActivity (Act);
					};
				});
			} else if (Vacancies.nAgency == 3088 || Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) {
				// Signed-in users of these agencies see the MineRow, and all but 3088 also get job
				// title, sector, speciality, location and availability pickers; the register
				// button reveals the same rows for signed-out users on its first tap.
				if (Vacancies.signedin) {
					LocationRow = FindViewById<TableRow>(Resource.Id.MineRow);
					LocationRow.Visibility = ViewStates.Visible;
					setCustomText (view, Resource.Id.MineText, Resource.String.WhereFrom);
					if (Vacancies.nAgency != 3088) {
						LocationRow = FindViewById<TableRow>(Resource.Id.CountyRow);
						LocationRow.Visibility = ViewStates.Visible;
						setCustomText (view, Resource.Id.CountyEdit, Resource.String.looking3246);
						((ImageView)FindViewById (Resource.Id.CountyImage)).SetImageResource (Resource.Drawable.right_bullet); 
						LocationRow.Click += delegate {					
							var Act = new Intent (this, typeof(Position));
							Act.SetFlags (ActivityFlags.SingleTop | ActivityFlags.ClearTop);
							this.StartActivity (Act);
						};

						LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow);
						LocationRow.Visibility = ViewStates.Visible;
						setCustomText (view, Resource.Id.SectorText, Resource.String.Industry);
						((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
						LocationRow.Click += delegate {					
							var Act = new Intent (this, typeof(AttributeView));
							Act.PutExtra ("Value", "Sector");
							this.StartActivity (Act);
						};

						LocationRow = FindViewById<TableRow>(Resource.Id.SpecialityRow);
						LocationRow.Visibility = ViewStates.Visible;
						setCustomText (view, Resource.Id.SpecialityText, Resource.String.Speciality3064);
						((ImageView)FindViewById (Resource.Id.SpecialityImage)).SetImageResource (Resource.Drawable.right_bullet); 
						LocationRow.Click += delegate {					
							var Act = new Intent (this, typeof(AttributeView));
							Act.PutExtra ("Value", "Speciality");
							this.StartActivity (Act);
						};

						LocationRow = FindViewById<TableRow>(Resource.Id.BandRow);
						LocationRow.Visibility = ViewStates.Visible;
						setCustomText (view, Resource.Id.BandText, Resource.String.Location);
						((ImageView)FindViewById (Resource.Id.BandImage)).SetImageResource (Resource.Drawable.right_bullet); 
						LocationRow.Click += delegate {					
							var Act = new Intent (this, typeof(AttributeView));
							Act.PutExtra ("Value", "Location");
							this.StartActivity (Act);
						};

						LocationRow = FindViewById<TableRow>(Resource.Id.AvailableRow);
						LocationRow.Visibility = ViewStates.Visible;
						setCustomText (view, Resource.Id.AvailableText, Resource.String.AvailableMonth);
						((ImageView)FindViewById (Resource.Id.AvailableImage)).SetImageResource (Resource.Drawable.right_bullet); 
						LocationRow.Click += delegate {					
							var Act = new Intent (this, typeof(AttributeView));
							Act.PutExtra("Value","Available");
							this.StartActivity (Act);
						};
					}
				} else {
					// Signed out, these agencies start with a short form: info, title and CV-title
					// rows are hidden until register is pressed; the extra row is hidden here only
					// for 3251 and 3252, while for 3088 and 3188 the bExtra block below sets it
					// from signedin.
					FindViewById<TableRow>(Resource.Id.InfoRow).Visibility = ViewStates.Gone;
					FindViewById<TableRow>(Resource.Id.TitleRow).Visibility = ViewStates.Gone;
					FindViewById<TableRow>(Resource.Id.CvTitleRow).Visibility = ViewStates.Gone;
					if (Vacancies.nAgency != 3188 && Vacancies.nAgency != 3088) {
						FindViewById<TableRow>(Resource.Id.extraRow).Visibility = ViewStates.Gone;						
						TextView extraText = FindViewById<TextView>(Resource.Id.extraText);
						extraRow = FindViewById<TableRow>(Resource.Id.extraRow);
						extraText.Visibility = ViewStates.Gone;
						extraRow.Visibility = ViewStates.Gone;						
					}
				}
			}

			// A second chain, independent of the first: 3280 and 3283 get the GDPR row, a title
			// picker, the MineRow and a sector picker, and 3258 gets a start-date picker.
			if (Vacancies.nAgency == 3280 || Vacancies.nAgency == 3283) {
				//GDPR					
				string strGDPR = Vacancies.GetWeb(Vacancies.GDPR + Vacancies.agency_guid, null, false);
				if(!string.IsNullOrEmpty(strGDPR)){
					NSUserDefaults.StandardUserDefaults.SetString (strGDPR, "GDPR");
				}  else {
					strGDPR = NSUserDefaults.StandardUserDefaults.StringForKey ("GDPR");
				}
				LocationRow = FindViewById<TableRow>(Resource.Id.GDPRRow);
				LocationRow.Visibility = ViewStates.Visible;
				LocationRow.Click += delegate {
					var Act = new Intent (this, typeof(GDPR));
					Act.PutExtra("Value","GDPR");
					this.StartActivity (Act);
				};

				TitleRow = FindViewById<TableRow>(Resource.Id.ShaProRow); //title
				TitleRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.ShaProText, Resource.String.TITLE);
				((ImageView)FindViewById (Resource.Id.ShaProImage)).SetImageResource (Resource.Drawable.right_bullet); 
				// The store is primed with "LTitle", "Res" and "List" (a JSON array such as
				// ["Mr","Mrs",...]) before GenList can be opened; update and register later read
				// the chosen title from "selTitle".
				NSUserDefaults.StandardUserDefaults.SetString ("Title", "LTitle");
				NSUserDefaults.StandardUserDefaults.SetString ("selTitle", "Res");
				NSUserDefaults.StandardUserDefaults.SetString (JsonConvert.SerializeObject (new List<string> (){ "Mr", "Mrs", "Dr", "Miss", "Ms", "Dame", "Sir" }), "List");
				TitleRow.Click += delegate {	
					Intent Act = null;
					Act = new Intent (this, typeof(GenList));
					Act.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
					this.StartActivity (Act);				
				};

				LocationRow = FindViewById<TableRow>(Resource.Id.MineRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.MineText, Resource.String.WhereFrom);

				LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow);
				LocationRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.SectorText, Resource.String.Industry);
				((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
				LocationRow.Click += delegate {					
					var Act = new Intent (this, typeof(SelCategory));
					Act.PutExtra ("Value", "Sector");
					this.StartActivity (Act);
				};
			} else if (Vacancies.nAgency == 3258) {
				// The start-date row opens a DatePickerDialog whose result goes to OnDateSet;
				// update refuses to run for 3258 until the "Date" key is filled.
				DateRow = FindViewById<TableRow>(Resource.Id.StarDatRow);
				DateRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.StarDatText, Resource.String.StartDate);
				((ImageView)FindViewById (Resource.Id.StarDatImage)).SetImageResource (Resource.Drawable.right_bullet); 
				DateRow.Click += delegate {					
					// With no stored "Date" the picker starts at today; the stored text is parsed
					// with DateTime.Parse in the current culture, and Month - 1 is passed because
					// DatePickerDialog counts months from 0, so March opens as 2.
					string strDate = NSUserDefaults.StandardUserDefaults.StringForKey ("Date");
					if (string.IsNullOrEmpty (strDate)) {
						strDate = System.DateTime.Now.ToLongDateString();
					}
					System.DateTime dateThing = System.DateTime.Parse(strDate);
					new Android.App.DatePickerDialog(this, OnDateSet, dateThing.Year, dateThing.Month-1, dateThing.Day).Show();
				};
			}

			// Agency 3082 gets the same start-date picker plus a job-type chooser that reuses
			// GDPRRow; register requires a parsable "Date" and a non-empty "CJobType" for this
			// agency.
			if (Vacancies.nAgency == 3082) {
				DateRow = FindViewById<TableRow>(Resource.Id.StarDatRow);
				DateRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.StarDatText, Resource.String.StartDate);
				((ImageView)FindViewById (Resource.Id.StarDatImage)).SetImageResource (Resource.Drawable.right_bullet); 
				DateRow.Click += delegate {					
					string strDate = NSUserDefaults.StandardUserDefaults.StringForKey ("Date");
					if (string.IsNullOrEmpty (strDate)) {
						strDate = System.DateTime.Now.ToLongDateString();
					}
					System.DateTime dateThing = System.DateTime.Parse(strDate);
					new Android.App.DatePickerDialog(this, OnDateSet, dateThing.Year, dateThing.Month-1, dateThing.Day).Show();
				};

				TypeRow = FindViewById<TableRow>(Resource.Id.GDPRRow);
				TypeRow.Visibility = ViewStates.Visible;
				setCustomText (view, Resource.Id.GDPRText, Resource.String.TYPE);
				((ImageView)FindViewById (Resource.Id.GDPRImage)).SetImageResource (Resource.Drawable.right_bullet); 						
				// The three fixed choices are listed in a dialog whose handler OnTypeSet receives
				// the tapped index.
				TypeRow.Click += delegate {
					Android.App.AlertDialog.Builder builder1 = new Android.App.AlertDialog.Builder (this);
					builder1.SetTitle (Caption);
					builder1.SetItems (new[] { "Temporary", "Permanent", "Both" }, OnTypeSet);
					builder1.Show ();
				};
			}

			// Vacancies.bExtra turns on the extra-details row; agencies 3188 and 3088 show it only
			// while signed in, all others always.
			if (Vacancies.bExtra) {
				TextView extraText = FindViewById<TextView>(Resource.Id.extraText);
				extraRow = FindViewById<TableRow>(Resource.Id.extraRow);
				if (Vacancies.nAgency == 3188 || Vacancies.nAgency == 3088) {
					if (Vacancies.signedin) {
						extraText.Visibility = ViewStates.Visible;
						extraRow.Visibility = ViewStates.Visible;
					} else {
						extraText.Visibility = ViewStates.Gone;
						extraRow.Visibility = ViewStates.Gone;
					}
				} else {
					extraText.Visibility = ViewStates.Visible;
					extraRow.Visibility = ViewStates.Visible;
				}

				// For 3032 the date row collects a date of birth, and the picker starts at
				// 01/01/1985 when no "Date" is stored.
				if (Vacancies.nAgency == 3032) {
					DateRow = FindViewById<TableRow>(Resource.Id.StarDatRow);
					DateRow.Visibility = ViewStates.Visible;
					setCustomText (view, Resource.Id.StarDatText, Resource.String.DateOfBirth);
					((ImageView)FindViewById (Resource.Id.StarDatImage)).SetImageResource (Resource.Drawable.right_bullet); 
					DateRow.Click += delegate {					
						string strDate = NSUserDefaults.StandardUserDefaults.StringForKey ("Date");
						if (string.IsNullOrEmpty (strDate)) {
							strDate = "01/01/1985";
						}
						System.DateTime dateThing = System.DateTime.Parse (strDate);
						new Android.App.DatePickerDialog (this, OnDateSet, dateThing.Year, dateThing.Month - 1, dateThing.Day).Show ();
					};
				}

				// The row label is chosen per agency; which screen the row opens is decided
				// separately when it is tapped.
				if (Vacancies.nAgency == 3269 || Vacancies.nAgency == 3280 || Vacancies.nAgency == 3283) {
					setCustomText (view, Resource.Id.extraEdit, Resource.String.ExtraDetails3269);	
				} else if (Vacancies.nAgency == 3142) {
					setCustomText (view, Resource.Id.extraEdit, Resource.String.ExtraDetails3142);	
				} else if (Vacancies.nAgency == 3032) {
					setCustomText (view, Resource.Id.extraEdit, Resource.String.ExtraDetails3032);	
				} else {
					setCustomText (view, Resource.Id.extraEdit, Resource.String.ExtraDetails);	
				}
				((ImageView)FindViewById (Resource.Id.extraImage)).SetImageResource (Resource.Drawable.right_bullet);
				// bExtra2 is tested first and so wins over every agency match; for example agency
				// 3196 with bExtra2 set opens Extra2, not ExtraGeneral247.
				extraRow.Click += delegate {
					Intent Act = null;
					if (Vacancies.bExtra2) {
						Act = new Intent (this, typeof(Extra2));
					} else if (Vacancies.nAgency == 3196) {
						Act = new Intent (this, typeof(ExtraGeneral247));
					} else if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3280 || Vacancies.nAgency == 3269 || Vacancies.nAgency == 3221 || Vacancies.nAgency == 3108 || Vacancies.nAgency == 3088 || Vacancies.nAgency == 3188 ) {
						Act = new Intent (this, typeof(ExtraGeneral));
					} else if (Vacancies.nAgency == 3084) {
						Act = new Intent (this, typeof(ExtraDetailsITS));
					} else if (Vacancies.nAgency == 3142 || Vacancies.nAgency == 3032 || Vacancies.nAgency == 3121) {
						Act = new Intent (this, typeof(Position));
					} else {
						Act = new Intent (this, typeof(ExtraDetails));
					}
					Act.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
					this.StartActivity (Act);
				};
			}

			// cvspace is only looked up outside layout 2 and otherwise stays null, which is why
			// later uses either test it for null or repeat the layout check.
			cv = FindViewById<TableRow>(Resource.Id.CvRow);

			if (Vacancies.nLayout != 2)
				cvspace = FindViewById<TextView>(Resource.Id.cvspace);

			var imageview = FindViewById<ImageView>(Resource.Id.notice);
			imageview.SetImageResource (Resource.Drawable.right_bullet);
			// A non-zero Vacancies.screen multiplies the bullet with TintColor; 0 keeps the
			// drawable's own colours, and the buttons below follow the same rule.
			if (Vacancies.screen != 0) {
				imageview.SetColorFilter (Vacancies.TintColor, PorterDuff.Mode.Multiply);
			}

			if (Vacancies.bNick) {
				FindViewById<TableRow>(Resource.Id.NickRow).Visibility = ViewStates.Visible;		
			}
				
			if (Vacancies.bCitz) {
				FindViewById<TableRow>(Resource.Id.CitizenRow).Visibility = ViewStates.Visible;		
			} 

			// With neither the nickname nor the citizenship row shown, InfoRow gets the bottom_one
			// background.
			if (!Vacancies.bNick && !Vacancies.bCitz) {
				FindViewById<TableRow>(Resource.Id.InfoRow).SetBackgroundResource (Resource.Drawable.bottom_one);
			}

			// The CV list opens with Select "false".
			cv.Click += delegate {
				var Act = new Intent (this, typeof(CVList));
				Act.PutExtra("Select","false");
				Act.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
				this.StartActivity (Act);
			};

			View rowCit = FindViewById<TableRow>(Resource.Id.CitizenRow);
			rowCit.FocusChange += delegate{ 
				System.Console.WriteLine ("Focus");
			};
			// Register reads the citizenship from Candidate.strCit, so the row's screen is the
			// only way that value changes here.
			rowCit.Click += delegate {
				Intent Act = new Intent(this, typeof(citizen));
				Act.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
				this.StartActivity (Act);
			};
		
			if (Vacancies.screen != 0) {
				// The tinted drawable becomes the sign-out background; with screen 0 the plain
				// resource is used.
				BitmapDrawable t = (BitmapDrawable)Resources.GetDrawable(Resource.Drawable.transparent);
				t.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
				signout.Background = t;
			} else
				signout.SetBackgroundResource(Resource.Drawable.transparent);

			update = FindViewById<Button>(Resource.Id.update);
			if (Vacancies.screen != 0) {
				BitmapDrawable b = (BitmapDrawable)Resources.GetDrawable(Resource.Drawable.profile_green);
				b.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
				update.Background = b;
			} else {
				update.SetBackgroundResource(Resource.Drawable.profile_green);
			}

			// Update sends the whole profile again through the register request, this time with
			// the stored GUID, then pushes agency extra data; every early return hides the
			// progress dialog through RunOnUiThread because the work runs on a pool thread.
			update.Click += delegate {
				// When Vacancies.nIRet is 1 the alternate-language title and message are shown.
				var progress = ProgressDialog.Show(this, Vacancies.nIRet==1?"diweddaru               ":"Updating               ", Vacancies.nIRet==1?"Os gwelwch yn dda Aros ...":"Please Wait...", true);
				ThreadPool.QueueUserWorkItem(o =>  {
					
					// Fields are checked in this order: first name, last name, phone, email,
					// password; the first empty one ends the handler with only the progress dialog
					// hidden.
					string strFirstName = getText(view, Resource.Id.firstnameEdit, Resource.String.firstNameReq, true);
					if (string.IsNullOrEmpty(strFirstName)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;
					}
					string strLastName = getText(view, Resource.Id.lastnameEdit, Resource.String.lastNameReq, true);
					if (string.IsNullOrEmpty(strLastName)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;
					}
					if (Vacancies.nAgency == 3246) {
						// For 3246 the job title is saved before the phone check, so it is kept
						// even if a later check stops the update.
						NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.LocationEdit, Resource.String.looking3246, true), "txtJobTitle");
					}
					// Agencies 3049 and 3050 pass false to getText for the phone, and an empty
					// number is then sent as "Not Supplied"; every other agency stops on an empty
					// phone.
					bool bRequest = (Vacancies.nAgency == 3049 || Vacancies.nAgency == 3050)?false:true;
					string phoneNo = getText(view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, bRequest);
					if (string.IsNullOrEmpty(phoneNo)) {
						if (bRequest) {
							RunOnUiThread (() => {
								progress.Hide ();
							});							
							return;
						} else {
							phoneNo = "Not Supplied";							
						}
					}					

					// Agencies 3064, 1453, 3063 and 3049 never read the nickname field; extraNick
					// starts empty and later steps still append their "!"-separated parts to it.
					bool bNick = true;

					if(Vacancies.nAgency == 3064 || Vacancies.nAgency == 1453 || Vacancies.nAgency == 3063 || Vacancies.nAgency == 3049) {
						bNick = false;
					}
					string extraNick = "";
					if (bNick)
						extraNick = getText(view, Resource.Id.nicknameEdit, Resource.String.nickname, false);

					string strEmail = getText(view, Resource.Id.emailEdit, Resource.String.emailReq, true);
					if (string.IsNullOrEmpty(strEmail)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;
					}
					string strPassword = getText(view, Resource.Id.passwordEdit, Resource.String.passwordReq, true);
					if (string.IsNullOrEmpty(strPassword)) {
						RunOnUiThread (() => {
							// An empty password re-enables the password field, which the closing
							// block disables for most signed-in agencies, so it can be typed.
							Enabled (view, Resource.Id.passwordEdit, true);
							progress.Hide ();
						});							
						return;
					}

					// These locals fill the extra* fields of the request body; an agency that sets
					// none of them sends empty strings.
					string strMine = "";
					string strAduk = "";
					string strPost = "";
					string strTown = "";
					string strAddress1 = "";
					string strAddress2 = "";

					// Agency 3269 requires the ospCodeEdit entry and stores it under
					// "txtPostCode", the key its ExtraGeneral merge reads back after success.
					if (Vacancies.nAgency == 3269) {
						strPost = getText(view, Resource.Id.ospCodeEdit, Resource.String.WhereFrom, true);
						if (string.IsNullOrEmpty(strPost)) {
							RunOnUiThread (() => {
								progress.Hide ();
							});							
							return;
						}
						NSUserDefaults.StandardUserDefaults.SetString (strPost, "txtPostCode");
					}
					// These agencies store the same entry under "CPostCode" instead.
					if (Vacancies.nAgency == 3283 || Vacancies.nAgency == 3280 || Vacancies.nAgency == 3221 || Vacancies.nAgency == 3088) {
						strPost = getText(view, Resource.Id.ospCodeEdit, Resource.String.WhereFrom, true);
						if (string.IsNullOrEmpty(strPost)) {
							RunOnUiThread (() => {
								progress.Hide ();
							});							
							return;
						}
						NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
					}
					// Besides the post code, 3188, 3251 and 3252 need a job title from the picker,
					// and 3251 also needs sector, speciality, location and availability, checked
					// in that order with a message for the first one missing.
					if (Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) {
						strPost = getText(view, Resource.Id.ospCodeEdit, Resource.String.WhereFrom, true);
						if (string.IsNullOrEmpty(strPost)) {
							RunOnUiThread (() => {
								progress.Hide ();
							});							
							return;
						}
						NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
						if (string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle"))) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog ("Please select your Job Title");
							});	
							return;
						}
						if (Vacancies.nAgency == 3251) {
							if (string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("selSector"))) {
								RunOnUiThread (() => {
									progress.Hide ();
									showCustomDialog ("Please select your Sector");
								});	
								return;
							}
							if (string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("selSpeciality"))) {
								RunOnUiThread (() => {
									progress.Hide ();
									showCustomDialog ("Please select your Speciality");
								});	
								return;
							}
							if (string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("selLocation"))) {
								RunOnUiThread (() => {
									progress.Hide ();
									showCustomDialog ("Please select your Location");
								});	
								return;
							}
							if (string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("selAvailable"))) {
								RunOnUiThread (() => {
									progress.Hide ();
									showCustomDialog ("Please select your Availability");
								});	
								return;
							}
						}
					}

					// Agency 3258 cannot update until a date has been picked.
					if (Vacancies.nAgency == 3258 && string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("Date"))) {
						RunOnUiThread (() => {
							progress.Hide ();
							showCustomDialog("Please select your Availability");
						});		
						return;
					}
					if(Vacancies.nAgency == 3142) {
						string strLocation = getText(view, Resource.Id.LocationEdit, Resource.String.WhereFrom, true);
						// The location and GMC values are stored before being checked, so an empty
						// entry overwrites the stored one even though the update then stops.
						NSUserDefaults.StandardUserDefaults.SetString (strLocation, "Location");
						if (string.IsNullOrEmpty(strLocation)) {
							RunOnUiThread (() => {
								Enabled (view, Resource.Id.LocationEdit, true);
								progress.Hide ();
							});							
							return;
						}
						string strGMC = getText(view, Resource.Id.GMCEdit, Resource.String.CLTITLE, true);
						NSUserDefaults.StandardUserDefaults.SetString (strGMC, "GMC");
						if (string.IsNullOrEmpty(strGMC)) {
							RunOnUiThread (() => {
								Enabled (view, Resource.Id.GMCEdit, true);
								progress.Hide ();
							});							
							return;
						}
					}

					if (Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141) { //GMC
						// The GMC or NMC value must be exactly 7 characters for 3118 and 8 for
						// 3141; a 6-character entry for 3118 shows "GMC should be 7 characters".
						// It becomes strMine, sent in extraStateProvince.
						string GMC = "GMC"; int nMaxLength = 7;
						bool bNMC = Vacancies.nAgency == 3141;
						if (bNMC) {
							nMaxLength = 8; GMC = "NMC";
						}
						strMine = getText(view, Resource.Id.GMCEdit, bNMC ? Resource.String.ExtraNMC : Resource.String.ExtraGMC, true);
						if (string.IsNullOrEmpty(strMine)) {
							RunOnUiThread (() => {
								progress.Hide ();
							});							
							return;
						}
						if (strMine.Length != nMaxLength) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog(GMC + " should be " + nMaxLength + " characters");
							});							
							return;
						}
						string strLocation = getText(view, Resource.Id.LocationEdit, Resource.String.Location, true);
						NSUserDefaults.StandardUserDefaults.SetString (strLocation, "Location");
						// The location is appended after two separators, so a nickname "Jo" with
						// location "Leeds" becomes "Jo!!Leeds".
						extraNick += "!";
						extraNick = extraNick + "!" + strLocation;
					}

					string strJobTitle = "";
					// A fixed millisecond value is sent as the date of birth unless agency 3121
					// computes one below.
					string strEligibility = "1325376000000";
					// For bExtra2, 3032 and 3121 the stored job title is appended as "!title";
					// 3121 also appends the location and turns the stored "Date" into milliseconds
					// since 1970-01-01, so a UTC instant of 1990-01-01 00:00 gives "631152000000".
					if (Vacancies.bExtra2 || Vacancies.nAgency == 3032 || Vacancies.nAgency == 3121) {
						strJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
						extraNick = extraNick + "!" + strJobTitle;
						if (Vacancies.nAgency == 3121) {
							string strLocation = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
							extraNick = extraNick + "!" + strLocation;
							DateTime unixtime1 = new DateTime(1970, 1, 1);
							DateTime dateTime1 = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToUniversalTime();
							TimeSpan ts1 = new TimeSpan(dateTime1.Ticks - unixtime1.Ticks);
							strEligibility = ts1.TotalMilliseconds.ToString();
							// For 3121 strMine carries the stored title instead of a GMC value.
							strMine = NSUserDefaults.StandardUserDefaults.StringForKey("Title");
						}
						// The other bExtra2 agencies take post code, town and both address lines
						// from the keys the Extra2 screen fills.
						if (Vacancies.nAgency != 3032 && Vacancies.nAgency != 3121) {
							strPost = NSUserDefaults.StandardUserDefaults.StringForKey("PostCode");
							strTown = NSUserDefaults.StandardUserDefaults.StringForKey("Town");
							strAddress1 = NSUserDefaults.StandardUserDefaults.StringForKey("Address1");
							strAddress2 = NSUserDefaults.StandardUserDefaults.StringForKey("Address2");
						}
					}

					// The county from "Location" is appended after "!!".
					if (Vacancies.nAgency == 3097) {
						string strCounty = NSUserDefaults.StandardUserDefaults.StringForKey ("Location");
						extraNick = extraNick + "!!" + strCounty;
					}

					// For these four agencies the branch number is sent as the post code; after a
					// successful reply the post code is parsed back into Vacancies.nBranch.
					if (Vacancies.nAgency == 3084 || Vacancies.nAgency == 3091 || Vacancies.nAgency == 3061 || Vacancies.nAgency == 3094) {
						strPost = Vacancies.nBranch.ToString();
					}

					string strSendGDPR = NSUserDefaults.StandardUserDefaults.StringForKey ("sendGDPR");
					// When bGDPR is set and no GDPR answers are stored, update stops and offers to
					// open the GDPR screen; the user has to press update again afterwards.
					if (Vacancies.bGDPR && string.IsNullOrEmpty (strSendGDPR)) {
						RunOnUiThread (() => {
							progress.Hide ();
							Android.App.AlertDialog.Builder alert2 = new Android.App.AlertDialog.Builder (this);
							alert2.SetMessage ("Please confirm your GDPR options.");
							alert2.SetPositiveButton (Resource.String.OK, (senderAlert, args) => {
								var Act = new Intent (this, typeof(GDPR));
								Act.PutExtra("Value","GDPR");
								this.StartActivity (Act);	
							});
							alert2.Create ();
							alert2.Show ();
						});
						return;
					}

					// For 3108 and 3196 every property in the stored ExtraGeneral JSON must be
					// non-empty. Each token's text is split at ':' and the name cleaned, so
					// "txtPost_Code": "" gives name "Post Code" and an empty value, showing
					// "Please fill in your Extra Details for Post Code".
					if (Vacancies.nAgency == 3108 || Vacancies.nAgency == 3196) {
						string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
						if (!string.IsNullOrEmpty (strGeneral)) {
							foreach (Newtonsoft.Json.Linq.JToken X in JsonConvert.DeserializeObject<JContainer>(strGeneral)) {
								string[] strName = X.ToString().Split(':');
								strName [0] = strName [0].Replace ("\"", "").Replace ("_", " ").Replace ("txt", "");
								strName [1] = strName [1].Replace ("\"", "").Trim ();
								if (string.IsNullOrEmpty (strName [1])) {
									RunOnUiThread (() => {
										progress.Hide ();
										showCustomDialog ("Please fill in your Extra Details for " + strName [0].Replace("sel", ""));
									});
									// This return leaves the whole pool-thread lambda, not just
									// the loop.
									return;
								}
							}
						}
					}

					// The date of birth uses the "\/Date(ms)\/" form that the server's JSON dates
					// take.
					string strBirthday = "\"extraDateOfBirth\":\"\\/Date(" + strEligibility + ")\\/\",";
					// The body is assembled by hand: each string passes through JsonEscape, the
					// password is URL-encoded instead, and the finished JSON is escaped again with
					// EscapeDataString for the query string. Update sends "GUID" and
					// "Social":true; register omits both.
					string strRegister = "{\"GUID\":\"" + JsonEscape(Vacancies.strGUID) + 
						"\",\"Social\":true,"  + 
						"\"PushToken\":\"" + JsonEscape(Vacancies.Token) + "\"," +
						"\"extraStateProvince\":\"" + JsonEscape(strMine) + "!" + JsonEscape(strAduk) + "\"," +
						strBirthday +
						"\"extraSex\":\"M\"," +
						"\"extraPostCode\":\"" + JsonEscape(strPost) + "\"," +
						"\"extraCity\":\"" + JsonEscape(strTown) + "\"," +
						"\"extraStreetAddress\":\"" + JsonEscape(strAddress2) + "\"," +
						"\"extraHouseNo\":\"" + JsonEscape(strAddress1) + "\"," +
						"\"EmailAddress\":\"" + JsonEscape(strEmail) + "\"," +
						"\"First_Name\":\"" + JsonEscape(strFirstName) + "\"," +
						"\"Availability\":1," + 
						"\"HasWorkPermit\":true," +
						"\"RequireSponsorship\":false," +
						"\"DeviceMD5\":\"" + JsonEscape(Vacancies.DeviceId) + "\"," +	
						"\"Nickname\":\"" + JsonEscape(extraNick) + "\"," +
						"\"Phone\":\"" + JsonEscape(phoneNo) + "\"," +	
						"\"Last_Name\":\"" + JsonEscape(strLastName) + "\"," +
						"\"Citizenship\":\"" + JsonEscape(Candidate.strCit) + "\"," +														
						"\"Password\":\"" + HttpUtility.UrlEncode(strPassword) + "\""+
						"}";						
					// Both update and register use the register request; the GUID in the body is
					// what tells them apart here.
					string strResult = Vacancies.GetWeb(Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=register&Register=" + System.Uri.EscapeDataString(strRegister), this, false);

					// An empty reply ends the handler after hiding the progress dialog, with no
					// message.
					if (string.IsNullOrEmpty (strResult)) {
						RunOnUiThread (() => {
							progress.Hide ();						
						});
						return;
					}
					// errorCode 0 is success; any other code falls through to the dialog showing
					// errorMessage.
					datamap.dataresult people = JsonConvert.DeserializeObject<dataresult>(strResult);

					datamap.User user1 = null;
					if (people.errorCode == 0) {
						// The local profile is always User row 1: it is read if present and
						// created otherwise, so only one profile is stored.
						user1 = CSObject<User,int>.ReadSafe(1);
						if (user1 == null) {
							user1 = CSObject<User>.New ();
						}
						// The GUID from the reply replaces Vacancies.strGUID before any extra-data
						// upload, because those uploads put it in their URLs.
						Vacancies.strGUID = people.data.GUID;
						user1.FirstName = people.data.First_Name;
						user1.LastName = people.data.Last_Name;
						user1.Email = people.data.EmailAddress;
						user1.GUID = people.data.GUID;
						user1.Nickname = people.data.Nickname;
						user1.Password = people.data.Password;
						// The phone is taken from the form, not from the reply, and is also kept
						// in Vacancies.strPhoneNo once everything succeeds.
						user1.PhoneNo = phoneNo;
						user1.Citizenship = people.data.Citizenship; 
						Candidate.strCit = people.data.Citizenship;
						Vacancies.strPassword = people.data.Password;
 
						// Only the first ExtraDetail entry is used; for 3121 and for 3118/3141 the
						// part of extraStateProvince before the first "!" is restored into "Title"
						// or "GMC", and any failure there is ignored.
						if (people.data.ExtraDetail != null && people.data.ExtraDetail.Length > 0) {
							user1.Line1 = people.data.ExtraDetail [0].extraHouseNo;
							user1.Line2 = people.data.ExtraDetail[0].extraStreetAddress;	
							user1.City = people.data.ExtraDetail[0].extraCity;
							user1.PostCode = people.data.ExtraDetail[0].extraPostCode;
							if (Vacancies.nAgency == 3121) {
								try {
									NSUserDefaults.StandardUserDefaults.SetString (people.data.ExtraDetail [0].extraStateProvince.Split ('!') [0], "Title");
								} catch {

								}
							}
							if (Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141) {
								try {
									NSUserDefaults.StandardUserDefaults.SetString (people.data.ExtraDetail [0].extraStateProvince.Split ('!') [0], "GMC");
								} catch {

								}
							}
							// The post code is parsed back into the branch number; a non-numeric
							// value is ignored and leaves Vacancies.nBranch as it was.
							if (Vacancies.nAgency == 3084 || Vacancies.nAgency == 3091 || Vacancies.nAgency == 3061 || Vacancies.nAgency == 3094) {
								if (!string.IsNullOrEmpty (user1.PostCode)) {
									try {
										Vacancies.nBranch = System.Convert.ToInt32 (user1.PostCode);								
									} catch {
									}
								}
							}
							// Eligible takes the top-level extraStateProvince of the reply, not
							// the ExtraDetail one.
							user1.Eligible = people.data.extraStateProvince;
						}

						// For 3088 the stored ExtraGeneral JSON is merged: it is deserialized when
						// present or a new object is made, the contact fields are overwritten with
						// the form values, and the result is stored again for the combined upload
						// further down.
						if (Vacancies.nAgency == 3088) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							NDData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new NDData ();
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<NDData> (strGeneral);
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3269 merges the same way but keeps the post code under
						// "txtPostCode" and takes selJobTitle from "selJobTitle".
						if (Vacancies.nAgency == 3269) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							VWAData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new VWAData ();
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "txtPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("selJobTitle");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<VWAData> (strGeneral);
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "txtPostCode");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("selJobTitle");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3221 merges the same way with the job title from "CJobTitle"; the
						// combined upload below sends it.
						if (Vacancies.nAgency == 3221) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							VWAData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new VWAData ();
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<VWAData> (strGeneral);
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3257 builds its payload directly: the sector keeps the text after
						// "|", is looked up by exact Title among the local JobCat rows, and is
						// sent as "CatID|title", so "x|Nursing" with CatID 7 becomes "7|Nursing".
						// First needs a matching row.
						if (Vacancies.nAgency == 3257) {
							string sendGDPR = NSUserDefaults.StandardUserDefaults.StringForKey ("sendGDPR");
							string strOut = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector").Trim();
							if (!string.IsNullOrEmpty (strOut) && strOut.IndexOf("|") != -1) {
								strOut = strOut.Substring (strOut.IndexOf ("|") + 1).Trim ();
							}
							Sirona mystructure = new Sirona ();
							int nIndustry = System.Linq.Enumerable.First (CSObject<JobCat>.All().Where ("Title = @Title", "@Title", strOut)).CatID;
							string strIndustry = nIndustry.ToString ();
							mystructure.txtFirstName = strFirstName;
							mystructure.txtLastName = strLastName;
							mystructure.txtEmail = strEmail;
							mystructure.txtPhoneNo = phoneNo;
							mystructure.selSector = strIndustry + "|" + strOut;
							// The stored GDPR answers become arrays of [ID, Ticked, IP,
							// "yyyy-MM-dd HH:mm:ss"], one per option.
							var gdprs = JsonConvert.DeserializeObject<List<datamap.Gdpr>>(sendGDPR);
							JArray myarray = new JArray();
							foreach(var myg in gdprs) {
								JArray thisarray = new JArray();
								thisarray.Add(myg.ID.ToString());
								thisarray.Add(myg.Ticked);
								thisarray.Add(myg.IP);
								thisarray.Add(myg.date.ToString("yyyy-MM-dd HH:mm:ss"));
								myarray.Add (thisarray);
							}
							mystructure.GDPR = myarray;
							string strSirona = JsonConvert.SerializeObject (mystructure);
							// The extra data is posted with the new GUID and DeviceMD5; an empty
							// reply stops the handler before the user is marked signed in.
							strResult = Vacancies.uploadWeb (Vacancies.strAPI + Vacancies.nAgency.ToString () + "&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strSirona, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}
						}

						// Agencies 3280 and 3283 send the title's part before "|" twice, as
						// "Dr|Dr", the post code from "txtPostCode", the sector as "CatID|title"
						// as above, and building, district, street, city and county read from the
						// stored ExtraGeneral through Vacancies.GetValue.
						if(Vacancies.nAgency == 3280 || Vacancies.nAgency == 3283) {
							string sendGDPR = NSUserDefaults.StandardUserDefaults.StringForKey ("sendGDPR");
							string strTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("selTitle").Trim();
							if (! string.IsNullOrEmpty (strTitle) && strTitle.IndexOf("|") != -1) {
								strTitle = strTitle.Substring (0, strTitle.IndexOf ("|")).Trim ();
							}
							string strPost2 = NSUserDefaults.StandardUserDefaults.StringForKey ("txtPostCode").Trim();
							string strOut = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector").Trim();
							if (!string.IsNullOrEmpty (strOut) && strOut.IndexOf("|") != -1) {
								strOut = strOut.Substring (strOut.IndexOf ("|") + 1).Trim ();
							}
							RDB mydata = new RDB ();
							int nIndustry = System.Linq.Enumerable.First (CSObject<JobCat>.All().Where ("Title = @Title", "@Title", strOut)).CatID;
							string strIndustry = nIndustry.ToString ();
							mydata.selTitle = strTitle + "|" + strTitle;
							mydata.txtFirstName = strFirstName;
							mydata.txtLastName = strLastName;
							mydata.txtEmail = strEmail;
							mydata.txtPhoneNo = phoneNo;
							mydata.txtPostCode = strPost2;
							mydata.selSector = strIndustry + "|" + strOut;
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							if (!string.IsNullOrEmpty (strGeneral)) {
								JObject myobj = JsonConvert.DeserializeObject<JObject> (strGeneral);
								mydata.txtBuilding = Vacancies.GetValue ("txtBuilding", myobj);
								mydata.txtDistrict = Vacancies.GetValue ("txtDistrict", myobj);
								mydata.txtStreet = Vacancies.GetValue ("txtStreet", myobj);
								mydata.txtCity = Vacancies.GetValue ("txtCity", myobj);
								mydata.txtCounty = Vacancies.GetValue ("txtCounty", myobj);
							}

							var gdprs = JsonConvert.DeserializeObject<List<datamap.Gdpr>>(sendGDPR);
							JArray myarray = new JArray();
							foreach(var myg in gdprs) {
								JArray thisarray = new JArray();
								thisarray.Add(myg.ID.ToString());
								thisarray.Add(myg.Ticked);
								thisarray.Add(myg.IP);
								thisarray.Add(myg.date.ToString("yyyy-MM-dd HH:mm:ss"));
								myarray.Add (thisarray);
							}
							mydata.GDPR = myarray;
							strGeneral = JsonConvert.SerializeObject (mydata);
							strResult = Vacancies.uploadWeb (Vacancies.strAPI + Vacancies.nAgency.ToString ()+"&Request=extradata&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strGeneral, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}
						}

						// Agencies 3188 and 3252 merge their ExtraGeneral the same way as 3221,
						// with the post code also stored under "CPostCode".
						if (Vacancies.nAgency == 3188 || Vacancies.nAgency == 3252) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							SpecData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new SpecData ();
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<SpecData> (strGeneral);
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3251 merges its ExtraGeneral; only when one already exists are
						// the four sel* choices copied into it, so a new object leaves them unset.
						if (Vacancies.nAgency == 3251) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							QLS mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new QLS ();
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<QLS> (strGeneral);
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
								mydata.selAvailable = NSUserDefaults.StandardUserDefaults.StringForKey ("selAvailable");
								mydata.selSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
								mydata.selLocation = NSUserDefaults.StandardUserDefaults.StringForKey ("selLocation");
								mydata.selSpeciality = NSUserDefaults.StandardUserDefaults.StringForKey ("selSpeciality");
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						if (Vacancies.nAgency == 3246) {
							// Agency 3246 hands the contact details to Vacancies.nonstop2 instead
							// of uploading extra data here.
							Vacancies.nonstop2 (strFirstName, strLastName, strEmail, phoneNo);
						}

						// Agency 3278 keeps the text before the first "|" of each choice and sends
						// it doubled, so "Band 5|x" becomes "Band 5|Band 5".
						if (Vacancies.nAgency == 3278) {
							string strSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
							if (!string.IsNullOrEmpty (strSector) && strSector.IndexOf("|") != -1) {
								strSector = strSector.Substring (0, strSector.IndexOf ("|")).Trim ();
							}
							string strCity = NSUserDefaults.StandardUserDefaults.StringForKey ("selRegion");
							if (!string.IsNullOrEmpty (strCity) && strCity.IndexOf("|") != -1) {
								strCity = strCity.Substring (0, strCity.IndexOf ("|")).Trim ();
							}
							string strBand = NSUserDefaults.StandardUserDefaults.StringForKey ("selBand");
							if (!string.IsNullOrEmpty (strBand) && strBand.IndexOf("|") != -1) {
								strBand = strBand.Substring (0, strBand.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new Nursco {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								selSector = strSector + "|" + strSector,
								txtCity = strCity + "|" + strCity,
								selBand = strBand + "|" + strBand
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						// Agency 3245 sends the sector doubled and the country as
						// "selCountryValue|selCountry".
						if (Vacancies.nAgency == 3245) {
							string strSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
							if (!string.IsNullOrEmpty (strSector) && strSector.IndexOf("|") != -1) {
								strSector = strSector.Substring (0, strSector.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new Borne {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								selSector = strSector + "|" + strSector,
								selCountry = NSUserDefaults.StandardUserDefaults.StringForKey ("selCountryValue") + "|" + NSUserDefaults.StandardUserDefaults.StringForKey ("selCountry"),
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						if (Vacancies.nAgency == 3267) {
							// Agency 3267 sends its special choice and location exactly as stored.
							string strSpecial = NSUserDefaults.StandardUserDefaults.StringForKey ("selSpecial");
							string strData = JsonConvert.SerializeObject (new Search {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								selSpecial = strSpecial,
								selLocation = NSUserDefaults.StandardUserDefaults.StringForKey ("selLocation"),
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						// Agency 3032 sends the job title doubled and the stored "Date"
						// reformatted as dd/MM/yyyy, so a date of 5 March 1990 becomes
						// "05/03/1990".
						if (Vacancies.nAgency == 3032) {
							string strJobTitle2 = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
							if (strJobTitle2.IndexOf("|") != -1) {
								strJobTitle2 = strJobTitle2.Substring (0, strJobTitle2.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new J4crew {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								selSector = strJobTitle2 + "|" + strJobTitle2,
								selCountry = NSUserDefaults.StandardUserDefaults.StringForKey ("selCountryValue") + "|" + NSUserDefaults.StandardUserDefaults.StringForKey ("selCountry"),
								txtDateOfBirth = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToString("dd/MM/yyyy")
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}								
						}

						// Agency 3082 sends the job type and the date of birth in the same
						// dd/MM/yyyy form.
						if (Vacancies.nAgency == 3082) {
							string strJobType = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobType");
							string strData = JsonConvert.SerializeObject (new FSS {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								txtJobType = strJobType,
								txtDateOfBirth = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToString("dd/MM/yyyy")
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}
						}

						// Agency 3258 sends the contact fields plus the date of birth from "Date".
						if (Vacancies.nAgency == 3258) {
							string strData = JsonConvert.SerializeObject (new EACG {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								txtDateOfBirth = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToString("dd/MM/yyyy")
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}								
						}

						// For 3142 the TDA merge takes the post code from "Location", the sector
						// from "CJobTitle" and the position from "GMC", overwriting whatever the
						// stored JSON held.
						if (Vacancies.nAgency == 3142) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							TDA mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new TDA ();
								mydata.txtPostcode = NSUserDefaults.StandardUserDefaults.StringForKey ("Location");
								mydata.selSector = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPosition = NSUserDefaults.StandardUserDefaults.StringForKey ("GMC");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<TDA> (strGeneral);
								mydata.txtPostcode = NSUserDefaults.StandardUserDefaults.StringForKey ("Location");
								mydata.selSector = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPosition = NSUserDefaults.StandardUserDefaults.StringForKey ("GMC");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							}
							// Only these five exact sector names set selSectorEmail; any other
							// sector keeps the value from the stored JSON, or none for a new
							// object.
							switch (mydata.selSector) {
							case "Digital":
								mydata.selSectorEmail = "digital@agency.example";
								break;
							case "Information Technology":
								mydata.selSectorEmail = "it@agency.example";
								break;
							case "Telecommunications":
								mydata.selSectorEmail = "telecoms@agency.example";
								break;
							case "Human Resources":
								mydata.selSectorEmail = "hr@agency.example";
								break;
							case "Finance":
								mydata.selSectorEmail = "finance@agency.example";
								break;
							} 
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// For the listed agencies the stored ExtraGeneral is uploaded once here,
						// after every "*" value is blanked, so {"selBand":"*"} is sent as
						// {"selBand":""}; this URL carries no DeviceMD5.
						if ((Vacancies.nAgency == 3269 || Vacancies.nAgency == 3221 || Vacancies.nAgency == 3088 || Vacancies.nAgency == 3108 || Vacancies.nAgency == 3196 || Vacancies.nAgency == 3142 || Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) && !string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral"))) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							strGeneral = strGeneral.Replace ("\"*\"", "\"\"");
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID, "ExtraData", strGeneral, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						if (Vacancies.nAgency == 3084) {
							// For 3084 the settings in Vacancies.strExtra are posted too; signing
							// in goes ahead whatever this call returns.
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=settings&GUID=" + Vacancies.strGUID, "settings", Vacancies.strExtra);
						}
						// The user is saved as signed in only after every required upload has
						// returned a non-empty reply.
						user1.SignedIn = true;
						user1.Save ();
						Vacancies.signedin = true;
						Vacancies.strPhoneNo = phoneNo;
						RunOnUiThread(() => {
							progress.Hide();
						});
						return;
					}
					// Reached only when errorCode is not 0; the server's message is shown.
					RunOnUiThread(() => {
						progress.Hide();
						showCustomDialog(people.errorMessage);
					});
				});
			};		
				
			// Sign out deletes App.json, resets the branch and status, calls SignOut(false),
			// blanks the stored selections, hides the signed-in buttons, repopulates the form and
			// leaves the screen.
			signout.Click += delegate {
				string strFile = System.IO.Path.Combine(Vacancies.strPath, "App.json");
				if (System.IO.File.Exists(strFile)) System.IO.File.Delete(strFile);
				Vacancies.nBranch = 0;
				Vacancies.status = null;
				SignOut(false);
				if (cvspace != null)
					cvspace.Visibility = ViewStates.Gone;
				// Keys are blanked rather than removed; the checks elsewhere use IsNullOrEmpty, so
				// "" counts as unset.
				NSUserDefaults.StandardUserDefaults.SetString ("", "CPostCode");
				NSUserDefaults.StandardUserDefaults.SetString ("", "CPhoneNo");
				NSUserDefaults.StandardUserDefaults.SetString ("", "txtPhoneNo");
				NSUserDefaults.StandardUserDefaults.SetString ("", "CJobTitle");
				NSUserDefaults.StandardUserDefaults.SetString ("", "txtPostCode");
				NSUserDefaults.StandardUserDefaults.SetString ("", "selJobTitle");
				NSUserDefaults.StandardUserDefaults.SetString ("", "CJobType");
				NSUserDefaults.StandardUserDefaults.SetString ("", "Date");
				NSUserDefaults.StandardUserDefaults.SetString ("", "Location");
				NSUserDefaults.StandardUserDefaults.SetString ("", "Title");
				NSUserDefaults.StandardUserDefaults.SetString ("", "GMC");
				NSUserDefaults.StandardUserDefaults.SetString ("", "Postion");
				NSUserDefaults.StandardUserDefaults.SetString ("", "selSector");
				NSUserDefaults.StandardUserDefaults.SetString ("", "selRegion");
				NSUserDefaults.StandardUserDefaults.SetString ("", "selBand");
				NSUserDefaults.StandardUserDefaults.SetString ("", "selSpeciality");
				NSUserDefaults.StandardUserDefaults.SetString ("", "selLocation");
				NSUserDefaults.StandardUserDefaults.SetString ("", "selAvailable");
				((TextView)FindViewById(Resource.Id.selSectorText)).Text = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
				((TextView)FindViewById(Resource.Id.selSpecialText)).Text = NSUserDefaults.StandardUserDefaults.StringForKey ("selSpeciality");
				((TextView)FindViewById(Resource.Id.selLocationText)).Text = NSUserDefaults.StandardUserDefaults.StringForKey ("selLocation");
				((TextView)FindViewById(Resource.Id.selAvailText)).Text = NSUserDefaults.StandardUserDefaults.StringForKey ("selAvailable");			
				// The GMC and location fields are cleared on screen as well as in the store.
				setText (view, Resource.Id.GMCEdit, "");
				setText (view, Resource.Id.LocationEdit, "");
				// Step goes back to "One"; a successful sign in or register sets it to "Three".
				NSUserDefaults.StandardUserDefaults.SetString ("One", "Step");
				// bExtra2 also clears the address keys that update and register read.
				if (Vacancies.bExtra2) {
					NSUserDefaults.StandardUserDefaults.SetString ("", "CJobTitle");
					NSUserDefaults.StandardUserDefaults.SetString ("", "Address1");  //Extra2 Address1
					NSUserDefaults.StandardUserDefaults.SetString ("", "Address2");
					NSUserDefaults.StandardUserDefaults.SetString ("", "Town");
					NSUserDefaults.StandardUserDefaults.SetString ("", "PostCode");
				}
				cv.Visibility = ViewStates.Gone;
				signout.Visibility = ViewStates.Gone;
				update.Visibility = ViewStates.Gone;
				// Agency 3283 never shows sign in and 3088 never shows register, the same rules
				// the closing block applies.
				if (Vacancies.nAgency != 3283) {
					signin.Visibility = ViewStates.Visible;
				}
				Vacancies.signedin = false;
				if (Vacancies.nAgency != 3088) {
					register.Visibility = ViewStates.Visible;
				}
				// Populate with false refills the form for a signed-out user, and the email and
				// password fields are re-enabled.
				Populate(view, false);
				Enabled(view, Resource.Id.emailEdit, true);
				Enabled(view, Resource.Id.passwordEdit, true);
				if (Vacancies.nLayout == 2)
					setCustomText(view, Resource.Id.headerEdit, Resource.String.Welcome);
				((TextView)view.FindViewById(Resource.Id.TimerEdit)).Text="";
				// Login-view builds and the listed agencies just finish; the rest open Social,
				// cleared to top, and then finish.
				if (Vacancies.bLoginView || Vacancies.nAgency == 3246 || Vacancies.nAgency == 3088 || Vacancies.nAgency == 3032 || Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) {
					Finish();
				} else {
					Intent Act = new Intent (this, typeof(Social));
					Act.SetFlags (ActivityFlags.SingleTop | ActivityFlags.ClearTop);
					this.StartActivity (Act);
					Finish ();
				}
			};

			signin = FindViewById<Button> (Resource.Id.signin);
			signin.Text="";
			if (Vacancies.screen != 0) {
				BitmapDrawable b = (BitmapDrawable)Resources.GetDrawable(Resource.Drawable.signin_blue);
				b.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
				signin.Background = b;
			} else
				signin.SetBackgroundResource(Resource.Drawable.signin_blue);
			// Sign in posts the email and password as form fields through uploadWeb2; on success
			// it updates User row 1, re-uploads agency extra data built from the current form and
			// store, and switches the screen to its signed-in state.
			signin.Click += delegate {	
				var progress = ProgressDialog.Show(this, Vacancies.nIRet==1?"logio i mewn               ":"Logging In               ", Vacancies.nIRet==1?"Os gwelwch yn dda Aros.":"Please Wait...", true);
				ThreadPool.QueueUserWorkItem(o =>  {
					// Only email and password are required to sign in; the other fields are read
					// later as they are.
					string strEmail = getText(view, Resource.Id.emailEdit, Resource.String.email, true);
					if (string.IsNullOrEmpty(strEmail)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;
					}

					string strPassword = getText(view, Resource.Id.passwordEdit, Resource.String.passwordReq, true);
					if (string.IsNullOrEmpty(strPassword)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;
					}

					string strResult = Vacancies.uploadWeb2(Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=login", new string[] { "User", "Password" }, new string[] { strEmail, strPassword }, false);
					if (string.IsNullOrEmpty(strResult)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;						
					}
					datamap.dataresult people = JsonConvert.DeserializeObject<dataresult>(strResult);
					datamap.User user1 = null;
					if (people.errorCode == 0) {
						user1 = CSObject<User,int>.ReadSafe(1);
						if (user1 == null) {
							user1 = CSObject<User>.New ();
						}
						Vacancies.strGUID = people.data.GUID;
						user1.FirstName = people.data.First_Name;
						user1.LastName = people.data.Last_Name;
						user1.Email = people.data.EmailAddress;
						user1.GUID = people.data.GUID;
						user1.Nickname = people.data.Nickname;
						user1.Password = people.data.Password;
						// The phone comes from the form field, not the reply.
						user1.PhoneNo = getText(view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
						user1.Citizenship = people.data.Citizenship; 
						Vacancies.strPassword = people.data.Password;

						if (people.data.ExtraDetail != null && people.data.ExtraDetail.Length > 0) {
							user1.Line1 = people.data.ExtraDetail [0].extraHouseNo;
							user1.Line2 = people.data.ExtraDetail[0].extraStreetAddress;	
							user1.City = people.data.ExtraDetail[0].extraCity;
							user1.PostCode = people.data.ExtraDetail[0].extraPostCode;
							user1.Eligible = people.data.extraStateProvince;

							// The nickname holds "!"-separated parts and the second one is the job
							// title, so "Jo!Nurse" stores "Nurse" in "CJobTitle"; a nickname
							// without "!" blanks it.
							if (Vacancies.bExtra2 || Vacancies.nAgency == 3032 || Vacancies.nAgency == 3121) {
								string[] strJobTitle = null; 
								if (people.data.Nickname.IndexOf('!') != -1){
									strJobTitle = people.data.Nickname.Split ('!');
								}
								if (strJobTitle != null && strJobTitle.Length > 1) {
									NSUserDefaults.StandardUserDefaults.SetString (strJobTitle [1], "CJobTitle");  //Extra2 Job Title
								} else {
									NSUserDefaults.StandardUserDefaults.SetString ("", "CJobTitle");  
								}

								// Other bExtra2 agencies also restore the address keys from the
								// reply.
								if (Vacancies.nAgency != 3032 && Vacancies.nAgency != 3121) {
									NSUserDefaults.StandardUserDefaults.SetString (user1.Line1, "Address1");  //Extra2 Address1
									NSUserDefaults.StandardUserDefaults.SetString (user1.Line2, "Address2");
									NSUserDefaults.StandardUserDefaults.SetString (user1.City, "Town");
									NSUserDefaults.StandardUserDefaults.SetString (user1.PostCode, "PostCode");
								}
							}
						}

						// Sign in merges the same ExtraGeneral as update, but reads each value
						// from the form through getText every time it is needed.
						if (Vacancies.nAgency == 3088) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							NDData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new NDData ();
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								NSUserDefaults.StandardUserDefaults.SetString (mydata.txtPostCode, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true), "CPhoneNo");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<NDData> (strGeneral);
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								NSUserDefaults.StandardUserDefaults.SetString (mydata.txtPostCode, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true), "CPhoneNo");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3221 stores its merged data and uploads it at once; an empty
						// reply stops sign in.
						if (Vacancies.nAgency == 3221) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							VWAData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new VWAData ();
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								NSUserDefaults.StandardUserDefaults.SetString (mydata.txtPostCode, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true), "CPhoneNo");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<VWAData> (strGeneral);
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								NSUserDefaults.StandardUserDefaults.SetString (mydata.txtPostCode, "CPostCode");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true), "CPhoneNo");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");

							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strGeneral, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						// Agency 3258 posts its contact fields and date of birth from "Date".
						if (Vacancies.nAgency == 3258) {
							string strData = JsonConvert.SerializeObject (new EACG {
								txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true),
								txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true),
								txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true),
								txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true),
								txtDateOfBirth = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToString("dd/MM/yyyy")
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}								
						}

						// Same TDA merge and sector email choice as in update, with contact fields
						// from the form.
						if (Vacancies.nAgency == 3142) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							TDA mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new TDA ();
								mydata.txtPostcode = NSUserDefaults.StandardUserDefaults.StringForKey ("Location");
								mydata.selSector = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPosition = NSUserDefaults.StandardUserDefaults.StringForKey ("GMC");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<TDA> (strGeneral);
								mydata.txtPostcode = NSUserDefaults.StandardUserDefaults.StringForKey ("Location");
								mydata.selSector = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPosition = NSUserDefaults.StandardUserDefaults.StringForKey ("GMC");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							}
							switch (mydata.selSector) {
							case "Digital":
								mydata.selSectorEmail = "digital@agency.example";
								break;
							case "Information Technology":
								mydata.selSectorEmail = "it@agency.example";
								break;
							case "Telecommunications":
								mydata.selSectorEmail = "telecoms@agency.example";
								break;
							case "Human Resources":
								mydata.selSectorEmail = "hr@agency.example";
								break;
							case "Finance":
								mydata.selSectorEmail = "finance@agency.example";
								break;
							} 
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3246 passes the form's contact details to Vacancies.nonstop2.
						if (Vacancies.nAgency == 3246) {
							Vacancies.nonstop2 (getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true),
								getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true),
								getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true),
								getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true));
						}

						// Agency 3267 sends its stored special and location choices.
						if (Vacancies.nAgency == 3267) {
							string strSpecial = NSUserDefaults.StandardUserDefaults.StringForKey ("selSpecial");
							string strData = JsonConvert.SerializeObject (new Search {
								txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true),
								txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true),
								txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true),
								txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true),
								selSpecial = strSpecial,
								selLocation = NSUserDefaults.StandardUserDefaults.StringForKey ("selLocation"),
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						// Same doubled "value|value" payload as in update, built from the form
						// fields.
						if (Vacancies.nAgency == 3278) {
							string strSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
							if (!string.IsNullOrEmpty (strSector) && strSector.IndexOf("|") != -1) {
								strSector = strSector.Substring (0, strSector.IndexOf ("|")).Trim ();
							}
							string strCity = NSUserDefaults.StandardUserDefaults.StringForKey ("selRegion");
							if (!string.IsNullOrEmpty (strCity) && strCity.IndexOf("|") != -1) {
								strCity = strCity.Substring (0, strCity.IndexOf ("|")).Trim ();
							}
							string strBand = NSUserDefaults.StandardUserDefaults.StringForKey ("selBand");
							if (!string.IsNullOrEmpty (strBand) && strBand.IndexOf("|") != -1) {
								strBand = strBand.Substring (0, strBand.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new Nursco {
								txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true),
								txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true),
								txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true),
								txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true),
								selSector = strSector + "|" + strSector,
								txtCity = strCity + "|" + strCity,
								selBand = strBand + "|" + strBand
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						// Agency 3245 sends the sector doubled and the country pair.
						if (Vacancies.nAgency == 3245) {
							string strSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
							if (!string.IsNullOrEmpty (strSector) && strSector.IndexOf("|") != -1) {
								strSector = strSector.Substring (0, strSector.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new Borne {
								txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true),
								txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true),
								txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true),
								txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true),
								selSector = strSector + "|" + strSector,
								selCountry = NSUserDefaults.StandardUserDefaults.StringForKey ("selCountryValue") + "|" + NSUserDefaults.StandardUserDefaults.StringForKey ("selCountry"),
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						// Agency 3032 sends the job title doubled and the date of birth as
						// dd/MM/yyyy.
						if (Vacancies.nAgency == 3032) {
							string strJobTitle2 = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
							if (strJobTitle2.IndexOf("|") != -1) {
								strJobTitle2 = strJobTitle2.Substring (0, strJobTitle2.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new J4crew {
								txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true),
								txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true),
								txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true),
								txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true),
								selSector = strJobTitle2 + "|" + strJobTitle2,
								selCountry = NSUserDefaults.StandardUserDefaults.StringForKey ("selCountryValue") + "|" + NSUserDefaults.StandardUserDefaults.StringForKey ("selCountry"),
								txtDateOfBirth = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToString("dd/MM/yyyy")
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}								
						}

						// Agency 3082 sends the job type and date of birth.
						if (Vacancies.nAgency == 3082) {
							string strJobType = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobType");
							string strData = JsonConvert.SerializeObject (new FSS {
								txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true),
								txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true),
								txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true),
								txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true),
								txtJobType = strJobType,
								txtDateOfBirth = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToString("dd/MM/yyyy")
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}
						}

						// Agencies 3188 and 3252 merge SpecData with form values; this path does
						// not write "CPostCode" or "CPhoneNo".
						if (Vacancies.nAgency == 3188 || Vacancies.nAgency == 3252) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							SpecData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new SpecData ();
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<SpecData> (strGeneral);
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3251 copies the four sel* choices only into an existing stored
						// object, as in update.
						if (Vacancies.nAgency == 3251) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							QLS mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new QLS ();
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								NSUserDefaults.StandardUserDefaults.SetString (mydata.txtPostCode, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true), "CPhoneNo");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<QLS> (strGeneral);
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								NSUserDefaults.StandardUserDefaults.SetString (mydata.txtPostCode, "CPostCode");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true), "CPhoneNo");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
								mydata.selAvailable = NSUserDefaults.StandardUserDefaults.StringForKey ("selAvailable");
								mydata.selSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
								mydata.selLocation = NSUserDefaults.StandardUserDefaults.StringForKey ("selLocation");
								mydata.selSpeciality = NSUserDefaults.StandardUserDefaults.StringForKey ("selSpeciality");
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						if (Vacancies.nAgency == 3278) {
							// The null-conditional Trim lets an unset "selSector" pass through as
							// null.
							string strSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector")?.Trim();
							if (!string.IsNullOrEmpty (strSector) && strSector.IndexOf("|") != -1) {
								strSector = strSector.Substring (0, strSector.IndexOf ("|")).Trim ();
							}
							string strCity = NSUserDefaults.StandardUserDefaults.StringForKey ("selRegion");
							if (!string.IsNullOrEmpty (strCity) && strCity.IndexOf("|") != -1) {
								strCity = strCity.Substring (0, strCity.IndexOf ("|")).Trim ();
							}
							string strBand = NSUserDefaults.StandardUserDefaults.StringForKey ("selBand");
							if (!string.IsNullOrEmpty (strBand) && strBand.IndexOf("|") != -1) {
								strBand = strBand.Substring (0, strBand.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new Nursco {
								txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true),
								txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true),
								txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true),
								txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true),
								selSector = strSector + "|" + strSector,
								txtCity = strCity + "|" + strCity,
								selBand = strBand + "|" + strBand
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						// Agency 3221 builds and uploads its merged data from the form here.
						if (Vacancies.nAgency == 3221) {

							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							VWAData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new VWAData ();
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								NSUserDefaults.StandardUserDefaults.SetString (mydata.txtPostCode, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true), "CPhoneNo");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<VWAData> (strGeneral);
								mydata.txtPostCode = getText (view, Resource.Id.ospCodeEdit, Resource.String.hint_ospCode, true);
								NSUserDefaults.StandardUserDefaults.SetString (mydata.txtPostCode, "CPostCode");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true), "CPhoneNo");
								mydata.txtPhoneNo = getText (view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
								mydata.txtFirstName = getText (view, Resource.Id.firstnameEdit, Resource.String.firstnameReg, true);
								mydata.txtLastName = getText (view, Resource.Id.lastnameEdit, Resource.String.lastnameReg, true);
								mydata.txtEmail = getText (view, Resource.Id.emailEdit, Resource.String.emailReg, true);
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strGeneral, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						// Combined upload of the stored ExtraGeneral with "*" values blanked; this
						// list leaves out 3269 and 3221.
						if ((Vacancies.nAgency == 3088 || Vacancies.nAgency == 3108 || Vacancies.nAgency == 3196 || Vacancies.nAgency == 3142 || Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) && !string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral"))) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							strGeneral = strGeneral.Replace ("\"*\"", "\"\"");
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID, "ExtraData", strGeneral, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}
						// Sign in marks the local user signed in, sets Step "Three" and keeps the
						// phone from the form.
						user1.SignedIn = true;
						user1.Save ();
						NSUserDefaults.StandardUserDefaults.SetString ("Three", "Step");
						Vacancies.signedin = true;
						Vacancies.strPhoneNo = getText(view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, true);
						if (Vacancies.nAgency == 3084) {
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=settings&GUID=" + Vacancies.strGUID, "settings", Vacancies.strExtra);
						}

						// On the UI thread the signed-in buttons appear, register and sign in
						// disappear, the CV row shows except for 3065 and 3188, and the form is
						// repopulated; email is locked except for 3188 and 3088, and layout 2
						// shows the Thankyou2 header.
						RunOnUiThread(() => {
							signout.Visibility = ViewStates.Visible;
							update.Visibility = ViewStates.Visible;
							if (Vacancies.nLayout != 2)
								cvspace.Visibility = ViewStates.Visible;
							if (Vacancies.nAgency != 3065 && Vacancies.nAgency != 3188) {
								cv.Visibility = ViewStates.Visible;
							}
							register.Visibility = ViewStates.Gone;
							signin.Visibility = ViewStates.Gone;
							//Process Update
							Populate(view, true);
							if (Vacancies.nAgency != 3188 && Vacancies.nAgency != 3088) {
								Enabled(view, Resource.Id.emailEdit, false);
							}
							if (Vacancies.nLayout == 2)
								RunOnUiThread(() => {
									setCustomText(view, Resource.Id.headerEdit, Resource.String.Thankyou2);
								});
							progress.Hide();
						});

					} else {
						RunOnUiThread(() => {
							progress.Hide();
							showCustomDialog(people.errorMessage);
						});
					}
					// This final hide runs after both the success and the error branch.
					RunOnUiThread(() => {
						progress.Hide();
					});

				});
			};

			// register is assigned here, before the closing block and the sign-out handler use it.
			register = FindViewById<Button> (Resource.Id.register);
			if (Vacancies.screen != 0) {
				BitmapDrawable r = (BitmapDrawable)Resources.GetDrawable(Resource.Drawable.register_blue);
				r.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
				register.Background = r;
			} else
				register.SetBackgroundResource(Resource.Drawable.register_blue);
			// Agency 3088 starts with register hidden, and sign out and the closing block keep it
			// hidden.
			if (Vacancies.nAgency == 3088) {
				register.Visibility = ViewStates.Gone;
			}
			register.Text="";
			// For 3088, 3188, 3251 and 3252, a tap while InfoRow is hidden only reveals the full
			// form and its pickers and returns; the next tap registers.
			register.Click += delegate {
				TableRow bar = FindViewById<TableRow>(Resource.Id.InfoRow);
				if (Vacancies.nAgency == 3088 || Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) {
					if (bar.Visibility == ViewStates.Gone) {
						RunOnUiThread(() => {
							FindViewById<TableRow>(Resource.Id.InfoRow).Visibility = ViewStates.Visible;
							FindViewById<TableRow>(Resource.Id.TitleRow).Visibility = ViewStates.Visible;
							FindViewById<TableRow>(Resource.Id.CvTitleRow).Visibility = ViewStates.Visible;
							if (Vacancies.nAgency == 3088 || Vacancies.nAgency == 3188) {
								TextView extraText = FindViewById<TextView>(Resource.Id.extraText);
								extraRow = FindViewById<TableRow>(Resource.Id.extraRow);
								extraText.Visibility = ViewStates.Visible;
								extraRow.Visibility = ViewStates.Visible;
							}
							LocationRow = FindViewById<TableRow>(Resource.Id.MineRow);
							LocationRow.Visibility = ViewStates.Visible;
							setCustomText (view, Resource.Id.MineText, Resource.String.WhereFrom);
							if (Vacancies.nAgency != 3088) {
								LocationRow = FindViewById<TableRow>(Resource.Id.CountyRow);
								LocationRow.Visibility = ViewStates.Visible;
								setCustomText (view, Resource.Id.CountyEdit, Resource.String.looking3246);
								((ImageView)FindViewById (Resource.Id.CountyImage)).SetImageResource (Resource.Drawable.right_bullet); 
								LocationRow.Click += delegate {					
									Intent Act = null;
									Act = new Intent (this, typeof(Position));
									Act.SetFlags (ActivityFlags.SingleTop | ActivityFlags.ClearTop);
									this.StartActivity (Act);
								};

								LocationRow = FindViewById<TableRow>(Resource.Id.SectorRow);
								LocationRow.Visibility = ViewStates.Visible;
								setCustomText (view, Resource.Id.SectorText, Resource.String.Industry);
								((ImageView)FindViewById (Resource.Id.SectorImage)).SetImageResource (Resource.Drawable.right_bullet); 
								LocationRow.Click += delegate {					
									var Act = new Intent (this, typeof(AttributeView));
									Act.PutExtra ("Value", "Sector");
									this.StartActivity (Act);
								};

								LocationRow = FindViewById<TableRow>(Resource.Id.SpecialityRow);
								LocationRow.Visibility = ViewStates.Visible;
								setCustomText (view, Resource.Id.SpecialityText, Resource.String.Speciality3064);
								((ImageView)FindViewById (Resource.Id.SpecialityImage)).SetImageResource (Resource.Drawable.right_bullet); 
								LocationRow.Click += delegate {					
									var Act = new Intent (this, typeof(AttributeView));
									Act.PutExtra ("Value", "Speciality");
									this.StartActivity (Act);
								};

								LocationRow = FindViewById<TableRow>(Resource.Id.BandRow);
								LocationRow.Visibility = ViewStates.Visible;
								setCustomText (view, Resource.Id.BandText, Resource.String.Location);
								((ImageView)FindViewById (Resource.Id.BandImage)).SetImageResource (Resource.Drawable.right_bullet); 
								LocationRow.Click += delegate {					
									var Act = new Intent (this, typeof(AttributeView));
									Act.PutExtra ("Value", "Location");
									this.StartActivity (Act);
								};

								LocationRow = FindViewById<TableRow>(Resource.Id.AvailableRow);
								LocationRow.Visibility = ViewStates.Visible;
								setCustomText (view, Resource.Id.AvailableText, Resource.String.AvailableMonth);
								((ImageView)FindViewById (Resource.Id.AvailableImage)).SetImageResource (Resource.Drawable.right_bullet); 
								LocationRow.Click += delegate {					
									var Act = new Intent (this, typeof(AttributeView));
									Act.PutExtra("Value","Available");
									this.StartActivity (Act);
								};
							}
						});
						return;
					}
				}

				// Registration runs on a pool thread like update, with stricter checks and no GUID
				// in the body.
				var progress = ProgressDialog.Show(this, Vacancies.nIRet==1?"cofrestru               ":"Registering               ", Vacancies.nIRet==1?"Os gwelwch yn dda Aros.":"Please Wait...", true);
				ThreadPool.QueueUserWorkItem(o =>  {
					
					string strFirstName = getText(view, Resource.Id.firstnameEdit, Resource.String.firstNameReq, true);
					if (string.IsNullOrEmpty(strFirstName)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;
					}
					string strLastName = getText(view, Resource.Id.lastnameEdit, Resource.String.lastNameReq, true);
					if (string.IsNullOrEmpty(strLastName)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;
					}
					if (Vacancies.nAgency == 3246) {
						NSUserDefaults.StandardUserDefaults.SetString (getText (view, Resource.Id.LocationEdit, Resource.String.looking3246, true), "txtJobTitle");
					}
					// Only 3049 may register without a phone; the empty number is then sent as
					// "Not Supplied".
					bool bRequest = (Vacancies.nAgency == 3049)?false:true;
					string phoneNo = getText(view, Resource.Id.phonenumberEdit, Resource.String.phoneReg, bRequest);
					if (string.IsNullOrEmpty(phoneNo)) {
						if (bRequest) {
							RunOnUiThread (() => {
								progress.Hide ();
							});							
							return;
						} else {
							phoneNo = "Not Supplied";							
						}
					}					

					// The phone is stored under "CPhoneNo" and "txtPhoneNo" before the remaining
					// checks, so it is kept even if one of them fails.
					NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
					NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "txtPhoneNo");

					bool bNick = true;

					// Agency 3078 also skips the nickname here, in addition to those skipped by
					// update.
					if(Vacancies.nAgency == 3078 || Vacancies.nAgency == 3064 || Vacancies.nAgency == 1453 || Vacancies.nAgency == 3063 || Vacancies.nAgency == 3049) {
						bNick = false;
					}
					string extraNick = "";
					if (bNick)
						extraNick = getText(view, Resource.Id.nicknameEdit, Resource.String.nickname, false);

					// Agency 3082 must have picked a job type, and 3278 must have sector, region
					// and band, checked in that order.
					if (Vacancies.nAgency == 3082 && string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("CJobType"))) {
						RunOnUiThread (() => {
							progress.Hide ();
							showCustomDialog ("Please select your Job Type");
						});	
						return;
					}
					if (Vacancies.nAgency == 3278) {
						if (string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("selSector"))) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog ("Please select your Job Title");
							});	
							return;
						}
						if (string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("selRegion"))) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog ("Please select your Region");
							});	
							return;
						}
						if (string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("selBand"))) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog ("Please select your Band");
							});	
							return;
						}
					}

					string strEmail = getText(view, Resource.Id.emailEdit, Resource.String.emailReq, true);
					if (string.IsNullOrEmpty(strEmail)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;
					}
					// helper.IsValidEmail decides the email format, and the password must have at
					// least 8 characters, so a 7-character one is rejected.
					if (!helper.IsValidEmail(strEmail)) {
						RunOnUiThread (() => {
							progress.Hide ();
							showCustomDialog(Vacancies.nIRet==1? "Annilys Cyfeiriad e-bost":"Invalid Email Address");
						});							
						return;
					}
					string strPassword = getText(view, Resource.Id.passwordEdit, Resource.String.passwordReq, true);
					if (string.IsNullOrEmpty(strPassword)) {
						RunOnUiThread (() => {
							progress.Hide ();
						});							
						return;
					}
					if (strPassword.Length < 8) {
						RunOnUiThread (() => {
							progress.Hide ();
							showCustomDialog(Vacancies.nIRet==1? "Dylai cyfrinair fod 8 nod neu fwy.":"Password should be 8 characters or more.");
						});							
						return;
					}

					string strMine = "";
					// The same GMC/NMC length rule as update: 7 characters for 3118, 8 for 3141.
					if (Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141) { //GMC
						string GMC = "GMC"; int nMaxLength = 7;
						bool bNMC = Vacancies.nAgency == 3141;
						if (bNMC) {
							GMC = "NMC"; nMaxLength = 8;
						}
						strMine = getText(view, Resource.Id.GMCEdit, bNMC ? Resource.String.ExtraNMC : Resource.String.ExtraGMC, true);
						if (string.IsNullOrEmpty(strMine)) {
							RunOnUiThread (() => {
								progress.Hide ();
							});							
							return;
						}
						if (strMine.Length != nMaxLength) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog(GMC + " should be " + nMaxLength + " characters");
							});							
							return;
						}
					}

					string strAduk = "";
					string strPost = "";
					string strTown = "";
					string strAddress1 = "";
					string strAddress2 = "";

					// Without the citizenship row the value is "GB"; with it but nothing chosen,
					// 3022 and 3049 fall back to "GB" and every other agency must pick one.
					string strAGTTCit = Candidate.strCit; 
					if (!Vacancies.bCitz) {
						strAGTTCit = "GB";
					}
					if(Vacancies.bCitz && string.IsNullOrEmpty(strAGTTCit)) {
						if (Vacancies.nAgency == 3022 || Vacancies.nAgency == 3049) {
							strAGTTCit = "GB";
						} else { 
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Please select " + GetString (Resource.String.Citizen));
							});
							return;
						}
					}

					// For 3061 the post code is Vacancies.screen; 3091, 3084 and 3094 need a
					// branch, and with branch 0 the branch screen opens and registration stops
					// until the user tries again.
					if (Vacancies.nAgency == 3084 || Vacancies.nAgency == 3091 || Vacancies.nAgency == 3061 || Vacancies.nAgency == 3094) {
						if (Vacancies.nAgency == 3061) {
							strPost = Vacancies.screen.ToString();
						}
						if (Vacancies.nAgency == 3091 || Vacancies.nAgency == 3084 || Vacancies.nAgency == 3094) {
							if (Vacancies.nBranch == 0) {
								Intent Act = new Intent(this, typeof(branch));
								this.StartActivity(Act);

								RunOnUiThread (() => {
									progress.Hide ();
								});								
								return;
							} else {
								strPost = Vacancies.nBranch.ToString();
							}
						}
					}

					string strJobTitle = "";
					// Agencies 3032, 3121 and 3142 need a stored job title; 3121 and 3142 word the
					// message as a sector.
					if (Vacancies.nAgency == 3032 || Vacancies.nAgency == 3121 || Vacancies.nAgency == 3142) {
						strJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
						if (string.IsNullOrEmpty(strJobTitle)) {
							RunOnUiThread (() => {
								progress.Hide ();
								if (Vacancies.nAgency == 3121 || Vacancies.nAgency == 3142) {
									showCustomDialog("Preferred Sector can not be blank");
								} else {
									showCustomDialog("Position can not be blank");
								}
							});
							return;
						}
					}

					if (Vacancies.nAgency == 3097) {
						// Agency 3097 must have a county stored under "Location", which is
						// appended to the nickname after "!!".
						string strCounty = NSUserDefaults.StandardUserDefaults.StringForKey ("Location");
						if (string.IsNullOrEmpty(strCounty)) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Please select your County");									
							});
							return;
						}
						extraNick = extraNick + "!!" + strCounty;
					}

					if (Vacancies.nAgency == 3082) {
						// For 3082 the stored "Date" must parse; a missing or unparsable value
						// shows the availability message.
						try {
							DateTime zTST = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToUniversalTime();
						} catch {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Please select your Availability");
							});		
							return;
						}
					}

					string strEligibility = "1325376000000";
					// Agency 3121 needs a date of birth, title, sector and location; strJobTitle
					// becomes "sector!location", so the nickname grows to "nick!sector!location".
					if (Vacancies.nAgency == 3121) {
						DateTime unixtime1 = new DateTime(1970, 1, 1);
						DateTime dateTime1;
						try { 
							dateTime1 = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToUniversalTime();
						} catch {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Please select your DOB");
							});
							return;								
						}
						TimeSpan ts1 = new TimeSpan(dateTime1.Ticks - unixtime1.Ticks);
						strEligibility = ts1.TotalMilliseconds.ToString();
						strMine = NSUserDefaults.StandardUserDefaults.StringForKey("Title");
						if (string.IsNullOrEmpty(strMine)) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Please select your Title");
							});
							return;										
						}

						strJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
						if (string.IsNullOrEmpty(strJobTitle)) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Please select your Sector");
							});
							return;										
						}

						string strLocation = NSUserDefaults.StandardUserDefaults.StringForKey("Location");
						if (string.IsNullOrEmpty(strLocation)) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Please select your Location");
							});
							return;
						}
						strJobTitle = strJobTitle + "!" + strLocation;

						extraNick = extraNick + "!" + strJobTitle;
					}

					// Agencies 3188, 3251 and 3252 need the post code field and a job title.
					if (Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) {
						strPost = getText(view, Resource.Id.ospCodeEdit, Resource.String.WhereFrom, true);
						if (string.IsNullOrEmpty(strPost)) {
							RunOnUiThread (() => {
								progress.Hide ();
							});							
							return;
						}
						strJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
						if (string.IsNullOrEmpty(strJobTitle)) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Please select your Job Title");
							});
							return;
						}
					}

					// Agency 3032 needs a position, which is appended to the nickname.
					if (Vacancies.nAgency == 3032) {
						strJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
						if (string.IsNullOrEmpty(strJobTitle)) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Please select your Position");
							});
							return;
						}
						extraNick = extraNick + "!" + strJobTitle;
					}

					// bExtra2 needs the job title and all four Extra2 keys; for 3002 the post code
					// and town messages use other wording.
					if (Vacancies.bExtra2) {
						strJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
						if (string.IsNullOrEmpty(strJobTitle)) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Extra Details Job Title can not be blank");
							});
							return;
						}
						extraNick = extraNick + "!" + strJobTitle;

						strPost = NSUserDefaults.StandardUserDefaults.StringForKey("PostCode");
						if (string.IsNullOrEmpty(strPost)) {
							RunOnUiThread (() => {
								progress.Hide ();
								 if (Vacancies.nAgency == 3002) {
									showCustomDialog("Extra Details Location can not be blank");
								} else {
									showCustomDialog("Extra Details Previous Employer can not be blank");
								}
							});
							return;
						}
						strTown = NSUserDefaults.StandardUserDefaults.StringForKey("Town");
						if (string.IsNullOrEmpty(strTown)) {
							RunOnUiThread (() => {
								progress.Hide ();
								if (Vacancies.nAgency == 3002) {
									showCustomDialog("Extra Details Preferred job title can not be blank");
								} else {
									showCustomDialog("Extra Details Town can not be blank");
								}
							});
							return;										
						}
						strAddress1 = NSUserDefaults.StandardUserDefaults.StringForKey("Address1");
						if (string.IsNullOrEmpty(strAddress1)) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Extra Details Current employer can not be blank");
							});
							return;										
						}
						strAddress2 = NSUserDefaults.StandardUserDefaults.StringForKey("Address2");
						if (string.IsNullOrEmpty(strAddress2)) {
							RunOnUiThread (() => {
								progress.Hide ();
								showCustomDialog("Extra Details Current salary can not be blank");
							});
							return;
						}

					}
					// Register always needs stored GDPR answers, unlike update, which asks only
					// when bGDPR is set.
					if (string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("sendGDPR"))) {
						RunOnUiThread (() => {
							progress.Hide ();
							Android.App.AlertDialog.Builder alert2 = new Android.App.AlertDialog.Builder (this);
							alert2.SetMessage ("Please confirm your GDPR options.");
							alert2.SetPositiveButton (Resource.String.OK, (senderAlert, args) => {
								var Act = new Intent (this, typeof(GDPR));
								Act.PutExtra("Value","GDPR");
								this.StartActivity (Act);	
							});
							alert2.Create ();
							alert2.Show ();
						});
						return;
					}

					// Same ExtraGeneral completeness check as update for 3108 and 3196.
					if (Vacancies.nAgency == 3108 || Vacancies.nAgency == 3196) {
						string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
						if (!string.IsNullOrEmpty (strGeneral)) {
							foreach (Newtonsoft.Json.Linq.JToken X in JsonConvert.DeserializeObject<JContainer>(strGeneral)) {
								string[] strName = X.ToString().Split(':');
								strName [0] = strName [0].Replace ("\"", "").Replace ("_", " ").Replace ("txt", "");
								strName [1] = strName [1].Replace ("\"", "").Trim ();
								if (string.IsNullOrEmpty (strName [1])) {
									RunOnUiThread (() => {
										progress.Hide ();
										showCustomDialog ("Please fill in your Extra Details for " + strName [0].Replace("sel", ""));
									});
									return;
								}
							}
						}
					}
					string strBirthday = "\"extraDateOfBirth\":\"\\/Date(" + strEligibility + ")\\/\",";
					// Same hand-built body as update without "GUID" and "Social", sending
					// strAGTTCit as the citizenship.
					string strRegister = "{\"PushToken\":\"" + JsonEscape(Vacancies.Token) + "\"," +
						"\"extraStateProvince\":\"" + JsonEscape(strMine) + "!" + JsonEscape(strAduk) + "\"," +
						strBirthday +
						"\"extraSex\":\"M\"," +
						"\"extraPostCode\":\"" + JsonEscape(strPost) + "\"," +
						"\"extraCity\":\"" + JsonEscape(strTown) + "\"," +
						"\"extraStreetAddress\":\"" + JsonEscape(strAddress2) + "\"," +
						"\"extraHouseNo\":\"" + JsonEscape(strAddress1) + "\"," +
						"\"EmailAddress\":\"" + JsonEscape(strEmail) + "\"," +
						"\"First_Name\":\"" + JsonEscape(strFirstName) + "\"," +
						"\"Availability\":1," + 
						"\"HasWorkPermit\":true," +
						"\"RequireSponsorship\":false," +
						"\"DeviceMD5\":\"" + JsonEscape(Vacancies.DeviceId) + "\"," +	
						"\"Nickname\":\"" + JsonEscape(extraNick) + "\"," +
						"\"Phone\":\"" + JsonEscape(phoneNo) + "\"," +	
						"\"Last_Name\":\"" + JsonEscape(strLastName) + "\"," +
						"\"Citizenship\":\"" + JsonEscape(strAGTTCit) + "\"," +														
						"\"Password\":\"" + HttpUtility.UrlEncode(strPassword) + "\""+
						"}";						
					// Unlike update, GetWeb gets null as its second argument here.
					string strResult = Vacancies.GetWeb(Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=register&Register=" + System.Uri.EscapeDataString(strRegister), null, false);

					if (string.IsNullOrEmpty (strResult)) {
						RunOnUiThread (() => {
							progress.Hide ();						
						});
						return;
					}
					datamap.dataresult people = JsonConvert.DeserializeObject<dataresult>(strResult);

					datamap.User user1 = null;
					// The success path mirrors update: User row 1 is filled from the reply, agency
					// payloads are uploaded, and the user is marked signed in only after all of
					// them return.
					if (people.errorCode == 0) {
						user1 = CSObject<User,int>.ReadSafe(1);
						if (user1 == null) {
							user1 = CSObject<User>.New ();
						}
						Vacancies.strGUID = people.data.GUID;
						user1.FirstName = people.data.First_Name;
						user1.LastName = people.data.Last_Name;
						user1.Email = people.data.EmailAddress;
						user1.GUID = people.data.GUID;
						user1.Nickname = people.data.Nickname;
						user1.Password = people.data.Password;
						user1.PhoneNo = phoneNo;
						user1.Citizenship = people.data.Citizenship; 
						Vacancies.strPassword = people.data.Password;
 
						if (people.data.ExtraDetail != null && people.data.ExtraDetail.Length > 0) {
							user1.Line1 = people.data.ExtraDetail [0].extraHouseNo;
							user1.Line2 = people.data.ExtraDetail[0].extraStreetAddress;	
							user1.City = people.data.ExtraDetail[0].extraCity;
							user1.PostCode = people.data.ExtraDetail[0].extraPostCode;
							user1.Eligible = people.data.extraStateProvince;

							// The nickname's second "!" part is stored as the job title, and
							// bExtra2 agencies other than 3032 and 3121 restore the address keys.
							if (Vacancies.bExtra2 || Vacancies.nAgency == 3032 || Vacancies.nAgency == 3121) {
								string[] strParts = null; 
								if (people.data.Nickname.IndexOf('!') != -1){
									strParts = people.data.Nickname.Split ('!');
								}
								if (strParts.Length > 1) {
									NSUserDefaults.StandardUserDefaults.SetString (strParts [1], "CJobTitle");  //Extra2 Job Title
								} else {
									NSUserDefaults.StandardUserDefaults.SetString ("", "CJobTitle");  
								}

								if (Vacancies.nAgency != 3032 && Vacancies.nAgency != 3121) {
									NSUserDefaults.StandardUserDefaults.SetString (user1.Line1, "Address1");  //Extra2 Address1
									NSUserDefaults.StandardUserDefaults.SetString (user1.Line2, "Address2");
									NSUserDefaults.StandardUserDefaults.SetString (user1.City, "Town");
									NSUserDefaults.StandardUserDefaults.SetString (user1.PostCode, "PostCode");
								}
							}
						}

						// Agency 3088 merges its ExtraGeneral with the values just validated.
						if (Vacancies.nAgency == 3088) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							NDData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new NDData ();
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<NDData> (strGeneral);
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3257 builds the same "CatID|title" sector and GDPR arrays as
						// update and uploads them.
						if (Vacancies.nAgency == 3257) {
							string sendGDPR = NSUserDefaults.StandardUserDefaults.StringForKey ("sendGDPR");
							string strOut = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector").Trim();
							if (!string.IsNullOrEmpty (strOut) && strOut.IndexOf("|") != -1) {
								strOut = strOut.Substring (strOut.IndexOf ("|") + 1).Trim ();
							}
							Sirona mystructure = new Sirona ();
							int nIndustry = System.Linq.Enumerable.First (CSObject<JobCat>.All().Where ("Title = @Title", "@Title", strOut)).CatID;
							string strIndustry = nIndustry.ToString ();
							mystructure.txtFirstName = strFirstName;
							mystructure.txtLastName = strLastName;
							mystructure.txtEmail = strEmail;
							mystructure.txtPhoneNo = phoneNo;
							mystructure.selSector = strIndustry + "|" + strOut;
							var gdprs = JsonConvert.DeserializeObject<List<datamap.Gdpr>>(sendGDPR);
							JArray myarray = new JArray();
							foreach(var myg in gdprs) {
								JArray thisarray = new JArray();
								thisarray.Add(myg.ID.ToString());
								thisarray.Add(myg.Ticked);
								thisarray.Add(myg.IP);
								thisarray.Add(myg.date.ToString("yyyy-MM-dd HH:mm:ss"));
								myarray.Add (thisarray);
							}
							mystructure.GDPR = myarray;
							string strSirona = JsonConvert.SerializeObject (mystructure);
							strResult = Vacancies.uploadWeb (Vacancies.strAPI + Vacancies.nAgency.ToString () + "&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strSirona, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}
						}
						// Agencies 3280 and 3283 upload title, post code, sector, address parts
						// and GDPR answers as in update.
						if(Vacancies.nAgency == 3280 || Vacancies.nAgency == 3283) {
							string sendGDPR = NSUserDefaults.StandardUserDefaults.StringForKey ("sendGDPR");
							string strTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("selTitle").Trim();
							if (! string.IsNullOrEmpty (strTitle) && strTitle.IndexOf("|") != -1) {
								strTitle = strTitle.Substring (0, strTitle.IndexOf ("|")).Trim ();
							}
							string strPost2 = NSUserDefaults.StandardUserDefaults.StringForKey ("txtPostCode").Trim();
							string strOut = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector").Trim();
							if (!string.IsNullOrEmpty (strOut) && strOut.IndexOf("|") != -1) {
								strOut = strOut.Substring (strOut.IndexOf ("|") + 1).Trim ();
							}
							RDB mydata = new RDB ();
							int nIndustry = System.Linq.Enumerable.First (CSObject<JobCat>.All().Where ("Title = @Title", "@Title", strOut)).CatID;
							string strIndustry = nIndustry.ToString ();
							mydata.selTitle = strTitle + "|" + strTitle;
							mydata.txtFirstName = strFirstName;
							mydata.txtLastName = strLastName;
							mydata.txtEmail = strEmail;
							mydata.txtPhoneNo = phoneNo;
							mydata.txtPostCode = strPost2;
							mydata.selSector = strIndustry + "|" + strOut;
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							if (!string.IsNullOrEmpty (strGeneral)) {
								JObject myobj = JsonConvert.DeserializeObject<JObject> (strGeneral);
								mydata.txtBuilding = Vacancies.GetValue ("txtBuilding", myobj);
								mydata.txtDistrict = Vacancies.GetValue ("txtDistrict", myobj);
								mydata.txtStreet = Vacancies.GetValue ("txtStreet", myobj);
								mydata.txtCity = Vacancies.GetValue ("txtCity", myobj);
								mydata.txtCounty = Vacancies.GetValue ("txtCounty", myobj);
							}

							var gdprs = JsonConvert.DeserializeObject<List<datamap.Gdpr>>(sendGDPR);
							JArray myarray = new JArray();
							foreach(var myg in gdprs) {
								JArray thisarray = new JArray();
								thisarray.Add(myg.ID.ToString());
								thisarray.Add(myg.Ticked);
								thisarray.Add(myg.IP);
								thisarray.Add(myg.date.ToString("yyyy-MM-dd HH:mm:ss"));
								myarray.Add (thisarray);
							}
							mydata.GDPR = myarray;
							strGeneral = JsonConvert.SerializeObject (mydata);
							strResult = Vacancies.uploadWeb (Vacancies.strAPI + Vacancies.nAgency.ToString ()+"&Request=extradata&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strGeneral, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}
						}

						// Agencies 3188 and 3252 merge SpecData without writing the post code or
						// phone keys.
						if (Vacancies.nAgency == 3188 || Vacancies.nAgency == 3252) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							SpecData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new SpecData ();
								mydata.txtPostCode = strPost;
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<SpecData> (strGeneral);
								mydata.txtPostCode = strPost;
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3251 copies the sel* choices only into an existing stored object.
						if (Vacancies.nAgency == 3251) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							QLS mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new QLS ();
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<QLS> (strGeneral);
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
								mydata.selAvailable = NSUserDefaults.StandardUserDefaults.StringForKey ("selAvailable");
								mydata.selSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
								mydata.selLocation = NSUserDefaults.StandardUserDefaults.StringForKey ("selLocation");
								mydata.selSpeciality = NSUserDefaults.StandardUserDefaults.StringForKey ("selSpeciality");
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Same TDA merge and sector email choice as in update.
						if (Vacancies.nAgency == 3142) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							TDA mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new TDA ();
								mydata.txtPostcode = NSUserDefaults.StandardUserDefaults.StringForKey ("Location");
								mydata.selSector = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPosition = NSUserDefaults.StandardUserDefaults.StringForKey ("GMC");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<TDA> (strGeneral);
								mydata.txtPostcode = NSUserDefaults.StandardUserDefaults.StringForKey ("Location");
								mydata.selSector = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPosition = NSUserDefaults.StandardUserDefaults.StringForKey ("GMC");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							}
							switch (mydata.selSector) {
							case "Digital":
								mydata.selSectorEmail = "digital@agency.example";
								break;
							case "Information Technology":
								mydata.selSectorEmail = "it@agency.example";
								break;
							case "Telecommunications":
								mydata.selSectorEmail = "telecoms@agency.example";
								break;
							case "Human Resources":
								mydata.selSectorEmail = "hr@agency.example";
								break;
							case "Finance":
								mydata.selSectorEmail = "finance@agency.example";
								break;
							} 
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
						}

						// Agency 3246 passes the contact details to Vacancies.nonstop2.
						if (Vacancies.nAgency == 3246) {
							Vacancies.nonstop2 (strFirstName, strLastName, strEmail, phoneNo);
						}

						// Agencies 3267, 3278, 3245, 3032, 3082 and 3258 upload the same payloads
						// as in update, each stopping on an empty reply.
						if (Vacancies.nAgency == 3267) {
							string strSpecial = NSUserDefaults.StandardUserDefaults.StringForKey ("selSpecial");
							string strData = JsonConvert.SerializeObject (new Search {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								selSpecial = strSpecial,
								selLocation = NSUserDefaults.StandardUserDefaults.StringForKey ("selLocation"),
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						if (Vacancies.nAgency == 3278) {
							string strSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
							if (!string.IsNullOrEmpty (strSector) && strSector.IndexOf("|") != -1) {
								strSector = strSector.Substring (0, strSector.IndexOf ("|")).Trim ();
							}
							string strCity = NSUserDefaults.StandardUserDefaults.StringForKey ("selRegion");
							if (!string.IsNullOrEmpty (strCity) && strCity.IndexOf("|") != -1) {
								strCity = strCity.Substring (0, strCity.IndexOf ("|")).Trim ();
							}
							string strBand = NSUserDefaults.StandardUserDefaults.StringForKey ("selBand");
							if (!string.IsNullOrEmpty (strBand) && strBand.IndexOf("|") != -1) {
								strBand = strBand.Substring (0, strBand.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new Nursco {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								selSector = strSector + "|" + strSector,
								txtCity = strCity + "|" + strCity,
								selBand = strBand + "|" + strBand
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						if (Vacancies.nAgency == 3245) {
							string strSector = NSUserDefaults.StandardUserDefaults.StringForKey ("selSector");
							if (!string.IsNullOrEmpty (strSector) && strSector.IndexOf("|") != -1) {
								strSector = strSector.Substring (0, strSector.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new Borne {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								selSector = strSector + "|" + strSector,
								selCountry = NSUserDefaults.StandardUserDefaults.StringForKey ("selCountryValue") + "|" + NSUserDefaults.StandardUserDefaults.StringForKey ("selCountry"),
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						if (Vacancies.nAgency == 3032) {
							string strJobTitle2 = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
							if (strJobTitle2.IndexOf("|") != -1) {
								strJobTitle2 = strJobTitle2.Substring (0, strJobTitle2.IndexOf ("|")).Trim ();
							}
							string strData = JsonConvert.SerializeObject (new J4crew {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								selSector = strJobTitle2 + "|" + strJobTitle2,
								selCountry = NSUserDefaults.StandardUserDefaults.StringForKey ("selCountryValue") + "|" + NSUserDefaults.StandardUserDefaults.StringForKey ("selCountry"),
								txtDateOfBirth = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToString("dd/MM/yyyy")
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}								
						}

						if (Vacancies.nAgency == 3082) {
							string strJobType = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobType");
							string strData = JsonConvert.SerializeObject (new FSS {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								txtJobType = strJobType,
								txtDateOfBirth = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToString("dd/MM/yyyy")
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}
						}

						// Agency 3221 stores its merged data and uploads it at once.
						if (Vacancies.nAgency == 3221) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							VWAData mydata = null;
							if (string.IsNullOrEmpty (strGeneral)) {
								mydata = new VWAData ();
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							} else {
								JObject myobj = JObject.Parse (strGeneral);
								mydata = JsonConvert.DeserializeObject<VWAData> (strGeneral);
								mydata.txtPostCode = strPost;
								NSUserDefaults.StandardUserDefaults.SetString (strPost, "CPostCode");
								mydata.selJobTitle = NSUserDefaults.StandardUserDefaults.StringForKey ("CJobTitle");
								NSUserDefaults.StandardUserDefaults.SetString (phoneNo, "CPhoneNo");
								mydata.txtPhoneNo = phoneNo;
								mydata.txtFirstName = strFirstName;
								mydata.txtLastName = strLastName;
								mydata.txtEmail = strEmail;
							}
							strGeneral = JsonConvert.SerializeObject (mydata);
							NSUserDefaults.StandardUserDefaults.SetString (strGeneral, "ExtraGeneral");
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strGeneral, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}

						if (Vacancies.nAgency == 3258) {
							string strData = JsonConvert.SerializeObject (new EACG {
								txtFirstName = strFirstName,
								txtLastName = strLastName,
								txtEmail = strEmail,
								txtPhoneNo = phoneNo,
								txtDateOfBirth = DateTime.Parse(NSUserDefaults.StandardUserDefaults.StringForKey ("Date")).ToString("dd/MM/yyyy")
							});
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID+ "&DeviceMD5=" + Vacancies.DeviceId, "ExtraData", strData, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}								
						}

						// Combined upload of the stored ExtraGeneral for the listed agencies, with
						// "*" values blanked.
						if ((Vacancies.nAgency == 3088 || Vacancies.nAgency == 3108 || Vacancies.nAgency == 3196 || Vacancies.nAgency == 3142 || Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252) && !string.IsNullOrEmpty (NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral"))) {
							string strGeneral = NSUserDefaults.StandardUserDefaults.StringForKey ("ExtraGeneral");
							strGeneral = strGeneral.Replace ("\"*\"", "\"\"");
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=extradata&GUID=" + Vacancies.strGUID, "ExtraData", strGeneral, true);
							if (string.IsNullOrEmpty (strResult)) {
								RunOnUiThread(() =>{
									progress.Hide();
								});
								return;
							}	
						}							

						// After every upload has returned, the user is saved signed in, Step
						// becomes "Three" and the phone is kept.
						user1.SignedIn = true;
						user1.Save ();
						NSUserDefaults.StandardUserDefaults.SetString ("Three", "Step");
						Vacancies.signedin = true;
						Vacancies.strPhoneNo = phoneNo;
						if (Vacancies.nAgency == 3084) {
							strResult = Vacancies.uploadWeb (Vacancies.strAPI+Vacancies.nAgency.ToString()+"&Request=settings&GUID=" + Vacancies.strGUID, "settings", Vacancies.strExtra);
						}
						// Same switch to the signed-in screen as sign in, with the Thankyou header
						// for layout 2.
						RunOnUiThread(() => {
							signout.Visibility = ViewStates.Visible;
							update.Visibility = ViewStates.Visible;								
							if (cvspace != null)
								cvspace.Visibility = ViewStates.Visible;
							if (Vacancies.nAgency != 3065 && Vacancies.nAgency != 3188) {
								cv.Visibility = ViewStates.Visible;
							}
							register.Visibility = ViewStates.Gone;
							signin.Visibility = ViewStates.Gone;
							Populate(view, true);
							if (Vacancies.nAgency != 3188 && Vacancies.nAgency != 3088) {
								Enabled(view, Resource.Id.emailEdit, false);
							}
							if (Vacancies.nLayout == 2)
								RunOnUiThread(() => {
									setCustomText(view, Resource.Id.headerEdit, Resource.String.Thankyou);
								});
							progress.Hide();
						});
					} else {
						RunOnUiThread(() => {
							progress.Hide();
							showCustomDialog(people.errorMessage);
						});
					}
					RunOnUiThread(() => {
						progress.Hide();
					});
				});
			};

			// The starting state: signed out shows sign in (not for 3283) and register (not for
			// 3088) and hides update, CV and cvspace; signed in shows sign out and update, locks
			// email and password for most agencies and populates the form.
			if (!Vacancies.signedin) {
				if (Vacancies.nAgency != 3283) {
					signin.Visibility = ViewStates.Visible;
				}
				if (Vacancies.nAgency != 3088) {
					register.Visibility = ViewStates.Visible;
				}
				update.Visibility = ViewStates.Gone;
				if (cvspace != null)
					cvspace.Visibility = ViewStates.Gone;
				cv.Visibility = ViewStates.Gone;
				if (Vacancies.nAgency != 3088 && Vacancies.nAgency != 3188 && Vacancies.nAgency != 3252 && Vacancies.nAgency != 3251) {
					Enabled(view, Resource.Id.emailEdit, true);
					Enabled(view, Resource.Id.passwordEdit, true);
				}
			} else {
				if (Vacancies.nAgency != 3088 && Vacancies.nAgency != 3188 && Vacancies.nAgency != 3252 && Vacancies.nAgency != 3251) {
					Enabled(view, Resource.Id.emailEdit, false);
					Enabled(view, Resource.Id.passwordEdit, false);
				}
				signout.Visibility = ViewStates.Visible;
				update.Visibility = ViewStates.Visible;
				if (cvspace != null)
					cvspace.Visibility = ViewStates.Visible;
				// The CV row stays hidden for 3065, 3188 and 3088.
				if (Vacancies.nAgency != 3065 && Vacancies.nAgency != 3188 && Vacancies.nAgency != 3088) {
					cv.Visibility = ViewStates.Visible;
				}
				Populate(view, true);
			}
		}

		/// <summary>
		/// Escapes a string for use inside a hand-built JSON string literal; null or empty gives
		/// "".
		/// </summary>
		private static string JsonEscape (string value)
		{
			if (string.IsNullOrEmpty (value)) {
				return "";
			}
			// JsonConvert.ToString returns a quoted JSON literal, and dropping its first and last
			// characters leaves only the escaped content, so He said "hi" becomes He said \"hi\".
			string quoted = JsonConvert.ToString (value);
			return quoted.Substring (1, quoted.Length - 2);
		}
	}
}
