/*
 * Helpers shared by the screens: the date format, dp to pixels, the icon for a file extension, the tutorial
 * messages of a first sign-in, the way back to sign-in, and the events a push message raises.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using RentaTec.Command;
using RentaTec.DataLayer;
using RentaTec.Utils;
using SylaTor.Activities;

namespace SylaTor.Utils
{
    public static class Utils
    {
        public static event Action PushNotificationReceived;

        public static event Action NewVersionPushNotificationReceived;

        public static DateTimeFormatInfo DateFormat
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat; }
        }

        public static void OnPushNotificationReceived()
        {
            var handler = PushNotificationReceived;
            if (handler != null)
                handler();
        }

        public static void OnNewVersionPushNotificationReceived()
        {
            var handler = NewVersionPushNotificationReceived;
            if (handler != null)
                handler();
        }

        public static int ConvertDpToPixel(int dp, Context context)
        {
            return (int)(dp * context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// The drawable named after the extension, ".pdf" giving Resource.Drawable.pdf, else the plain file icon.
        /// </summary>
        public static int GetImageForExtension(string extension)
        {
            var field = typeof(Resource.Drawable).GetField((extension ?? string.Empty).TrimStart('.').ToLowerInvariant());
            return field == null ? Resource.Drawable.file : (int)field.GetValue(null);
        }

        /// <summary>
        /// Seven messages from the tutorial sender, newest first, with ids below zero so that no server message
        /// takes their place.
        /// </summary>
        public static void InsertTutorialMessages(Activity activity, Invoker invoker)
        {
            var subjects = new[]
            {
                0, Resource.String.tutorial_message_2_subject, Resource.String.tutorial_message_3_subject,
                Resource.String.tutorial_message_4_subject, Resource.String.tutorial_message_5_subject,
                Resource.String.tutorial_message_6_subject, Resource.String.tutorial_message_7_subject
            };
            var texts = new[]
            {
                Resource.String.tutorial_message_1_text, Resource.String.tutorial_message_2_text,
                Resource.String.tutorial_message_3_text, Resource.String.tutorial_message_4_text,
                Resource.String.tutorial_message_5_text, Resource.String.tutorial_message_6_text,
                Resource.String.tutorial_message_7_text
            };
            var sender = activity.Resources.GetString(Resource.String.tutorial_message_sender);
            var now = DateTime.Now;
            for (var i = 0; i < texts.Length; i++)
            {
                var subject = subjects[i] == 0 ? string.Empty : activity.Resources.GetString(subjects[i]);
                invoker.Put(new InsertCommand(new DecryptedMessage(-1 - i, "in", sender, subject, activity.Resources.GetString(texts[i]),
                    string.Empty, now.AddSeconds(-i).ToLong(), now.AddDays(30).ToLong())));
            }
        }

        /// <summary>
        /// Back to the sign-in screen, closing every screen above it.
        /// </summary>
        public static void NavigateToStartScreen(Activity activity)
        {
            activity.StartActivity(new Intent(activity, typeof(SignInActivity)).SetFlags(ActivityFlags.ClearTop));
            activity.Finish();
        }
    }
}
