/*
 * Lets the user pick an expiry day with a date picker limited to today through three months ahead,
 * type an HH:mm time, and save the combination as a tick count in the "date" preference before
 * closing. On start it reads any earlier saved value, or falls back to thirty days from now, and
 * shows it in the button and the time field. Save checks the time text and reports problems
 * through the inherited ShowError.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System;
using SylaTor.Views;
using SylaTor.Session;
using RentaTec.Utils;

namespace SylaTor.Activities
{
    [Activity(Label = "Expiration date", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]			
    public class ExpirationDateActivity : HideKeyboardActivity
    {
        /// <summary>
        /// Days added to now when no date has been saved.
        /// </summary>
        private const int DefaultDate = 30;
        private TextView _currentDateLabel;
        private Button _expirationDateButton;
        private Button _saveButton;
        private TextView _timeTextView;
			
        private SharedPreferences _preferences;

        private long _expirationDate;
			
        private DateTime _date;
        private DateTime _selectedDate;
			
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.expiration_date);
            OverridePendingTransition(0,0);
            _preferences = new SharedPreferences(this);

            _date = DateTime.Now;
            // The preference holds DateTime ticks as text, and an empty or missing value selects
            // the default.
            string selected = _preferences["date"];
            _selectedDate = String.IsNullOrEmpty(selected) ? DateTime.Now.AddDays(DefaultDate) : new DateTime(Convert.ToInt64(selected));
				
            _currentDateLabel = FindViewById<TextView>(Resource.Id.current_date_label);
            _expirationDateButton = FindViewById<Button>(Resource.Id.expiration_date_button);
            _saveButton = FindViewById<Button>(Resource.Id.save_button);
            _timeTextView = FindViewById<TextView>(Resource.Id.expiration_time_label);
						
            _currentDateLabel.Text = _date.ToString(Utils.Utils.DateFormat.ShortDatePattern);
			
            _expirationDateButton.Text = _selectedDate.ToString(Utils.Utils.DateFormat.ShortDatePattern);
            _timeTextView.Text = _selectedDate.ToString("HH:mm");
				
            _expirationDateButton.Click += delegate
                {
                    // Id 0 is routed to OnCreateDialog. Android creates that dialog once and
                    // reuses it on later clicks.
                    ShowDialog(0);
                };

            _timeTextView.TextChanged += delegate (object sender, global::Android.Text.TextChangedEventArgs args)
		    {
				// Inserts the colon after two typed digits: typing 1 and then 4 gives "14" and
				// then "14:". The Append raises TextChanged again, but the text then has length 3,
				// so it stops there.
				if (args.BeforeCount == 0 && args.AfterCount == 1 && _timeTextView.Text.Length == 2)
					        {
						_timeTextView.Append(":");
						            }
		    };

            _saveButton.Click += SaveButtonOnClick;
            ShowTutorialWithText (Resources.GetString (Resource.String.tutorial_expiration_date),2);
        }

        private void OnDateSet (object sender, DatePickerDialog.DateSetEventArgs e)
        {
            // e.Date carries the picked day with no time of day.
            _selectedDate = e.Date;
            _expirationDateButton.Text = _selectedDate.ToString(Utils.Utils.DateFormat.ShortDatePattern);
        }

        protected override Dialog OnCreateDialog(int id)
        {
            // Android months are zero-based, hence Month - 1. The picker is limited to today
            // through three months from today.
            return new DatePickerWithMaxDate(this, OnDateSet, _selectedDate.Year, _selectedDate.Month - 1, _selectedDate.Day)
                {
                    MinDate = _date,
                    MaxDate = _date.AddMonths(3)
                };
        }

        private void SaveButtonOnClick(object sender, EventArgs eventArgs)
        {
            // An empty field and an invalid one give different messages, and an invalid one also
            // resets the field to 00:00.
            if (_timeTextView.Text != string.Empty)
            {
                if (Utility.TimeValidation(_timeTextView.Text))
                {
                    DateTime date = _selectedDate.Date;
                    // With a limit of 2, "14:30" splits into "14" and "30", which adds 14 hours
                    // and 30 minutes. A day picked as 5 March at midnight becomes 5 March 14:30.
                    var hourMinutes = _timeTextView.Text.Split(new[] { ':' }, 2);
                    date = date.AddHours(int.Parse(hourMinutes[0]));
                    date = date.AddMinutes(int.Parse(hourMinutes[1]));
                    // Saved as ticks so that OnCreate can rebuild the exact DateTime next time.
                    _preferences["date"] = date.Ticks.ToString();
                    Finish();
                }
                else
                {
                    ShowError(Resources.GetString(Resource.String.error_expiration_date_format));
                    _timeTextView.Text = "00:00";
                    _timeTextView.RequestFocus();
                }
            }
            else
            {
                ShowError(Resources.GetString(Resource.String.error_expiration_date));
                _timeTextView.RequestFocus();
            }
        }
    }
}
