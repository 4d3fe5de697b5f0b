using Android.App;
using Android.Content;
using Android.OS;
using datamap;
using Vici.CoolStorage;

namespace belreria
{
	/// <summary>
	/// Asks the scanner app for a QR code, then opens what it read: a link, a job (by reference) or the text.
	/// </summary>
	[Activity(Label = "QRCode")]
	public class qrcode : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			Intent scan = new Intent("com.google.zxing.client.android.SCAN");
			scan.PutExtra("SCAN_MODE", "QR_CODE_MODE");
			StartActivityForResult(scan, 0);
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			string contents = (resultCode == Result.Ok && data != null) ? data.GetStringExtra("SCAN_RESULT") : null;
			if (string.IsNullOrEmpty(contents))
			{
				Finish();
				return;
			}
			if (contents.StartsWith("http://") || contents.StartsWith("https://"))
			{
				StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(contents)));
				Finish();
				return;
			}
			Job job = CSObject<Job>.All().Where(j => j.Reference == contents || j.Reference.StartsWith(contents + "!")).FirstItem;
			if (job != null)
			{
				Vacancies.JobID = job.JobID;
				Vacancies.bJob = true;
				StartActivity(typeof(AgencyJobItem));
				Finish();
				return;
			}
			var alert = new AlertDialog.Builder(this);
			alert.SetMessage(contents);
			alert.SetPositiveButton(Resource.String.OK, (a, b) => Finish());
			alert.Show();
		}
	}
}
