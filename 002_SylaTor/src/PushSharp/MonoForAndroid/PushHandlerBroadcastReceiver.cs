/*
 * Receives Google Cloud Messaging broadcasts and turns each one into an app callback or a
 * status-bar notification. The receiver class only declares the intent filters, the permission and
 * the sender ids, and its generic base is bound to PushHandlerService. The service logs
 * registration and errors, and OnMessage routes each message by which of the sender, subject and
 * update extras are present. Notification ids come from the shared "notifid" preference, which is
 * read before posting and saved incremented afterwards.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using PushSharp.Client;
using Android.OS;
using Android.Media;
using Android.Content.PM;
using SylaTor;

namespace PushSharp.MonoForAndroid
{
	/// <summary>
	/// The category placeholder is replaced with the app's package name when the manifest is built.
	/// The permission limits senders to holders of the GCM SEND permission, so only GCM can deliver
	/// registration, message and retry intents here.
	/// </summary>
	[IntentFilter (new string[]{ "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new string[]{ "@PACKAGE_NAME@" })]
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new string[] { "@PACKAGE_NAME@" })]
	[IntentFilter(new string[] { "com.google.android.gcm.intent.RETRY" }, Categories = new string[] { "@PACKAGE_NAME@" })]
	public class PushHandlerBroadcastReceiver : PushSharp.Client.PushHandlerBroadcastReceiverBase<PushHandlerService>
	{
        public PushHandlerBroadcastReceiver()
            : base()
        {
            
        }
        public static string[] SENDER_IDS = new string[] { "YOUR_GCM_SENDER_ID" };
        // Log tag shared by every log call in this file.
        public const string TAG = "send";
	}

    [Service]
    public class PushHandlerService : PushHandlerServiceBase
    {
        public PushHandlerService() : base(PushHandlerBroadcastReceiver.SENDER_IDS) { }
        protected override void OnRegistered(Context context, string registrationId)
        {
            Log.Verbose(PushHandlerBroadcastReceiver.TAG, "GCM Registered: " + registrationId);
        }

        protected override void OnUnRegistered(Context context, string registrationId)
        {
            Log.Verbose(PushHandlerBroadcastReceiver.TAG, "GCM Unregistered: " + registrationId);
        }

        protected override void OnMessage(Context context, Intent intent)
        {
            Log.Info(PushHandlerBroadcastReceiver.TAG, "GCM Message Received!");

            // Each extra defaults to an empty string, so a missing key and a missing Extras bundle
            // both read as empty in the routing below.
            string sender = string.Empty;
            string subject = string.Empty;
            string update = string.Empty;
            string title = string.Empty;
            string text = string.Empty;


            if (intent != null && intent.Extras != null)
            {
                if (intent.Extras.Get("sender") != null)
                    sender = intent.Extras.Get("sender").ToString();

                if (intent.Extras.Get("subject") != null)
                    subject = intent.Extras.Get("subject").ToString();

                if(intent.Extras.Get("update") != null)
                   update = intent.Extras.Get("update").ToString();

                if (intent.Extras.Get("title") != null)
                    title = intent.Extras.Get("title").ToString();

                if (intent.Extras.Get("text") != null)
                    text = intent.Extras.Get("text").ToString();
                    
            }
            var sp = new SylaTor.Session.SharedPreferences(context);

            // The order of the branches matters. A sender equal to the stored "address" only fires
            // the refresh callback. All-empty extras mean an announcement, and a non-empty update
            // marks a new version. Anything else is treated as a message, so sender "a@x" against
            // stored "b@x" with no update reaches the last branch.
            if (!string.IsNullOrEmpty(sender) && sender == sp["address"])
                SylaTor.Utils.Utils.OnPushNotificationReceived();

            else if (string.IsNullOrEmpty(sender) && string.IsNullOrEmpty(subject) && string.IsNullOrEmpty(update))
            {
                // A missing "title" or "text" extra shows as empty. Tapping the notification opens
                // SignInActivity.
                var notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
                var notification = new Notification(Resource.Drawable.notification_icon, title);

                notification.LedOnMS = 100;
                notification.Flags = NotificationFlags.AutoCancel;
                var alert = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                notification.Sound = alert;
                var signInIntent = new Intent(this, typeof (SylaTor.Activities.SignInActivity));

                // The id is stored as text: a stored "4" posts notification 4 and then saves "5",
                // so the next announcement does not replace this one.
                var notificationId = Convert.ToInt32(sp["notifid"]);
                notification.SetLatestEventInfo(this, title, text,
                    PendingIntent.GetActivity(this, 0, signInIntent, 0));
                notificationManager.Notify(notificationId, notification);

                sp["notifid"] = (++notificationId).ToString();
            }
            else if(!string.IsNullOrEmpty(update))
            {
                // The flag is written to preferences before the callback runs, so it outlives this
                // call.
                sp["new_version"] = "true";
                SylaTor.Utils.Utils.OnNewVersionPushNotificationReceived();
            }
            else
            {


                var sharedPreferences = new SylaTor.Session.SharedPreferences (context);
                // Uses the same counter as the announcement branch: the current id goes to the
                // notification, then the incremented value is saved.
                int tmpId = Convert.ToInt32(sharedPreferences["notifid"]);

                createMessageNotification(sender, subject, tmpId);
                sharedPreferences["notifid"] = (++tmpId).ToString();
                SylaTor.Utils.Utils.OnPushNotificationReceived();
            }
        }

        protected override bool OnRecoverableError(Context context, string errorId)
        {
            Log.Warn(PushHandlerBroadcastReceiver.TAG, "Recoverable Error: " + errorId);

            return base.OnRecoverableError(context, errorId);
        }

        protected override void OnError(Context context, string errorId)
        {
            Log.Error(PushHandlerBroadcastReceiver.TAG, "GCM Error: " + errorId);
        }

        /// <summary>
        /// Chooses the activity a tap opens, resolves a display name and posts under a per-sender
        /// tag. The id also serves as the PendingIntent request code.
        /// </summary>
        void createMessageNotification(string sender, string subject, int id)
        {

            var contacts = RentaTec.DataAccessLayer.Contacts.GetSingleton();

            var notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
            var sp = new SylaTor.Session.SharedPreferences(Application.Context);
            var intent = new Intent(this, typeof(SylaTor.Activities.MessagesActivity));
            string name = sender;

            // With contacts loaded, the tap opens MessagesActivity with the sender's address.
            // SingleTop and ClearTop reuse an existing instance instead of stacking a new one.
            if(contacts != null)
            {
                intent.PutExtra("address", sender);
                intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                // Falls back to the raw address when the lookup returns null or empty.
                name = contacts.GetNameForEmailAddress(sender);

                if(string.IsNullOrEmpty(name))
                {
                    name = sender;
                }
            }

            else 
            {
                 // Without contacts, a stored session id keeps MessagesActivity as the target.
                 // With no session, the target becomes SignInActivity and no address extra is
                 // added.
                 if(!string.IsNullOrEmpty(sp["sesid"]))
                     intent.PutExtra("address", sender);
                 else
                     intent.SetClass(this, typeof(SylaTor.Activities.SignInActivity));
            }

            string text = name + " sent you a secure message!";


            var notification = new Notification(Resource.Drawable.notification_icon, text);
            notification.LedOnMS = 100;
            var alert = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            notification.Sound = alert;
            notification.Flags = NotificationFlags.AutoCancel;

            // Passing id as the request code gives each notification its own PendingIntent. With a
            // shared code and flags 0, Android would return an earlier PendingIntent that still
            // carries the old address extra.
            if (string.IsNullOrEmpty(subject))
                notification.SetLatestEventInfo(this, text, "Tap to View!",
                                                PendingIntent.GetActivity(this, id, intent, 0));

            else
                notification.SetLatestEventInfo(this, text, "Subject: " + subject + " Tap to View!",
                                                PendingIntent.GetActivity(this, id, intent, 0));

            // The tag is the package name plus the sender, and the id grows with each message, so
            // a new message never replaces an earlier one.
            notificationManager.Notify(Application.Context.PackageName + sender, id, notification);


        }
    }
}
