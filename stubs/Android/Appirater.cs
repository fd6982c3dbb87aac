// Stand-in for the Appirater component: it counts the app's launches in the preferences and asks for no rating; its
// Resource class holds the ids the app's Resource.UpdateIdValues gives it.
using Android.Content;

namespace Appirater
{
    public static class Appirater
    {
        public static void AppLaunched(Context context)
        {
            var preferences = context.GetSharedPreferences("appirater", FileCreationMode.Private);
            var launches = int.Parse(preferences.GetString("launches", "0")) + 1;
            preferences.Edit().PutString("launches", launches.ToString()).Commit();
        }
    }

    public class Resource
    {
        public class Boolean
        {
            public static int appirator_send_email;
            public static int appirator_test_mode;
        }

        public class Color
        {
            public static int appirator_button_end_color;
            public static int appirator_button_start_color;
            public static int appirator_button_text_color;
            public static int appirator_text_color;
        }

        public class Drawable
        {
            public static int button_appirator;
        }

        public class Id
        {
            public static int cancel;
            public static int message;
            public static int rate;
            public static int rateLater;
        }

        public class Integer
        {
            public static int appirator_days_before_reminding;
            public static int appirator_days_until_prompt;
            public static int appirator_launches_until_prompt;
        }

        public class Layout
        {
            public static int appirater;
        }

        public class String
        {
            public static int appirator_app_title;
            public static int appirator_market_url;
            public static int email_address;
            public static int email_chooser_title;
            public static int email_subject;
            public static int rate;
            public static int rate_cancel;
            public static int rate_later;
            public static int rate_message;
            public static int rate_title;
        }

        public class Style
        {
            public static int appiratorButton;
        }
    }
}
