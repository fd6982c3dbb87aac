// Stand-in for PushSharp.Client: registering keeps one registration id in the preferences and tells the app's push
// service of a new one, or of its end; the device hands a push message to that service. The service handles each on
// a worker thread as it would.
using System;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.Res;
using Android.OS;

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
                PushHandlerServiceBase.Run(service => service.Registration(context, id, true));
            }
            return id;
        }

        public static void UnRegister(Context context)
        {
            var preferences = context.GetSharedPreferences("push_client", FileCreationMode.Private);
            var id = preferences.GetString("registration_id", null);
            preferences.Edit().Remove("registration_id").Commit();
            if (id != null)
                PushHandlerServiceBase.Run(service => service.Registration(context, id, false));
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

        internal void Registration(Context context, string registrationId, bool registered)
        {
            if (registered)
                OnRegistered(context, registrationId);
            else
                OnUnRegistered(context, registrationId);
        }

        /// <summary>
        /// Runs the action on a new instance of the app's push service, on a worker thread the host waits for.
        /// </summary>
        internal static void Run(Action<PushHandlerServiceBase> action)
        {
            var type = Package.App.GetTypes().First(t => typeof(PushHandlerServiceBase).IsAssignableFrom(t) && !t.IsAbstract);
            var service = (PushHandlerServiceBase)Activator.CreateInstance(type);
            Looper.MainLooper.Busy(1);
            new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new Looper.Context(Looper.MainLooper, false));
                Looper.Run(() => action(service), "push");
                Looper.MainLooper.Busy(-1);
            }).Start();
        }
    }
}
