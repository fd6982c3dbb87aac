/*
 * Lists the entries of a folder, binding each FileSystemInfo into a FileManagerListItem row with
 * an icon, name, size and date. AddDirectoryContents replaces the adapter's items with a new
 * listing and then signals the list. GetView recycles rows through a tagged holder and works out
 * the folder flag and file size before passing plain values to the holder's Update. Rows are
 * inflated through the context's Activity, so the adapter must be built with one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using RentaTec.Utils;

namespace SylaTor.Adapters
{
    public class FileAdapter : ArrayAdapter<FileSystemInfo>
    {
        class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(View view)
            {
                View = view;
                FileImage = view.FindViewById<ImageView>(Resource.Id.FileManagerFileImage);
                FileName = view.FindViewById<TextView>(Resource.Id.FileManagerFileName);
                FileSize = view.FindViewById<TextView>(Resource.Id.FileManagerFileSize);
                FileDate = view.FindViewById<TextView>(Resource.Id.FileManagerFileDate);
            }

            public View View { get; set; }
            public ImageView FileImage { get; set; }
            public TextView FileName { get; set; }
            public TextView FileSize { get; set; }
            public TextView FileDate { get; set; }

            /// <summary>
            /// Receives plain values rather than the FileSystemInfo, so all file-system access
            /// stays in GetView.
            /// </summary>
            public void Update(string fileName, bool isFolder, string ext, long fileSize, DateTime date)
            {
                if (isFolder)
                {
                    // Folders always get the folder icon. Files get an icon chosen from their
                    // extension.
                    FileImage.SetImageResource(Resource.Drawable.folder);
                }
                else
                {
                    FileImage.SetImageResource(Utils.Utils.GetImageForExtension(ext));
                }

                FileName.Text = fileName;
                // Folders show an empty size. Files show their byte count as formatted by
                // Utility.FormatByteSize.
                FileSize.Text = isFolder ? string.Empty : Utility.FormatByteSize(fileSize);
                // Dates are shown as day-month-four-digit-year, whatever the device locale.
                FileDate.Text = date.ToString("dd-MM-yyyy");
            }
        }

        public FileAdapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public FileAdapter(Context context, int textViewResourceId)
            : base(context, textViewResourceId)
        {
        }

        public FileAdapter(Context context, int resource, int textViewResourceId)
            : base(context, resource, textViewResourceId)
        {
         
        }

        public FileAdapter(Context context, int textViewResourceId, FileSystemInfo[] objects)
            : base(context, textViewResourceId, objects)
        {
        }

        public FileAdapter(Context context, int resource, int textViewResourceId, FileSystemInfo[] objects)
            : base(context, resource, textViewResourceId, objects)
        {
        }

        public FileAdapter(Context context, int textViewResourceId, IList<FileSystemInfo> objects)
            : base(context, textViewResourceId, objects)
        {
        }

        public FileAdapter(Context context, int resource, int textViewResourceId, IList<FileSystemInfo> objects)
            : base(context, resource, textViewResourceId, objects)
        {
        }


        /// <summary>
        /// Clears the current items first, so the adapter holds only the new listing.
        /// </summary>
        public void AddDirectoryContents(IEnumerable<FileSystemInfo> directoryContents)
        {
            this.Clear();
            // A non-empty listing is added and reported as changed. An empty one is reported as
            // invalidated, which tells the list that the data is no longer valid rather than just
            // changed.
            if (directoryContents.Any())
            {
                foreach (FileSystemInfo fsInfo in directoryContents)
                {
                    this.Add(fsInfo);
                }

                this.NotifyDataSetChanged();
            }
            else
                this.NotifyDataSetInvalidated();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            var c = this.GetItem(position);
            ViewHolder vh = null;

            if (v == null)
            {
                // Requires the adapter's context to be an Activity, or the cast yields null and
                // inflation throws.
                v = (this.Context as Activity).LayoutInflater.Inflate(Resource.Layout.FileManagerListItem, null);

                vh = new ViewHolder(v);
                v.SetTag(Resource.Id.Holder, vh);
            }

            vh = vh ?? (ViewHolder)v.GetTag(Resource.Id.Holder);
            // Directories pass a size of 0, because only files are opened as FileInfo to read
            // their Length. The date comes from CreationTime, not the modification time.
            vh.Update(c.Name, Utility.IsDirectory(c), c.Extension, Utility.IsDirectory(c) ? 0 : new FileInfo(c.FullName).Length, c.CreationTime);

            return v;
        }
    }
}
