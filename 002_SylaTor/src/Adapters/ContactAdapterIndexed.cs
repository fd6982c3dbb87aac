/*
 * Supplies the rows of a contact list that offers fast-scroll letter sections. Each Contact is
 * bound into a ContactListItem row through a cached view holder, in the same way as the plain
 * contact adapter but without a secure-bag mode. Only the constructor that takes an IList builds
 * the section index: it maps the first letter of each name, or of the address when there is no
 * name, to the first position where that letter appears. GetSections and GetPositionForSection
 * then read that index. Initialize runs in every constructor, building the themed inflater and the
 * list-wide disabled flag from the first item.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using RentaTec.DataLayer;
using RentaTec.Utils;

namespace SylaTor.Adapters
{
    public class ContactAdapterIndexed : ArrayAdapter<Contact>, ISectionIndexer
    {
        class ViewHolder : Java.Lang.Object
        {
            View _view;
            TextView _nameLabel, _addressLabel, _dateLabel, _unreadCountLabel;
            ImageView _envelopeImage, _avatarImage;

            public ViewHolder(View view)
            {
                _view = view;
                _nameLabel = view.FindViewById<TextView>(Resource.Id.cnvName);
                _addressLabel = view.FindViewById<TextView>(Resource.Id.cnvAddress);
                _dateLabel = view.FindViewById<TextView>(Resource.Id.cnvDate);
                _unreadCountLabel = view.FindViewById<TextView>(Resource.Id.cnvUnreadCount);
                _envelopeImage = view.FindViewById<ImageView>(Resource.Id.cnvEnvelope);
                _avatarImage = view.FindViewById<ImageView>(Resource.Id.cnvAvatar);
            }

            public void Bind(Contact contact)
            {
                // The name is shown with the address below it only when the name differs from the
                // address; otherwise the part of the address before the first at sign serves as
                // the name.
                if (!string.IsNullOrEmpty(contact.Name) && contact.Name != contact.Address)
                {
                    _nameLabel.Text = contact.Name;
                    _addressLabel.Visibility = ViewStates.Visible;
                    _addressLabel.Text = contact.Address;
                }
                else if (!string.IsNullOrEmpty(contact.Address))
                {
                    _addressLabel.Visibility = ViewStates.Gone;
                    var atIndex = contact.Address.IndexOf("@", StringComparison.Ordinal);
                    _nameLabel.Text = atIndex >= 0 ? contact.Address.Substring(0, atIndex) : contact.Address;
                }

                // A Time of zero or less hides the date but keeps its space, because Invisible
                // still takes up layout room.
                if (contact.Time > 0)
                {
                    _dateLabel.Visibility = ViewStates.Visible;
                    _dateLabel.Text = Utility.ToDateTime(contact.Time).ToString(Utils.Utils.DateFormat);
                }
                else
                {
                    _dateLabel.Visibility = ViewStates.Invisible;
                }

                // Any unread messages show the count, the envelope and a bold name. Otherwise the
                // name is light and both badges are hidden.
                if (contact.UnreadCount > 0)
                {
                    _unreadCountLabel.Visibility = ViewStates.Visible;
                    _unreadCountLabel.Text = contact.UnreadCount.ToString();
                    _envelopeImage.Visibility = ViewStates.Visible;
                    _nameLabel.Typeface = Utils.Fonts.Singleton.Bold;
                }
                else
                {
                    _nameLabel.Typeface = Utils.Fonts.Singleton.Light;
                    _envelopeImage.Visibility = ViewStates.Gone;
                    _unreadCountLabel.Visibility = ViewStates.Gone;
                }

                if (contact.Image != null)
                {
                    _avatarImage.SetImageBitmap(Utility.ScaleBitmap(contact.Image, _avatarImage.Drawable.IntrinsicWidth, _avatarImage.Drawable.IntrinsicHeight));
                }
                else
                {
                    _avatarImage.SetImageDrawable(Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.avatar_anon));
                }

                // The avatar is made visible again first, because a recycled row may have hidden
                // it while showing the placeholder.
                _avatarImage.Visibility = ViewStates.Visible;
                if (string.IsNullOrEmpty(contact.Address) && string.IsNullOrEmpty(contact.Name))
                {
                    _avatarImage.Visibility = ViewStates.Gone;
                    _addressLabel.Visibility = ViewStates.Gone;
                    _nameLabel.Text = Android.App.Application.Context.Resources.GetString(Resource.String.mli_disabled_add_new_contact);
                }
            }
        }

        LayoutInflater _inflater;
        bool _isDisabled;

        /// <summary>
        /// sections holds the letter keys, sectionsObjects holds the same letters wrapped as Java
        /// strings for GetSections, and alphaIndex maps each letter to the position of its first
        /// contact.
        /// </summary>
        string[] sections;
        Java.Lang.Object[] sectionsObjects;
        Dictionary<string, int> alphaIndex;





        public ContactAdapterIndexed(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            Initialize();
        }

        public ContactAdapterIndexed(Context context, int textViewResourceId)
            : base(context, textViewResourceId)
        {
            Initialize();
        }

        public ContactAdapterIndexed(Context context, int resource, int textViewResourceId)
            : base(context, resource, textViewResourceId)
        {
            Initialize();
        }

        public ContactAdapterIndexed(Context context, int textViewResourceId, Contact[] objects)
            : base(context, textViewResourceId, objects)
        {
            Initialize();
        }

        public ContactAdapterIndexed(Context context, int resource, int textViewResourceId, Contact[] objects)
            : base(context, resource, textViewResourceId, objects)
        {
            Initialize();
        }

        public ContactAdapterIndexed(Context context, int textViewResourceId, IList<Contact> objects)
            : base(context, textViewResourceId, objects)
        {
            // Builds the section index before Initialize runs. Contacts with neither name nor
            // address get no section.
            alphaIndex = new Dictionary<string, int>();

            for (int i = 0; i < objects.Count; i++)
            {
                if (!string.IsNullOrEmpty(objects[i].Name) || !string.IsNullOrEmpty(objects[i].Address))
                {
                    // The key is the upper-cased first character of the name, or of the address
                    // when the name is empty. For example, "bob" gives "B", and an unnamed
                    // "alice@host" gives "A".
                    var ch = string.IsNullOrEmpty(objects[i].Name) ? string.Empty : objects[i].Name.Substring(0, 1);
                    var key = ch.ToString().ToUpper();

                    if (string.IsNullOrEmpty(key))
                        key = objects[i].Address[0].ToString().ToUpper();
                    // Only the first position for each letter is kept, so sections point to the
                    // start of a run only when the list is sorted by that key.
                    if (!alphaIndex.ContainsKey(key))
                        alphaIndex.Add(key, i);
                }
            }

            // convert the list into an array
            sections = new string[alphaIndex.Keys.Count];
            // The section order is the order in which the dictionary enumerates its keys, and
            // GetPositionForSection depends on this same array.
            alphaIndex.Keys.CopyTo(sections, 0);

            sectionsObjects = new Java.Lang.Object[sections.Length];
            for (int i = 0; i < sections.Length; i++)
            {
                // Section objects are wrapped once here, so GetSections hands back the same array
                // on every call.
                sectionsObjects[i] = new Java.Lang.String(sections[i]);
            }

            

            Initialize();
        }

        public ContactAdapterIndexed(Context context, int resource, int textViewResourceId, IList<Contact> objects)
            : base(context, resource, textViewResourceId, objects)
        {
            Initialize();
        }

        void Initialize()
        {
            var themedContext = new ContextThemeWrapper(Android.App.Application.Context, Resource.Style.mlScrollBar);
            this._inflater = LayoutInflater.From(this.Context);
            this._inflater = _inflater.CloneInContext(themedContext);

            // The list counts as disabled only when its first contact has neither address nor
            // name. An empty list stays enabled.
            if (this.Count > 0)
            {
                var c = this.GetItem(0);
                _isDisabled = string.IsNullOrEmpty(c.Address) && string.IsNullOrEmpty(c.Name);
            }
            else
            {
                _isDisabled = false;
            }
        }

        public override bool IsEnabled(int position)
        {
            // Returns the same value for every position, which disables or enables the whole list
            // at once.
            return !_isDisabled;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            var c = this.GetItem(position);
            ViewHolder vh = null;

            // A null convertView means there is no row to reuse, so one is inflated and its new
            // holder is tagged under Resource.Id.Holder.
            if (v == null)
            {
                v = _inflater.Inflate(Resource.Layout.ContactListItem, null);

                vh = new ViewHolder(v);
                v.SetTag(Resource.Id.Holder, vh);
            }

            // For a recycled row, the holder is read back from the tag.
            vh = vh ?? (ViewHolder)v.GetTag(Resource.Id.Holder);
            vh.Bind(c);

            return v;
        }

        #region ISectionIndexer
        /// <summary>
        /// The section must index into sections, and alphaIndex gives the position of the first
        /// contact under that letter. Both arrays are null unless the IList constructor was used.
        /// </summary>
        public int GetPositionForSection(int section)
        { 
            return alphaIndex[sections[section]];
        }

        public int GetSectionForPosition(int position)
        { 
            return 1;
        }

        public Java.Lang.Object[] GetSections()
        {
            return sectionsObjects;
        }
        #endregion ISectionIndexer
    }
}
