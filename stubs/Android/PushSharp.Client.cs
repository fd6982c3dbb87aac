// Stand-in for PushSharp.Client: registering keeps one registration id in the preferences; the device hands a push
// message to the app's push service, which handles it on a worker thread as the service would.
using System;
using Android.Content;

namespace PushSharp.Client
{
    public static class PushClient
    {
        public static void CheckDevice(Context context)
        {
        }

        public static void CheckManifest(Context context)
        {
        }

        public static string TryToRegister(Context context)
        {
            var preferences = context.GetSharedPreferences("push_client", FileCreationMode.Private);
            var id = preferences.GetString("registration_id", null);
            if (id == null)
            {
                id = Guid.NewGuid().ToString("N");
                preferences.Edit().PutString("registration_id", id).Commit();
            }
            return id;
        }

        public static void UnRegister(Context context)
        {
            context.GetSharedPreferences("push_client", FileCreationMode.Private).Edit().Remove("registration_id").Commit();
        }
    }

    public class PushHandlerBroadcastReceiverBase<TService> : Java.Lang.Object where TService : PushHandlerServiceBase
    {
    }

    public abstract class PushHandlerServiceBase : Context
    {
        protected PushHandlerServiceBase(params string[] senderIds)
        {
        }

        protected abstract void OnRegistered(Context context, string registrationId);

        protected abstract void OnUnRegistered(Context context, string registrationId);

        protected abstract void OnMessage(Context context, Intent intent);

        protected abstract void OnError(Context context, string errorId);

        protected virtual bool OnRecoverableError(Context context, string errorId)
        {
            return true;
        }

        internal void Deliver(Intent intent)
        {
            OnMessage(Android.App.Application.Context, intent);
        }
    }
}
