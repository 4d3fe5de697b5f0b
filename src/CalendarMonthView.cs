// The app's month calendar of the availability diary: a title with previous/next month and one tappable cell per day.
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace belreria
{
    public class CalendarMonthView : LinearLayout
    {
        // Day states returned by DateBookingCode (colour codes of NewAvailability.Update).
        static readonly string[] states = { "", "", "available", "working", "", "", "available, working", "2 entries", "working PM", "working AM", "available AM", "available PM", "night", "custom", "not available", "not available", "twilight" };

        /// <summary>
        /// Raised only after a tap selects a day that passes IsDateAvailable, with that day as the
        /// argument.
        /// </summary>
        public Action<DateTime> OnDateSelect;
        /// <summary>
        /// Raised by the header arrows with the first day of the new month, before the grid is
        /// redrawn, so a handler can load data that Redraw then reads through the callbacks below.
        /// </summary>
        public Action<DateTime> OnMonthChanged;
        /// <summary>
        /// When set and returning false for a day, a tap on that day is ignored; when null, every
        /// visible day can be selected.
        /// </summary>
        public Func<DateTime, bool> IsDateAvailable;
        public Func<DateTime, bool> IsDateMarked;
        /// <summary>
        /// Read once per visible day in Redraw; a code from 1 to states.Length - 1 whose entry is
        /// not empty adds that label to the cell, and any other code adds nothing.
        /// </summary>
        public Func<DateTime, int> DateBookingCode;
        public Func<DateTime, bool> IsDateExpense;

        /// <summary>
        /// month always holds the first day of the shown month; selected is a date at midnight,
        /// compared with each cell's date to place the bracket marker.
        /// </summary>
        DateTime month, selected;
        readonly TextView title;
        /// <summary>
        /// 42 cells are six rows of seven, enough for any month once the grid starts on the Monday
        /// on or before the 1st (a 31-day month starting on a Sunday spans six rows).
        /// </summary>
        readonly TextView[] cells = new TextView[42];
        /// <summary>
        /// Parallel to cells: days[i] is the date cell i showed at the last Redraw, which the tap
        /// handlers read.
        /// </summary>
        readonly DateTime[] days = new DateTime[42];

        public CalendarMonthView(Context context) : this(context, null)
        {
        }

        /// <summary>
        /// Builds a header row (previous arrow, title, next arrow) above a 6 by 7 grid of text
        /// cells, then shows the current month with today selected.
        /// </summary>
        public CalendarMonthView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
            var header = new LinearLayout(context);
            var prev = new TextView(context) { Text = "<" };
            title = new TextView(context);
            var next = new TextView(context) { Text = ">" };
            prev.Click += delegate { ChangeMonth(-1); };
            next.Click += delegate { ChangeMonth(1); };
            header.AddView(prev);
            header.AddView(title);
            header.AddView(next);
            AddView(header);
            for (int w = 0; w < 6; w++)
            {
                var week = new LinearLayout(context);
                for (int d = 0; d < 7; d++)
                {
                    int i = w * 7 + d;
                    cells[i] = new TextView(context);
                    // i is declared inside the loop, so each handler captures its own index; it
                    // reads days[i] at tap time, so the date follows later redraws.
                    cells[i].Click += delegate { Select(days[i]); };
                    week.AddView(cells[i]);
                }
                AddView(week);
            }
            // The callback fields are still null while the constructor runs, so this first paint
            // shows plain day numbers until the owner sets them and calls Redraw again.
            SetDate(DateTime.Now, false);
        }

        /// <summary>
        /// Moves both the selection and the shown month to the given date, dropping its time of
        /// day.
        /// </summary>
        public void SetDate(DateTime date, bool animate)
        {
            selected = date.Date;
            month = new DateTime(date.Year, date.Month, 1);
            Redraw();
        }

        /// <summary>
        /// The arrows pass -1 or +1; the selection is kept even when it falls outside the new
        /// month.
        /// </summary>
        void ChangeMonth(int by)
        {
            month = month.AddMonths(by);
            if (OnMonthChanged != null)
                OnMonthChanged(month);
            Redraw();
        }

        /// <summary>
        /// Selecting never changes the shown month; only cells of the current month are visible and
        /// so tappable.
        /// </summary>
        void Select(DateTime day)
        {
            if (IsDateAvailable != null && !IsDateAvailable(day))
                return;
            selected = day;
            if (OnDateSelect != null)
                OnDateSelect(day);
            Redraw();
        }

        public void Redraw()
        {
            title.Text = month.ToString("MMMM yyyy", CultureInfo.InvariantCulture);
            // Weeks start on Monday.
            DateTime first = month.AddDays(-(((int)month.DayOfWeek + 6) % 7));
            // first is the Monday on or before the 1st: (DayOfWeek + 6) % 7 counts days since
            // Monday, so a month starting on a Wednesday (3) steps back 2 days and one starting on
            // a Sunday (0) steps back 6.
            for (int i = 0; i < 42; i++)
            {
                DateTime day = first.AddDays(i);
                days[i] = day;
                // Days from neighbouring months are hidden with Gone and blanked, so only the
                // current month's dates show.
                cells[i].Visibility = day.Month == month.Month ? ViewStates.Visible : ViewStates.Gone;
                if (day.Month != month.Month)
                {
                    cells[i].Text = "";
                    continue;
                }
                int code = DateBookingCode == null ? 0 : DateBookingCode(day);
                string text = day.Day.ToString();
                // The range check keeps codes beyond the table from indexing past it; for example
                // code 3 on the 14th gives "14 working".
                if (code > 0 && code < states.Length && states[code] != "")
                    text += " " + states[code];
                if (IsDateMarked != null && IsDateMarked(day))
                    text += " *";
                if (IsDateExpense != null && IsDateExpense(day))
                    text += " expense";
                // A selected, marked 9th with code 3 reads "[9 working *]".
                if (day == selected)
                    text = "[" + text + "]";
                cells[i].Text = text;
                // Today's cell uses the tint colour and every other cell the normal text colour.
                cells[i].SetTextColor(day == DateTime.Now.Date ? Vacancies.TintColor : Vacancies.TextColor);
            }
        }
    }
}
