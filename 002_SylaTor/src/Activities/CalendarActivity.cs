/*
 * Shows a month calendar whose initial date comes from a date saved in shared preferences, or from
 * a week after now when none is saved. The previous and next buttons page through months. Events
 * from the calendar view control whether those buttons are visible. When the user picks a date, it
 * is saved back to the same preference key and the screen closes.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using SylaTor.Session;
using SylaTor.Views;

namespace SylaTor.Activities
{
    [Activity(Label = "CalendarActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalendarActivity : Activity
    {
        private Button _nextButton;
        private Button _previousButton;
        private CalendarView _calendar;
        private SharedPreferences _preferences;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.calendar_activity);
            // Passing zero for both animations opens this screen without a transition animation.
            this.OverridePendingTransition(0, 0);

            this._preferences = new SharedPreferences(this);

            // The "date" entry holds DateTime ticks as decimal text, written by SelectedDate; null
            // means no date has been chosen yet.
            string initDate = _preferences["date"];
            long initTimeSpan;

            if(initDate == null)
            {
                // With no stored choice the calendar starts seven days after the current moment.
                var toSave = DateTime.Now.AddDays(7);
                initTimeSpan = toSave.Ticks;
            }
            else
            {
                initTimeSpan = Convert.ToInt64(initDate);
            }
            
            this._calendar = this.FindViewById<CalendarView>(Resource.Id.calendarView);
            this._calendar.InitCalendarView(DateTime.Now.AddMonths(3),DateTime.Now, new DateTime(initTimeSpan));

            this._nextButton = this.FindViewById<Button>(Resource.Id.next);
            this._previousButton = this.FindViewById<Button>(Resource.Id.Back);

            this._nextButton.Click += (sender, e) => _calendar.NextMonth();
            this._previousButton.Click += (sender, e) => _calendar.PreviousMonth();

            // The view raises these events with a flag: true makes the matching button invisible
            // while keeping its layout space, and false shows it again.
            this._calendar.NextButtonEvent += this.HideNextButton;
            this._calendar.BackButtonEvent += this.HideBackButton;
            this._calendar.DateSelectedEvent += this.SelectedDate;
        }
    
        private void HideBackButton(bool isHide)
        {
            this._previousButton.Visibility = isHide ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible;
        }
        
        private void HideNextButton(bool isHide)
        {
            this._nextButton.Visibility = isHide ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible;
        }
        
        private void SelectedDate(DateTime selectedDate)
        {
            // Storing ticks lets OnCreate rebuild the exact DateTime with Convert.ToInt64; Finish
            // then closes the screen as soon as a date is picked.
            this._preferences["date"] = selectedDate.Ticks.ToString();
            this.Finish();
        }
    }
}
