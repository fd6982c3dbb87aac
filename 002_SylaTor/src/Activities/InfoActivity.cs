/*
 * Shows a web page in a JavaScript-enabled WebView, taking its address from the "url" extra, and
 * reports loading progress through a nested chrome client that drives its host's progress bar.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using RentaTec.Command;

namespace SylaTor.Activities
{
	[Activity (Label = "Information", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
	public class InfoActivity : HideKeyboardActivity
	{
		private static string _loading;
		/// <summary>
		/// Shows the progress bar on the first callback, while _status is still 0, then sets the
		/// message to the loading text plus the percent, and hides the bar at 100.
		/// </summary>
		public class WebInfoClient : WebChromeClient
		{
			private InfoActivity _info;
			
			private int _status;

			public WebInfoClient (InfoActivity info)
			{
				_status = 0;
				_info = info;
			}
			
			public override void OnProgressChanged (WebView view, int newProgress)
			{
				if (_status == 0) {
					_info.ShowProgressBarByStatus (_loading);
				}
				_status = newProgress;
				_info.SetProgressBarMessage (_loading + newProgress + " %");
				if (_status == 100) {
					_info.HideProgressBar ();
				}
			}
		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			OverridePendingTransition(0,0);

			SetContentView (Resource.Layout.InfoLayout);

			var info = FindViewById<WebView> (Resource.Id.info_web_view);

			info.Settings.JavaScriptEnabled = true;
			// Any extras at all select the "url" extra; with no extras a fixed page loads.
			if (Intent != null && Intent.Extras != null) {
				info.LoadUrl (Intent.GetStringExtra ("url"));
			} else {
				info.LoadUrl ("https://www.infopages.example/info");
			}

			info.SetWebChromeClient(new WebInfoClient(this));
			_loading = Resources.GetString (Resource.String.WebViewLoading);
		}
	}
}
