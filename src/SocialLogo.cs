/*
 * Builds a dialog-style screen from a MonoDroid.Dialog element tree: a top image, a heading and
 * three rows that each start a different activity. InitializeRoot runs before base.OnCreate so
 * Root is already set when the base class runs. Vacancies.bImages is true while this screen is in
 * use and is cleared on each row tap and in OnStop. Each row tap starts its activity, writes "Two"
 * as "Step" to NSUserDefaults and finishes this screen.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using MonoDroid.Dialog;

namespace belreria
{
	[Activity (Label = "", WindowSoftInputMode = SoftInput.AdjustPan)]			
	public class SocialLogo : DialogActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			InitializeRoot();
			base.OnCreate(savedInstanceState);

			// Hides buttonMain, which the base layout provides.
			FindViewById<View>(Resource.Id.buttonMain).Visibility = ViewStates.Gone;

			// Only agency 3246 writes this extra key when the screen opens.
			if (Vacancies.nAgency == 3246)
				NSUserDefaults.StandardUserDefaults.SetString ("Two1", "Step");
		}

		protected override void OnStop()
		{
			// Clears the flag however the screen is left, including paths that skip the row
			// handlers.
			Vacancies.bImages = false;
			base.OnStop();
		}

		private void InitializeRoot()
		{
			Vacancies.bImages = true;
			Root = new RootElement("") {
				new Section ("") {
					new ImageElement (BitmapHelpers.LoadAndResizeBitmap(this, "mainTop.png")),
					{
						new StringElement(Vacancies.Find("Sign in / Register")) {
							FontSize=18, 
							bBold = false,
							bUnder=true,
							LayoutId = 24,
							nAlign = 4,
							color = Color.LightGray
						}
					},
					new RadioElement3 (Vacancies.Find("LinkedIn"), 1,  () => { 
						// This row also sets Vacancies.bLinkedReg and starts authdrop, while the
						// Facebook row leaves that flag alone.
						Vacancies.bImages = false;
						Vacancies.bLinkedReg = true;
						Intent intent = new Intent(this, typeof(authdrop));
						intent.SetFlags ( ActivityFlags.SingleTop | ActivityFlags.NewTask);
						StartActivity (intent);
						NSUserDefaults.StandardUserDefaults.SetString ("Two", "Step");
						Finish ();
						}) {
						LayoutId = 24,
						color = Color.White,
						bUnder=true
					},
					new RadioElement3(Vacancies.Find("Facebook"), 2, () => { 
						Vacancies.bImages = false;
						Intent intent = new Intent(this, typeof(FaceBook));
						intent.SetFlags ( ActivityFlags.SingleTop | ActivityFlags.NewTask);
						StartActivity (intent);
						NSUserDefaults.StandardUserDefaults.SetString ("Two", "Step");
						Finish ();
						}) {
						LayoutId = 24,
						color = Color.White,
						bUnder=true
					},
					new RadioElement3(Vacancies.Find("Email"), 2, () => { 
						// The Email row opens Profile and passes the same value 2 as the Facebook
						// row.
						Vacancies.bImages = false;
						Intent intent = new Intent(this, typeof(Profile));
						intent.SetFlags ( ActivityFlags.SingleTop | ActivityFlags.NewTask);
						StartActivity (intent);
						NSUserDefaults.StandardUserDefaults.SetString ("Two", "Step");
						Finish ();
						}) {
						LayoutId = 24,
						color = Color.White,
						bUnder=true
					},
				}
			};
		}
	}
}
