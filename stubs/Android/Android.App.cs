// Stand-in for Android.App of Mono.Android: activities on one stack driven from the UI loop, with their lifecycle,
// content, dialogs, options menu and results; dialogs, notifications and the manifest attributes. Intents for
// other apps are recorded, not resolved.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; set; } = new Application();
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    public class Activity : Context
    {
        internal static readonly List<Activity> Stack = new List<Activity>();
        internal static readonly List<Intent> Started = new List<Intent>();
        private readonly Dictionary<int, Dialog> _dialogs = new Dictionary<int, Dialog>();
        private bool _resumed;

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public View CurrentFocus
        {
            get { return View.Focused; }
        }

        public bool IsFinishing { get; private set; }

        internal FrameLayout Content { get; private set; }

        internal static Activity Top
        {
            get { return Stack.LastOrDefault(); }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        protected virtual Dialog OnCreateDialog(int id)
        {
            return null;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// Back is tracked on key down; the key going up then calls OnBackPressed.
        /// </summary>
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            e.StartTracking();
            return true;
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public void SetContentView(int layoutResId)
        {
            Content = new FrameLayout(this);
            LayoutInflater.Inflate(layoutResId, Content);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Content == null ? null : Content.FindViewById<T>(id);
        }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrent)
                action();
            else
                Looper.MainLooper.Post(action);
        }

        /// <summary>
        /// Does nothing in this stub; on Android these two animation resources play as one activity
        /// gives way to the other.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        /// <summary>
        /// Here the cursor only comes from ContentResolver.Query, which gives null in this stub;
        /// Android's ManagedQuery also ties the cursor to the activity's lifecycle.
        /// </summary>
        public ICursor ManagedQuery(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return ContentResolver.Query(uri, projection, selection, selectionArgs, sortOrder);
        }

        public void ShowDialog(int id)
        {
            Dialog dialog;
            // A null from OnCreateDialog is stored too, so this stub never asks again for that id,
            // while Android keeps no entry and asks on the next ShowDialog; Android also calls
            // OnPrepareDialog before each show, which this stub does not.
            if (!_dialogs.TryGetValue(id, out dialog))
                _dialogs[id] = dialog = OnCreateDialog(id);
            if (dialog != null)
                dialog.Show();
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Start(this, intent, requestCode);
        }

        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Looper.MainLooper.Post(() => Destroy(true));
        }

        internal void Result(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// The key going up after OnKeyDown reaches the window then in front: a dialog shown meanwhile takes it.
        /// </summary>
        internal void Back()
        {
            var e = new KeyEvent();
            OnKeyDown(Keycode.Back, e);
            lock (Dialog.Showing)
                if (!e.IsTracking || Dialog.Showing.Any(d => d.Context == this))
                    return;
            OnBackPressed();
        }

        internal void Menu(string title)
        {
            var menu = new Menu();
            OnCreateOptionsMenu(menu);
            OnOptionsItemSelected(menu.Items.First(i => i.ToString() == title));
        }

        /// <summary>
        /// Queued on the UI loop, so the activity that asks goes on until its handler returns. An intent naming no
        /// activity of this app is recorded with its caller and request code.
        /// </summary>
        internal static void Start(Activity caller, Intent intent, int requestCode)
        {
            Looper.MainLooper.Post(() =>
            {
                if (intent.Component == null)
                {
                    intent.Caller = caller;
                    intent.RequestCode = requestCode;
                    lock (Started)
                        Started.Add(intent);
                }
                else
                    Launch(intent);
            });
        }

        private static void Launch(Intent intent)
        {
            var existing = (intent.Flags & ActivityFlags.ClearTop) == 0 ? null : Stack.LastOrDefault(a => a.GetType() == intent.Component && !a.IsFinishing);
            if (existing != null)
            {
                foreach (var above in Stack.Skip(Stack.IndexOf(existing) + 1).ToList())
                    above.Destroy(false);
                if ((intent.Flags & ActivityFlags.SingleTop) != 0)
                {
                    existing.Pause();
                    existing.OnNewIntent(intent);
                    existing.Resume();
                    return;
                }
                existing.Destroy(false);
            }
            var top = Top;
            if (top != null)
                top.Pause();
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            Stack.Add(activity);
            activity.OnCreate(null);
            if (!activity.IsFinishing)
            {
                activity.OnStart();
                activity.Resume();
            }
            var attribute = top == null ? null : top.GetType().GetCustomAttribute<ActivityAttribute>();
            if (attribute != null && attribute.NoHistory)
                top.Finish();
        }

        internal void Resume()
        {
            if (_resumed || IsFinishing)
                return;
            _resumed = true;
            OnResume();
        }

        internal void Pause()
        {
            if (!_resumed)
                return;
            _resumed = false;
            OnPause();
        }

        private void Destroy(bool resumeBelow)
        {
            if (!Stack.Contains(this))
                return;
            var wasTop = Top == this;
            IsFinishing = true;
            Pause();
            Stack.Remove(this);
            lock (Dialog.Showing)
                Dialog.Showing.RemoveAll(d => d.Context == this);
            OnDestroy();
            if (resumeBelow && wasTop && Top != null)
                Top.Resume();
        }
    }

    public class ListActivity : Activity
    {
        private ListView _list;

        public ListView ListView
        {
            get
            {
                if (_list == null)
                {
                    _list = FindViewById<ListView>(Android.Resource.Id.List);
                    // With no content view this stub throws, while Android's ListActivity then
                    // sets a default layout holding a list of its own.
                    if (_list == null)
                        throw new InvalidOperationException("Your content must have a ListView whose id attribute is 'android.R.id.list'");
                    _list.EmptyView = FindViewById<View>(Android.Resource.Id.Empty);
                    _list.ItemClick += (sender, e) => OnListItemClick(_list, e.View, e.Position, e.Id);
                }
                return _list;
            }
        }

        public IListAdapter ListAdapter
        {
            get { return ListView.Adapter; }
            set { ListView.Adapter = value; }
        }

        protected virtual void OnListItemClick(ListView l, View v, int position, long id)
        {
        }
    }

    /// <summary>
    /// A shown dialog is on the list of open dialogs, over the activity whose context it has, until it is
    /// dismissed or that activity goes.
    /// </summary>
    public class Dialog : Java.Lang.Object
    {
        internal static readonly List<Dialog> Showing = new List<Dialog>();

        public Dialog(Context context)
            : this(context, 0)
        {
        }

        /// <summary>
        /// The theme is ignored in this stub.
        /// </summary>
        public Dialog(Context context, int theme)
        {
            Context = context;
            Cancelable = true;
        }

        public event EventHandler CancelEvent;

        public Context Context { get; private set; }

        public Window Window { get; } = new Window();

        public bool IsShowing
        {
            get
            {
                lock (Showing)
                    return Showing.Contains(this);
            }
        }

        internal bool Cancelable { get; private set; }

        internal View ContentView { get; private set; }

        public void SetContentView(View view)
        {
            ContentView = view;
        }

        public void SetCancelable(bool flag)
        {
            Cancelable = flag;
        }

        public void SetCanceledOnTouchOutside(bool cancel)
        {
            if (cancel)
                Cancelable = true;
        }

        public void Show()
        {
            lock (Showing)
                if (!Showing.Contains(this))
                    Showing.Add(this);
        }

        public void Dismiss()
        {
            lock (Showing)
                Showing.Remove(this);
        }

        public void Cancel()
        {
            if (!IsShowing)
                return;
            Dismiss();
            var handler = CancelEvent;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class AlertDialog : Dialog
    {
        internal readonly List<Tuple<string, int, EventHandler<DialogClickEventArgs>>> Buttons =
            new List<Tuple<string, int, EventHandler<DialogClickEventArgs>>>();

        protected AlertDialog(Context context)
            : base(context)
        {
        }

        internal string Title { get; set; }

        internal string Message { get; set; }

        public void SetMessage(string message)
        {
            Message = message;
        }

        internal void AddButton(string text, int which, EventHandler<DialogClickEventArgs> handler)
        {
            Buttons.Add(Tuple.Create(text, which, handler));
        }

        /// <summary>
        /// Calls the handler of the button or item with this text, with the dialog as sender, and dismisses it.
        /// </summary>
        internal bool Press(string text)
        {
            var button = Buttons.FirstOrDefault(b => b.Item1 == text);
            if (button == null)
                return false;
            if (button.Item3 != null)
                button.Item3(this, new DialogClickEventArgs(button.Item2));
            Dismiss();
            return true;
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetTitle(int titleId)
            {
                return SetTitle(_dialog.Context.Resources.GetString(titleId));
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.AddButton(text, -1, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.AddButton(text, -2, handler);
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.AddButton(text, -3, handler);
                return this;
            }

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                for (var i = 0; i < items.Length; i++)
                    _dialog.AddButton(items[i], i, handler);
                return this;
            }

            /// <summary>
            /// Each call gives back the one dialog this builder fills, so later builder calls
            /// change it too; Android builds a new dialog on each Create.
            /// </summary>
            public AlertDialog Create()
            {
                return _dialog;
            }

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context)
            : base(context)
        {
        }

        public bool Indeterminate { get; set; }

        public int Progress { get; set; }

        /// <summary>
        /// Ignored in this stub, where the dialog stays a message with buttons and no spinner is
        /// drawn; SetIndeterminateDrawable below is ignored the same way.
        /// </summary>
        public void SetProgressStyle(ProgressDialogStyle style)
        {
        }

        public void SetIndeterminateDrawable(Graphics.Drawables.Drawable d)
        {
        }
    }

    /// <summary>
    /// Shows its date as the message; a day typed as yyyy-MM-dd into its picker (id datePicker) is turned to as with
    /// UpdateDate; Set calls back with the date.
    /// </summary>
    public class DatePickerDialog : AlertDialog
    {
        private DateTime _date;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            AddButton("Set", -1, (sender, e) => callBack(this, new DateSetEventArgs(Date)));
            AddButton("Cancel", -2, null);
            var picker = new EditText(context, new Util.AttributeSet(new System.Xml.Linq.XElement("DatePicker", new System.Xml.Linq.XAttribute("id", "@android:id/datePicker"))));
            picker.TextChanged += (sender, e) =>
            {
                DateTime day;
                if (DateTime.TryParseExact(picker.Text, "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out day))
                    UpdateDate(day.Year, day.Month - 1, day.Day);
            };
            SetContentView(picker);
        }

        private DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                Message = value.ToString("yyyy-MM-dd");
            }
        }

        public virtual void UpdateDate(int year, int monthOfYear, int dayOfMonth)
        {
            Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DateTime date)
            {
                Date = date;
            }

            public DateTime Date { get; private set; }
        }
    }

    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16
    }

    public class Notification : Java.Lang.Object
    {
        /// <summary>
        /// The icon is ignored, and the ticker text serves as the title until SetLatestEventInfo
        /// replaces it; on Android the ticker text is shown apart from the title.
        /// </summary>
        public Notification(int icon, string tickerText)
        {
            Title = tickerText;
        }

        public NotificationFlags Flags { get; set; }

        /// <summary>
        /// Sound and LedOnMS are only stored; nothing plays or lights in this stub.
        /// </summary>
        public Net.Uri Sound { get; set; }

        public int LedOnMS { get; set; }

        internal string Title { get; private set; }

        internal string Text { get; private set; }

        internal PendingIntent ContentIntent { get; private set; }

        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            Title = contentTitle;
            Text = contentText;
            ContentIntent = contentIntent;
        }

        public override string ToString()
        {
            return Title + ": " + Text;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();
        internal readonly List<Tuple<string, int, Notification>> Posted = new List<Tuple<string, int, Notification>>();

        public void Notify(int id, Notification notification)
        {
            Notify(null, id, notification);
        }

        public void Notify(string tag, int id, Notification notification)
        {
            lock (Posted)
            {
                Cancel(tag, id);
                Posted.Add(Tuple.Create(tag, id, notification));
            }
        }

        public void Cancel(string tag, int id)
        {
            lock (Posted)
                Posted.RemoveAll(p => p.Item1 == tag && p.Item2 == id);
        }

        /// <summary>
        /// What a tap on notification n does: it goes if it cancels itself, and its intent is sent.
        /// </summary>
        internal void Tap(int n)
        {
            Notification notification;
            lock (Posted)
            {
                var posted = Posted[n];
                notification = posted.Item3;
                if ((notification.Flags & NotificationFlags.AutoCancel) != 0)
                    Posted.Remove(posted);
            }
            if (notification.ContentIntent != null)
                notification.ContentIntent.Send();
        }
    }

    public class PendingIntent : Java.Lang.Object
    {
        private Intent _intent;

        /// <summary>
        /// requestCode and flags are ignored and each call wraps a new object, while Android
        /// matches an existing PendingIntent by its intent and request code, so flags such as
        /// UpdateCurrent or CancelCurrent change what it returns.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, int flags)
        {
            return new PendingIntent { _intent = intent };
        }

        public void Send()
        {
            Activity.Start(null, _intent, -1);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }

        public bool NoHistory { get; set; }

        public string Theme { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }

        public string[] Categories { get; set; }

        public string DataMimeType { get; set; }

        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }
}
