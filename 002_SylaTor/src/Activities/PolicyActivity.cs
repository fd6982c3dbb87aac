/*
 * Shows the bundled privacy policy page from the app's assets in a WebView with JavaScript on,
 * sliding in with the left_in and left_out animations. WebViewPolicy returns false from
 * ShouldOverrideUrlLoading, so links in the page load inside the same WebView.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace SylaTor.Activities
{
	[Activity(Label="Policy", ScreenOrientation = ScreenOrientation.Portrait)]
	public class PolicyActivity : Activity
	{
		protected override void OnCreate (Bundle bundle) {
			base.OnCreate (bundle);

			OverridePendingTransition (Resource.Animation.left_in, Resource.Animation.left_out);

			SetContentView(Resource.Layout.PointView);

			var webView = FindViewById<Android.Webkit.WebView>(Resource.Id.PointWebView);
			webView.Settings.JavaScriptEnabled = true;
			webView.LoadUrl("file:///android_asset/Privacy_Policy/policy/mobile/index-policy=5585391d28680705217fb16035748781.html");
			webView.SetWebViewClient(new WebViewPolicy());
		}

		public class WebViewPolicy : Android.Webkit.WebViewClient {
			public override bool	ShouldOverrideUrlLoading (Android.Webkit.WebView view, string url) {
				return false;
			}
		}
	}
}
