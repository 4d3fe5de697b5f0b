/*
 * Lists the current agency's distinct industries as radio rows; tapping one stores its title under
 * a key picked by agency number, returns Ok and closes the activity.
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
	public class SelIndustry : DialogActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			InitializeRoot ();
			base.OnCreate (bundle);
		}
		private void InitializeRoot ()
		{
			string strDisplay = "Position";
			string strMes     = "Please select your ";
			string strRes     = "CJobTitle";

			// The key defaults to "CJobTitle" and the heading to "Position"; for example, agency
			// 3245 stores under "selSector" with the heading "Please select your Preferred
			// Sector", while 3267 uses "selSpecial" and "Specialist Division".
			if (Vacancies.nAgency == 3245) {
				strRes = "selSector";
			}
			if (Vacancies.nAgency == 3267) {
				strRes = "selSpecial";
			}
			if (Vacancies.nAgency == 3121 || Vacancies.nAgency == 3142 || Vacancies.nAgency == 3245) {
				strDisplay = "Preferred Sector";
			}
			if (Vacancies.nAgency == 3267) {
				strDisplay = "Specialist Division";
			}
			if (Vacancies.nAgency == 3188) {
				strDisplay = "Job Title";
			}

			List<datamap.Industry> Industrys = null;

			var agency = datamap.Agency.ReadSafe(Vacancies.nAgency);
			if (agency != null && agency.ContactCats.CountFast != 0)
			{
				// Unlike the category list, industries keep their source order rather than being
				// sorted by title.
				Industrys = agency.JobCats.Select(x => x.Industry).Distinct().ToList();
				Root = new RootElement (strDisplay) 
				{
					new Section(strMes + strDisplay){}
				};
				for (int i = 0; i < Industrys.Count; i++)
				{
					RadioElement3 item = null;

					// Each loop pass declares its own item, so every lambda saves the caption of
					// the row it belongs to.
					Action tick = () =>
					{
						NSUserDefaults.StandardUserDefaults.SetString(item.Caption, strRes);

						Intent intent = new Intent();
						SetResult(Result.Ok, intent);
						Finish();
					};

					item = new RadioElement3(Industrys[i].Title, i + 1, tick);
					item.color = Vacancies.TextColor;
					(Root[0] as Section).Add(item);
				}
			}
		}
	}
}
