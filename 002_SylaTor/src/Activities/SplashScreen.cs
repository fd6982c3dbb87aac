/*
 * Launcher screen that is not kept in history. When "push" is unset or "true", it checks device
 * and manifest support and registers for push. It then opens SignInActivity and stores "icon" as
 * "true".
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Client = PushSharp.Client.PushClient;

namespace SylaTor.Activities
{
    [Activity(Label = "Belnevik", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true, Theme = "@style/Theme.Splash")]
    public class SplashScreen : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            var preferences = new Session.SharedPreferences(this);

            var push = preferences["push"];

            if (string.IsNullOrEmpty(push) || push == "true")
            {
                Client.CheckDevice(this);
                Client.CheckManifest(this);
                Client.TryToRegister(this);
            }
            StartActivity(typeof(SignInActivity));
            preferences["icon"] = "true";
        }
    }
}
