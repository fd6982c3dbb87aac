// Stand-in for Android.Webkit of Mono.Android: a web view loads nothing; it keeps the address and tells its chrome
// client the load is done, on the UI loop. MIME types are known for a few common extensions.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            return false;
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress)
        {
        }
    }

    public class WebView : View
    {
        private WebChromeClient _chromeClient;

        public WebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public string Url { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
            Looper.MainLooper.Post(() =>
            {
                if (_chromeClient != null)
                    _chromeClient.OnProgressChanged(this, 100);
            });
        }

        /// <summary>
        /// The client is dropped in this stub, so its ShouldOverrideUrlLoading is never asked;
        /// Android keeps the client and consults it when a page navigates.
        /// </summary>
        public void SetWebViewClient(WebViewClient client)
        {
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            _chromeClient = client;
        }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            { "jpg", "image/jpeg" }, { "png", "image/png" }, { "gif", "image/gif" }, { "bmp", "image/bmp" },
            { "txt", "text/plain" }, { "pdf", "application/pdf" }, { "zip", "application/zip" }, { "3gp", "audio/3gpp" }
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension)
        {
            string type;
            return Types.TryGetValue(extension ?? "", out type) ? type : null;
        }

        public string GetExtensionFromMimeType(string mimeType)
        {
            return Types.Where(t => t.Value == mimeType).Select(t => t.Key).FirstOrDefault();
        }
    }
}
