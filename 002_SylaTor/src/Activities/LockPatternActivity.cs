/*
 * Lets the user set an unlock pattern by drawing it twice, then saves its sequence as a decimal
 * string under the "lockpattern" preference. A small state machine in PatternDetected goes from a
 * first draw to a confirming redraw and then to a confirmed state that enables Save. Patterns of
 * fewer than three dots, or a redraw that does not match, are rejected with a message. Erase
 * restarts the process and Delete clears the stored pattern.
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
	[Activity (Label = "LockPattern", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]			
	public class LockPatternActivity : HideKeyboardActivity
	{
		#region Enums

		/// <summary>
		/// Correct waits for the first draw, ReDraw for the confirming draw, and None means
		/// confirmed. Wrong and Confirm are reached only by goto inside the switch and are never
		/// stored.
		/// </summary>
		private enum PatternDraw
		{
			None,
			Correct,
			ReDraw,
			Wrong,
			Confirm
		}

		#endregion

		#region Private Properties

		private LockPatternView _lockPatternView;
		
		private TextView _infoTextView;

		private Button _eraseButton;

		private Button _deleteButton;

		private Button _saveButton;

		private PatternDraw _patternDraw;

		private LockPatternModel _model;

		/// <summary>
		/// Sequence of the first accepted draw; the redraw must equal it, and Save stores it.
		/// </summary>
		private ulong _sequence;

		private SharedPreferences _preferences;
		
		#endregion

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			OverridePendingTransition(0,0);

			_patternDraw = PatternDraw.Correct;
			_preferences = new SharedPreferences (this);

			SetContentView (Resource.Layout.LockPatternLayout);

			_lockPatternView = FindViewById<LockPatternView> (Resource.Id.lpv_lock_pattern_view);

			_infoTextView = FindViewById<TextView> (Resource.Id.tv_pattern_info_pattern_view);
			_deleteButton = FindViewById<Button> (Resource.Id.b_delete_button);
			_saveButton = FindViewById<Button> (Resource.Id.b_save_button);
			_eraseButton = FindViewById<Button> (Resource.Id.b_erase_button);

			_infoTextView.Text = Resources.GetString (Resource.String.PatternInfoDraw);

			_deleteButton.Click += (sender, args) => {
				_preferences ["lockpattern"] = string.Empty;
				Finish ();
			};

			// Returns to the first-draw state and disables Save until a new pattern is confirmed.
			_eraseButton.Click += (sender, args) => {
				_lockPatternView.ResetPattern ();
				_patternDraw = PatternDraw.Correct;
				_saveButton.Enabled = false;
				_infoTextView.Text = Resources.GetString (Resource.String.PatternInfoErase);
			};

			_saveButton.Click += (sender, args) => {
				_preferences ["lockpattern"] = _sequence.ToString ();
				Finish ();
			};
			
			_lockPatternView.PatternStart += (sender, args) => {
				// Once the pattern is confirmed (None), the prompt is left alone so the confirmed
				// message stays on screen.
				if(_patternDraw != PatternDraw.None) {
					_infoTextView.Text = Resources.GetString(Resource.String.PatternInfoDrawStart);
				}
			};
			
			_lockPatternView.PatternDetected += (sender, args) => {
				var lockPatternView = sender as LockPatternView;
				_model = new LockPatternModel {
						Pattern = args.Pattern,
						Sequence = args.Sequence
					};
				
				lockPatternView.Display = 16;
				// A 2-dot first draw goes to Wrong, shows the few-dots message and stays in
				// Correct. A 4-dot draw is kept and moves to ReDraw. A redraw with a different
				// sequence shows the no-match message and stays in ReDraw. In None no case
				// matches, so a draw only replaces _model.
				switch (_patternDraw) {
					case PatternDraw.Correct:
						if(_model.Count < 3){
							goto case PatternDraw.Wrong;
						}
						_sequence = _model.Sequence;
						_patternDraw = PatternDraw.ReDraw;
						_infoTextView.Text = Resources.GetString(Resource.String.PatternInfoReDraw);
						break;
					case PatternDraw.ReDraw:
						if(_model.Count < 3 || _model.Sequence != _sequence){
							goto case PatternDraw.Wrong;
						}
						_infoTextView.Text = Resources.GetString(Resource.String.PatternInfoReDraw);
						goto case PatternDraw.Confirm;
					case PatternDraw.Wrong:
						// Every detection sets Display to 16 first; the rejection path replaces it
						// with 64.
						lockPatternView.Display = 64;
						if(_model.Count < 3){
							_infoTextView.Text = Resources.GetString(Resource.String.PatternInfoFewDot);
							break;
						}
						if(_model.Sequence != _sequence) {
							_infoTextView.Text = Resources.GetString(Resource.String.PatternInfoNoMatched);
							break;
						}
						break;
					case PatternDraw.Confirm:
						_patternDraw = PatternDraw.None;
						_infoTextView.Text = Resources.GetString(Resource.String.PatternInfoConfirmed);
						_saveButton.Enabled = true;
						break;
					}
			};

			// Bit 0x0008 of the stored tutorial flags marks this screen's tutorial as shown.
			ShowTutorialWithText (Resources.GetString (Resource.String.TutorialLockPattern), 
			                      0x0008);
		}
	}
}
