/*
 * Builds the address row of a message screen by inflating the headerview layout and keeping
 * references to its label, autocomplete box and avatar image. One of the two SetElementsForDetails
 * overloads must run first. The string overload shows a fixed address in the label and hides the
 * input. The adapter overload hides the label and wires the input for typing a recipient. Either
 * way the returned inflated view, not this object, holds the visible widgets, and contact pictures
 * come from the Contacts singleton.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using RentaTec.DataAccessLayer;
using SylaTor.Adapters;

namespace SylaTor.Views
{
    public class MessageHeaderView : View
    {
        #region Variables

        /// <summary>
        /// Kept for its LayoutInflater; every constructor stores it.
        /// </summary>
        private readonly Activity _context;
        /// <summary>
        /// Null until a SetElementsForDetails overload assigns it; _avatar below is set only by the
        /// adapter overload, which UpdateAvatar and the TextChanged handler rely on.
        /// </summary>
        private TextView _addressLabel;
        private AutoCompleteTextView _addressAutoComplete;
        private ImageView _avatar;
        #endregion

        #region ctors

        public MessageHeaderView(Activity context)
            : this(context, null)
        {
            _context = context;
        }

        public MessageHeaderView(Activity context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _context = context;
        }

        public MessageHeaderView(Activity context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            _context = context;
        }
        #endregion

        #region Public properties

        public AutoCompleteTextView AddressText
        {
            get { return _addressAutoComplete; }
        }

        public TextView AddressLabel
        {
            get { return _addressLabel; }
        }

        /// <summary>
        /// Prefers typed text and falls back to the label, so in the read-only layout, where
        /// nothing sets the input's text, it yields the address given to the string overload.
        /// </summary>
        public string Address
        {
            get { return string.IsNullOrEmpty(_addressAutoComplete.Text) ? _addressLabel.Text : _addressAutoComplete.Text; }
        }
        #endregion

        #region public events

        /// <summary>
        /// Forwards subscriptions straight to the input box, so subscribing before a
        /// SetElementsForDetails call fails on the null field.
        /// </summary>
        public event EventHandler<View.FocusChangeEventArgs> FocusChange
        {
            add
            {
                _addressAutoComplete.FocusChange += value;
            }
            remove
            {
                _addressAutoComplete.FocusChange -= value;
            }
        }
        #endregion 

        #region private methods

        public View SetElementsForDetails(string address)
        {
            View view = _context.LayoutInflater.Inflate(Resource.Layout.headerview, null);
           
            _addressLabel = view.FindViewById<TextView>(Resource.Id.mail_from_text);
            _addressLabel.Text = address;
            _addressAutoComplete = view.FindViewById<AutoCompleteTextView>(Resource.Id.mail_to_input);
            

            _addressAutoComplete.Visibility = ViewStates.Gone;

            // When no contact picture is found, the layout's own avatar image stays.
            Bitmap avatar = Contacts.GetSingleton().GetAvatarForAddress(address);
            if (null != avatar)
            {
                ImageView ava = view.FindViewById<ImageView>(Resource.Id.avatar);
                ava.SetImageBitmap(avatar);
            }

            return view;
        }

        public View SetElementsForDetails(DropDownListAdapter adapter)
        {
            View view = _context.LayoutInflater.Inflate(Resource.Layout.headerview, null);
            
            _addressAutoComplete = view.FindViewById<AutoCompleteTextView>(Resource.Id.mail_to_input);
            _addressAutoComplete.Adapter = adapter;
          
            // A picked suggestion may be a display name rather than an address; text that fails
            // email validation is looked up as a contact name before the avatar is fetched.
            _addressAutoComplete.ItemClick += (sender, args) =>
                {
                    string address = _addressAutoComplete.Text;
                    if (!RentaTec.Utils.Utility.TrueEmailValidation(address))
                        address = Contacts.GetSingleton().GetEmailAddressForName(address);

                    UpdateAvatar(address);
                };

            // Any edit restores the placeholder avatar, so a previously matched contact's picture
            // is not left beside different text.
            _addressAutoComplete.TextChanged += (sender, args) =>
                    {
                        if (_avatar.Drawable != this.Resources.GetDrawable(Resource.Drawable.avatar))
                            _avatar.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.avatar));
                    };
            // On focus change the raw text is used, without the name lookup done on item click.
            _addressAutoComplete.FocusChange += (sender, args) => UpdateAvatar(_addressAutoComplete.Text);

            // Assigned after the handlers are attached; they run only on later user input, by
            // which time the field is set.
            _avatar = view.FindViewById<ImageView>(Resource.Id.avatar);
            
            _addressLabel = view.FindViewById<TextView>(Resource.Id.mail_from_text);
            _addressLabel.Visibility = ViewStates.Gone;

            return view;
        }

        /// <summary>
        /// Empty text leaves the current image untouched; otherwise a known address shows its
        /// picture and an unknown one the placeholder.
        /// </summary>
        private void UpdateAvatar(string address)
        {
            if (!string.IsNullOrEmpty(address))
            {
                Bitmap avatar = Contacts.GetSingleton().GetAvatarForAddress(address);
                if (null != avatar)
                    _avatar.SetImageBitmap(avatar);
                else
                    _avatar.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.avatar));
            }
        }
        #endregion
    }
}
