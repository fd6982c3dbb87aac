/*
 * Shows the bundled terms of service page from the app's assets in a WebView with JavaScript on,
 * sliding in with the left_in and left_out animations. WebViewService returns false from
 * ShouldOverrideUrlLoading, so links load inside the same WebView.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace SylaTor.Activities
{
	[Activity(Label="Service", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ServiceActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			OverridePendingTransition(Resource.Animation.left_in, Resource.Animation.left_out);

			SetContentView(Resource.Layout.PointView);

			var webView = FindViewById<Android.Webkit.WebView>(Resource.Id.PointWebView);
			webView.Settings.JavaScriptEnabled = true;
			webView.LoadUrl("file:///android_asset/Terms_of_service/terms_of_service.html");
			webView.SetWebViewClient(new WebViewService());
		}

		public class WebViewService : Android.Webkit.WebViewClient {
			public override bool	ShouldOverrideUrlLoading (Android.Webkit.WebView view, string url) {
				return false;
			}
		}
	}
}
