/*
 * Shows a dialog-style screen with a header image and four language rows. Tapping a row saves the
 * chosen caption and index to the user defaults, stores "Two" under "Step", returns Ok to the
 * caller and closes. Vacancies.bImages is raised while the screen is built, and cleared when a
 * language is picked or the screen stops.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Drawing;
using MonoDroid.Dialog;
using datamap;
using Color = Android.Graphics.Color;

namespace belreria
{
	[Activity(Label = "", WindowSoftInputMode = SoftInput.AdjustPan)]
	public class SelectLang : DialogActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			this.InitializeRoot();
			base.OnCreate(savedInstanceState);
			FindViewById<View>(Resource.Id.minuslayout1).Visibility = ViewStates.Gone;
		}

		protected override void OnStop()
		{
			Vacancies.bImages = false;
			base.OnStop();
		}

		void InitializeRoot()
		{
			Vacancies.bImages = true;
			Root = new RootElement("") ;



            Section sec = new Section("");

            string[] languages = { "English", "French", "German", "Italian" };
			ImageElement ie = new ImageElement(BitmapHelpers.LoadAndResizeBitmap(this, "mainTop.png"));
			sec.Add(ie);
            for (int i = 0; i < languages.Length; i++)
            {
                // ra is declared before the delegate so the closure can read the element assigned
                // just below it; each loop pass gets its own ra.
                RadioElement3 ra = null;
                Action act = delegate () 
                {
                    NSUserDefaults.StandardUserDefaults.SetString(ra.Caption, "selectLang");
                    Vacancies.nLang = ra.nIdx-1;
                    NSUserDefaults.StandardUserDefaults.SetInt(Vacancies.nLang, "nLang");
                    Intent returnIntent = new Intent();
                    SetResult(Result.Ok, returnIntent);
                    NSUserDefaults.StandardUserDefaults.SetString("Two", "Step");
                    Vacancies.bImages = false;
                    this.Finish();
                };

                ra = new RadioElement3(languages[i], i+1,act);
                // Every row except the last gets bUnder.
                if (i+1 != languages.Length)
                {
                    ra.bUnder = true;
                }
                ra.LayoutId = 24;
                ra.nAlign = 4;
                ra.color = Color.White;
                sec.Add(ra);
			}
			Root.Add(sec);
		}
	}
}
