/*
 * Offers a fixed list of thirteen office towns as radio rows; tapping one stores the town under
 * "selLocation" for agency 3267 or "CJobTitle" otherwise, returns Ok and closes.
 */
using System;
using System.Collections.Generic;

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
	public class SelList : DialogActivity
	{
		protected override void OnCreate (Bundle bundle)
		{
			InitializeRoot ();
			base.OnCreate (bundle);
		}
		private void InitializeRoot ()
		{
			string strDisplay = "Office";
			string strMes     = "Please select your ";
			string strRes     = "CJobTitle";

			if (Vacancies.nAgency == 3267) {
				strRes = "selLocation";
			}
            
			// The list is hard-coded, so no agency data is read and Root is always built, unlike
			// the other selectors.
			List<string> Lists = new List<string> { "Aberdeen", "Brighton", "Crawley", "Dundee", "Dunfermline", "Edinburgh", "Glasgow", "Inverness", "Leeds", "Leicester", "Liverpool", "Manchester", "Sheffield" };
			Root = new RootElement (strDisplay) 
			{
				new Section(strMes + strDisplay){ }
			};
			for (int i = 0; i < Lists.Count; i++)
			{
				RadioElement3 item = null;

				Action tick = () =>
				{
					NSUserDefaults.StandardUserDefaults.SetString(item.Caption, strRes);

					Intent intent = new Intent();
					SetResult(Result.Ok, intent);
					Finish();
				};

				// Rows are numbered from 1 to 13 in list order.
				item = new RadioElement3(Lists[i], i + 1, tick);
				item.color = Vacancies.TextColor;
				(Root[0] as Section).Add(item);
			}
		}
	}
}
