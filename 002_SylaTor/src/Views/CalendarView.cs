/*
 * A month between a first and a last day; turning to another month tells whether the next and back buttons
 * should hide.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace SylaTor.Views
{
    public class CalendarView : View
    {
        private DateTime _first;
        private DateTime _last;
        private DateTime _month;

        public CalendarView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event Action<bool> NextButtonEvent;

        public event Action<bool> BackButtonEvent;

        public event Action<DateTime> DateSelectedEvent;

        public void InitCalendarView(DateTime max, DateTime min, DateTime selected)
        {
            // The first bound is moved to day 1 of min's month, and the last bound is max's date
            // without its time.
            _first = new DateTime(min.Year, min.Month, 1);
            _last = max.Date;
            // The shown month stays on its first day, because AddMonths keeps day 1, so the
            // comparisons below hold whole months.
            _month = new DateTime(selected.Year, selected.Month, 1);
            // A turn of zero months only raises the button events for the starting month.
            TurnMonth(0);
        }

        public void NextMonth()
        {
            TurnMonth(1);
        }

        public void PreviousMonth()
        {
            TurnMonth(-1);
        }

        private void TurnMonth(int months)
        {
            _month = _month.AddMonths(months);
            var nextButtonEvent = NextButtonEvent;
            if (nextButtonEvent != null)
                nextButtonEvent(_month.AddMonths(1) > _last);
            var backButtonEvent = BackButtonEvent;
            if (backButtonEvent != null)
                backButtonEvent(_month <= _first);
        }
    }
}
