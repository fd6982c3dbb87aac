/*
 * Browses device storage as a list and returns a chosen file path through the "file" preference.
 * It starts in external storage when that is mounted, otherwise at "/", unless a one-shot "path"
 * preference names another folder. _parentPath tracks the folder being shown, and _path mirrors it
 * in a header row. That header is position 0 in the list, so item positions are shifted by one.
 * Each resume reloads the current folder, and tapping folders or the header, or pressing back,
 * moves _parentPath and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using RentaTec.Utils;
using SylaTor.Adapters;
using SylaTor.Session;

namespace SylaTor.Activities
{
    [Activity(Label = "File Activity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
    public class FileActivity : HideKeyboardListActivity
    {
        private FileAdapter _fileAdapter;
        private DirectoryInfo _directory;

        private TextView _path;
        private string _parentPath;
        /// <summary>
        /// Counts back presses at the start folder: the first shows a toast and the second
        /// finishes. Any list click resets it.
        /// </summary>
        private int _backPressCount;
        private  SharedPreferences _preferences;
        /// <summary>
        /// The start folder, replaced by the external storage path when media is mounted. It is
        /// also the level where back stops climbing.
        /// </summary>
        private string _defaultDirectory = "/";
			
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.files);
            _backPressCount = 0;
            _preferences = new SharedPreferences(this);
            var view = LayoutInflater.Inflate(Resource.Layout.header, null);
            _path = view.FindViewById<TextView>(Resource.Id.path);
            ListView.AddHeaderView(view);

            var state = global::Android.OS.Environment.ExternalStorageState;
            if (global::Android.OS.Environment.MediaMounted.Equals(state))
            {
                _defaultDirectory = global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            }
				
            _parentPath = _defaultDirectory;
            _path.Text = _defaultDirectory;
				
            // Read once and then removed, so only this launch opens in that folder.
            var folder = _preferences["path"];
            if (!string.IsNullOrEmpty(folder))
            {
                _parentPath = folder;
                _path.Text = folder;
                _preferences.Remove("path");
            }
				
            // Starts with an empty list, which OnResume then fills.
            _fileAdapter = new FileAdapter(this, global::Android.Resource.Layout.SimpleListItem1, new global::Android.Runtime.JavaList<FileSystemInfo>());
            ListAdapter = _fileAdapter;
        }

        protected override void OnResume()
        {
            base.OnResume();
            RefreshFilesList(_parentPath);
        }
			
        public void RefreshFilesList(string directory)
        {
            // Only items that pass IsVisible are listed. Any exception from listing is reported by
            // a toast naming the folder.
            _directory = new DirectoryInfo(directory);
            try
            {
                var directoryContents = _directory.GetFileSystemInfos().Where(item => item.IsVisible()).ToList();
                _fileAdapter.AddDirectoryContents(directoryContents);
            }
            catch (Exception)
            {
                global::Android.Widget.Toast.MakeText(this, Resources.GetString(Resource.String.error_open_folder) + directory, 
							global::Android.Widget.ToastLength.Long).Show();
            }
            ListView.RefreshDrawableState();
        }

        public override void OnBackPressed()
        {
            // Compared as strings, so the exit sequence only starts when the shown path exactly
            // equals the start folder, or is the file system root, which has no parent to climb to.
            if(_parentPath == _defaultDirectory || _parentPath == "/")
            {
                _backPressCount++;
                if(_backPressCount == 1)
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.toast_exit), ToastLength.Short).Show();
                }
                if(_backPressCount == 2)
                {
                    Finish();
                }
            }
            else
            {
                // Anywhere else, back climbs one folder, for example from /sdcard/Music to
                // /sdcard.
                _parentPath = new DirectoryInfo(_parentPath).Parent.FullName;
                RefreshFilesList(_parentPath);

                _path.Text = _parentPath;
            }
        }

        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            // Position 0 is the header row, so item positions are reduced by one to index the
            // adapter.
            var isHeader = position == 0;
            if (_fileAdapter.Count != 0)
            {
                position = position != 0 ? position - 1 : position;
                var item = _fileAdapter.GetItem(position);
                if (isHeader)
                {
                    // At the file system root there is no parent to climb to.
                    if (_parentPath == "/")
                    {
                        Toast.MakeText(this, Resources.GetString(Resource.String.toast_isroot), ToastLength.Short).Show();
                        return;
                    }
                    _directory = new DirectoryInfo(_path.Text);
                    _parentPath = _directory.Parent.FullName;
                    RefreshFilesList(_directory.Parent.FullName);
                }
                else if (item.IsFile())
                {
                    // The full path goes back to the caller through preferences, not through an
                    // intent result.
                    _preferences["file"] = item.FullName;
                    Finish();
                }
                else
                {
                    _parentPath = item.FullName;
                    RefreshFilesList(item.FullName);
                }
            }
            else
            {
                // With an empty folder every tap, header or not, climbs to the parent of the shown
                // path.
                _directory = new DirectoryInfo(_path.Text);
                _parentPath = _directory.Parent.FullName;
                RefreshFilesList(_directory.Parent.FullName);
            }

            // Any click cancels a pending exit and syncs the header text with the new folder.
            _backPressCount = 0;
            _path.Text = _parentPath;
            base.OnListItemClick(l, v, position, id);
        }
    }
}
