/*
 * Shows an availability calendar and lets the user mark days by tapping them. Events holds the
 * user's connex.Event items sorted by start time, and Dates is an index rebuilt from it by Update
 * or InitBookings: one Date per calendar day an event covers, carrying that event's position in
 * Events and a color code. The calendar view asks DateBookingCode for each day's code from Dates,
 * while OnDateSelect either edits Events and Dates together in edit mode or shows the tapped day's
 * details. Save syncs Events on a worker thread and rebuilds Dates on success, and OnStop
 * serializes Events for local storage. Because Date entries hold list positions, any reordering of
 * Events must be followed by a rebuild of Dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;

using Newtonsoft.Json;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using connex;
using Java.Util;

namespace belreria
{
	 /// <summary>
	 /// Behavior throughout branches on Vacancies.nAgency and Vacancies.bInEdit, which are shared
	 /// static state held outside this class, so the same tap can create, cycle or display an event
	 /// depending on their values.
	 /// </summary>
	 [Activity(Label="")]			
	public class NewAvailability : ActivityA
	{
		protected Dialog currentDialog;
		/// <summary>
		/// Static, so the reference outlives this activity instance and is shared by every instance
		/// in the process; OnResume restores events only while it is still null.
		/// </summary>
		private static CalendarMonthView calendarView;
		private static ListView lst;
		/// <summary>
		/// Update and InitBookings sort this list by StartDateTime, and Date.EventIndex values are
		/// positions in it. OnDateSelect appends new events at the end, so existing positions stay
		/// valid until the next rebuild.
		/// </summary>
		private List<connex.Event> Events;

		/// <summary>
		/// Window decor view; the buttons and the popup anchor are looked up through it.
		/// </summary>
		private ViewGroup view;
		/// <summary>
		/// A day can have several entries, one for each event covering it. Lookups with Find use
		/// only the first match, and FindAll collects them all.
		/// </summary>
		private List<Date> Dates = new List<Date>();

		private string dialogMessage;
		
		protected const int MESSAGE_DIALOG = 2;
		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			// Menu contents come entirely from Vacancies.Menus; returning true makes the menu
			// show.
			Vacancies.Menus(menu);
			
			return true;
		}

		void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

        }

		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			
			var id = item.ItemId;
			// Finish runs after every menu choice, so this activity closes whatever DoMenu does
			// with the id.
			Vacancies.DoMenu(this,id,11);
			Finish ();
			return true;
		}

		/// <summary>
		/// Returns false for every date, so IsDateExpense never marks a day.
		/// </summary>
		private bool HasExpense(DateTime _date)
		{
			return false;
		}

		/// <summary>
		/// Rebuilds Dates from the given list and redraws the calendar. It is called from the Save
		/// worker thread and from OnResume, and it takes over the caller's list object as Events.
		/// </summary>
		public void Update(ref List<connex.Event> pEvents)
		{
			// Dates is replaced rather than appended to, so entries from the previous list do not
			// survive a rebuild.
			Dates = new List<Date>();
			Events = pEvents;

			// A null list leaves an empty calendar instead of throwing during the sort.
			if(Events == null)
			{
				Events = new List<connex.Event>();
			}

			// List.Sort reorders the caller's list in place. It must run before the loop because
			// the loop stores each event's position in the sorted order.
			Events.Sort(
  				delegate(connex.Event x, connex.Event y) 
  				{
					return x.StartDateTime.CompareTo(y.StartDateTime);
				}
			);
			
			for(int i=0;i<Events.Count;i++)
			{
				var _event = Events[i];

				// Color code 2 is the default. The checks below run in order, so a later match
				// overrides an earlier one; for example, with agency 3258 a DayState containing
				// "NOT -" ends at 15.
				int col =2;

				if(_event.DayState.IndexOf("Working") != -1)
				{
					if(Vacancies.nAgency == 3188)
					{
						col = 14;
					}
					else
					{
						col=3;
					}
					
				}

				if(_event.DayState.IndexOf("NOT -") != -1)
				{
					if(Vacancies.nAgency == 3188 || Vacancies.nAgency == 3258)
					{
						col = 15;
					}
				}

				if(_event.DayState.IndexOf("CUSTOM -") != -1)
				{
					if(Vacancies.nAgency == 3088 || Vacancies.nAgency == 3258)
					{
						col = 16;
					}
				}
				
				// An event starting and ending on the same calendar day gets a single entry; any
				// other event gets one entry per day in the loop below.
				if(_event.StartDateTime.Date == _event.EndDateTime.Date)
				{
					// A child event replaces its parent's entry for that day. The lookup matches
					// on the parent's list position, because that is what Date.EventIndex holds.
					if(_event.ParentID != 0)
					{
						// Gives -1 when the parent is not in Events, and then no entry is removed
						// because every entry built here has an index of 0 or more.
						int index = Events.FindIndex(x=>x.EventID == _event.ParentID);

						// The parent's entry exists only if the parent sorts earlier than the
						// child. A parent that starts later is indexed afterwards, and both
						// entries remain for that day.
						int j = Dates.FindIndex(x=>x.EventIndex == index && x.aDate.Date == _event.StartDateTime.Date);

						if(j != -1)
						{
							try{
								Dates.RemoveAt(j);
							}
							catch{}
						}
                        
                        // A child whose DayState contains "Remove" deletes the parent's entry for
                        // that day without adding one of its own.
                        if(_event.DayState.IndexOf("Remove") == -1)
						    Dates.Add(new Date(_event.StartDateTime,i,col));
					}
					else
						Dates.Add(new Date(_event.StartDateTime,i,col));
				}
				else
				{
					// Steps whole days from the start time while still before the end. Example:
					// Monday 09:00 to Wednesday 17:00 gives Monday, Tuesday and Wednesday 09:00,
					// but Monday 22:00 to Tuesday 06:00 gives only Monday, since Tuesday 22:00 is
					// not before 06:00.
					for(DateTime day = _event.StartDateTime; day < _event.EndDateTime; day = day.AddDays(1))
					{
						Dates.Add(new Date(day,i,col));
					}
				}
			}

			// Update can run on a thread-pool thread after a sync, so the redraw is posted to the
			// UI thread.
			this.RunOnUiThread(() =>
			{
				calendarView.Redraw();
			});
		}

		/// <summary>
		/// Builds and shows a one-button alert. The OK handler is empty, so the button only
		/// dismisses the dialog.
		/// </summary>
		private void showCustomDialog(string strMessage)
		{
			
			AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
			builder.SetMessage(strMessage);
			
			builder.SetPositiveButton(Resource.String.dialog_ok, delegate
			{
				
			});
			builder.Show();
			
		}

		/// <summary>
		/// Sets the caption and layout, loads stored bookings, wires the Edit, Save and Delete
		/// buttons, and installs the calendar callbacks that read and change Events and Dates.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			Caption = "Availability";

			if(Vacancies.nAgency == 3140 || Vacancies.nAgency == 3132)
			{
				// nIRet == 1 selects the alternate-language strings here and in the button labels,
				// toasts and messages below.
				Caption = (Vacancies.nIRet == 1)?"Heb fod ar gael":"Not Available";
			}

			if(Vacancies.nAgency == 3188)
			{
				Caption = "My Diary";
			}

			if(Vacancies.nAgency == 3088)
			{
				Caption = "My Calendar";
			}
			SetContentView(Resource.Layout.availability);
		
			// Set our view from the "main" layout resource
			base.OnCreate(bundle);

			NSUserDefaults.StandardUserDefaults.SetInt(0, "Diary");
			
			// ExpenseDate is reset to today on every creation of this screen.
			Vacancies.ExpenseDate = DateTime.Today;

			// InitBookings only fills Events and Dates and does not touch calendarView, so it can
			// run before the view is looked up below.
			if(Vacancies.bookings !=null)
				InitBookings(ref Vacancies.bookings.Events);
			
			view = (ViewGroup) Window.PeekDecorView();		
			Vacancies.SetBackGround(view);

			FindViewById<View>(Resource.Id.viewHeader).SetBackgroundColor(Vacancies.TintColor);


			if(!NSUserDefaults.StandardUserDefaults.BoolForKey("FDiary"))
			{
				// The flag is stored before the dialog is shown, so the introduction appears only
				// on the first visit for which FDiary is not already set.
				NSUserDefaults.StandardUserDefaults.SetBool(true, "FDiary");
				showCustomDialog("This is your working diary - press Edit to update us on your availability and Update to save.");
            }

			if(Vacancies.nAgency == 3088)
			{
				// Unlike the introduction, this legend is shown every time the screen is created
				// for agency 3088.
				showCustomDialog("Red = Unavailable\nGreen = Available\nBlue = Holiday\nOrange = Booking");
				NSUserDefaults.StandardUserDefaults.SetInt(0, "Diary");
			}
			
			Button btnEdit = (Button) view.FindViewById(Resource.Id.btnEdit);
			btnEdit.SetTextSize(ComplexUnitType.Pt,6);
			btnEdit.SetText(Vacancies.nIRet == 1?"golygu":"Edit",TextView.BufferType.Normal);
			
			Button btnSave = (Button) view.FindViewById(Resource.Id.btnSave);
			btnSave.SetTextSize(ComplexUnitType.Pt,6);
			btnSave.SetText(Vacancies.nIRet == 1?"cadw":"Save",TextView.BufferType.Normal);
			
			Button btnDelete = (Button) view.FindViewById(Resource.Id.btnDelete);		
			btnDelete.SetTextSize(ComplexUnitType.Pt,6);
			btnDelete.SetText(Vacancies.nIRet == 1?"dileu":"Delete",TextView.BufferType.Normal);

			if(Vacancies.nAgency == 3140 || Vacancies.nAgency == 3132)
			{
				Toast t = Toast.MakeText(this, (Vacancies.nIRet == 1)? " Nodwch eich ddim ar gael": " Please specify your unavailability", ToastLength.Long);
				t.SetGravity(GravityFlags.Center, 0, 0);
				t.Show();
			}
			
			
			btnSave.Click += delegate
			{
				
				// Nothing is synced outside edit mode. bInEdit is cleared before the worker
				// starts, so a second tap during a sync skips straight to the redraw.
				if(Vacancies.bInEdit)
				{
					Vacancies.bInEdit = false;
					Android.App.ProgressDialog progress = Android.App.ProgressDialog.Show(this, "My Diary", "Syncing, please wait.");
					ThreadPool.QueueUserWorkItem(o =>
					                             {
						// Events is passed by ref, so SyncAvail can replace the list. Update then
						// re-sorts and re-indexes whatever list it leaves.
						if(Vacancies.SyncAvail(ref Events))
						{
							Update(ref Events);
							// bookings is given the same list object, so later edits to Events are
							// visible through Vacancies.bookings.
							Vacancies.bookings.Events = Events;
							Vacancies.bEnteredNoSync = false;
						}
						else
						{
							// On failure the current events are serialized and stored locally.
							// bEnteredNoSync is left unchanged, so OnStop does not mark the data
							// as synced.
							Vacancies.StoreAvail(JsonConvert.SerializeObject(new connex.Availability{candidate_guid=Vacancies.strGUID,username="YOUR_USERNAME",password="YOUR_PASSWORD",agency_guid=Vacancies.agency_guid,Events = Events}));

							this.RunOnUiThread(() => {

								Toast t = Toast.MakeText(this, (Vacancies.nIRet == 1)? "Methu cysylltu. Mae eich newidiadau yn cael eu cadw yn lleol ar y ddyfais hon, ond nid ei anfon eto. Press Sync eto pan fydd gennych gysylltiad rhyngrwyd sefydlog.": "Unable to connect.  Your changes are saved locally on this device but not yet sent.  Press Sync again when you have a stable internet connection.", ToastLength.Long);
								t.SetGravity(GravityFlags.Center, 0, 0);
								t.Show();
							});
						}
												
						// Runs after either outcome, so the progress dialog is dismissed whether
						// the sync succeeded or not.
						this.RunOnUiThread(()=>{ progress.Dismiss(); });
						
						
						});
				}

				// Runs immediately on the tap, before the worker finishes. After a successful
				// sync, the redraw comes from Update.
				calendarView.Redraw();
			};
			
			btnDelete.Click +=  delegate
			{
				// Delete only enters edit mode, with no agency redirect. Entries are removed by
				// tapping days, through the state cycles in OnDateSelect.
				Vacancies.bInEdit = true;
				
				calendarView.Redraw();
				return;
			};
			
			btnEdit.Click +=  delegate
			{
				Vacancies.bInEdit = !Vacancies.bInEdit;
				// The handler always leaves edit mode on, whatever its previous value.
				Vacancies.bInEdit = true;

				if(Vacancies.nAgency == 3283 || Vacancies.nAgency == 3257 || Vacancies.nAgency == 3278)
				{
					// These agencies go to another activity instead of editing on this calendar
					// directly.
					StartActivity(typeof(PresentAvail));
					return;
				}

				if (Vacancies.nAgency == 3280 || Vacancies.nAgency == 3258 || Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141)
				{
					StartActivity(typeof(AvailTime));
					return;
				}

				calendarView.Redraw();
				return;
			};
			
			helper.ButtonColor(btnEdit);
			helper.ButtonColor(btnSave);
			helper.ButtonColor(btnDelete);
			
			btnEdit.Visibility = ViewStates.Visible;
			btnSave.Visibility = ViewStates.Visible;
			btnDelete.Visibility = ViewStates.Visible;

			// Assigned to the static field, so a later instance's OnResume sees this reference.
			calendarView = FindViewById<CalendarMonthView>(Resource.Id.calendar_view);

			// need to set new date if necessary
			calendarView.SetDate(DateTime.Now, true);

			// Runs on each day tap. In edit mode it creates, revives or cycles that day's event.
			// Then, whenever the day has an entry, it shows that day's events.
			calendarView.OnDateSelect = date =>
			{
				// Only the date parts are compared, so today can still be edited.
				if (Vacancies.bInEdit && date.Date < DateTime.Now.Date)
				{
					Toast t = Toast.MakeText(this, (Vacancies.nIRet == 1)? "Methu gosod argaeledd sydd yn y gorffennol.": "Can not set availability that is in the past.", ToastLength.Short);
						t.SetGravity(GravityFlags.Center, 0, 0);
						t.Show();
						return;
				}

				// The first entry for the tapped day, or null when the day has none. Both the edit
				// branch and the display step key on it.
				Date dat = Dates.Find(x=>x.aDate.Date == date.Date);

				List<connex.Event> dayEvents = new List<connex.Event>();

				if(Vacancies.bInEdit && date.Date >= DateTime.Now.Date)
				{
					// Any edit clears Synced. OnStop sets it again only when bEnteredNoSync is
					// false.
					Vacancies.Synced = false;
					
					if(dat == null)
					{
					
						// A deleted event stays in Events with Gone set, so tapping the same day
						// again reuses that event instead of adding a second one.
						connex.Event _event = Events.Find(x=>x.Gone==true && x.StartDateTime.Date == date.Date);
						
						if(_event == null)
						{
						
						_event = new connex.Event();
						_event.Dirty=true;
						_event.Local=true;
						
						int i = Events.Count + 1;
						
						dat = new Date(date,i-1,2);
						
						// Subject, Description and Location default to "None". For most agencies
						// the display step skips events whose Description is "None", so an edit
						// tap usually only updates the calendar.
						_event.DayState = "ALL -";
						_event.Subject = "None";
						_event.Description = "None";
						_event.Location = "None";
						
						if(Vacancies.nAgency == 3283 || Vacancies.nAgency == 3257 ||
							Vacancies.nAgency == 3280 || Vacancies.nAgency == 3278 || Vacancies.nAgency == 3258 ||
                            Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141)
						{
							string strDuration = NSUserDefaults.StandardUserDefaults.StringForKey("Duration");
							// A stored Duration that matches no case leaves DayState at "ALL -".
							switch (strDuration)
							{
							case "AM":
							case "Morning":
								_event.DayState = "AM -";
								break;
							case "PM":
							case "Afternoon":
								
								_event.DayState = "PM -";
								break;
							case "All Day":
								
								_event.DayState = "ALL -";
								break;
							case "Night":
							
								_event.DayState = "NIGHT -";
								break;
							case "Custom":
								
								_event.DayState = "CUSTOM -";
								break;
							case "Early":
								_event.DayState = "AM -";
								break;
							case "Late":
								_event.DayState = "PM -";
								break;
							case "Full Day":
							case "Long Day":
								_event.DayState = "ALL -";
								break;
							case "Twilight":
								_event.DayState = "TWILIGHT -";
								break;
							case "Unavailable":
								_event.DayState = "NOT -";
								break;
							
							}
						

							
							// The start and end come from the stored From and To settings.
							_event.StartDateTime = date.Date.AddHours(NSUserDefaults.StandardUserDefaults.IntForKey("FromHour")).AddMinutes(NSUserDefaults.StandardUserDefaults.IntForKey("FromMinute"));

							_event.EndDateTime = date.Date.AddHours(NSUserDefaults.StandardUserDefaults.IntForKey("ToHour")).AddMinutes(NSUserDefaults.StandardUserDefaults.IntForKey("ToMinute"));
							
							// Only the hours are compared. From 22:00 to 06:00 ends at 06:00 the
							// next day, but 14:30 to 14:10 keeps both times on the same day.
							if(NSUserDefaults.StandardUserDefaults.IntForKey("FromHour") > NSUserDefaults.StandardUserDefaults.IntForKey("ToHour"))
							{
								_event.EndDateTime = _event.EndDateTime.AddDays(1);
							}
						
						}
						else
						{
							// Agencies without a time picker always get 09:00 to 17:00.
							_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
							
							_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);
						}
						
						Events.Add(_event);
						_event.Gone = false;
						
						Dates.Add(dat);
					}
					else
						{
							// This revives a Gone event for the tapped day. As in the new-event
							// branch above, the end moves to the next day when FromHour is greater
							// than ToHour.
							_event.DayState = "ALL -";
							_event.Subject = "None";
							_event.Description = "None";
							_event.Location = "None";

							// Defaults are set first and then overwritten for the time-picker
							// agencies, so every other agency gets "ALL -" from 09:00 to 17:00.
							_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
							
							_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);
                            
                            if(Vacancies.nAgency == 3283 || Vacancies.nAgency == 3257 || 
								Vacancies.nAgency == 3280 || Vacancies.nAgency == 3278 || Vacancies.nAgency == 3258 ||
                                Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141)
							{
								string strDuration = NSUserDefaults.StandardUserDefaults.StringForKey("Duration");
								
								// A stored Duration that matches no case leaves DayState at "ALL
								// -" from the line above.
								switch (strDuration)
								{
								case "AM":
								case "Morning":
									_event.DayState = "AM -";
									break;
								case "PM":
								case "Afternoon":
									
									_event.DayState = "PM -";
									break;
								case "All Day":
									
									_event.DayState = "ALL -";
									break;
								case "Night":
								
									_event.DayState = "NIGHT -";
									break;
								case "Custom":
									
									_event.DayState = "CUSTOM -";
									break;
								case "Early":
									_event.DayState = "AM -";
									break;
								case "Late":
									_event.DayState = "PM -";
									break;
								case "Full Day":
								case "Long Day":
									_event.DayState = "ALL -";
									break;
								case "Twilight":
									_event.DayState = "TWILIGHT -";
									break;
								case "Unavailable":
									_event.DayState = "NOT -";
									break;
                                }

								int fromHour = NSUserDefaults.StandardUserDefaults.IntForKey("FromHour");
								int fromMinute = NSUserDefaults.StandardUserDefaults.IntForKey("FromMinute");
								int toHour = NSUserDefaults.StandardUserDefaults.IntForKey("ToHour");
								int toMinute = NSUserDefaults.StandardUserDefaults.IntForKey("ToMinute");

								_event.StartDateTime = date.Date.AddHours(fromHour).AddMinutes(fromMinute);

								_event.EndDateTime = date.Date.AddHours(toHour).AddMinutes(toMinute);
								if(fromHour > toHour)
								{
									_event.EndDateTime = _event.EndDateTime.AddDays(1);
								}
								
							}
						

							dat = new Date(date,Events.FindIndex(y=>y.Gone && y.StartDateTime.Date == date.Date),2);
							
							_event.Dirty=true;
							_event.Gone = false;
							
							Dates.Add(dat);
							}
					}
					else
					{
						// The day has at least one entry because dat is not null, so d[0] exists.
						// Only the event behind the first entry is changed.
						Date[] d = Dates.FindAll(x=>x.aDate.Date == date.Date).ToArray();
						connex.Event _event = Events[d[0].EventIndex];
						_event.Dirty=true;

						if(Vacancies.nAgency == 3283 || Vacancies.nAgency == 3257 || 
								Vacancies.nAgency == 3280 || Vacancies.nAgency == 3278 || Vacancies.nAgency == 3258 ||
                                Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141)
						{
						
						
							// For time-picker agencies a tap toggles between deleted and the
							// stored duration. A "DEL" event still has an entry after Update or
							// InitBookings, because both add one for every same-day event, and
							// that is how this case is reached.
							if(_event.DayState == "DEL")
							{
								
								string strDuration = NSUserDefaults.StandardUserDefaults.StringForKey("Duration");
								
								switch (strDuration)
								{
								case "AM":
								case "Morning":
									_event.DayState = "AM -";
									break;
								case "PM":
								case "Afternoon":
									
									_event.DayState = "PM -";
									break;
								case "All Day":
									
									_event.DayState = "ALL -";
									break;
								case "Night":
									
									_event.DayState = "NIGHT -";
									break;
								case "Custom":
									
									_event.DayState = "CUSTOM -";
									break;
								case "Early":
									_event.DayState = "AM -";
									break;
								case "Late":
									_event.DayState = "PM -";
									break;
								case "Full Day":
								case "Long Day":
									_event.DayState = "ALL -";
									break;
								case "Twilight":
									_event.DayState = "TWILIGHT -";
									break;
								case "Unavailable":
									
									_event.DayState = "NOT -";
									break;
								
								}

								int fromHour = NSUserDefaults.StandardUserDefaults.IntForKey("FromHour");
								int fromMinute = NSUserDefaults.StandardUserDefaults.IntForKey("FromMinute");
								int toHour = NSUserDefaults.StandardUserDefaults.IntForKey("ToHour");
								int toMinute = NSUserDefaults.StandardUserDefaults.IntForKey("ToMinute");

								_event.StartDateTime = date.Date.AddHours(fromHour).AddMinutes(fromMinute);

								_event.EndDateTime = date.Date.AddHours(toHour).AddMinutes(toMinute);
								if(fromHour > toHour)
								{
									_event.EndDateTime = _event.EndDateTime.AddDays(1);
								}

								_event.Gone = false;
							}
							else
							{
								_event.StartDateTime = date.Date.AddHours(0).AddMinutes(0);
								
								_event.EndDateTime = date.Date.AddHours(0).AddMinutes(0);

								_event.DayState = "DEL";
								
								_event.Gone = true;

								Dates.Remove(dat);
							}
							
						}
						else
						{
							if(Vacancies.nAgency == 3088)
							{
								// Agency 3088 cycles DEL, then "ALL -", then "NOT -", then "CUSTOM
								// -", then DEL. Any other DayState matches no case, so only Dirty
								// changes.
								switch (_event.DayState)
								{
								case "DEL":
	
								_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
								
								_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);
									_event.DayState = "ALL -";
									
									_event.Gone = false;
									
									break;
								case "ALL -":
									
									_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
									
									_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);
																		
									_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
									
									_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);
									
									_event.DayState = "NOT -";
									
									_event.Gone = false;

									break;
								case "NOT -":
									
									_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
									
									_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);

									_event.DayState = "CUSTOM -";
									
									_event.Gone = false;
									break;
								case "CUSTOM -":
									
									_event.StartDateTime = date.Date.AddHours(0).AddMinutes(0);
									
									_event.EndDateTime = date.Date.AddHours(0).AddMinutes(0);
									
									_event.DayState = "DEL";
									
									_event.Gone = true;
									
									Dates.Remove(dat);
									break;

								}
								

							}
							else
							{
								// Cycle for the remaining agencies. Example for an agency not
								// named below: "ALL -" 09:00 to 17:00 becomes "AM -" 09:00 to
								// 12:00, then "PM -" 12:00 to 17:00, then DEL. States with no
								// case, such as "NIGHT -", are only marked Dirty.
								switch (_event.DayState)
                            	{
								case "DEL":
	
								_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
								
								_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);
									_event.DayState = "ALL -";
									
									_event.Gone = false;
									
									break;
								case "AM -":
									
									
									_event.DayState = "PM -";
									
									_event.StartDateTime = date.Date.AddHours(12).AddMinutes(0);
									
									_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);
									
									_event.Gone = false;

									break;
								case "NOT -":
									
									_event.StartDateTime = date.Date.AddHours(00).AddMinutes(0);
									
									_event.EndDateTime = date.Date.AddHours(00).AddMinutes(0);
									
									_event.DayState = "DEL";
									
									_event.Gone = true;
									
									Dates.Remove(dat);
									
									break;
								case "ALL -":
									// From "ALL -", agencies 3188 and 3251 move to "NOT -",
									// agencies 3115, 3168 and 3132 delete, and all others move to
									// "AM -".
									if(Vacancies.nAgency == 3188 || Vacancies.nAgency == 3251)
									{
										_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
									
										_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);
																		
										_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
									
										_event.EndDateTime = date.Date.AddHours(17).AddMinutes(0);
									
										_event.DayState = "NOT -";
									
										_event.Gone = false;
									}
									else
									{
										if(Vacancies.nAgency == 3115 || Vacancies.nAgency == 3168 || Vacancies.nAgency == 3132)
										{
											_event.StartDateTime = date.Date.AddHours(00).AddMinutes(0);
									
										   	_event.EndDateTime = date.Date.AddHours(00).AddMinutes(0);
									
											_event.DayState = "DEL";
									
											_event.Gone = true;
									
											Dates.Remove(dat);
										}
										else
										{
											_event.StartDateTime = date.Date.AddHours(9).AddMinutes(0);
									
											_event.EndDateTime = date.Date.AddHours(12).AddMinutes(0);

											_event.DayState = "AM -";
									
											_event.Gone = false;
										}
									}
									
									break;
								case "PM -":
									
									
									
									_event.StartDateTime = date.Date.AddHours(00).AddMinutes(0);
									
									_event.EndDateTime = date.Date.AddHours(00).AddMinutes(0);
									
									_event.DayState = "DEL";
									
									_event.Gone = true;
									
									Dates.Remove(dat);

									break;
								}
							}
						}

						
					}

				}
				
			// Runs after an edit as well as outside edit mode, so an edited day is shown at once
			// when its event passes the filter below.
			if(dat!=null)
			{
				Date[] d = Dates.FindAll(x=>x.aDate.Date == date.Date).ToArray();

				for(int i=0;i<d.Length;i++)
				{

					// These three agencies list every event on the day. The others skip events
					// whose Description is "None", which includes every availability entry created
					// by a tap.
					if(Vacancies.nAgency == 3088 || Vacancies.nAgency == 3258 || Vacancies.nAgency == 3280)
					{
						dayEvents.Add(Events[d[i].EventIndex]);
					}
					else
					{
						if(Events[d[i].EventIndex].Description != "None")
							dayEvents.Add(Events[d[i].EventIndex]);
					}
				}
				
				if(dayEvents.Count != 0)
				{
					if(Vacancies.nAgency == 3258)
					{
						// A matching state shows a short label and stops. Any other state falls
						// through to the bookings list at the end.
						var placement = dayEvents[0];
						if(placement.DayState == "ALL -")
						{
							Toast.MakeText(this, "All Day", ToastLength.Short).Show();
							return;
						}
						if(placement.DayState == "CUSTOM -")
						{
							Toast.MakeText(this, "Custom", ToastLength.Short).Show();
							return;
						}
						if(placement.DayState == "AM -")
						{
							Toast.MakeText(this, "AM", ToastLength.Short).Show();
							return;
						}
						if(placement.DayState == "PM -")
						{
							Toast.MakeText(this, "PM", ToastLength.Short).Show();
							return;
						}
					}

					if(Vacancies.nAgency == 3280)
					{
						var placement = dayEvents[0];
						if(placement.DayState == "NIGHT -")
						{
							Toast.MakeText(this, "Night", ToastLength.Short).Show();
							return;
						}
						if(placement.DayState == "ALL -")
						{
							Toast.MakeText(this, "All Day", ToastLength.Short).Show();
							return;
						}
						if(placement.DayState == "CUSTOM -")
						{
							Toast.MakeText(this, "Custom", ToastLength.Short).Show();
							return;
						}
						if(placement.DayState == "AM -")
						{
							Toast.MakeText(this, "AM", ToastLength.Short).Show();
							return;
						}
						if(placement.DayState == "PM -")
						{
							Toast.MakeText(this, "PM", ToastLength.Short).Show();
							return;
						}
					}

					// For 3088, any state other than the three named ones is treated as a booking
					// and opens its details.
					if(Vacancies.nAgency == 3088)
					{
						var placement = dayEvents[0];
						if(placement.DayState == "ALL -")
						{
							Toast.MakeText(this, "Available", ToastLength.Short).Show();
							return;
						}
						if(placement.DayState == "CUSTOM -")
						{
							Toast.MakeText(this, "Holiday", ToastLength.Short).Show();
							return;
						}
						if(placement.DayState == "NOT -")
						{
							Toast.MakeText(this, "Unavailable", ToastLength.Short).Show();
							return;
						}
						
						string strContent="";			
						
						
						// Only the first two events on the day are offered, even when there are
						// more. The popup is anchored on the Edit button.
						if(dayEvents.Count>1)
						{
							
							
							Button b = (Button) view.FindViewById(Resource.Id.btnEdit);
							
							PopupMenu menu = new PopupMenu(this,b);
							
							menu.Menu.Add(dayEvents[0].Subject.Trim());
							menu.Menu.Add(dayEvents[1].Subject.Trim());
							
							menu.MenuItemClick+= delegate(object sender,PopupMenu.MenuItemClickEventArgs e){
									
								// The choice is made by comparing the item title with the first
								// subject, so when both subjects trim to the same text the first
								// event is always opened.
								if(e.Item.TitleFormatted.ToString() == dayEvents[0].Subject.Trim())
								{
									placement = dayEvents[0];
									
									

									// Builds an HTML table with placeholders that the Replace
									// chain fills in. Subject, Location and Description are
									// HTML-encoded before insertion.
									strContent = @"<style> a:link {    color: black;}</style><meta name='format-detection' content='telephone=no'><font face='helvetica'><table width='100%'>";
		
									strContent += @"<tr><td style='color:#666666' >School</td><td align='right' >{{txtStore}}</td></tr>";
									strContent += @"<tr><td style='color:#666666' >Location</td><td align='right'>{{txtLocation}}</td></tr>";
									strContent += @"<tr><td style='color:#666666' >Start Date</td><td align='right'>{{txtStart}}</td></tr>";
									strContent += @"<tr><td style='color:#666666' >End Date</td><td align='right'>{{txtEnd}}</td></tr>";
									strContent += @"<tr><td style='color:#666666' >Consultant</td><td align='right'>{{txtConsult}}</td></tr>";
									// The map query is the HTML-encoded Location with line breaks
									// turned into commas.
									strContent += @"<tr><td style='color:#666666' '>Map</td><td  align='right'><b><a href='http://maps.google.com/?q="+ System.Web.HttpUtility.HtmlEncode(placement.Location.Replace("\n",",")) +@"' style='text-decoration: none;'>Press here for location map<a/></b></td></tr>";
									strContent += @"</table>";
									strContent += @"<br/>If you have any questions regarding your booking, please contact our team on <b><a href='tel:01632960000' style='text-decoration: none;'>01632 960000</a></b></font>";
									
									// Start and end use ToShortDateString and ToLongTimeString, so
									// their format follows the device's current culture.
									strContent = strContent.Replace ("{{txtStore}}", System.Web.HttpUtility.HtmlEncode(placement.Subject)).Replace("{{txtLocation}}",System.Web.HttpUtility.HtmlEncode(placement.Location)).Replace("{{txtStart}}",placement.StartDateTime.ToShortDateString() + "  " + placement.StartDateTime.ToLongTimeString()).Replace("{{txtEnd}}",placement.EndDateTime.ToShortDateString() + "  " + placement.EndDateTime.ToLongTimeString()).Replace("{{txtConsult}}",System.Web.HttpUtility.HtmlEncode(placement.Description));
		            
		            
									// The page reaches ContactItem only through the stored
									// "Dynamic" and "DynamicT" values; the activity is started
									// without extras.
									NSUserDefaults.StandardUserDefaults.SetString(strContent, "Dynamic");
									NSUserDefaults.StandardUserDefaults.SetString("Booking","DynamicT");
									
									Vacancies.ContactID = -1;
									this.StartActivity(typeof(ContactItem));
								
								}
								else
								{
									
									placement = dayEvents[1];
									
									

									strContent = @"<style> a:link {    color: black;}</style><meta name='format-detection' content='telephone=no'><font face='helvetica'><table width='100%'>";
		
									strContent += @"<tr><td style='color:#666666' >School</td><td align='right' >{{txtStore}}</td></tr>";
									strContent += @"<tr><td style='color:#666666' >Location</td><td align='right'>{{txtLocation}}</td></tr>";
									strContent += @"<tr><td style='color:#666666' >Start Date</td><td align='right'>{{txtStart}}</td></tr>";
									strContent += @"<tr><td style='color:#666666' >End Date</td><td align='right'>{{txtEnd}}</td></tr>";
									strContent += @"<tr><td style='color:#666666' >Consultant</td><td align='right'>{{txtConsult}}</td></tr>";
									strContent += @"<tr><td style='color:#666666' '>Map</td><td  align='right'><b><a href='http://maps.google.com/?q="+ System.Web.HttpUtility.HtmlEncode(placement.Location.Replace("\n",",")) +@"' style='text-decoration: none;'>Press here for location map<a/></b></td></tr>";
									strContent += @"</table>";
									strContent += @"<br/>If you have any questions regarding your booking, please contact our team on <b><a href='tel:01632960000' style='text-decoration: none;'>01632 960000</a></b></font>";
									
									strContent = strContent.Replace ("{{txtStore}}", System.Web.HttpUtility.HtmlEncode(placement.Subject)).Replace("{{txtLocation}}",System.Web.HttpUtility.HtmlEncode(placement.Location)).Replace("{{txtStart}}",placement.StartDateTime.ToShortDateString() + "  " + placement.StartDateTime.ToLongTimeString()).Replace("{{txtEnd}}",placement.EndDateTime.ToShortDateString() + "  " + placement.EndDateTime.ToLongTimeString()).Replace("{{txtConsult}}",System.Web.HttpUtility.HtmlEncode(placement.Description));
		            
		            
									NSUserDefaults.StandardUserDefaults.SetString(strContent, "Dynamic");
									NSUserDefaults.StandardUserDefaults.SetString("Booking","DynamicT");
									
									Vacancies.ContactID = -1;
									this.StartActivity(typeof(ContactItem));

								}
							};
							
							// Show returns at once. Details open later from the click handler, so
							// the method returns here without opening anything.
							menu.Show();
							
							
							
							return;
						}

						// With a single event on the day, its details open directly without a
						// menu.
						strContent = @"<style> a:link {    color: black;}</style><meta name='format-detection' content='telephone=no'><font face='helvetica'><table width='100%'>";
		
						strContent += @"<tr><td style='color:#666666' >School</td><td align='right' >{{txtStore}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >Location</td><td align='right'>{{txtLocation}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >Start Date</td><td align='right'>{{txtStart}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >End Date</td><td align='right'>{{txtEnd}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >Consultant</td><td align='right'>{{txtConsult}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' '>Map</td><td  align='right'><b><a href='http://maps.google.com/?q="+ System.Web.HttpUtility.HtmlEncode(placement.Location.Replace("\n",",")) +@"' style='text-decoration: none;'>Press here for location map<a/></b></td></tr>";
						strContent += @"</table>";
						strContent += @"<br/>If you have any questions regarding your booking, please contact our team on <b><a href='tel:01632960000' style='text-decoration: none;'>01632 960000</a></b></font>";
		
						strContent = strContent.Replace ("{{txtStore}}", System.Web.HttpUtility.HtmlEncode(placement.Subject)).Replace("{{txtLocation}}",System.Web.HttpUtility.HtmlEncode(placement.Location)).Replace("{{txtStart}}",placement.StartDateTime.ToShortDateString() + "  " + placement.StartDateTime.ToLongTimeString()).Replace("{{txtEnd}}",placement.EndDateTime.ToShortDateString() + "  " + placement.EndDateTime.ToLongTimeString()).Replace("{{txtConsult}}",System.Web.HttpUtility.HtmlEncode(placement.Description));
		            
		            
						NSUserDefaults.StandardUserDefaults.SetString(strContent, "Dynamic");
						NSUserDefaults.StandardUserDefaults.SetString("Booking","DynamicT");
						
						Vacancies.ContactID = -1;
						this.StartActivity(typeof(ContactItem));
						return;
					}

					if(Vacancies.nAgency == 3257)
					{
						var placement = dayEvents[0];
						if(placement.DayState == "ALL -")
						{
							Toast.MakeText(this, "Available", ToastLength.Short).Show();
							return;
						}

						if(placement.DayState == "NOT -")
						{
							Toast.MakeText(this, "Unavailable", ToastLength.Short).Show();
							return;
						}

						
						string strContent = @"<style> a:link {    color: black;}</style><meta name='format-detection' content='telephone=no'><font face='helvetica'><table width='100%'>";
		
						strContent += @"<tr><td style='color:#666666' >Store</td><td align='right' >{{txtStore}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >Location</td><td align='right'>{{txtLocation}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >Start Date</td><td align='right'>{{txtStart}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >End Date</td><td align='right'>{{txtEnd}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >Consultant</td><td align='right'>{{txtConsult}}</td></tr>";
						// Unlike the 3088 page, carriage returns are also stripped from the map
						// query.
						strContent += @"<tr><td style='color:#666666' '>Map</td><td  align='right'><b><a href='http://maps.google.com/?q="+ System.Web.HttpUtility.HtmlEncode(placement.Location.Replace("\n",",").Replace("\r","")) +@"' style='text-decoration: none;'>Press here for location map<a/></b></td></tr>";
						strContent += @"</table>";
						strContent += @"<br/>If you have any questions regarding your booking, please contact our team on <b><a href='tel:01632960001' style='text-decoration: none;'>01632 960001</a></b></font>";

		
						// Times use the "HH:mm" custom format, giving 24-hour time: a 14:05 start
						// shows as "14:05" plus the short date, not the culture's long time.
						strContent = strContent.Replace ("{{txtStore}}", System.Web.HttpUtility.HtmlEncode(placement.Subject)).Replace("{{txtLocation}}",System.Web.HttpUtility.HtmlEncode(placement.Location)).Replace("{{txtStart}}",placement.StartDateTime.ToShortDateString() + "  " + placement.StartDateTime.ToString("HH:mm")).Replace("{{txtEnd}}",placement.EndDateTime.ToShortDateString() + "  " + placement.EndDateTime.ToString("HH:mm")).Replace("{{txtConsult}}",System.Web.HttpUtility.HtmlEncode(placement.Description));
		            
		            
						NSUserDefaults.StandardUserDefaults.SetString(strContent, "Dynamic");
						NSUserDefaults.StandardUserDefaults.SetString("Booking","DynamicT");
						
						Vacancies.ContactID = -1;
						this.StartActivity(typeof(ContactItem));
						return;
					}

					if(Vacancies.nAgency == 3188)
					{
						var placement = dayEvents[0];
						if(placement.DayState == "ALL -")
						{
							Toast.MakeText(this, "Available", ToastLength.Short).Show();
							return;
						}

						if(placement.DayState == "NOT -")
						{
							Toast.MakeText(this, "Unavailable", ToastLength.Short).Show();
							return;
						}

						
						string strContent = @"<style> a:link {    color: black;}</style><meta name='format-detection' content='telephone=no'><font face='helvetica'><table width='100%'>";
		
						strContent += @"<tr><td style='color:#666666' >Store</td><td align='right' >{{txtStore}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >Location</td><td align='right'>{{txtLocation}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >Start Date</td><td align='right'>{{txtStart}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >End Date</td><td align='right'>{{txtEnd}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' >Consultant</td><td align='right'>{{txtConsult}}</td></tr>";
						strContent += @"<tr><td style='color:#666666' '>Map</td><td  align='right'><b><a href='http://maps.google.com/?q="+ System.Web.HttpUtility.HtmlEncode(placement.Location.Replace("\n",",").Replace("\r","")) +@"' style='text-decoration: none;'>Press here for location map<a/></b></td></tr>";
						strContent += @"</table>";
						strContent += @"<br/>If you have any questions regarding your booking, please contact our team on <b><a href='tel:01632960002' style='text-decoration: none;'>01632 960002</a></b></font>";

		
						strContent = strContent.Replace ("{{txtStore}}", System.Web.HttpUtility.HtmlEncode(placement.Subject)).Replace("{{txtLocation}}",System.Web.HttpUtility.HtmlEncode(placement.Location)).Replace("{{txtStart}}",placement.StartDateTime.ToShortDateString() + "  " + placement.StartDateTime.ToString("HH:mm")).Replace("{{txtEnd}}",placement.EndDateTime.ToShortDateString() + "  " + placement.EndDateTime.ToString("HH:mm")).Replace("{{txtConsult}}",System.Web.HttpUtility.HtmlEncode(placement.Description));
		            
		            
						NSUserDefaults.StandardUserDefaults.SetString(strContent, "Dynamic");
						NSUserDefaults.StandardUserDefaults.SetString("Booking","DynamicT");
						
						Vacancies.ContactID = -1;
						this.StartActivity(typeof(ContactItem));
						return;
					}

					// BookingIndex receives the list position stored in the Date, not the event's own
					// EventID.
					Vacancies.BookingIndex =d[0].EventIndex;
					
					// Every agency without its own branch, or whose state branch did not return,
					// ends on the bookings list for the first entry of the day.
					this.StartActivity(typeof(BookingsList));
				
				}

				}
			};
			
			calendarView.OnMonthChanged = m =>
			{
			};
			
			// With these two callbacks, every day is selectable and none is marked, so a day's
			// appearance depends only on DateBookingCode and IsDateExpense.
			calendarView.IsDateAvailable = date => true; // all dates are available
			calendarView.IsDateMarked = date => false;
			
			// Returns the draw code for a day: 0 when it has no entries, a derived code for a
			// single entry, and a combined code for several.
			calendarView.DateBookingCode = date => {
				
				Date d = Dates.Find(x=>x.aDate.Date == date.Date);
				
				int n = 0;
				
				if (d != null)
				{
					Date[] dates = Dates.FindAll(x => x.aDate.Date == date.Date).ToArray();

					Date _availmatch = null;

					// For 3188 and 3088, a day with any "Working" event drops its other entries.
					// They are removed from Dates itself, so later taps and draws also see only
					// the working entry.
					if(Vacancies.nAgency == 3188 || Vacancies.nAgency == 3088)
					{
						foreach(Date _date in dates)
						{
							if(Events[_date.EventIndex].DayState.IndexOf("Working")!=-1)
							{
								_availmatch = _date;
								break;
							}
						}

						if(_availmatch != null)
						{
							foreach(Date _date in dates)
							{
								if(Events[_date.EventIndex].DayState.IndexOf("Working")==-1)
								{
								    Dates.Remove (_date);
								}
							}

							dates = Dates.FindAll (x => x.aDate.Date == date.Date).ToArray ();
						}
					}
					
					
					// A single entry starts from its stored color code, then adjusts it for
					// half-day and special states.
					if(dates.Length == 1)
					{
						n = dates[0].nColor;
						string t = Events[dates[0].EventIndex].DayState;
						
						bool AM = false;
						bool PM = false;
							
							TimeSpan ts = Events[dates[0].EventIndex].StartDateTime.TimeOfDay;
							TimeSpan te = Events[dates[0].EventIndex].EndDateTime.TimeOfDay;
							
							// An explicit "AM -" or "PM -" in DayState wins. If both appear, PM's
							// code is applied second in the switch and overrides AM's.
							if(t.IndexOf("AM -")!=-1)
							{
							
							AM = true;
							
							}
							
							if(t.IndexOf("PM -")!=-1)
							{
							
							PM = true;
							
							}
							
							if(!AM && !PM)
							{
							  // Without an explicit half, times decide. 09:00 to 12:00 counts as
							  // AM, 13:00 to 17:00 as PM, and 09:00 to 17:00 as neither, so the
							  // code stays unchanged.
							  if(ts < (new TimeSpan(12,0,0)) && te < (new TimeSpan(13,0,0)))
							  AM = true;
							  else
							  if(ts > (new TimeSpan(12,0,0)) && te < (new TimeSpan(23,59,0)))
							  PM = true;
							
							}
							
						// Only codes 2 and 3 have half-day variants. Example: "AM -" with code 2
						// becomes 10, and a PM event with code 3 becomes 8.
						switch(n)
						{
							case 2:
							if(AM)
							{
								n = 10;
							}
							if(PM)
							{
								n = 11;
							}
							break;
							
							case 3:
							if(AM)
							{
								n = 9;
							}
							if(PM)
							{
								n = 8;
							}
							break;
						}
							
							// These checks run after the half-day switch and in order, so a later
							// match replaces both the half-day code and any earlier match.
							if(t.IndexOf("NIGHT -") != -1)
							{
								n = 12;

								if(Vacancies.nAgency == 3283 || Vacancies.nAgency == 3278 || Vacancies.nAgency == 3257)
								{
									n = 15;
								}
							}
							
							if(t.IndexOf("TWILIGHT -") != -1)
							{
								n = 16;
							}
							
							if(t.IndexOf("CUSTOM -") != -1)
							{
								if(Vacancies.nAgency == 3088)
								{
									n = 16;
								}
								else
								{
									n = 13;
								}
							}
							
							if(t.IndexOf("NOT -") != -1)
							{
								if(Vacancies.nAgency == 3188)
								{
									n = 15;
								}
								else
								{
									n = 14;
								}
							}

							// For agencies 3168 and 3132, any single-entry day ends as 14 whatever
							// its state.
							if(Vacancies.nAgency == 3168 || Vacancies.nAgency == 3132)
							{
								n = 14;
							}
							
						
					}
					else
					{
						// Only the first two entries are compared. Equal codes return that code
						// directly; codes 2 then 3 give 6, and any other pair, including 3 then 2,
						// gives 7.
						if(dates[0].nColor == dates[1].nColor)
						{
							return dates[0].nColor;
						}
						
						if(dates[0].nColor == 2 && dates[1].nColor == 3)
						{
							n = 6;
						}
						else
						{
							n = 7;
						}
					}
					
				}
				
				return n;
			};
			calendarView.IsDateExpense = (date) => {
				// HasExpense returns false for every date, so no day gets an expense mark.
				return HasExpense(date);
			};
		}// end of oncreate

        protected override void OnStop ()
        {
            // Stores the current Events on every stop, whether or not a sync has happened. The
            // list is serialized as it is, including Gone and Dirty events.
            Vacancies.StoreAvail(JsonConvert.SerializeObject(new connex.Availability{candidate_guid=Vacancies.strGUID,username="YOUR_USERNAME",password="YOUR_PASSWORD",agency_guid=Vacancies.agency_guid,Events = Events}));

			// Synced is set only when the events were not loaded from local storage without a
			// later successful sync; Save clears bEnteredNoSync after a successful sync.
			if(!Vacancies.bEnteredNoSync)
				Vacancies.Synced = true;
			
            base.OnStop ();
        }

        protected override void OnResume ()
        {
            base.OnResume ();
			// Restores events from the stored "NewAvail" JSON only while the static calendarView
			// is still null. The restored data replaces Vacancies.bookings and is marked as not
			// yet synced.
			if(calendarView == null)
			{
				calendarView = FindViewById<CalendarMonthView>(Resource.Id.calendar_view);

				string strSerialised = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
				Vacancies.bEnteredNoSync = true;
				connex.Availability _entries = JsonConvert.DeserializeObject<connex.Availability>(strSerialised);

				Vacancies.bookings = _entries;

				Update(ref _entries.Events);
			}
			
			
			// Redraws on every resume, so changes made in other activities, such as PresentAvail
			// or AvailTime, are picked up when the calendar reads Dates again.
			calendarView.Redraw();
        }

		/// <summary>
		/// Builds Dates from stored bookings during OnCreate. Unlike Update, it does not clear
		/// Dates first, does not replace a null list and does not redraw, so pEvents must be
		/// non-null.
		/// </summary>
		public void InitBookings(ref List<connex.Event> pEvents)
		{
						
			Events = pEvents;

			// Sorts the caller's list in place, so Vacancies.bookings.Events is reordered too, and
			// the positions recorded below refer to the sorted order.
			Events.Sort(
  				delegate(connex.Event x, connex.Event y) 
  				{
					return x.StartDateTime.CompareTo(y.StartDateTime);
				}
			);
			
			for(int i=0;i<Events.Count;i++)
			{
				var _event = Events[i];

				// Only "Working" and, for agency 3188, "NOT -" change the default code 2 here. The
				// "CUSTOM -" and other agency rules in Update are not applied.
				int col =2;

				if(_event.DayState.IndexOf("Working") != -1)
				{
					if(Vacancies.nAgency == 3188)
					{
						col = 14;
					}
					else
					{
						col=3;
					}
					
				}

				if(_event.DayState.IndexOf("NOT -") != -1 && Vacancies.nAgency == 3188)
				{
					col = 15;
				}
				
				if(_event.StartDateTime.Date == _event.EndDateTime.Date)
				{
					if(_event.ParentID != 0)
					{
						int index = Events.FindIndex(x=>x.EventID == _event.ParentID);

						// As in Update, the parent's entry is found only if the parent sorts
						// earlier than this child.
						int j = Dates.FindIndex(x=>x.EventIndex == index && x.aDate.Date == _event.StartDateTime.Date);

						if(j != -1)
						{
							try{
								Dates.RemoveAt(j);
							}
							catch{}
						}
                        
                        if(_event.DayState.IndexOf("Remove") == -1)
						    Dates.Add(new Date(_event.StartDateTime,i,col));
					}
					else
						Dates.Add(new Date(_event.StartDateTime,i,col));
				}
				else
				{
					// Adds one entry per day stepped from the start while before the end, so an
					// overnight event gets an entry only for its first day.
					for(DateTime day = _event.StartDateTime; day < _event.EndDateTime; day = day.AddDays(1))
					{
						Dates.Add(new Date(day,i,col));
					}
				}
			}
		}
	}
}
