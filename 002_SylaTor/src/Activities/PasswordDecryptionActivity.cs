/*
 * Asks once for a password to decrypt with, reusing the password layout with the repeat field and
 * delete button hidden. A non-empty entry, from the button or the keyboard's Done action, is
 * stored under "password_decrypt" and the screen closes. Pressing back stores an empty string
 * there instead.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using SylaTor.Session;
using SylaTor.Utils;
using System;

namespace SylaTor.Activities
{
	[Activity(Label = "Password decrypt", ScreenOrientation = ScreenOrientation.Portrait)]
	public class PasswordDecryptionActivity : HideKeyboardActivity
	{
		TextView _errorLabel;
		EditText _passwordText;
		EditText _rePasswordText;
		Button _deleteButton;
		Button _saveButton;
		SharedPreferences _preferences;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			OverridePendingTransition(0, 0);
			_preferences = new SharedPreferences(this);
			SetContentView(Resource.Layout.PasswordView);
			SetupUI(FindViewById<RelativeLayout>(Resource.Id.PasswordView));

			_errorLabel = FindViewById<TextView>(Resource.Id.ErrorTextview);
			_passwordText = FindViewById<EditText>(Resource.Id.PasswordText);
			_rePasswordText = FindViewById<EditText>(Resource.Id.PasswordTextRe);
			_deleteButton = FindViewById<Button>(Resource.Id.DeleteBtn);
			_saveButton = FindViewById<Button>(Resource.Id.SaveBtn);
			// Only one entry is needed here, so the repeat field and delete button are removed
			// from the layout.
			_rePasswordText.Visibility = _deleteButton.Visibility = ViewStates.Gone;
			_saveButton.Click += SaveButtonOnClick;
			// Done on the soft keyboard behaves like the save button.
			_passwordText.EditorAction += (sender, args) => {
				if (args.ActionId == Android.Views.InputMethods.ImeAction.Done)
					SaveButtonOnClick(sender, args);
			};
		}

		public override void OnBackPressed ()
		{
			base.OnBackPressed ();
			// Runs after base.OnBackPressed has begun closing the screen, so cancelling always
			// overwrites any earlier value with an empty string.
			_preferences ["password_decrypt"] = string.Empty;
		}

		private void SaveButtonOnClick(object sender, EventArgs eventArgs)
		{
			if (_passwordText.Text != string.Empty) {
				_preferences ["password_decrypt"] = _passwordText.Text;
				Finish ();
			} else {
				// An empty entry keeps the screen open and shows an error.
				ShowError (Resources.GetString (Resource.String.not_enter_password), "");
			}
		}
	}
}
