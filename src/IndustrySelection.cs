/*
 * Builds a dialog screen that lists industries, each labelled with its job count and new-job
 * count. Industries are read from the CoolStorage objects, and the counts come from one SQL query
 * per industry. Tapping an entry stores its IndustryID in Vacancies, sets Vacancies.Bad and opens
 * joblist. For agency 3101 each entry is shown as an image taken from the app assets instead of as
 * text. OnCreate builds the list, and OnResume rebuilds it after OnStop has cleared the inited
 * flag.
 */
using System;
using System.Drawing;
using datamap;
using MonoDroid.Dialog;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Vici.CoolStorage;
using System.IO;
using System.Linq;


namespace belreria
{
	[Activity (Label = "")]			
	public class IndustrySelection : DialogActivity
    {
        /// <summary>
        /// True from OnCreate until OnStop; while it is false, the next OnResume rebuilds the list.
        /// </summary>
        private bool inited;
        private void GetRoot ()
		{
			// Every element of the current Root is removed before a new root is built and
			// assigned.
			if (Root != null) {
				foreach (Section sec in Root.Sections) {
					for (int x2 = sec.Elements.Count - 1; x2 >= 0; x2--) {
						
						sec.Elements.RemoveAt (x2);
					}
				}
			}
			string title = "Sectors";
			
			// The heading depends on the agency, and any agency not listed here keeps "Sectors".
			if (Vacancies.nAgency == 3278) {
				title = "Job Familes";		
			} else if (Vacancies.nAgency == 3151) {
				title = "Job Role";		
			} else if (Vacancies.nAgency == 3086) {
				title = "School Phase";		
			} else if (Vacancies.nAgency == 3008) {
				title = "Specialism";			
			} else if (Vacancies.nAgency == 3101) {
				title = "Division";
			} else if (Vacancies.nAgency == 3095) {
				title = "Work Place";
			}
			RootElement root = new RootElement (title);			
			Section section = new Section ("") {Hidden = true};

			
			
			Industry[] indust = null;
			// For agency 3263 the list comes from visible job categories, mapped to their
			// industries with duplicates removed. Any other agency gets visible industries ordered
			// by Title.
			if (Vacancies.nAgency == 3263) {
				indust = (from p in Vici.CoolStorage.CSObject<JobCat>.All().Where(p => p.Visible) select p.Industry).Distinct().ToArray();	}
				else{
					indust = Vici.CoolStorage.CSObject<Industry>.All ().Where("Visible = 1").OrderedBy("Title").ToArray ();
				}
					
			
			for (int x = 0; x < indust.Length; x++) {
				SelectionElement el = null;
				ImageElement ie = null;
				// el is declared inside the loop, so each closure captures its own el, which is
				// assigned further down in the same iteration.
				System.Action dIND = () => {
					Vacancies.IndustryID  = el.IndustryID;
					Vacancies.Bad = true;

					Intent i = new Intent (this, typeof(joblist));
					StartActivity (i);
				};
				var strAgency = Vacancies.nAgency.ToString();
				
				// Returns one row per distinct viewed value with its job count for this agency and
				// industry. Only jobs whose matching attribute count equals Vacancies.ats are
				// counted, and the Vacancies.Salary() text is placed just before the jobid
				// condition.
				doubleResult[] f = CSDatabase.RunQuery<doubleResult> (String.Format ("select job.viewed as view,Count(jobid) as total from job,agency where agency.agencyid ="+strAgency+"  and ((agency.JobtypeSetting & job.jobtype ) = job.jobtype) and "+Vacancies.Salary() +" jobid in (select jobid from (SELECT distinct catjobs.jobid,Attribute.AttributeId  FROM catjobs  inner join attribjob on attribjob.jobid = catjobs.jobid inner join AttributeItem on attributeItem.AttributeItemId = attribjob.AttributeItemId  inner join Attribute on attribute.AttributeID = AttributeItem.AttributeID  inner join JobCat on jobcat.CatID = catjobs.catId  WHERE attribute.AgencyID ="+strAgency+ " and jobcat.industryid = {0} and AttributeItem.Visible = 1  ) group by jobid having count(attributeId)={1}) group by viewed",indust [x].IndustryID ,Vacancies.ats));
				int tot = 0;
				int newtot = 0;
				// Rows with view 0, 1 or 2 all add to tot, only view 1 also adds to newtot, and
				// other values are ignored. For example, rows (0,3) and (1,2) give tot 5 and
				// newtot 2.
				for(int yf = 0;yf<f.Length;yf++){
					if (f [yf].view == 0) {
						tot = tot + f [yf].total;
					}else if (f [yf].view == 1) {
						tot = tot + f [yf].total;
						newtot = newtot + f [yf].total;	
					}
					else if (f [yf].view ==2){
						tot = tot + f [yf].total;
					}

				}
				// An industry with no matching jobs gets no entry.
				if(tot!=0){
					
					String jobs =tot.ToString() +   (tot == 1? " entry " :" entries ")  +   newtot.ToString ()+ (newtot == 1? " new entry":" new entries");
					if(Vacancies .nAgency ==3101){
                        // Here jobs is reused as the asset file name. For example, the title
                        // "Human Resources" gives "humanresources.png", which is opened as
                        // "3101humanresources.png".
                        jobs = indust[x].Title.Trim().Replace(" ", "").ToLower() + ".png";
                        if (Vacancies.options == null) {
                            Vacancies.options = new global::Android.Graphics.BitmapFactory.Options();
                        }
                        // The shared Options object is created once, and InSampleSize 1 decodes
                        // the bitmap at full size.
                        Vacancies.options.InSampleSize = 1;

			    Stream ims = this.Assets.Open("3101"+jobs);
			    Bitmap bmImg = BitmapFactory.DecodeStream(ims, null, Vacancies .options);
			    ims.Close();
                        	ie = new ImageElement(bmImg);
						ie.IndustryID = indust [x].IndustryID;
						// This closure reads ie because el stays null in this branch.
						System.Action d = () => {
					Vacancies.IndustryID  = ie.IndustryID;
					Vacancies.Bad = true;
					
					Intent i = new Intent (this, typeof(joblist));
					StartActivity (i);
				};
						ie.Click =d;
					section.Add(ie);
					}
					else { 
					
						// On devices that are not phones, the entry is given font size 22.
						if (Vacancies.IsPhone (this)) {
							el = new SelectionElement(indust [x].Title, jobs ,dIND ,indust [x].IndustryID );
					} else {
						el = new SelectionElement(indust [x].Title, jobs ,dIND ,indust [x].IndustryID ){FontSize = 22};
					}
					
					section.Add(el);
					}

				}
			}
			root.Add(section);
			Root = root;

		}
		 protected override void OnCreate (Bundle bundle)
		{
            // The root is built before base.OnCreate, so Root is already set when the base runs.
            GetRoot();
			base.OnCreate (bundle);
            inited = true;
        }
        protected override void OnStop ()
        {
            base.OnStop();
            inited = false;
        }
        protected override void OnResume ()
        {
            base.OnResume ();
           
            // After a stop, the entries and counts are rebuilt from the database and ReloadData
            // redraws them.
            if (!inited) {
                GetRoot();
                ReloadData();
                }
        }
    }
}
