// Stand-in for Android.Content (with PM and Res), Android.Database, Android.Net and Android.Provider of
// Mono.Android: contexts, intents, preferences kept in the data folder, and the app's own resources (the Resource
// class of the launched app's assembly, Resources/values/strings.xml and Properties/AndroidManifest.xml beside it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Database;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string LayoutInflaterService = "layout_inflater";

        public ContentResolver ContentResolver
        {
            get { return ContentResolver.Instance; }
        }

        public Resources Resources
        {
            get { return Resources.Instance; }
        }

        public Context ApplicationContext
        {
            get { return App.Application.Context; }
        }

        public PM.PackageManager PackageManager
        {
            get { return PM.PackageManager.Instance; }
        }

        public string PackageName
        {
            // Falls back to the assembly name in lower case when the manifest has no package
            // attribute; Android reads the name from the installed package.
            get { return Package.Manifest("package") ?? Package.App.GetName().Name.ToLowerInvariant(); }
        }

        public OS.Looper MainLooper
        {
            get { return OS.Looper.MainLooper; }
        }

        /// <summary>
        /// The app's data folder, which the setting SYLATOR_DATA names.
        /// </summary>
        internal static string DataFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("SYLATOR_DATA") ??
                             Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sylator");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case InputMethodService:
                    return new Views.InputMethods.InputMethodManager();
                case LocationService:
                    return Locations.LocationManager.Instance;
                case NotificationService:
                    return App.NotificationManager.Instance;
                case LayoutInflaterService:
                    return Views.LayoutInflater.From(this);
            }
            return null;
        }

        public void StartActivity(Intent intent)
        {
            App.Activity.Start(this as App.Activity, intent, -1);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public TypedArray ObtainStyledAttributes(Util.IAttributeSet set, int[] attrs)
        {
            return new TypedArray(set, attrs);
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return Preferences.Get(name);
        }
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);

        bool Commit();
    }

    /// <summary>
    /// One instance a name, so every reader sees a write at once; an edit applies at once and Commit writes the
    /// file shared_prefs/NAME.xml in the data folder.
    /// </summary>
    internal sealed class Preferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
    {
        private static readonly Dictionary<string, Preferences> All = new Dictionary<string, Preferences>();
        private readonly Dictionary<string, string> _values;
        private readonly string _file;

        private Preferences(string file)
        {
            _file = file;
            _values = File.Exists(file)
                ? XDocument.Load(file).Root.Elements().ToDictionary(e => (string)e.Attribute("name"), e => e.Value)
                : new Dictionary<string, string>();
        }

        internal static Preferences Get(string name)
        {
            lock (All)
            {
                Preferences preferences;
                if (!All.TryGetValue(name, out preferences))
                {
                    var folder = Path.Combine(Context.DataFolder, "shared_prefs");
                    Directory.CreateDirectory(folder);
                    All[name] = preferences = new Preferences(Path.Combine(folder, name + ".xml"));
                }
                return preferences;
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (_values)
            {
                string value;
                return _values.TryGetValue(key, out value) ? value : defValue;
            }
        }

        /// <summary>
        /// There is no separate editor here, unlike Android, whose editor keeps its changes apart
        /// and drops them if neither Commit nor Apply is called.
        /// </summary>
        public ISharedPreferencesEditor Edit()
        {
            return this;
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            if (value == null)
                return Remove(key);
            lock (_values)
                _values[key] = value;
            return this;
        }

        public ISharedPreferencesEditor Remove(string key)
        {
            lock (_values)
                _values.Remove(key);
            return this;
        }

        public bool Commit()
        {
            lock (_values)
                new XElement("map", _values.Select(p => new XElement("string", new XAttribute("name", p.Key), p.Value))).Save(_file);
            // A failed write throws from Save, while Android's Commit gives false.
            return true;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";

        private readonly OS.Bundle _extras = new OS.Bundle();
        private readonly List<string> _categories = new List<string>();

        public Intent()
        {
        }

        public Intent(Context packageContext, System.Type type)
        {
            Component = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; private set; }

        public Net.Uri Data { get; set; }

        public string Type { get; private set; }

        public OS.Bundle Extras
        {
            get { return _extras.IsEmpty ? null : _extras; }
        }

        internal System.Type Component { get; private set; }

        internal ActivityFlags Flags { get; private set; }

        internal App.Activity Caller { get; set; }

        internal int RequestCode { get; set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent("android.intent.action.CHOOSER");
            chooser._extras.Put("android.intent.extra.INTENT", target);
            chooser._extras.Put("android.intent.extra.TITLE", title);
            return chooser;
        }

        public Intent AddCategory(string category)
        {
            _categories.Add(category);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            _extras.Put(name, value);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return _extras.GetString(name);
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent SetClass(Context packageContext, System.Type type)
        {
            Component = type;
            return this;
        }

        public override string ToString()
        {
            var parts = new[]
            {
                Action == null ? null : "act=" + Action, _categories.Count == 0 ? null : "cat=" + string.Join(",", _categories),
                Data == null ? null : "dat=" + Data, Type == null ? null : "typ=" + Type,
                Component == null ? null : "cmp=" + Component.Name, _extras.IsEmpty ? null : "(" + _extras + ")"
            };
            return "Intent { " + string.Join(" ", parts.Where(p => p != null)) + " }";
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }

    public class ContentResolver
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        internal readonly List<ContentObserver> Observers = new List<ContentObserver>();

        /// <summary>
        /// No content provider is installed, so every query finds nothing.
        /// </summary>
        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return null;
        }

        public Stream OpenInputStream(Net.Uri uri)
        {
            // Any URI is read as a path to a local file; Android opens content URIs through their
            // provider, which this stub does not.
            return File.OpenRead(uri.Path);
        }

        public void RegisterContentObserver(Net.Uri uri, bool notifyForDescendents, ContentObserver observer)
        {
            // The uri and notifyForDescendents are ignored; the observer is only added to
            // Observers.
            Observers.Add(observer);
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 0x10000
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        /// <summary>
        /// The package name and flags are ignored and nothing is thrown; Android throws
        /// PackageManager.NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { VersionName = Package.Manifest("versionName") };
        }

        /// <summary>
        /// A viewer takes content of a known type; no other app is installed.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            return intent.Type == null ? new List<ResolveInfo>() : new List<ResolveInfo> { new ResolveInfo() };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();

        public string GetString(int id)
        {
            return Package.String(Package.Name("String", id));
        }

        public Graphics.Drawables.Drawable GetDrawable(int id)
        {
            // No image is loaded and any id gives a drawable; Android throws
            // Resources.NotFoundException for an id it does not know.
            return new Graphics.Drawables.Drawable { Id = id };
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }
    }

    /// <summary>
    /// Index i answers for the attribute whose id is attrs[i], looked up by its name in the app's
    /// Resource.Attribute.
    /// </summary>
    public class TypedArray : Java.Lang.Object
    {
        private readonly Util.AttributeSet _set;
        private readonly int[] _attrs;

        internal TypedArray(Util.IAttributeSet set, int[] attrs)
        {
            _set = set as Util.AttributeSet;
            _attrs = attrs;
        }

        public string GetString(int index)
        {
            return _set == null ? null : _set[Package.Name("Attribute", _attrs[index])];
        }

        public int GetInteger(int index, int defValue)
        {
            int value;
            return int.TryParse(GetString(index), out value) ? value : defValue;
        }

        /// <summary>
        /// Does nothing in this stub; Android returns the array to a pool, after which it must not
        /// be used.
        /// </summary>
        public void Recycle()
        {
        }
    }

    /// <summary>
    /// The app being run: its assembly, the ids of its Resource class by name and back, and the files copied
    /// beside it.
    /// </summary>
    internal static class Package
    {
        private static readonly Dictionary<string, Dictionary<int, string>> Names = new Dictionary<string, Dictionary<int, string>>();
        private static Assembly _app;
        private static Dictionary<string, string> _strings;

        internal static Assembly App
        {
            get
            {
                if (_app == null)
                    Use(AppDomain.CurrentDomain.GetAssemblies().First(a => ResourceOf(a) != null));
                return _app;
            }
        }

        private static Type ResourceOf(Assembly assembly)
        {
            var type = assembly.GetType(assembly.GetName().Name + ".Resource");
            return type != null && type.GetNestedType("Layout") != null ? type : null;
        }

        internal static void Use(Assembly app)
        {
            lock (Names)
            {
                _app = app;
                _strings = null;
                Names.Clear();
            }
        }

        internal static string Path(string file)
        {
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(App.Location), file);
        }

        internal static int Id(string kind, string name)
        {
            var field = ResourceOf(App).GetNestedType(kind).GetField(name ?? "");
            return field == null ? 0 : (int)field.GetValue(null);
        }

        internal static string Name(string kind, int id)
        {
            lock (Names)
            {
                Dictionary<int, string> names;
                if (!Names.TryGetValue(kind, out names))
                {
                    var type = ResourceOf(App).GetNestedType(kind);
                    Names[kind] = names = new Dictionary<int, string>();
                    foreach (var field in type == null ? new FieldInfo[0] : type.GetFields().Where(f => f.FieldType == typeof(int)))
                        names[(int)field.GetValue(null)] = field.Name;
                }
                string name;
                return names.TryGetValue(id, out name) ? name : null;
            }
        }

        internal static string String(string name)
        {
            lock (Names)
            {
                if (_strings == null)
                {
                    var file = Path("Resources/values/strings.xml");
                    _strings = File.Exists(file)
                        ? XDocument.Load(file).Root.Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => Unescape(e.Value))
                        : new Dictionary<string, string>();
                }
                string value;
                if (name == null || !_strings.TryGetValue(name, out value))
                    throw new Resources.NotFoundException("String resource " + name);
                return value;
            }
        }

        private static string Unescape(string value)
        {
            return value.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
        }

        internal static string Manifest(string attribute)
        {
            var file = Path("Properties/AndroidManifest.xml");
            var root = File.Exists(file) ? XDocument.Load(file).Root : null;
            return root == null ? null : root.Attributes().Where(a => a.Name.LocalName == attribute).Select(a => a.Value).FirstOrDefault();
        }
    }
}

namespace Android.Database
{
    public class ContentObserver : Java.Lang.Object
    {
        public ContentObserver(OS.Handler handler)
        {
        }

        public ContentObserver(IntPtr javaReference, Runtime.JniHandleOwnership transfer)
        {
        }

        public virtual void OnChange(bool selfChange)
        {
        }
    }

    public interface ICursor
    {
        bool MoveToFirst();

        int GetColumnIndex(string columnName);

        int GetColumnIndexOrThrow(string columnName);

        string GetString(int columnIndex);

        void Close();
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, OS.IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public string Path
        {
            get
            {
                System.Uri uri;
                return System.Uri.TryCreate(_text, UriKind.Absolute, out uri) ? System.Uri.UnescapeDataString(uri.AbsolutePath) : _text;
            }
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class Contacts
        {
            public static readonly Net.Uri ContentUri = Net.Uri.Parse("content://com.android.contacts/contacts");
        }
    }

    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static class InterfaceConsts
                {
                    public const string Data = "_data";
                }
            }
        }

        public static class MediaColumns
        {
            public const string Data = "_data";
        }
    }

    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}
