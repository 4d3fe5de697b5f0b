/*
 * Shows a contact form headed by what it is about, prefilled from the stored user when signed in.
 * Send checks for a message, joins the fields into one HTML body and posts it on a pool thread.
 * The outcome is reported on the UI thread with a dialog.
 */
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using MonoDroid.Dialog;

namespace belreria
{
	/// <summary>
	/// Contact form, sent as a messagecall like CallBackInfo. NSUserDefaults "Job" is "Yes" when
	/// opened from a job (Vacancies.JobID / strJobRef), "No"/"NO" otherwise.
	/// </summary>
	[Activity(Label = "Contact Us", WindowSoftInputMode = SoftInput.AdjustPan)]
	public class ContactUs : DialogActivity
	{
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			Vacancies.Menus(menu);
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Vacancies.DoMenu(this, item.ItemId);
			Finish();
			return true;
		}

		/// <summary>
		/// With bClose true, tapping OK also finishes the activity, so only a successful send
		/// leaves the form.
		/// </summary>
		void showCustomDialog(string text, bool bClose)
		{
			var builder = new AlertDialog.Builder(this);
			builder.SetMessage(text);
			builder.SetPositiveButton(Resource.String.OK, (a, b) => { if (bClose) Finish(); });
			builder.Show();
		}

		protected override void OnCreate(Bundle bundle)
		{
			string strRegarding = "Contact Us";
			// Example: a job titled "Sales &amp; Marketing" with ref R1 gives "Job: Sales &
			// Marketing R1". If the job row is missing, only "Job: R1" is used.
			if (NSUserDefaults.StandardUserDefaults.StringForKey("Job") == "Yes")
			{
				datamap.Job job = datamap.Job.ReadSafe(Vacancies.JobID);
				strRegarding = "Job: " + (job != null ? job.Title.Replace("&amp;", "&") + " " : "") + Vacancies.strJobRef;
			}
			// The signed-in candidate is user row 1. When signed out, all fields start empty.
			datamap.User u = Vacancies.signedin ? datamap.User.ReadSafe(1) : null;

			Section section = new Section(strRegarding);
			var name = new EntryElement("Name", u != null ? u.FirstName + " " + u.LastName : "");
			var email = new EntryElement("Email", u != null ? u.Email : "");
			var phone = new EntryElement("Phone", u != null ? u.PhoneNo : "");
			var message = new EntryElement("Message", "");
			section.Add(name);
			section.Add(email);
			section.Add(phone);
			section.Add(message);
			section.Add(new StringElement("Send", () =>
			{
				// Only the message is required. Name, email and phone may be sent blank.
				if (string.IsNullOrEmpty(message.Value))
				{
					showCustomDialog("Please enter a message.", false);
					return;
				}
				// Fields are separated by <br/>, and newlines in the message are turned into <br/>
				// too. For example, "hi\nthere" becomes "hi<br/>there".
				string body = strRegarding + "<br/>" + name.Value + "<br/>" + email.Value + "<br/>" + phone.Value + "<br/>" + message.Value.Replace("\n", "<br/>");
				ProgressDialog progress = ProgressDialog.Show(this, "Sending            ", "Please Wait...", true);
				// The upload runs off the UI thread, and every dialog and progress change goes
				// back through RunOnUiThread.
				ThreadPool.QueueUserWorkItem(o =>
				{
					string response = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=messagecall&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId, "Details", body, false);
					RunOnUiThread(() =>
					{
						progress.Hide();
						// A null or empty response counts as a failure and keeps the form open for
						// another try.
						if (string.IsNullOrEmpty(response))
							showCustomDialog("Message failed. Please try again.", false);
						else
							showCustomDialog("Thank You. Your message has been sent. A member of our team will be in touch as soon as possible.", true);
					});
				});
			}));
			// Root is set before base.OnCreate, the same order that BookingsList and ListReferrals
			// keep.
			Root = new RootElement("Contact Us") { section };
			base.OnCreate(bundle);
		}
	}
}
