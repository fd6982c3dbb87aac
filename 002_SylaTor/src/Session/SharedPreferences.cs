/*
 * The app's settings in one preference file: a string for each key, null for a key never set. Every instance
 * reads and writes the same file, so a value set through one is seen at once through any other.
 */
using System;
using Android.Content;

namespace SylaTor.Session
{
    public class SharedPreferences
    {
        private readonly ISharedPreferences _preferences;

        public SharedPreferences(Context context)
        {
            _preferences = context.GetSharedPreferences("SylaTor", FileCreationMode.Private);
        }

        public string this[string key]
        {
            get { return _preferences.GetString(key, null); }
            set { _preferences.Edit().PutString(key, value).Commit(); }
        }

        public void Remove(string key)
        {
            _preferences.Edit().Remove(key).Commit();
        }

        /// <summary>
        /// One bit for each tutorial dialog already shown.
        /// </summary>
        public uint Tutorial
        {
            get { return Convert.ToUInt32(this["tutorial"] ?? "0"); }
            set { this["tutorial"] = value.ToString(); }
        }

        /// <summary>
        /// Read as "push" is: on unless set to something other than "true".
        /// </summary>
        public bool Auto
        {
            get
            {
                var auto = this["auto"];
                return string.IsNullOrEmpty(auto) || auto == "true";
            }
        }
    }
}
