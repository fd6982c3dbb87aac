/*
 * A date picker dialog that keeps the picked day between MinDate and MaxDate.
 */
using System;
using Android.App;
using Android.Content;

namespace SylaTor.Views
{
    public class DatePickerWithMaxDate : DatePickerDialog
    {
        public DatePickerWithMaxDate(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context, callBack, year, monthOfYear, dayOfMonth)
        {
        }

        public DateTime MinDate { get; set; }

        public DateTime MaxDate { get; set; }

        public override void UpdateDate(int year, int monthOfYear, int dayOfMonth)
        {
            // monthOfYear counts from 0, as the base dialog's does, so it is raised to DateTime's
            // 1 to 12 here and lowered again below; a day the month lacks throws here.
            var date = new DateTime(year, monthOfYear + 1, dayOfMonth);
            // A day after MaxDate becomes MaxDate, and one before MinDate's day becomes MinDate;
            // only MinDate is cut to its day, so its time of day never turns a day away.
            date = date > MaxDate ? MaxDate : date < MinDate.Date ? MinDate : date;
            base.UpdateDate(date.Year, date.Month - 1, date.Day);
        }
    }
}
