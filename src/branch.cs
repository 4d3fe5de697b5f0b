/*
 * Shows a radio list of branch names, with the list chosen by agency ID. It stores the tapped
 * element's nIdx in Vacancies.nBranch, returns Result.Ok and closes.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using MonoDroid.Dialog;
using System.Net.Security;

namespace belreria
{
    [Activity(Label = "", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class branch : DialogActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // The root is built before the base OnCreate runs, so Root is already set.
            InitializeRoot();
            base.OnCreate(bundle);
        }
        private void InitializeRoot()
        {
            string[] items = null;

            // Two agency IDs have their own branch lists, and every other agency gets the default
            // list.
            if (Vacancies.nAgency == 3084)
            {
                items = new string[] { "Bristol & the West of England", "Wales" };

            }
            else if (Vacancies.nAgency == 3094)
                items = new string[] { "Nottingham", "Derby", "Leicester", "Warrington", "Manchester", "Birmingham", "Sheffield", "Newcastle" };
            else
                items = new string[] { "Barnsley", "Hull", "Liverpool", "Newcastle", "Portsmouth", "Stoke", "Warrington", "London & South East – Primary", "London & South East – Secondary", "London & South East – SEN/TA", "London & South East – Nursery","International","Cardiff" };
            // Setup our root element
            Root = new RootElement("Branch") {
				            new Section ("Please select your Branch") {
                                // This is our 'radio' section
					            from i in Enumerable.Range(0,items.Length) select (Element) new RadioElement3 (items [i],i+1, delegate {
							            // This reads nIdx from the tapped element at position i in
							            // the first section. Each element was created with i+1 as
							            // its second argument, so the second branch was given 2.
							            Vacancies.nBranch=((RadioElement3)Root[0][i]).nIdx;
                            Intent intent=new Intent();
                            // Set our return result as OK, and return the data intent
                                    SetResult (Android.App.Result.Ok, intent);
                                    Finish();
						    })
				            }
			            };
        }
    }
}
