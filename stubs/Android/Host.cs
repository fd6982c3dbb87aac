// The host's side of the Android stand-in, for the device program and the tests: it launches an activity on the UI
// loop, runs actions there, waits until the app is idle, reads what is on screen and does what the user or the
// outside world would (back, menu, dialog buttons, list rows, a location, a push message, a notification tap).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using PushSharp.Client;

namespace Android
{
    public static class Host
    {
        /// <summary>
        /// The activity whose [Activity] has MainLauncher = true.
        /// </summary>
        public static Type MainActivity(Assembly app)
        {
            return app.GetTypes().First(t => t.GetCustomAttributes<ActivityAttribute>().Any(a => a.MainLauncher));
        }

        /// <summary>
        /// Starts the activity on the UI loop; its assembly is the app whose resources are used.
        /// </summary>
        public static void Launch(Type activity)
        {
            Package.Use(activity.Assembly);
            Activity.Start(null, new Intent(Application.Context, activity), -1);
        }

        public static void Run(Action action)
        {
            if (Looper.MainLooper.IsCurrent)
            {
                action();
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Looper.MainLooper.Post(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                error.Throw();
        }

        public static T Run<T>(Func<T> func)
        {
            var result = default(T);
            Run(() => { result = func(); });
            return result;
        }

        /// <summary>
        /// Waits until the UI loop has nothing to do and no BackgroundWorker or async method started on it, or by
        /// a push message, is still running; timers aside. False when the time ran out first.
        /// </summary>
        public static bool WaitIdle(int timeout = 30000)
        {
            return Looper.MainLooper.WaitIdle(timeout);
        }

        public static IList<Activity> Activities
        {
            get { return Run(() => Activity.Stack.ToList()); }
        }

        /// <summary>
        /// The dialogs shown over the top activity, the front one last.
        /// </summary>
        public static IList<Dialog> Dialogs
        {
            get
            {
                var top = Run(() => Activity.Top);
                lock (Dialog.Showing)
                    return Dialog.Showing.Where(d => d.Context == top || !(d.Context is Activity)).ToList();
            }
        }

        public static IList<string> Toasts
        {
            get
            {
                lock (Toast.Shown)
                    return Toast.Shown.ToList();
            }
        }

        public static IList<Notification> Notifications
        {
            get
            {
                lock (NotificationManager.Instance.Posted)
                    return NotificationManager.Instance.Posted.Select(p => p.Item3).ToList();
            }
        }

        /// <summary>
        /// Intents for other apps (mail, market, viewer, settings, choosers), in the order they were started.
        /// </summary>
        public static IList<Intent> StartedIntents
        {
            get
            {
                lock (Activity.Started)
                    return Activity.Started.ToList();
            }
        }

        public static View Root(Activity activity)
        {
            return activity.Content;
        }

        public static View Root(Dialog dialog)
        {
            return dialog.ContentView;
        }

        public static Tuple<string, string, IList<string>> Describe(Dialog dialog)
        {
            var alert = dialog as AlertDialog;
            return alert == null ? null : Tuple.Create(alert.Title, alert.Message, (IList<string>)alert.Buttons.Select(b => b.Item1).ToList());
        }

        public static string IdName(View view)
        {
            return view.IdName ?? Package.Name("Id", view.Id);
        }

        /// <summary>
        /// The name of the drawable the image view shows, or null.
        /// </summary>
        public static string Icon(ImageView view)
        {
            return view.Drawable == null ? null : Package.Name("Drawable", view.Drawable.Id);
        }

        /// <summary>
        /// The first view with this id name in the top dialog, else in the top activity; the user can't touch one that is
        /// hidden or inside a hidden view.
        /// </summary>
        public static View Find(string id)
        {
            return Run(() =>
            {
                var view = Dialogs.Select(d => d.ContentView).Reverse().Concat(new View[] { Activity.Top == null ? null : Activity.Top.Content })
                    .Select(root => Find(root, id)).FirstOrDefault(v => v != null);
                for (var shown = view; shown != null; shown = shown.Parent)
                    if (shown.Visibility != ViewStates.Visible)
                        throw new ArgumentException(id + " is not shown");
                return view;
            });
        }

        private static View Find(View view, string id)
        {
            if (view == null || IdName(view) == id)
                return view;
            var group = view as ViewGroup;
            return group == null ? null : group.Children.Select(c => Find(c, id)).FirstOrDefault(v => v != null);
        }

        /// <summary>
        /// A touch the view doesn't take goes on to its parents, as Android dispatches it.
        /// </summary>
        public static void Touch(View view, MotionEvent e)
        {
            Run(() =>
            {
                while (view != null && !view.OnTouchEvent(e))
                    view = view.Parent;
            });
        }

        /// <summary>
        /// Back goes to the top dialog, which is cancelled if it may be, else to the top activity as a key.
        /// </summary>
        public static void Back()
        {
            Run(() =>
            {
                var dialog = Dialogs.LastOrDefault();
                if (dialog == null)
                    Activity.Top.Back();
                else if (dialog.Cancelable)
                    dialog.Cancel();
            });
        }

        public static void Menu(string title)
        {
            Run(() => Activity.Top.Menu(title));
        }

        /// <summary>
        /// Presses the button or item with this text in the top dialog that has one.
        /// </summary>
        public static bool Press(string text)
        {
            return Run(() => Dialogs.OfType<AlertDialog>().Reverse().Any(d => d.Press(text)));
        }

        /// <summary>
        /// Row n of a list (headers counted), entry n of an auto-complete drop-down, or page n of a view pager.
        /// </summary>
        public static void Item(View view, int n, bool longClick)
        {
            Run(() =>
            {
                if (view is ListView)
                    ((ListView)view).Tap(n, longClick);
                else if (view is AutoCompleteTextView)
                    ((AutoCompleteTextView)view).Complete(n);
                else
                    ((ViewPager)view).CurrentItem = n;
            });
        }

        public static void Location(double latitude, double longitude)
        {
            Run(() => LocationManager.Instance.Feed(latitude, longitude));
        }

        /// <summary>
        /// A tap on the top activity's map: its camera moves there.
        /// </summary>
        public static void MapTap(double latitude, double longitude)
        {
            Run(() => ((FragmentActivity)Activity.Top).SupportFragmentManager.Fragments.OfType<SupportMapFragment>().First()
                .Map.MoveCamera(CameraUpdateFactory.NewLatLng(new LatLng(latitude, longitude))));
        }

        /// <summary>
        /// Hands a message with these extras to the app's push service on a worker thread.
        /// </summary>
        public static void Push(IDictionary<string, string> extras)
        {
            var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
            foreach (var extra in extras)
                intent.PutExtra(extra.Key, extra.Value);
            PushHandlerServiceBase.Run(service => service.Deliver(intent));
        }

        /// <summary>
        /// Tells the address book's observers that contacts.txt changed.
        /// </summary>
        public static void ContactsChanged()
        {
            Run(() => ContentResolver.Instance.Observers.ForEach(o => o.OnChange(false)));
        }

        public static void Notification(int n)
        {
            NotificationManager.Instance.Tap(n);
        }

        /// <summary>
        /// Gives the activity that started this intent for a result its answer, as the other app would.
        /// </summary>
        public static void Answer(Intent started, Result result, Intent data)
        {
            Run(() => started.Caller.Result(started.RequestCode, result, data));
        }
    }
}
