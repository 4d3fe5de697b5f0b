using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace belreria
{
    /// <summary>
    /// Holds counts of news, messages, bookings and opportunities, along with a message and a time.
    /// </summary>
    public class Waiting
    {
        public DateTime sTime { get; set; }
        public int nNews { get; set; }
        public int nMessages { get; set; }
        public string Message { get; set; }
        public int nBookings { get; set; }
        public int nOpps { get; set; }
    }
}
