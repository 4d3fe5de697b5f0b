/*
 * Drives a signed-in candidate's Availability calendar on the month after today, where every day
 * is in the future. It checks both the Booking rows the server stored and the labels the day cells
 * print. Save sends only what changed, so rows are added, updated or deleted, while days before
 * today are refused in the app.
 */
using System;
using Xunit;
using static belreria.Tests.JobHelpers;

namespace belreria.Tests
{
    // The availability diary of a signed-in candidate. Its days are edited in the next month, always in the future.
    public class DiaryTests
    {
        /// <summary>
        /// First day of the month after today: 17 March 2025 gives 1 April 2025, and December rolls
        /// into January of the next year through AddMonths.
        /// </summary>
        static readonly DateTime Next = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);

        // The calendar's day cells follow its six numbered views (three buttons, "<", the month, ">").
        static string Day(int day) { return "#" + (5 + day); }

        /// <summary>
        /// Date(10, 9) with Next on 1 April 2025 gives 2025-04-10T09:00:00, the same text format
        /// the tests insert and compare.
        /// </summary>
        static string Date(int day, int hour) { return Next.AddDays(day - 1).AddHours(hour).ToString("yyyy-MM-ddTHH:mm:ss"); }

        [Fact]
        public void EditTappedDaysAreSavedOnTheServerShownOnReopeningAndABookedDayOpensItsBooking()
        {
            using (var phone = new Phone())
            {
                string signIn = phone.SignIn();
                // Stored before Run, so the app finds an existing Working booking on day 20 from
                // 08:00 to 18:00.
                phone.Sql("insert into Booking (GUID, ParentID, DayState, StartDateTime, EndDateTime, Subject, Description, Location, Changed) values ('g-ann', 0, 'Working', @p0, @p1, 'Ward 5', 'Night cover', 'St Mary Hospital', '2026-01-01T00:00:00')", Date(20, 8), Date(20, 18));
                string text = phone.Run(signIn + "menu Availability\npress OK\ntap >\ntap btnEdit\ntap " + Day(10) + "\ntap " + Day(11) + "\ntap btnSave\ntap " + Day(20) + "\nback\nback\n" +
                    "menu Availability\ntap >\ntap " + Day(20));
                // Each tapped day is saved once as ALL, running 09:00 to 17:00, and the DayState
                // filter leaves out the Working booking stored above.
                Assert.Equal(new[] { "ALL -|" + Date(10, 9) + "|" + Date(10, 17), "ALL -|" + Date(11, 9) + "|" + Date(11, 17) },
                    phone.Rows("select DayState, StartDateTime, EndDateTime from Booking where DayState <> 'Working' order by StartDateTime"));
                // The second screen after "tap >" is the month shown when the diary is opened
                // again.
                string reopened = After(text, "tap >", 2);
                Assert.Contains("\"10 available\"", reopened);
                Assert.Contains("\"11 available\"", reopened);
                Assert.Contains("\"20 working\"", reopened);
                for (int n = 1; n <= 2; n++)
                {
                    // Right after Save (n = 1) and on reopening the diary.
                    string booking = After(text, "tap " + Day(20), n);
                    Assert.Contains("[BookingsList] ==", booking);
                    Assert.Contains("row 0: Ward 5", booking);
                    Assert.Contains("Location | St Mary Hospital", booking);
                }
            }
        }

        [Fact]
        public void PastDaysAreRefusedTapsCycleADaysStateAndSaveSendsAddsUpdatesAndDeletes()
        {
            using (var phone = new Phone())
            {
                string cycle = "\ntap " + Day(5);
                // Day 1 of the previous month is always past. Day 5 is tapped five times and days
                // 3 and 4 once before the first save; then day 3 is tapped once more and day 4
                // three times before the second save.
                string text = phone.Run(phone.SignIn() + "menu Availability\npress OK\ntap <\ntap btnEdit\ntap " + Day(1) + "\ntap >\ntap >" +
                    cycle + cycle + cycle + cycle + cycle + "\ntap " + Day(3) + "\ntap " + Day(4) + "\ntap btnSave\n" +
                    "tap btnEdit\ntap " + Day(3) + "\ntap " + Day(4) + "\ntap " + Day(4) + "\ntap " + Day(4) + "\ntap btnSave");
                string past = After(text, "tap " + Day(1));
                Assert.Contains("toast: Can not set availability that is in the past.", past);
                Assert.Contains("#6 \"[1]\"", past);
                int n = 1;
                // Each tap moves day 5 on by one state: available, AM, PM, cleared, then available
                // again.
                foreach (var state in new[] { "5 available", "5 available AM", "5 available PM", "5", "5 available" })
                    Assert.Contains("\"[" + state + "]\"", After(text, "tap " + Day(5), n++));
                // Day 3 added then updated, day 4 added then deleted, day 5 added; the past day never sent.
                Assert.Equal(new[] { "AM -|" + Date(3, 9) + "|" + Date(3, 12), "ALL -|" + Date(5, 9) + "|" + Date(5, 17) },
                    phone.Rows("select DayState, StartDateTime, EndDateTime from Booking order by StartDateTime"));
                // On the second save's screen day 3 shows AM, stored as 09:00 to 12:00, and the
                // cleared day 4 shows only its number.
                string saved = After(text, "tap btnSave", 2);
                Assert.Contains("\"3 available AM\"", saved);
                Assert.Contains("\"[4]\"", saved);
            }
        }
    }
}
