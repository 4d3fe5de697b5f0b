/*
 * Shows the agency's pushed messages as a list and sends a user's reply or report to the web API.
 * OnCreate builds the message list through InitializeRoot, clears the stored unread count and
 * flag, and shows a one-time welcome tip. SendAndReport posts a message and then offers either
 * closing the screen or calling the agency. showCustomDialog is used for plain notices.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using MonoDroid.Dialog;
using Android.Content.PM;

namespace belreria
{
   [Activity (Label = "", WindowSoftInputMode = SoftInput.AdjustResize)]			
   public class MessageActivity : DialogActivity
    {
       protected override void OnResume ()
       {
           base.OnResume ();
       }
       /// <summary>
       /// Shows a notice with one OK button whose handler does nothing, so pressing it only
       /// dismisses the dialog.
       /// </summary>
       private void showCustomDialog(string strMessage)
       {
           AlertDialog.Builder alert = new AlertDialog.Builder (this);
           alert.SetMessage (strMessage);
           alert.SetPositiveButton (Resource.String.OK, delegate {
           });
           alert.Show ();
       }
       public void SendAndReport(string strRef, string strUserMessage)
       {
           // An empty or null message is dropped without any feedback to the user.
           if(string.IsNullOrEmpty(strUserMessage))
           {
               return;
           }
           // The reference and the user's text are joined with an HTML line break and posted as
           // the Details field.
           string Msg = strRef + "<br/>" + strUserMessage;
           string str = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=messagecall&M=1&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId, "Details", Msg, false);
           // An empty response from the upload returns silently, so the thank-you dialog appears
           // only when the server answered.
           if (string.IsNullOrEmpty (str)) {
               return;
           }

           AlertDialog.Builder alert = new AlertDialog.Builder (this);
           alert.SetMessage ("Thank You. Your notification has been sent.");
           alert.SetPositiveButton (Resource.String.OK, delegate {
               // OK closes this screen after a successful send.
               this.Finish();
           });
           alert.SetNegativeButton ("Ring Us", delegate 
           {
               // The number comes from the first office of the current agency; for one agency ID
               // it is replaced by a fixed number.
               string strNumber = datamap.Agency.ReadSafe(Vacancies.nAgency).Offices[0].Telephone;	
               if(Vacancies.nAgency == 3188)
               {
                   strNumber = "01632960000";
               }
               // Devices that cannot place calls get the number shown in a dialog instead of a
               // dial attempt.
               if(!Vacancies.IsPhone(this))
               {
                   this.showCustomDialog("Please Ring " + strNumber);
               }
               else
               {
                   Intent intent = new Intent(Intent.ActionCall);
                   intent.SetData(Android.Net.Uri.Parse("tel:"+ strNumber));
                   this.StartActivity(intent);
               }
           });
           alert.Show ();
       }
       private void InitializeRoot()
       {
           // Setup your root view
           Root = new RootElement ("Messages");
            string str = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=messages&GUID=" + Vacancies.strGUID + "&Date=2015-12-14", null, false);

           Section olderMesages = new Section("");
           if (string.IsNullOrEmpty(str) == false) 
           {
               try
               {
                   // A parse or data failure ends the loop, leaving the section with whatever
                   // messages were added before it.
                   datamap.extramessage messages = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.extramessage>(str);
                   // Replies are messages carrying a ThreadID, grouped by that ID. The query is
                   // deferred, so it is evaluated again for each top-level message looked up
                   // below.
                   var threads = from p in messages.data
                                where p.PushedMessage.ThreadID.HasValue == true
                                group p.PushedMessage by p.PushedMessage.ThreadID into g
                                   select new { ThreadID = g.Key, Replies = g.ToList() };
                   foreach (var p in messages.data)
                   {
                       // Only messages without a ThreadID are listed at top level, each followed
                       // directly by its replies, so a thread reads parent first.
                       if (p.PushedMessage.ThreadID.HasValue == false)
                       {
                           // One character in the text is swapped for a pound sign before display.
                           Element elem = new MessageElement(p.PushedMessage.Message.Replace("�", "£"), p.ID, this, p.PushedMessage.ThreadID.HasValue);
                           olderMesages.Add(elem);
                           try
                           {
                               // First throws when a message has no replies; the empty catch turns
                               // that into listing the message alone.
                               var thread = threads.Where(pp => pp.ThreadID == p.ID).First();
                               if (thread != null)
                               {
                                   foreach (var reply in thread.Replies)
                                   {
                                        // Each reply is given its ThreadID, which equals the
                                        // parent's ID, as its element ID.
                                        Element elem2 = new MessageElement(reply.Message.Replace("�", "£"), reply.ThreadID.Value, this, reply.ThreadID.HasValue);
                                        olderMesages.Add(elem2);
                                   }
                               }
                           }
                           catch
                           {
                           }
                       }
                   }
               }
               catch
               {
               }
           }
           Root.Add (olderMesages);
       }
       protected override void OnCreate (Bundle bundle)
       {
           InitializeRoot ();
           // Opening the screen resets the stored unread count and the new-message flag.
           NSUserDefaults.StandardUserDefaults.SetInt (0, "NMessage");
           NSUserDefaults.StandardUserDefaults.SetBool (false, "Message");
           base.OnCreate (bundle);

           // FMessage records that the welcome tip has been shown, so it appears only on the first
           // visit.
           if (NSUserDefaults.StandardUserDefaults.BoolForKey ("FMessage") == false) {
               NSUserDefaults.StandardUserDefaults.SetBool (true, "FMessage");
               this.showCustomDialog ("Welcome to your messages – simply press a message to reply or delete");
           }
       }

    }
}
