/*
 * Shows one image: the layout is set, the base activity is created, and the ImageView is loaded
 * from the URI passed as the launching intent's data.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Database;
using Android.Provider;
using Java.IO;
using Android.Content.PM;
using Android.Util;
using datamap;


namespace belreria
{
	[Activity (Label = "")]			
	public class ImageIntent : ActivityA 
	{
		protected override void OnCreate (Bundle bundle)
		{
			// Below API level 11 the title bar is removed, and this must come before
			// SetContentView.
			if ((int)Android.OS.Build.VERSION.SdkInt < 11)
				RequestWindowFeature (WindowFeatures.NoTitle);
			SetContentView (Resource.Layout.imageframe);
			base.OnCreate (bundle);

			Android.Net.Uri imageUri = Intent.Data;
			ImageView imageView = FindViewById<ImageView>(Resource.Id.imageView);
			imageView.SetImageURI(imageUri);
		}

	}
}
