/*
 * Supplies the rows of a contact list by binding each Contact into an inflated ContactListItem
 * layout through a holder that caches the row's child views. GetView reuses a recycled row when
 * one is passed in; otherwise it inflates a new row and stores the holder as a tag, so Bind always
 * runs on that row's own holder. Every constructor runs Initialize, which builds a themed inflater
 * and uses the first item to decide whether the whole list is disabled. The secure-bag flag, set
 * by only one constructor, hides the count badges in every row.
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
    public class ContactAdapter : ArrayAdapter<Contact>
    {
        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored as a view tag, and looks up each child
        /// view only once for each inflated row.
        /// </summary>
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

            /// <summary>
            /// Rows are recycled, so any view property that a branch leaves untouched keeps the
            /// value set for the previous contact shown in that row.
            /// </summary>
            public void Bind(Contact contact, bool isSecureBag)
            {
                // The name is shown with the address beneath it only when the name is present and
                // differs from the address; otherwise the address stands in for the name.
                if (!string.IsNullOrEmpty(contact.Name) && contact.Name != contact.Address)
                {
                    _nameLabel.Text = contact.Name;
                    _addressLabel.Visibility = ViewStates.Visible;
                    _addressLabel.Text = contact.Address;
                }
                else if (!string.IsNullOrEmpty(contact.Address))
                {
                    _addressLabel.Visibility = ViewStates.Gone;
                    // Only the text before the first at sign is shown, so "ann@host" appears as
                    // "ann"; an address with no at sign is shown whole.
                    var atIndex = contact.Address.IndexOf("@", StringComparison.Ordinal);
                    _nameLabel.Text = atIndex >= 0 ? contact.Address.Substring(0, atIndex) : contact.Address;
                }

                // A Time of zero or less counts as unset; Invisible rather than Gone keeps the
                // date's space in the layout.
                if (contact.Time > 0)
                {
                    _dateLabel.Visibility = ViewStates.Visible;
                    _dateLabel.Text = Utility.ToDateTime(contact.Time).ToString(Utils.Utils.DateFormat);
                }
                else
                {
                    _dateLabel.Visibility = ViewStates.Invisible;
                }

                // The unread count takes priority: 3 unread out of 10 messages shows 3 with the
                // envelope, 0 unread shows 10 without it, and in a secure bag neither badge
                // appears and the name turns light.
                if (contact.UnreadCount > 0 && !isSecureBag)
                {
                    _unreadCountLabel.Visibility = ViewStates.Visible;
                    _unreadCountLabel.Text = contact.UnreadCount.ToString();
                    _envelopeImage.Visibility = ViewStates.Visible;
                    _nameLabel.Typeface = Utils.Fonts.Singleton.Bold;
                }
                else if (contact.MessageCount > 0 && !isSecureBag)
                {
                    _unreadCountLabel.Visibility = ViewStates.Visible;
                    _unreadCountLabel.Text = contact.MessageCount.ToString();
                    _envelopeImage.Visibility = ViewStates.Gone;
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
                    // The target size is read from whatever drawable the avatar view holds at that
                    // moment.
                    _avatarImage.SetImageBitmap(Utility.ScaleBitmap(contact.Image, _avatarImage.Drawable.IntrinsicWidth, _avatarImage.Drawable.IntrinsicHeight));
                }
                else
                {
                    _avatarImage.SetImageDrawable(Android.App.Application.Context.Resources.GetDrawable(Resource.Drawable.avatar_anon));
                }

                // A contact with neither address nor name is the placeholder entry, so the avatar
                // and address are hidden and the name shows a string resource instead.
                if (string.IsNullOrEmpty(contact.Address) && string.IsNullOrEmpty(contact.Name))
                {
                    _avatarImage.Visibility = ViewStates.Gone;
                    _addressLabel.Visibility = ViewStates.Gone;
                    _nameLabel.Text = Android.App.Application.Context.Resources.GetString(Resource.String.mli_disabled_add_new_contact);
                }
            }
        }

        bool _isSecureBag;
        bool _isDisabled;

        LayoutInflater _inflater { get; set; }
        
        public ContactAdapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            Initialize();
        }

        public ContactAdapter(Context context, int textViewResourceId)
            : base(context, textViewResourceId)
        {
            Initialize();
        }

        public ContactAdapter(Context context, int resource, int textViewResourceId)
            : base(context, resource, textViewResourceId)
        {
            Initialize();
        }

        public ContactAdapter(Context context, int textViewResourceId, Contact[] objects)
            : base(context, textViewResourceId, objects)
        {
            Initialize();
        }

        public ContactAdapter(Context context, int resource, int textViewResourceId, Contact[] objects)
            : base(context, resource, textViewResourceId, objects)
        {
            Initialize();
        }

        public ContactAdapter(Context context, int textViewResourceId, IList<Contact> objects)
            : base(context, textViewResourceId, objects)
        {
            Initialize();
        }

        public ContactAdapter(Context context, int textViewResourceId, IList<Contact> objects, bool isSecureBag)
            : base(context, textViewResourceId, objects)
        {
            Initialize();
            // Must come after Initialize, because Initialize resets the flag to false.
            _isSecureBag = isSecureBag;
        }

        public ContactAdapter(Context context, int resource, int textViewResourceId, IList<Contact> objects)
            : base(context, resource, textViewResourceId, objects)
        {
            Initialize();
        }

        /// <summary>
        /// Reads Count and the first item only once, so items added after construction never change
        /// _isDisabled.
        /// </summary>
        void Initialize()
        {
            // The inflater is cloned into an application context themed with mlScrollBar, so rows
            // inflated through it take that style.
            var themedContext = new ContextThemeWrapper(Android.App.Application.Context, Resource.Style.mlScrollBar);
            this._inflater = LayoutInflater.From(this.Context);
            this._inflater = _inflater.CloneInContext(themedContext);
            _isSecureBag = false;

            // The whole list is disabled when its first contact is the placeholder, with neither
            // address nor name. An empty list stays enabled.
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

        /// <summary>
        /// Gives the same answer for every position, so either all rows respond to clicks or none
        /// do.
        /// </summary>
        public override bool IsEnabled(int position)
        {
            return !_isDisabled;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            var c = this.GetItem(position);
            ViewHolder vh = null;

            if (v == null)
            {
                v = _inflater.Inflate(Resource.Layout.ContactListItem, null);

                vh = new ViewHolder(v);
                v.SetTag(Resource.Id.Holder, vh);
            }

            // For a recycled row, the holder comes back from the tag that was set when the row was
            // first inflated.
            vh = vh ?? (ViewHolder)v.GetTag(Resource.Id.Holder);
            vh.Bind(c, _isSecureBag);

            return v;
        }
    }
}
