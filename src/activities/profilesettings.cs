using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using MonoDroid.Dialog;

namespace belreria
{
	/// <summary>
	/// The signed-in candidate's hub: details (Profile) and CVs (CVList).
	/// </summary>
	[Activity(Label = "Profile & Settings")]
	public class profilesettings : DialogActivity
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

		void Open(Intent Act)
		{
			Act.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
			StartActivity(Act);
		}

		protected override void OnCreate(Bundle bundle)
		{
			Section section = new Section();
			section.Add(new StringElement(Vacancies.Find("Profile"), () => Open(new Intent(this, typeof(Profile)))));
			section.Add(new StringElement("CVs", () =>
			{
				var Act = new Intent(this, typeof(CVList));
				Act.PutExtra("Select", "false");
				Open(Act);
			}));
			Root = new RootElement(Vacancies.Find("Profile & Settings")) { section };
			base.OnCreate(bundle);
		}
	}
}
