// The WebView client of authdrop: hides the progress when LinkedIn's page is shown and catches the sign-in callback.
using System;
using Android.App;
using Android.Content;
using Android.Webkit;

namespace belreria
{
    public class WebViewClientEx : WebViewClient
    {
        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            if (url != null && url.StartsWith(Vacancies.strCallBack))
                ShouldOverrideUrlLoading(view, url);
            else if (Vacancies.progress != null)
                Vacancies.progress.Hide();
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            if (url == null || !url.StartsWith(Vacancies.strCallBack))
                return false;
            view.StopLoading();
            if (Vacancies.progress != null)
                Vacancies.progress.Hide();
            // The callback carries oauth_token and oauth_verifier (or oauth_problem when refused).
            try
            {
                Vacancies.accessToken2 = Vacancies.client.ExchangeCodeForAccessToken(new Uri(url), Vacancies.requestToken);
            }
            catch (Exception)
            {
                Vacancies.accessToken2 = null;
            }
            Activity act = (Activity)view.Context;
            // authdrop is opened again: with the access token its OnCreate signs in or adds the LinkedIn CV.
            if (Vacancies.accessToken2 != null)
                act.StartActivity(new Intent(act, typeof(authdrop)));
            act.Finish();
            return true;
        }
    }
}
