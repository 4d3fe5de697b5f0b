using Android.App;
using Android.Content;
using Android.OS;

namespace belreria
{
	/// <summary>
	/// Asks the scanner app for a QR code, then opens what it read.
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
			try
			{
				StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(contents)));
			}
			catch (ActivityNotFoundException)
			{
				// Text that no app opens is shown as it is.
				new AlertDialog.Builder(this).SetMessage(contents).SetPositiveButton(Resource.String.OK, (a, b) => Finish()).Show();
				return;
			}
			Finish();
		}
	}
}
