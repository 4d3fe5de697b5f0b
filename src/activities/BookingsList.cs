using System;
using Android.App;
using Android.OS;
using Android.Views;
using MonoDroid.Dialog;

namespace belreria
{
	/// <summary>
	/// The bookings of the day tapped in the diary: NewAvailability sets Vacancies.BookingIndex to the
	/// position of the day's first event in the list it draws (Vacancies.bookings.Events).
	/// </summary>
	[Activity(Label = "Bookings")]
	public class BookingsList : DialogActivity
	{
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Vacancies.DoMenu(this, item.ItemId, 11);
			Finish();
			return true;
		}

		protected override void OnCreate(Bundle bundle)
		{
			var events = Vacancies.bookings.Events;
			DateTime day = events[(int)Vacancies.BookingIndex].StartDateTime.Date;
			Root = new RootElement(day.ToLongDateString());
			// Entries made on the diary itself carry "None"; only the agency's bookings are listed.
			foreach (connex.Event ev in events.FindAll(x => x.StartDateTime.Date == day && !x.Gone && x.DayState != "DEL" && x.Description != "None"))
			{
				Section section = new Section(ev.Subject);
				section.Add(new StringElement("Start", ev.StartDateTime.ToShortDateString() + "  " + ev.StartDateTime.ToString("HH:mm")));
				section.Add(new StringElement("End", ev.EndDateTime.ToShortDateString() + "  " + ev.EndDateTime.ToString("HH:mm")));
				section.Add(new StringElement("Details", ev.Description));
				section.Add(new StringElement("Location", ev.Location));
				Root.Add(section);
			}
			base.OnCreate(bundle);
		}
	}
}
