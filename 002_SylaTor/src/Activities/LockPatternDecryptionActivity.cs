/*
 * Checks a drawn pattern against a stored one and reports the outcome through preferences. The
 * expected sequence is read from "lockpattern_decrypt_in". A drawing of at least three dots
 * enables Save, which writes "true" or "false" to "lockpattern_decrypt" depending on whether the
 * sequences match. Delete and the back button write an empty string instead, which is distinct
 * from either result.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using SylaTor.Models;
using SylaTor.Session;
using SylaTor.Views;

namespace SylaTor.Activities
{
	[Activity (Label = "Lock Pattern decrypt", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]			
	public class LockPatternDecryptionActivity : Activity
	{
		private LockPatternView _lockPatternView;
		
		private TextView _infoTextView;

		private Button _deleteButton;

		private Button _saveButton;

		private LockPatternModel _model;

		private ulong _sequence;

		private SharedPreferences _preferences;

		private Button _eraseButton;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			OverridePendingTransition(0,0);

			_preferences = new SharedPreferences (this);

			SetContentView (Resource.Layout.LockPatternLayout);

			_lockPatternView = FindViewById<LockPatternView> (Resource.Id.lpv_lock_pattern_view);

			_infoTextView = FindViewById<TextView> (Resource.Id.tv_pattern_info_pattern_view);
			_deleteButton = FindViewById<Button> (Resource.Id.b_delete_button);
			_saveButton = FindViewById<Button> (Resource.Id.b_save_button);
			_eraseButton = FindViewById<Button> (Resource.Id.b_erase_button);

			// Erasing is not offered here; the button is hidden and given weight 0 so it takes no
			// leftover space in the row.
			_eraseButton.Visibility = ViewStates.Gone;
			var layoutParams =
				new LinearLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent,
				                               ViewGroup.LayoutParams.WrapContent) {
												   Weight = 0f
											   };
			_eraseButton.LayoutParameters = layoutParams;

			// A missing key leaves the expected sequence at 0, and an unparsable value also gives
			// 0, because TryParse sets its out argument to zero on failure.
			_sequence = 0x00;
			string lockPatternString = _preferences ["lockpattern_decrypt_in"];
			if (lockPatternString != null) {
				ulong.TryParse (lockPatternString, out _sequence);
			}

			_deleteButton.Click += DeleteButtonOnClick;
			_saveButton.Click += SaveButtonOnClick;

			_lockPatternView.PatternStart += (sender, args) => {
				_infoTextView.Text = Resources.GetString (Resource.String.PatternInfoDrawStart);
			};
			
			_lockPatternView.PatternDetected += (sender, args) => {
				_model = new LockPatternModel {
						Pattern = args.Pattern,
						Sequence = args.Sequence
					};
				// Fewer than three dots only shows the few-dots message; no comparison happens
				// until Save.
				if(_model.Count < 3){
					_infoTextView.Text = Resources.GetString(Resource.String.PatternInfoFewDot);
					return;
				}
				_infoTextView.Text = Resources.GetString(Resource.String.PatternInfoConfirmed);
				_saveButton.Enabled = true;
			};
		}

		/// <summary>
		/// Leaving with back clears the result, the same as Delete.
		/// </summary>
		public override void OnBackPressed ()
		{
			base.OnBackPressed ();
			_preferences ["lockpattern_decrypt"] = string.Empty;
		}

		/// <summary>
		/// Compares the stored sequence with the last drawn one; _model is set in PatternDetected,
		/// which must have run before Save is pressed.
		/// </summary>
		private void SaveButtonOnClick (object sender, EventArgs eventArgs)
		{
			if (_sequence == _model.Sequence) {
				_preferences ["lockpattern_decrypt"] = "true";
			} else {
				_preferences ["lockpattern_decrypt"] = "false";
			}
			Finish ();
		}

		private void DeleteButtonOnClick (object sender, EventArgs eventArgs)
		{
			_preferences ["lockpattern_decrypt"] = string.Empty;
			Finish ();
		}
	}
}
