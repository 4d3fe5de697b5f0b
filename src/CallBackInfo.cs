/*
 * Builds a form for sending a message to the agency: a picker for the reason, a text entry for the
 * message and a send button. The reason is kept in NSUserDefaults under "Regarding". It is cleared
 * when the form is built, updated on each picker selection and read back when Send is pressed. A
 * non-empty reason and message are joined into an HTML body and posted as a messagecall request.
 * An empty reply shows a retry message; otherwise dialog 3 confirms the request and offers to
 * close or to ring the agency.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MonoDroid.Dialog;
using Newtonsoft.Json;
using System;
using System.IO;

namespace belreria
{
    [Activity(Label = "", WindowSoftInputMode = Android.Views.SoftInput.AdjustPan)]
    public class CallBackInfo : DialogActivity
    {
        /// <summary>
        /// Holds the message dialog last prepared, so dismissDialog can close it before another
        /// message is shown.
        /// </summary>
        protected Dialog currentDialog;
        /// <summary>
        /// Holds the text for MESSAGE_DIALOG, set by showCustomDialog and applied in
        /// OnPrepareDialog.
        /// </summary>
        private string dialogMessage;
        protected const int MESSAGE_DIALOG = 2;

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            Vacancies.Menus(menu);
            return true;
        }
        /// <summary>
        /// MESSAGE_DIALOG shows validation and error text with a single Cancel button. Id 3 is the
        /// confirmation shown after a message is sent.
        /// </summary>
        protected override Dialog OnCreateDialog(int id)
        {
            Android.App.AlertDialog.Builder builder;

            switch (id)
            {
                case MESSAGE_DIALOG:
                    builder = new Android.App.AlertDialog.Builder(this);
                    // This text is replaced in OnPrepareDialog every time the dialog is shown.
                    builder.SetMessage("                                 ");

                    builder.SetPositiveButton(Resource.String.Cancel, (sender, args) => {
                    });

                    return builder.Create();
                case 3:
                    builder = new Android.App.AlertDialog.Builder(this);
                    // Two agency IDs get help desk wording, and every other agency gets call back
                    // wording.
                    if (Vacancies.nAgency == 3278 || Vacancies.nAgency == 3257)
                    {
                        builder.SetMessage("Thank you. Your Help Desk request has been sent. A dedicated team member will be in touch as soon as possible.");
                    }
                    else
                    {
                        builder.SetMessage("Thank You. Your call back request has been sent. A dedicated team member will be in touch as soon as possible.");
                    }
                    builder.SetPositiveButton(Resource.String.OK, (sender, args) =>
                    {
                        Intent intent = new Intent();
                        // Set our return result as OK, and return the data intent
                        SetResult(Android.App.Result.Ok, intent);
                        Finish();
                    });
                    // Ring Us reads the telephone number of the current agency's first office from
                    // the local store. One agency ID replaces it with a fixed number.
                    builder.SetNegativeButton("Ring Us", (sender, args) =>
                    {
                        string telephone = Vici.CoolStorage.CSObject<datamap.Agency, int>.ReadSafe(Vacancies.nAgency).Offices[0].Telephone;
                        if (Vacancies.nAgency == 3188)
                        {
                            telephone = "01632960888";
                        }
                        // If the device cannot place calls, the number is shown in MESSAGE_DIALOG
                        // instead. Otherwise an ActionCall intent dials it directly.
                        if (!Vacancies.IsPhone(this))
                        {
                            showCustomDialog("Please Ring " + telephone);
                            return;
                        }
                        var callIntent = new Intent(Intent.ActionCall);
                        callIntent.SetData(Android.Net.Uri.Parse("tel:" + telephone));
                        this.StartActivity(callIntent);
                    });

                    return builder.Create();
            }
            return base.OnCreateDialog(id);
        }

        /// <summary>
        /// Runs before every showing, so MESSAGE_DIALOG always shows the latest dialogMessage and
        /// is remembered as currentDialog.
        /// </summary>
        protected override void OnPrepareDialog(int id, Dialog dialog, Bundle args)
        {
            switch (id)
            {
                case MESSAGE_DIALOG:
                    ((AlertDialog)dialog).SetMessage(dialogMessage);
                    currentDialog = dialog;
                    break;

                default:
                    base.OnPrepareDialog(id, dialog, args);
                    break;
            }
        }

        /// <summary>
        /// Closes any message dialog that is showing before the new text is shown.
        /// </summary>
        protected void showCustomDialog(String text)
        {
            dismissDialog();
            dialogMessage = text;
            ShowDialog(MESSAGE_DIALOG);
        }

        protected void dismissDialog()
        {
            if (currentDialog != null && currentDialog.IsShowing)
            {
                currentDialog.Dismiss();
            }
        }

		protected override void OnCreate (Bundle savedInstanceState)
		{
            // The root is built before the base OnCreate runs, so Root is already set.
            InitializeRoot();
            base.OnCreate(savedInstanceState);
		}
		private void SendAndReport (string strReason, string strMessage)
		{
            // Reason and message become one HTML fragment. For example, reason "Other" and message
            // "a\nb" give "Other<br/>a<br/>b".
            string body = strReason + "<br/>" + strMessage.Replace("\n", "<br/>");
            // The body is posted as the Details field, with the GUID and device ID in the query.
            string response = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=messagecall&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId, "Details", body, false);
            if (string.IsNullOrEmpty(response))
            {
                showCustomDialog("Message failed. Please try again.");
                return;
            }
            // A non-empty reply counts as sent and opens the confirmation dialog 3.
            ShowDialog(3);
		}
		private void InitializeRoot()
		{
            string strTitle = "Call Back";
            // One agency ID gets a Help Desk title instead of Call Back.
            if (Vacancies.nAgency == 3278)
                strTitle= "Help Desk";
            // Setup our root element
            RootElement root = new RootElement(strTitle);
			// Setup our 'Non radio' sections

            Section section1 = new Section ();
			
            // The stored reason is cleared, so a reason left from an earlier visit cannot be sent
            // without a new selection.
            NSUserDefaults.StandardUserDefaults.SetString("", "Regarding");
            string[] array = null;
            // One agency ID gets a long list of question reasons, and all others get six general
            // reasons.
            if (Vacancies.nAgency == 3278)
            {
                array = new string[] { "Absence Request", "What Umbrellas Can I Use?", "Can I Be Paid PAYE?", "Can I Be Paid LTD?", "How can I submit my timesheet?", "When do I get paid ?",
                "When Is the latest I can submit my timesheet?", "Do you provide accommodation?", "Which hospitals do you work with?", "Can I self - book my own shifts?",
                "Who do I contact if a problem occurs on shift?", "Who do contact if I have a pay query?", "Do you provide CPD training?", "Do you provide Resus Council accredited ILS?",
                "Can you help me with Revalidation?", "When is the next Open Day?", "What times/ days is the Cyleren Training Centre open?", "Does Cyleren ever stop working?",
                "How long is the registration process?", "What’s the next step upon completion of registering?", "Why do I need to update my file annually?",
                "Will I be notified when my documents are due to expire?", "Why do I need to have a face to face interview?", "Do you provide ID badges?",
                "How do I update my availability?", "What must I take with me to a shift?", "What should I do when I arrive at the hospital for the first time?",
                "If I am unwell at work what should I do?", "How does Cyleren deal with confidential personal health information?", "Who can I speak to if I have a complaint or concern?",
                "I have recently qualified, can I still apply?", "I don’t hold an EU passport is this ok?", "Who do I speak to when my Recruiter is away?", "How do I become a Cyleren ambassador?",
                "Can I work for Cyleren in the office?", "Cyleren is my fav, can I refer to the World?" };
            }
            else
                array = new string[]{ "Absence request/report", "Hours/Shift", "Pay/Benefits",
				"Training/Sponsorship", "Contract ending", "Other" };

			// PickerElement
			var pickerElement = new PickerElement ("Regarding",
				"",
				array, false);

			// Each selection overwrites the stored reason with the picker's current value.
			pickerElement.ValueSelected = delegate {
                NSUserDefaults.StandardUserDefaults.SetString(pickerElement.Value, "Regarding");
            };

			section1.Add (pickerElement);

			// EntryElement
			var details = new EntryElement("Message", "");
			section1.Add (details);
            ImageButtonElement sendButton = new ImageButtonElement("Send.png", () =>
            {
                // The message text is read from the entry's Summary when Send is pressed.
                string message = details.Summary();
                string regarding =  NSUserDefaults.StandardUserDefaults.StringForKey("Regarding");
                // The reason is checked first, so when both are empty the user is asked to select
                // a reason.
                if (!string.IsNullOrEmpty(regarding))
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        SendAndReport (regarding, message);
                    }
                    else
                    {
                        showCustomDialog("Please enter a message.");
                        return;
                    }
                }
                else
                {
                    showCustomDialog("Select a reason");
                    return;
                }
            }, this);
			section1.Add (sendButton);

            root.Add (section1);
			
			// Return the root element
			Root = root;
		}


    }
}
