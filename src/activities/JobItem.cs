/*
 * Shows the news story whose id is in Vacancies.StoryID. It builds an HTML page from the story's
 * title, date and body and loads it into a WebView. The back key steps through the WebView's
 * history before leaving the screen.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using datamap;
using Vici.CoolStorage;

namespace belreria
{
	/// <summary>
	/// One news story (Vacancies.StoryID, set by storylist) in a WebView, as ContactItem shows a page.
	/// </summary>
	[Activity(Label = "")]
	public class JobItem : ActivityA
	{
		WebView webItem;

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Vacancies.DoMenu(this, item.ItemId, 6);
			Finish();
			return true;
		}

		public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			// Links followed inside the story are undone one by one. Once there is no history
			// left, back falls through to the normal behaviour.
			if ((keyCode == Keycode.Back) && webItem.CanGoBack())
			{
				webItem.GoBack();
				return true;
			}
			return base.OnKeyDown(keyCode, e);
		}

		protected override void OnCreate(Bundle bundle)
		{
			if ((int)Build.VERSION.SdkInt < 11)
				RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.contactitem);
			SetDB();
			// The story must be read before base.OnCreate, so that Caption can already carry its
			// title.
			NewStory story = CSObject<NewStory, int>.ReadSafe(Vacancies.StoryID);
			Caption = story.Title;
			base.OnCreate(bundle);

			webItem = FindViewById<WebView>(Resource.Id.webAbout);
			webItem.Settings.JavaScriptEnabled = true;
			webItem.LoadDataWithBaseURL("file:///android_asset", "<font color='#" + Vacancies.TextColor.ToArgb().ToString("x").ToUpper().Substring(2) + "'><b>" + story.Title + "</b><br/>" + story.Date.ToString("dd MMM yyyy") + "<br/><br/>" + story.Body + "</font>", "text/html", "utf-8", "");
			// When Vacancies.bWebImages is set the WebView is transparent, so the window
			// background shows through. Otherwise it is painted WindowColor.
			if (Vacancies.bWebImages)
				webItem.SetBackgroundColor(Android.Graphics.Color.Transparent);
			else
				webItem.SetBackgroundColor(Vacancies.WindowColor);
		}
	}
}
