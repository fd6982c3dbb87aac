// Stand-in for Android.Content, Android.Database, Android.OS, Android.Provider, Android.Net and Android.App of
// Mono.Android: the parts that the core library calls.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Database;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public ContentResolver ContentResolver
        {
            get { return ContentResolver.Instance; }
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
    }

    public class ContentResolver
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        internal readonly List<ContentObserver> Observers = new List<ContentObserver>();

        public void RegisterContentObserver(Net.Uri uri, bool notifyForDescendents, ContentObserver observer)
        {
            Observers.Add(observer);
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
}

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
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
}

namespace Android.App
{
    public class Application : Content.Context
    {
        public static Content.Context Context { get; set; } = new Application();
    }
}
