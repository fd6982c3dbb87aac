/*
 * Builds a contact row by inflating a layout and filling it in one of three modes. Every
 * SetElements call inflates a fresh view, rebinds the label fields to it and returns that view, so
 * the caller must display the returned view and not this one.
 */
namespace SylaTor.Views
{
	using Android.Content;
	using Android.Graphics;
	using Android.Graphics.Drawables;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using RentaTec.DataLayer;
	using RentaTec.Utils;
	using System;

	public class ContactsView : View
	{
		private ImageView _profilePicture;

		private TextView _addressLabel;

		private TextView _dateLabel;

		private LayoutInflater _inflater;

		private string _address;

		public ContactsView(Context context, IAttributeSet attrs = null)
			: base(context, attrs)
		{ }

		public ContactsView(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			_inflater = LayoutInflater.From(context);
		}

		/// <summary>
		/// Falls back to the label text when no message has set _address, so in the editable mode
		/// it returns whatever the user typed.
		/// </summary>
		public string Address
		{
			get { return _address ?? _addressLabel.Text; }
			private set { _address = value; }
		}

		/// <summary>
		/// Creates the inflater on demand because the two-argument constructor leaves it null. The
		/// address label starts disabled and stays read-only unless the editable overload enables
		/// it.
		/// </summary>
		private View SetResources()
		{
			if (_inflater == null)
			{
				_inflater = LayoutInflater.From(this.Context);
			}

			var view = _inflater.Inflate(Resource.Layout.ThreadContactView, null);
			_addressLabel = view.FindViewById<TextView>(Resource.Id.editText_address);
			_dateLabel = view.FindViewById<TextView>(Resource.Id.editText_date);
			_profilePicture = view.FindViewById<ImageView>(Resource.Id.imageView_profilePicture);
			_addressLabel.Enabled = false;

			return view;
		}

		public View SetElements(object msg)
		{
			var view = this.SetResources();
            Address = (msg as IMessage).Address;

			this._addressLabel.SetBackgroundColor(new Color(0, 0, 0, 0));
			// Shows only the part before the first "@", so "user@host" becomes "user"; an address
			// without "@" is shown whole.
			var atIndex = this._address.IndexOf("@", StringComparison.Ordinal);
			this._addressLabel.Text = atIndex >= 0 ? this._address.Substring(0, atIndex) : this._address;
			// The date is written with a four-digit year, two-digit month and day, and 24-hour
			// time.
			this._dateLabel.Text = Utility.ToDateTime((msg as IMessage).Time).ToString("yyyy. MM. dd. - HH:mm");
			
			return view;
		}

		public View SetElementsForDetails(object msg)
		{
			var view = this.SetResources();
            Address = (msg as IMessage).Address;
			this._dateLabel.Visibility = ViewStates.Gone;
			this._addressLabel.Text = Address;
			this._addressLabel.SetBackgroundColor(new Color(0, 0, 0, 0));

			return view;
		}

		/// <summary>
		/// Clears _address, so Address reads the typed text.
		/// </summary>
		public View SetElementsForDetails()
		{
			var view = this.SetResources();
			Address = null;
			this._addressLabel.Enabled = true;
			this._addressLabel.FocusableInTouchMode = true;
			this._addressLabel.Hint = Resources.GetString(Resource.String.contactsenderReceiver_fillEmailHint);
			this._dateLabel.Visibility = ViewStates.Gone;

			return view;
		}
	}
}
