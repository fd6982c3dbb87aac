/*
 * Lets the user set or clear the stored password: both fields must be non-empty and equal, and the
 * value is then written to the "password" preference before the screen closes. Delete writes an
 * empty string to the same key and closes.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using SylaTor.Models;
using SylaTor.Session;
using SylaTor.Utils;
using System;

namespace SylaTor.Activities
{
	[Activity(Label = "Password", ScreenOrientation = ScreenOrientation.Portrait)]
	public class PasswordActivity : HideKeyboardActivity
	{
		TextView _errorLabel;
		EditText _passwordText;
		EditText _rePasswordText;
		Button _deleteButton;
		Button _saveButton;
		PasswordModel _model;
		SharedPreferences _preferences;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// Passing 0 for both animations opens the screen without a transition.
			OverridePendingTransition(0, 0);
			_preferences = new SharedPreferences(this);
			SetContentView(Resource.Layout.PasswordView);
			SetupUI(FindViewById<RelativeLayout>(Resource.Id.PasswordView));

			_errorLabel = FindViewById<TextView>(Resource.Id.ErrorTextview);
			_passwordText = FindViewById<EditText>(Resource.Id.PasswordText);
			_rePasswordText = FindViewById<EditText>(Resource.Id.PasswordTextRe);
			_deleteButton = FindViewById<Button>(Resource.Id.DeleteBtn);
			_saveButton = FindViewById<Button>(Resource.Id.SaveBtn);
			_model = new PasswordModel();
			_saveButton.Click += SaveButtonOnClick;
			_deleteButton.Click += DeleteButtonOnClick;

			ShowTutorialWithText(Resources.GetString(Resource.String.tuteal_password), 1);
		}

		private void SaveButtonOnClick(object sender, EventArgs eventArgs)
		{
			// With both fields filled, equal text is saved; otherwise a mismatch error shows and
			// nothing is stored.
			if (_passwordText.Text != string.Empty &&
			    _rePasswordText.Text != string.Empty)
			{
				// string.Equals compares ordinally, so case and every character must match.
				if (_passwordText.Text.Equals(_rePasswordText.Text))
				{
					_model.Password = _passwordText.Text;
					_model.RePassword = _rePasswordText.Text;
					_preferences["password"] = _model.Password;
					Finish();
					return;
				}
				ShowError(Resources.GetString(Resource.String.password_not_match), "");
			}
			else 
			{
				// With one field empty, the other is cleared and focus moves to the empty one; if
				// both are empty, focus goes to the first field.
				if(_passwordText.Text == string.Empty) {
					_rePasswordText.Text = string.Empty;
					_passwordText.RequestFocus ();
				}
				else if(_rePasswordText.Text == string.Empty) {
					_passwordText.Text = string.Empty;
					_rePasswordText.RequestFocus ();
				}
			}
		}

		private void DeleteButtonOnClick(object sender, EventArgs eventArgs)
		{
			// Clearing stores an empty string under the same key rather than removing the entry.
			_preferences["password"] = string.Empty;
			Finish();
		}
	}
}
