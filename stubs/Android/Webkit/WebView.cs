// Stand-in for Mono.Android (Xamarin.Android): Android.Webkit (WebView keeps the loaded URL/HTML and fetches http(s) pages through the phone's network; no rendering)
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public class JavascriptInterfaceAttribute : Attribute
    {
    }

    public class WebSettings : Java.Lang.Object
    {
        internal WebSettings()
        {
        }

        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress)
        {
        }
    }

    public class WebView : ViewGroup
    {
        class Page
        {
            public string Url, BaseUrl, Html;
        }

        readonly List<Page> history = new List<Page>();
        int current = -1;
        int loads;

        public WebView(Context context) : base(context)
        {
            Settings = new WebSettings();
            Focusable = true;
        }

        public WebView(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public WebSettings Settings { get; private set; }
        public WebViewClient WebViewClient { get; private set; }
        public WebChromeClient WebChromeClient { get; private set; }
        public bool IsLoading { get; private set; }

        public string Url { get { return current < 0 ? null : history[current].Url; } }
        public string BaseUrl { get { return current < 0 ? null : history[current].BaseUrl; } }
        public string Html { get { return current < 0 ? null : history[current].Html; } }

        public void SetWebViewClient(WebViewClient client)
        {
            WebViewClient = client;
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            WebChromeClient = client;
        }

        public void LoadUrl(string url)
        {
            // A javascript: URL becomes a history page here; Android runs the script in the
            // current page and does not navigate.
            Load(new Page { Url = url, BaseUrl = url }, Regex.IsMatch(url, "^https?://", RegexOptions.IgnoreCase));
        }

        public void LoadData(string data, string mimeType, string encoding)
        {
            Load(new Page { Url = "data:" + mimeType + "," , Html = data });
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Load(new Page { Url = baseUrl ?? "about:blank", BaseUrl = baseUrl, Html = data });
        }

        void Load(Page page, bool fetch = false)
        {
            history.RemoveRange(current + 1, history.Count - current - 1);
            history.Add(page);
            current = history.Count - 1;
            Started(page.Url, fetch ? page : null);
        }

        // A page to fetch is read on a worker thread through the phone's network (the proxy settings), then finishes on the UI thread.
        void Started(string url, Page fetch = null)
        {
            int load = ++loads;
            IsLoading = true;
            if (WebViewClient != null)
                WebViewClient.OnPageStarted(this, url, null);
            var ui = new Handler(Looper.MainLooper);
            Action finished = () =>
            {
                if (load != loads)
                    return;
                IsLoading = false;
                if (WebChromeClient != null)
                    WebChromeClient.OnProgressChanged(this, 100);
                if (WebViewClient != null)
                    WebViewClient.OnPageFinished(this, url);
            };
            if (fetch == null)
                ui.Post(finished);
            else
                System.Threading.Tasks.Task.Run(() =>
                {
                    fetch.Html = Fetch(url);
                    ui.Post(finished);
                });
        }

        static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();

        // The server's page whatever its status, or the error page when it can't be reached.
        static string Fetch(string url)
        {
            try
            {
                using (var resp = http.GetAsync(url).GetAwaiter().GetResult())
                    return resp.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                return "<h1>Webpage not available</h1><p>" + url + " could not be loaded: " + e.Message + "</p>";
            }
        }

        public bool FollowLink(string url)
        {
            if (!Regex.IsMatch(url, "^[A-Za-z][A-Za-z0-9+.-]*:") && System.Uri.TryCreate(BaseUrl ?? "", UriKind.Absolute, out var b)
                && System.Uri.TryCreate(b, url, out var abs))
                url = abs.ToString();
            if (WebViewClient != null && WebViewClient.ShouldOverrideUrlLoading(this, url))
                return true;
            LoadUrl(url);
            return false;
        }

        public void StopLoading()
        {
            IsLoading = false;
        }

        public bool CanGoBack()
        {
            return current > 0;
        }

        public void GoBack()
        {
            if (CanGoBack())
            {
                current--;
                Started(history[current].Url);
            }
        }

        public void ClearHistory()
        {
            if (current < 0)
                return;
            var page = history[current];
            history.Clear();
            history.Add(page);
            current = 0;
        }

        /// <summary>
        /// Does nothing here; Android clears the WebView's resource cache, and its disk files too
        /// when includeDiskFiles is true.
        /// </summary>
        public void ClearCache(bool includeDiskFiles)
        {
        }
    }
}
