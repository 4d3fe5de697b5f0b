using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Gcm.Client;
using Vici.CoolStorage;

namespace belreria
{
	/// <summary>
	/// Launcher: the start-up nothing else does (agency GUID, push token, Regen), then the home screen.
	/// </summary>
	[Activity(Label = "", MainLauncher = true)]
	public class SplashActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			Vacancies.agency_guid = "5e1a3027-0b7c-4d2e-9f61-3027a9c0ffee";

			// The push token GcmService stored at registration; registering again hands over a new one.
			Vacancies.Token = GcmClient.GetRegistrationId(this);
			if (string.IsNullOrEmpty(Vacancies.Token))
				GcmClient.Register(this, GcmBroadcastReceiver.SENDER_IDS);

			// This build's GDPR options, which Register and Update require confirmed; the stored list stays when nothing comes back.
			string strGDPR = Vacancies.GetWeb(Vacancies.GDPR + Vacancies.agency_guid, null, false);
			if (!string.IsNullOrEmpty(strGDPR))
				NSUserDefaults.StandardUserDefaults.SetString(strGDPR, "GDPR");

			// On the first start there is no database yet: MainActivity downloads it.
			string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "pol.db3");
			if (File.Exists(path))
			{
				CSConfig.SetDB(path);
				((Vacancies)Application).Regen(this);
				// Regen leaves the phone number that Call me reads: it is restored from the stored user as well.
				datamap.User user = CSObject<datamap.User>.ReadSafe(1);
				if (user != null)
					Vacancies.strPhoneNo = user.PhoneNo;
			}

			Intent i = new Intent(this, typeof(MainActivity));
			i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
			StartActivity(i);
			Finish();
		}
	}
}
