/*
 * Shows the current agency's distinct job category titles, sorted by title, as one radio section;
 * tapping a row saves its caption under "selSector", returns Ok and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MonoDroid.Dialog;

using Android.Views;
using Android.OS;
using Android.Content;
using Android.Content.PM;
using Android.App;
using Android.Widget;
using Android.Support.V4.App;

namespace belreria
{
	[Activity (Label = "", WindowSoftInputMode = SoftInput.AdjustPan)]
	public class SelCategory : DialogActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			InitializeRoot ();
			// Root is built before the base OnCreate runs, so it already exists during the base
			// setup.
			base.OnCreate (bundle);
		}
		private void InitializeRoot ()
		{
			string strDisplay = "Sector";
			string strMes     = "Please select your ";
			string strRes     = "selSector";

			List<string> Sectors = null;

			var agency = datamap.Agency.ReadSafe(Vacancies.nAgency);
			// If there is no agency or its contact category set is empty, Root is left unassigned
			// here.
			if (agency != null && agency.ContactCats.CountFast != 0)
			{
				Sectors = agency.JobCats.OrderBy(x => x.Title).Select(x => x.Title).Distinct().ToList();
				Root = new RootElement (strDisplay) 
				{
					new Section(strMes + strDisplay){}
				};
				for (int i = 0; i < Sectors.Count; i++)
				{
					RadioElement3 item = null;

					// The lambda reads item only when tapped, after the next assignment has set
					// it; declaring item inside the loop gives each row its own caption.
					Action tick = () =>
					{
						NSUserDefaults.StandardUserDefaults.SetString(item.Caption, strRes);

						Intent intent = new Intent();
						SetResult(Result.Ok, intent);
						Finish();
					};

					item = new RadioElement3(Sectors[i], i + 1, tick);
					item.color = Vacancies.TextColor;
					(Root[0] as Section).Add(item);
				}
			}
		}
	}
}
