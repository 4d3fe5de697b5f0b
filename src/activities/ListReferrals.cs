/*
 * Opens at once with an empty "My Referrals" list. Vacancies.Referrals() then runs on a pool
 * thread, and its result replaces the list once it arrives.
 */
using System.Threading;
using Android.App;
using Android.OS;
using Android.Views;
using MonoDroid.Dialog;

namespace belreria
{
	/// <summary>
	/// The candidate's referrals, as Vacancies.Referrals() fetches them.
	/// </summary>
	[Activity(Label = "My Referrals")]
	public class ListReferrals : DialogActivity
	{
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Vacancies.DoMenu(this, item.ItemId);
			Finish();
			return true;
		}

		protected override void OnCreate(Bundle bundle)
		{
			Root = new RootElement("My Referrals");
			base.OnCreate(bundle);
			ThreadPool.QueueUserWorkItem(o =>
			{
				RootElement root = Vacancies.Referrals();
				// Root is swapped on the UI thread, and ReloadData redraws the list from it.
				RunOnUiThread(() => { Root = root; ReloadData(); });
			});
		}
	}
}
