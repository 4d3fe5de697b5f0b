/*
 * Runs the home screen: it reads the shared Vacancies.nLayout and Vacancies.nAgency values, picks
 * one of many layouts, loads the top and button images into numbered image slots, and wires every
 * button to open another activity, a numbered dialog, a phone call or a web page. OnCreate works
 * in a fixed order: local database, layout and images, background, click handlers, badges, then
 * any saved notification message. The order matters because the handlers store the views
 * Vacancies.ib, Vacancies.nb and Vacancies.ob that the badge step anchors to. OnResume refreshes
 * badges, step-based redirects, sync prompts and signed-in image variants from the same static
 * state and the stored preferences.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Webkit;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Database;
using System.Net.Security;
using Newtonsoft.Json;
using Vici.CoolStorage;
using Android.Runtime;
using connex;
using Android.Content.Res;

namespace belreria
{
    /// <summary>
    /// Portrait is fixed here and set again through RequestedOrientation in OnCreate, so layouts
    /// and pixel-based sizing below are only ever computed for a portrait screen.
    /// </summary>
    [Activity(Label = "Home", ScreenOrientation = ScreenOrientation.Portrait )]
    public class MainActivity : ActivityA, View.IOnTouchListener
    {
        /// <summary>
        /// Holds the last dialog that OnPrepareDialog handled (ids 1, 2, 3 and 9). dismissDialog
        /// closes only this one. Dialogs 4, 5 and 6, and the dialog built by hand for imageButton8,
        /// are never stored here.
        /// </summary>
        protected Dialog currentDialog;
        /// <summary>
        /// Text shown by the next dialog. Each show helper writes it before calling ShowDialog.
        /// OnPrepareDialog copies it into dialogs 1, 2, 3 and 9 on every show. Dialog 5 reads it
        /// only when the dialog is first built.
        /// </summary>
        string dialogMessage;

        /// <summary>
        /// First http or https link cut out of a saved notification message at the end of OnCreate.
        /// Dialog 5's positive button opens it with an ActionView intent.
        /// </summary>
        string strLink;
        /// <summary>
        /// Id of the exit dialog. showexit uses it, and its OK button ends the whole process rather
        /// than just closing the dialog.
        /// </summary>
        protected const int MESSAGE_DIALOG = 2;
        /// <summary>
        /// Last orientation reported by OnConfigurationChanged, starting as Portrait. OnTouch reads
        /// it to decide whether to consume a touch.
        /// </summary>
        private Android.Content.Res.Orientation orientation = Android.Content.Res.Orientation.Portrait;
        /// <summary>
        /// The layout's scrollView1, found after SetContentView in OnCreate. It carries the shared
        /// background drawable, and OnResume resets that drawable when sv is not null.
        /// </summary>
        private ScrollView sv;
        /// <summary>
        /// Only forwards the result to the base class. No request code is handled here, so
        /// permission outcomes have no effect on this screen.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        /// <summary>
        /// Android calls this once per id and caches the result. Later ShowDialog calls with the
        /// same id reuse the same Dialog, so text that must change per show is set again in
        /// OnPrepareDialog, not here.
        /// </summary>
        protected override Dialog OnCreateDialog(int id)
        {
            switch (id)
            {
   
                // Login prompt used when a signed-out user taps a feature that needs an account.
                // Its OK button leads to the login flow.
                case 9:
                    AlertDialog.Builder builder11 = new AlertDialog.Builder(this);
                    builder11.SetMessage(Resource.String.OppMessage);
                    builder11.SetPositiveButton(Resource.String.OK, delegate (object a, DialogClickEventArgs b)
                    {
                        Android.Content.Intent i = new Android.Content.Intent(this, typeof(Profile));
                        // The intent starts as Profile but is always replaced: LoginView when
                        // Vacancies.bLoginView is set, otherwise Social.
                        if (Vacancies.bLoginView)
                        {
                            i = new Android.Content.Intent(this, typeof(LoginView));
                        }
                        else
                        {
                            i = new Android.Content.Intent(this, typeof(Social));

 
                        }

                        // SingleTop with NewTask is used for almost every navigation in this
                        // class, so tapping a button whose target is already on top reuses that
                        // instance instead of stacking a copy.
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                       
                    });
                    return builder11.Create();
                // Plain message dialog whose OK only closes it. showCustomDialog(text) uses it for
                // messages such as "Coming Soon." or the phone number shown on devices that are
                // not phones.
                case 1:
                    AlertDialog.Builder builder1 = new AlertDialog.Builder(this);
                    builder1.SetMessage(Resource.String.OppMessage);
                    builder1.SetPositiveButton(Resource.String.OK, delegate (object a, DialogClickEventArgs b) { });
                    return builder1.Create();
                // Shown when the app has no local database and no network at first launch.
                // Pressing OK kills the current process through its own pid.
                case MESSAGE_DIALOG:
                    AlertDialog.Builder builder2 = new AlertDialog.Builder(this);
                    builder2.SetMessage(Resource.String.OppMessage);
                    builder2.SetPositiveButton(Resource.String.OK, delegate (object a, DialogClickEventArgs b)
                    {
                        global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
                    });
                    return builder2.Create();
                // Offers to call the agency. On confirm it reads the agency record for
                // Vacancies.nAgency from the local store and dials the telephone of its first
                // office. Cancel only closes the dialog.
                case 3:
                    AlertDialog.Builder builder3 = new AlertDialog.Builder(this);

                    builder3.SetMessage(Resource.String.OppMessage);
                    builder3.SetPositiveButton(Resource.String.Call, delegate (object a, DialogClickEventArgs b)
                    {
                        datamap.Agency ag = CSObject<datamap.Agency, int>.ReadSafe(Vacancies.nAgency);
                        // A tel: URI with Intent.ActionCall places the call directly instead of
                        // opening the dialler, which on Android needs the CALL_PHONE permission.
                        var uri = Android.Net.Uri.Parse("tel:" + ag.Offices[0].Telephone);
                        var intent = new Intent(Intent.ActionCall);
                        intent.SetData(uri);
                        StartActivity(intent);
                    });
                    builder3.SetNegativeButton(Resource.String.Cancel, delegate (object a, DialogClickEventArgs b)
                    {
                    });
                    return builder3.Create();
                // Asks whether to throw away unsent availability edits. OnResume shows it whenever
                // Vacancies.bSend is set.
                case 4:
                    AlertDialog.Builder builder4 = new AlertDialog.Builder(this);

                    builder4.SetMessage("Unsent Changed will be lost. Are you sure you want to discard your changes?");
                    builder4.SetPositiveButton(Resource.String.Call, delegate (object a, DialogClickEventArgs b)
                    {
                        // Copies m_Hoursy back over m_Hoursx before Update runs, so Update works
                        // with the restored hours. Clearing bSend afterwards stops OnResume from
                        // asking again on the next resume.
                        Vacancies.m_Hoursx = Vacancies.m_Hoursy;
                        Vacancies.Update();
                        Vacancies.bSend = false;
                    });
                    builder4.SetNegativeButton(Resource.String.Cancel, delegate (object a, DialogClickEventArgs b)
                    {

                        // The negative answer returns the user to the availability screen to keep
                        // editing instead of discarding.
                        Android.Content.Intent i = new Android.Content.Intent(this, typeof(availability));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    });
                    return builder4.Create();
                // Offers to open the link found in a saved notification message. The message text
                // comes from dialogMessage, but only when the dialog is first built, because
                // OnPrepareDialog does not handle id 5.
                case 5:
                    AlertDialog.Builder builder5 = new AlertDialog.Builder(this);

                    builder5.SetMessage(dialogMessage);
                    builder5.SetPositiveButton(Resource.String.Call, delegate (object a, DialogClickEventArgs b)
                    {
                        Android.Content.Intent myIntent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(strLink));
                        StartActivity(myIntent);
                    });
                    builder5.SetNegativeButton(Resource.String.Cancel, delegate (object a, DialogClickEventArgs b)
                    {
                    });
                    return builder5.Create();
                // Warns that diary changes have not been synced. The message and both button
                // labels switch to the alternative-language resources when Vacancies.nIRet is 1.
                case 6:
                    AlertDialog.Builder builder = new AlertDialog.Builder(this);
                    builder.SetMessage(Vacancies.nIRet==1? "Nid yw eich newidiadau wedi'u synced?" : "Your changes have not been synced?");
                    builder.SetPositiveButton(Vacancies.nIRet == 1 ? Resource.String.SyncWelsh : Resource.String.Sync, delegate (object a, DialogClickEventArgs b)
                    {
                        // Vacancies.bookings may not be loaded yet. In that case the diary is
                        // rebuilt from the JSON stored under "NewAvail". bEnteredNoSync is set
                        // first, so it stays set even when nothing is stored and the handler
                        // returns early.
                        if (Vacancies.bookings == null)
                        {
                            string strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                            Vacancies.bEnteredNoSync = true;
                            if (string.IsNullOrEmpty(strAvail))
                            {
                                return;
                            }
                            Vacancies.bookings = JsonConvert.DeserializeObject<Availability>(strAvail);
                        }

 
                        // SyncAvail receives the events list by ref and returns whether sending
                        // succeeded. On failure the current events are packed into a fresh
                        // Availability with the candidate and agency guids and handed to
                        // StoreAvail as JSON, so the edits stay on the device.
                        if (!Vacancies.SyncAvail(ref Vacancies.bookings.Events))
                        {
                            Vacancies.StoreAvail(JsonConvert.SerializeObject(new Availability
                            {
                                candidate_guid = Vacancies.strGUID,
                                username = "YOUR_USERNAME",
                                password = "YOUR_PASSWORD",
                                agency_guid = Vacancies.agency_guid,
                                Events = Vacancies.bookings.Events
                            }));
                            // A long centred toast tells the user that the changes are kept on the
                            // device and that they should press Sync again later.
                            Toast toast12 = Toast.MakeText(this, "Unable to connect.  Your changes are saved locally on this device but not yet sent.  Press Sync again when you have a stable internet connection.", ToastLength.Long);
                            toast12.SetGravity(GravityFlags.Center, 0, 0);
                            toast12.Show();
                        }
                        else
                        {
                            // After a successful send both edit flags are cleared.
                            // Vacancies.Synced is not changed on this path.
                            Vacancies.bEnteredNoSync = false;
                            Vacancies.bInEdit = false;
                        }


                    });
                    builder.SetNegativeButton(Vacancies.nIRet == 1 ? Resource.String.CancelChangesWelsh : Resource.String.CancelChanges, delegate (object a, DialogClickEventArgs b)
                    {
                        // Cancelling calls ReplaceStore and then marks the data synced only when
                        // the user did not enter the diary in no-sync mode. bInEdit is cleared
                        // either way.
                        Vacancies.ReplaceStore();
                        if (!Vacancies.bEnteredNoSync )
                        {
                            Vacancies.Synced = true;
                        }
                        Vacancies.bInEdit = false;
                    });
                    return builder.Create();
            }
            // Any id not handled above falls back to the base activity, which returns no dialog
            // for ids it does not know.
            return base.OnCreateDialog(id);
        }
        /// <summary>
        /// Runs before every display of a managed dialog, including cached ones. For ids 2, 9, 1
        /// and 3 it puts the current dialogMessage into the AlertDialog and records it as
        /// currentDialog. All other ids go to the base implementation unchanged.
        /// </summary>
        protected override void OnPrepareDialog(int id, Dialog dialog, Bundle args)
        {
            switch (id)
            {
                case MESSAGE_DIALOG:
                case 9:
                case 1:
                case 3:
                    ((AlertDialog)dialog).SetMessage(dialogMessage);
                    currentDialog = dialog;
                    return;
            }
            base.OnPrepareDialog(id, dialog, args);
        }
        /// <summary>
        /// Closes any tracked dialog before showing the next one so two prompts do not stack. The
        /// message is stored first because OnPrepareDialog reads it during ShowDialog. Callers in
        /// this file pass 9 for login prompts.
        /// </summary>
        protected void showCustomDialog(string text, int i)
        {
            dismissDialog();
            dialogMessage = text;
            ShowDialog(i);
        }
        /// <summary>
        /// Same as the two-argument form but always uses the plain OK dialog, id 1.
        /// </summary>
        protected void showCustomDialog(string text)
        {
            dismissDialog();
            dialogMessage = text;
            ShowDialog(1);
        }
        /// <summary>
        /// Shows the process-ending dialog, id 2, with the given text.
        /// </summary>
        protected void showexit(string text)
        {
            dismissDialog();
            dialogMessage = text;
            ShowDialog(MESSAGE_DIALOG);
        }
        /// <summary>
        /// Shows the call dialog, id 3. Callers pass text such as "Call " followed by the first
        /// office telephone.
        /// </summary>
        protected void shownumber(string text)
        {
            dismissDialog();
            dialogMessage = text;
            ShowDialog(3);
        }
        /// <summary>
        /// currentDialog is null until OnPrepareDialog has handled a dialog, and it may hold a
        /// dialog that was already dismissed. Both cases are skipped.
        /// </summary>
        protected void dismissDialog()
        {
            if (currentDialog != null && currentDialog.IsShowing)
            {
                currentDialog.Dismiss();
            }
        }

        /// <summary>
        /// Menu items are built by the shared Vacancies.Menus. Returning true makes Android show
        /// the menu.
        /// </summary>
        public override bool OnCreateOptionsMenu(Android.Views.IMenu menu)
        {
            Vacancies.Menus(menu);
            return true;
        }
        /// <summary>
        /// The order of checks matters. Agency 3246 returns early after its step handling, so the
        /// sync prompts, background reset, badge refresh and image reloading below never run for
        /// it.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume(); // Always call the superclass first

            string str;
            // For agency 3088, when signed in and allowed, the BadgeView in Vacancies.dv is
            // refreshed from Vacancies.dBadge after GetBadge recomputes the counts.
            if (Vacancies.nAgency == 3088 && Vacancies.signedin && Vacancies.ballowed)
            {
                if (Vacancies.dv != null)
                {
                    Vacancies.GetBadge();
                    // One-digit counts are padded with a space on each side, so 7 shows as " 7 "
                    // and 12 as "12". A count of 0 hides the badge instead of showing "0".
                    str = Vacancies.dBadge.ToString();
                    if (Vacancies.dBadge < 10)
                        str = " " + str + " ";
                    Vacancies.dv.Text = str;

                    if (Vacancies.dBadge == 0)
                    {
                        Vacancies.dv.hide();
                    }
                    else
                    {
                        Vacancies.dv.show();
                    }
                }
            }
            else if (Vacancies.nAgency == 3246)
            {
                // For agency 3246 the nBadge count is shown on Vacancies.bv using the same padding
                // and hide-on-zero rule.
                if (Vacancies.bv != null)
                {
                    Vacancies.GetBadge();
                    str = Vacancies.nBadge.ToString();
                    if (Vacancies.nBadge < 10)
                        str = " " + str + " ";
                    Vacancies.bv.Text = str;
                    if (Vacancies.nBadge == 0)
                    {
                        Vacancies.bv.hide();
                    }
                    else
                    {
                        Vacancies.bv.show();
                    }
                }
                // Signed-out users of agency 3246 are sent through an onboarding sequence driven
                // by the stored "Step" preference.
                if (!Vacancies.signedin)
                {
                    string step = NSUserDefaults.StandardUserDefaults.StringForKey("Step");
                    if (string.IsNullOrEmpty(step))
                    {
                        // An empty stored step is set to "One" for the next resume. The
                        // comparisons below still use the value read above.
                        NSUserDefaults.StandardUserDefaults.SetString("One", "Step");
                    }
                    // Steps "One" and "Two1" open the language picker, "Two" opens SocialLogo, and
                    // any other value stays on this screen.
                    if (step == "One" || step == "Two1")
                    {
                        Intent i = new Intent(this, typeof(SelectLang));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    }
                    else if (step == "Two")
                    {
                        Intent i = new Intent(this, typeof(SocialLogo));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    }
                    // Returning here keeps signed-out 3246 users from reaching the sync prompts
                    // and badge code below.
                    return;
                }
                // Signed-in 3246 users follow a second sequence: "Two" opens the category filter
                // list, "Last" translates the four labels once and moves the step to "End", and
                // "End" resets the step to "One".
                string signedStep = NSUserDefaults.StandardUserDefaults.StringForKey("Step");
                if (signedStep == "Two")
                {
                    Intent i = new Intent(this, typeof(catfilterlist));
                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                    StartActivity(i);
                }
                else if (signedStep == "Last")
                {
                    // Each label's current text is replaced by Vacancies.Find's result for that
                    // text with 0 as the second argument. Moving the step to "End" right after
                    // makes this run only once.
                    FindViewById<TextView>(Resource.Id.textViewH).Text = Vacancies.Find(FindViewById<TextView>(Resource.Id.textViewH).Text, 0);
                    FindViewById<TextView>(Resource.Id.textViewFull).Text = Vacancies.Find(FindViewById<TextView>(Resource.Id.textViewFull).Text, 0);
                    FindViewById<TextView>(Resource.Id.textViewPart).Text = Vacancies.Find(FindViewById<TextView>(Resource.Id.textViewPart).Text, 0);
                    FindViewById<TextView>(Resource.Id.textViewRetired).Text = Vacancies.Find(FindViewById<TextView>(Resource.Id.textViewRetired).Text, 0);
                    NSUserDefaults.StandardUserDefaults.SetString("End", "Step");
                }
                else if (signedStep == "End")
                {
                    NSUserDefaults.StandardUserDefaults.SetString("One", "Step");
                }
                // Signed-in 3246 users also skip the rest of OnResume.
                return;
            }

            // Both checks can fire on the same resume, so dialog 6 (unsynced diary) and dialog 4
            // (unsent changes) can be requested one after the other.
            if (!Vacancies.Synced )
            {
                ShowDialog(6);
            }

            if (Vacancies.bSend)
            {
                ShowDialog(4);
            }

            // The background is cleared and set again on each resume. Agency 3009 uses background2
            // and every other agency uses background, matching the choice made in OnCreate.
            if (sv != null)
            {
                sv.SetBackgroundDrawable(null);
                if (Vacancies.nAgency == 3009)
                {

                    sv.SetBackgroundDrawable(Vacancies.background2);
                }
                else
                {
                    sv.SetBackgroundDrawable(Vacancies.background);
                }
            

            }
            // Refreshes the nBadge count on Vacancies.bv for every agency that gets this far, with
            // the same padding and hide-on-zero rule.
            string newBadge2 ="";

            if (Vacancies.bv != null)
            {

                Console.WriteLine("Here");
                Vacancies.GetBadge();
                newBadge2 = Vacancies.nBadge.ToString();
                if (Vacancies.nBadge < 10)
                    newBadge2 = " " + newBadge2 + " ";
                Vacancies.bv.Text = newBadge2;
                if (Vacancies.nBadge == 0)
                {
                    Vacancies.bv.hide();
                }
                else
                {
                    Vacancies.bv.show();
                }
            }
            // Only agency 3188 has the third badge, Vacancies.ov, which shows oBadge. OnCreate
            // creates it on the view stored in Vacancies.ob.
            if (Vacancies.nAgency == 3188)
            {
                if (Vacancies.ov != null)
                {

                    Console.WriteLine("Here");
                    Vacancies.GetBadge();
                    newBadge2 = Vacancies.oBadge.ToString();
                    if (Vacancies.oBadge < 10)
                        newBadge2 = " " + newBadge2 + " ";
                    Vacancies.ov.Text = newBadge2;
                    if (Vacancies.oBadge == 0)
                    {
                        Vacancies.ov.hide();
                    }
                    else
                    {
                        Vacancies.ov.show();
                    }
                }
            }
            // Layout 2 never gets an nv badge in OnCreate, so it is skipped here. For agency 3257
            // GetNewBadge is not called, so the badge shows whatever newBadge already holds.
            if (Vacancies.nLayout != 2)
                if (Vacancies.nv != null)
                {
                    if (Vacancies.nAgency != 3257)
                    {
                        Vacancies.GetNewBadge();
                    }
                    newBadge2 = Vacancies.newBadge.ToString();
                    if (Vacancies.newBadge < 10)
                        newBadge2 = " " + newBadge2 + " ";
                    Vacancies.nv.Text = newBadge2;
                    if (Vacancies.newBadge != 0)
                    {
                        Vacancies.nv.show();
                    }
                    else
                    {
                        Vacancies.nv.hide();
                    }

                }
            // For agencies 3121 and 3155, image slots 13 to 16 are released when slot 13 is
            // loaded. Slots 14 to 16 are recycled without a null check, so they must be loaded
            // whenever 13 is; the layouts for these agencies load them together.
            if (Vacancies.nAgency == 3121 || Vacancies.nAgency == 3155)
            {
                if (Vacancies.images[13] != null)
                {
                    Vacancies.images[13].Recycle();
                    Vacancies.images[13] = null;

                    Vacancies.images[14].Recycle();
                    Vacancies.images[14] = null;

                    Vacancies.images[15].Recycle();
                    Vacancies.images[15] = null;
                    Vacancies.images[16].Recycle();
                    Vacancies.images[16] = null;
                }
            }
            // For agency 3088, slots 12 to 16 are released when slot 12 is loaded, with a null
            // check on each of the others, before the button images are laid out again below.
            if (Vacancies.nAgency == 3088)
            {
                if (Vacancies.images[12] != null)
                {
                    Vacancies.images[12].Recycle();
                    Vacancies.images[12] = null;

                    if (Vacancies.images[13] != null)
                        Vacancies.images[13].Recycle();
                    Vacancies.images[13] = null;
                    if (Vacancies.images[14] != null)
                        Vacancies.images[14].Recycle();
                    Vacancies.images[14] = null;
                    if (Vacancies.images[15] != null)
                        Vacancies.images[15].Recycle();
                    Vacancies.images[15] = null;
                    if (Vacancies.images[16] != null)
                        Vacancies.images[16].Recycle();
                    Vacancies.images[16] = null;

                }
            }
            // For agency 3082, slot 13 is released and twitterB is reloaded at scale 0.35, using
            // the "s" image when signed in and the plain image otherwise, so the button follows
            // sign-in changes made elsewhere.
            if(Vacancies.nAgency == 3082)
            {
                if (Vacancies.images[13] != null)
                {
                    Vacancies.images[13].Recycle();
                    Vacancies.images[13] = null;
                }

                if (Vacancies.signedin)
                {
                    helper.LayoutView3(this, Resource.Id.twitterB, "btnMain2s.png", 13, 0.35f);
                }
                else
                {
                    helper.LayoutView3(this, Resource.Id.twitterB, "btnMain2.png", 13, 0.35f);
                }
            }
            // For agency 3088, all five buttons switch to their "s" images only when the user is
            // both signed in and allowed. Otherwise the plain images are used. Slots 12 to 16 were
            // released just above.
            if (Vacancies.nAgency == 3088)
            {

                if (Vacancies.signedin && Vacancies.ballowed)
                {
                    helper.LayoutView(this, Resource.Id.imageButton1, "btnMain1s.png", 12);
                    helper.LayoutView(this, Resource.Id.twitterB, "btnMain2s.png", 13);
                    helper.LayoutView(this, Resource.Id.emailB, "btnMain3s.png", 14);
                    helper.LayoutView(this, Resource.Id.facebookB, "btnMain4s.png", 15);
                    helper.LayoutView(this, Resource.Id.contactB, "btnMain5s.png", 16);
                }
                else
                {
                    helper.LayoutView(this, Resource.Id.imageButton1, "btnMain1.png", 12);
                    helper.LayoutView(this, Resource.Id.twitterB, "btnMain2.png", 13);
                    helper.LayoutView(this, Resource.Id.emailB, "btnMain3.png", 14);
                    helper.LayoutView(this, Resource.Id.facebookB, "btnMain4.png", 15);
                    helper.LayoutView(this, Resource.Id.contactB, "btnMain5.png", 16);
                }
            }
            // For agency 3121 the image choice depends only on ballowed, not on sign-in.
            if (Vacancies.nAgency == 3121)
            {
                if (Vacancies.ballowed)
                {
                    helper.LayoutView(this, Resource.Id.twitterB, "btnMain2s.png", 13);
                    helper.LayoutView(this, Resource.Id.emailB, "btnMain3s.png", 14);
                    helper.LayoutView(this, Resource.Id.facebookB, "btnMain4s.png", 15);
                    helper.LayoutView(this, Resource.Id.contactB, "btnMain5s.png", 16);
                }
                else
                {
                    helper.LayoutView(this, Resource.Id.twitterB, "btnMain2.png", 13);
                    helper.LayoutView(this, Resource.Id.emailB, "btnMain3.png", 14);
                    helper.LayoutView(this, Resource.Id.facebookB, "btnMain4.png", 15);
                    helper.LayoutView(this, Resource.Id.contactB, "btnMain5.png", 16);
                }
            }
 
               
                // For agency 3172, slot 14 is recycled without a null check, so the emailB image
                // must already be loaded in slot 14 when this runs. It is then reloaded as the
                // signed-in or signed-out variant.
                if (Vacancies.nAgency == 3172 )
                {
                    Vacancies.images[14].Recycle();
                    Vacancies.images[14]= null;
                    if (Vacancies.signedin)
                    {
                        helper.LayoutView3(this, Resource.Id.emailB, "btnMain3s.png", 14, 0.35f);
                    }
                    else
                    {
                        helper.LayoutView3(this, Resource.Id.emailB, "btnMain3.png", 14, 0.35f);
                    }
               }
            // For agency 3155 signed in: twitterB uses its "s" image and the nv badge is hidden
            // when allowed; otherwise the plain image is shown and the badge stays visible. emailB
            // uses its "s" image whenever signed in. Signed out, all five buttons use the plain
            // images.
            if (Vacancies.nAgency == 3155)
            {

                if (Vacancies.signedin)
                {
                    if (Vacancies.ballowed)
                    {
                        helper.LayoutView3(this, Resource.Id.twitterB, "btnMain2s.png", 13, 0.35f);
                        // Vacancies.nv is used here without a null check. OnCreate creates it only
                        // when the database file existed and the layout is not 2.
                        Vacancies.nv.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        helper.LayoutView3(this, Resource.Id.twitterB, "btnMain2.png", 13, 0.35f);
                        Vacancies.nv.Visibility = ViewStates.Visible;
                    }
                    helper.LayoutView3(this, Resource.Id.imageButton1, "btnMain1.png", 12, 0.35f);

                    helper.LayoutView3(this, Resource.Id.emailB, "btnMain3s.png", 14, 0.35f);
                    helper.LayoutView3(this, Resource.Id.facebookB, "btnMain4.png", 15, 0.35f);
                    helper.LayoutView3(this, Resource.Id.contactB, "btnMain5.png", 16, 0.35f);

                }
                else
                {
                    helper.LayoutView3(this, Resource.Id.imageButton1, "btnMain1.png", 12, 0.35f);
                    helper.LayoutView3(this, Resource.Id.twitterB, "btnMain2.png", 13, 0.35f);
                    helper.LayoutView3(this, Resource.Id.emailB, "btnMain3.png", 14, 0.35f);
                    helper.LayoutView3(this, Resource.Id.facebookB, "btnMain4.png", 15, 0.35f);
                    helper.LayoutView3(this, Resource.Id.contactB, "btnMain5.png", 16, 0.35f);

                }

            }
            }
        /// <summary>
        /// Returns false, leaving the touch to other handlers, only in landscape on a screen taller
        /// than 320 pixels. In every other case it returns true and consumes the touch.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (orientation == Android.Content.Res.Orientation.Landscape)
            {
                int heightPixels = this.Resources.DisplayMetrics.HeightPixels;
                if (heightPixels > 320)
                {
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Every menu choice goes to Vacancies.DoMenu with the item id and 0. Returning true marks
        /// the selection as handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
         
            Vacancies.DoMenu(this, item.ItemId, 0);

            return true;
        }
        /// <summary>
        /// Attached to the news web view's Touch event, which fires for each motion event of a
        /// touch. SingleTop keeps repeated starts from stacking copies of NewsViews when it is
        /// already on top.
        /// </summary>
        void HandleClick(object sender, EventArgs e)
        {
            Android.Content.Intent i = new Android.Content.Intent(this, typeof(NewsViews));
            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
            StartActivity(i);
        }
        /// <summary>
        /// Records the new orientation for OnTouch after the base class has applied the change.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            orientation = newConfig.Orientation;
        }
        /// <summary>
        /// A short centred toast pointing to the logo appears on every start. The text switches
        /// language when Vacancies.nIRet is 1.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (Vacancies.nIRet != 1)
            {

                Toast toast = Toast.MakeText(this, "Press our logo for updates.", ToastLength.Short);
                toast.SetGravity(GravityFlags.Center, 0, 0);
                toast.Show();
            }
            else {
                Toast toast = Toast.MakeText(this, "Gwasgwch ein logo am y newyddion diweddaraf.", ToastLength.Short);
                toast.SetGravity(GravityFlags.Center, 0, 0);
                toast.Show();

            }
        }
        /// <summary>
        /// Builds a strip of up to eight story images in the newsView web view. Stories come from
        /// the 'Cardiff News' category in the local database, in the order given by "Date-". Any
        /// failure, including a missing category or a layout without newsView, is swallowed and the
        /// view is left as it was.
        /// </summary>
        public void NewsBar()
        {
            Android.Webkit.WebView newswebview = FindViewById(Resource.Id.newsView) as Android.Webkit.WebView;
            try
            {

                // If no category has that title, FirstOrDefault returns null and the NewStories
                // access throws, which the outer catch absorbs.
                var stories = CSObject<datamap.NewCat>.All().Where("Title ='Cardiff News'").FirstOrDefault().NewStories.OrderedBy("Date-").ToList();
                string body = "";
                // Exactly eight indexes are tried. With fewer stories, stories[i] throws, the
                // inner catch leaves pic empty, and that slot adds no image.
                for (int i = 0; i < 8; i++)
                {
                    string pic = "";
                    try
                    {
                        // ".jpeg" is rewritten to ".jpg" first, so one search for ".jpg\"" covers
                        // both extensions. Other image extensions are only tried for ".png\"".
                        string x = stories[i].Body.Replace(".jpeg", ".jpg");
                        int pos = x.IndexOf("<img ");
                        if (pos != -1)
                        {
                            // The end is searched from the start of the first <img tag, so only
                            // the first image of each story is used.
                            int pose = x.IndexOf(".jpg\"", pos);
                            if (pose == -1)
                            {
                                pose = x.IndexOf(".png\"", pos);
                            }
                            if (pose != -1)
                            {
                                // Assumes the tag opens exactly as <img src=" (10 characters). For
                                // a body of <img src="a.jpg" the tag is at pos 0 and ".jpg\"" at
                                // pose 11, so Substring(10, 11 - 0 - 6) gives "a.jpg", extension
                                // included.
                                pic = x.Substring(pos + 10, pose - pos - 6);
                            }

                        }
                    }
                    catch
                    {
                        pic = "";
                    }
                    if (!string.IsNullOrEmpty(pic))
                    {
                        // Each found image becomes a 112-pixel-wide img element, appended in story
                        // order after the header.
                        body += "<img src='" + pic + "' Width='112px' />";
                    }

                }

                // The HTML is loaded as a data string with a "Latest News" header and no base URL,
                // so image sources must be absolute to display.
                newswebview.LoadData("Latest News<br/>" + body, "text/html", "UTF8");
                // The touch handler is attached after the content loads, so touching the strip
                // opens the full news screen through HandleClick.
                newswebview.Touch += HandleClick;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Order matters throughout. The window feature must be requested before any content view
        /// is set, the database must be opened before agency and user records are read, and the
        /// click handlers must store their anchor views before the badge block at the end uses
        /// them.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // On SDK levels below 11 the title bar is removed. Android only accepts this request
            // before content is added, which is why it comes before base.OnCreate and
            // SetContentView.
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 11)
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
            }

            // The shared Vacancies class keeps a reference to this activity, set before anything
            // else runs.
            Vacancies.Main = this;
            this.Caption = "";
            base.OnCreate(bundle);
            // The local database file is named pol.db3 and lives in the app's personal folder,
            // which is written to the console.
            string personalFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            Console.WriteLine(personalFolder);
            var path = Path.Combine(personalFolder, "pol.db3");
            // No database file means first launch. With an active connection the data is
            // downloaded; without one the exit dialog is shown.
            if (!File.Exists(path))
            {
                var connectivityManager = (ConnectivityManager)GetSystemService(ConnectivityService);
                var activeConnection = connectivityManager.ActiveNetworkInfo;
                if ((activeConnection != null) && activeConnection.IsConnected)
                {
                    // helper.download receives the target path. NewsBar is posted to run 5000 ms
                    // later on this thread's handler, and the user is marked signed out because no
                    // stored user record has been read.
                    helper.download(this, path);
                    var timer = new Android.OS.Handler();
                    Action myAction = () =>
                    {
                        NewsBar();
                    };
                    timer.PostDelayed(myAction, 5000);
                    Vacancies.signedin = false;
                }
                else
                {
                    // The rest of OnCreate still runs after this call. The exit dialog only ends
                    // the process once the user presses OK.
                    showexit("The App needs an Initial Connection to the Internet.");
                }
            }
            else
            {
                // With a database present, CoolStorage is pointed at it. The agency record for
                // Vacancies.nAgency supplies the Twitter handle and the attribute count, and user
                // record 1, when present, supplies sign-in state, GUID and citizenship.
                CSConfig.SetDB(path);
                datamap.Agency a = CSObject<datamap.Agency, int>.ReadSafe(Vacancies.nAgency);
                Vacancies.Twitter = a.Twitter;
                Vacancies.ats = a.Attributes.CountFast;
                datamap.User c = CSObject<datamap.User, int>.ReadSafe(1);
               // When user record 1 is missing, signedin, strGUID and strCit keep whatever values
               // they already had.
               if (c!=null)
                {
                    Vacancies.signedin = c.SignedIn;
                    Vacancies.strGUID = c.GUID;
                    Candidate.strCit = c.Citizenship;

                }
            }
            // Dithering is added to the window flags. Orientation is forced to portrait again in
            // code as well as in the attribute.
            RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            Window.AddFlags(WindowManagerFlags.Dither);
            // Screen 0 gives an empty prefix and value, so the background is "mainBg.png". Any
            // other screen n gives "B" and n, so screen 2 gives "B2mainBg.png". Layout 5 uses only
            // the prefix, so it loads "BbtnMain0.png" and so on.
            string strVal = Vacancies.screen.ToString();
            string strPrefix = "B";
            if (strVal == "0")
            {
                strVal = "";
                strPrefix = "";
            }
            string strVal1;
            // The "Allowed" preference is read before layouts pick images, because several
            // agencies choose "s" button images only when ballowed is true.
            Vacancies.ballowed = NSUserDefaults.StandardUserDefaults.BoolForKey("Allowed");
            // For agency 3049 the default badge colour becomes the app tint. It is set before any
            // BadgeView below is created with DEFAULT_BADGE_COLOR.
            if (Vacancies.nAgency == 3049)
            {
                BadgeView.DEFAULT_BADGE_COLOR = Vacancies.TintColor;
            }
            // Picks the content view and loads images by layout number. The last helper argument
            // is an image slot: 10 for the top image and 11 to 19 for buttons, which is why later
            // code recycles those same indexes before reloading.
            switch (Vacancies.nLayout)   
            {
                case 1:
                case 99:
                    // Layouts 1 and 99 use the main layout except for agencies 3023, 3079 and
                    // 3061, which use main2 with a top image height computed from the screen
                    // width.
                    if (Vacancies.nAgency != 3023 && Vacancies.nAgency != 3079 && Vacancies.nAgency != 3061)
                    {
                        SetContentView(Resource.Layout.main);
                        if (Vacancies.nAgency != 3023)
                        {
                            helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                        }
                    }
                    else
                    {
                        SetContentView(Resource.Layout.main2);
                        ImageView top = FindViewById<ImageView>(Resource.Id.imageView1);
                        // Height is scaled from a 640-pixel-wide design. On a 1080-pixel screen
                        // scale is 1.6875; without a hardware menu button it becomes 1.485, so
                        // agency 3023's top image is (int)(260 × 1.485) = 386 pixels tall.
                        double scale = this.Resources.DisplayMetrics.WidthPixels / 640d;
                        if (!helper.HasMenuButton(this))
                        {
                            scale *= 0.88;
                        }
                        if (Vacancies.nAgency == 3023)
                        {
                            top.LayoutParameters.Height = (int)(260d * scale);
                        }
                        else
                        {
                            top.LayoutParameters.Height = (int)(213d * scale);
                        }
                    }
                    string buttonPrefix = "";
                    // Agencies 3061 and 3023 load button images named with "B" plus the screen
                    // number. Slots 11 to 15 are released first whenever slot 11 is loaded; the
                    // others are recycled without checks, so all five must be loaded together.
                    if (Vacancies.nAgency == 3061 || Vacancies.nAgency == 3023)
                    {
                        buttonPrefix = "B" + Vacancies.screen.ToString();
                        if (Vacancies.images[11] != null)
                        {
                            Vacancies.images[11].Recycle();
                            Vacancies.images[11] = null;
                            Vacancies.images[12].Recycle();
                            Vacancies.images[12] = null;
                            Vacancies.images[13].Recycle();
                            Vacancies.images[13] = null;
                            Vacancies.images[14].Recycle();
                            Vacancies.images[14] = null;
                            Vacancies.images[15].Recycle();
                            Vacancies.images[15] = null;
                        }
                    }
                    // For agency 3023 the top image is also screen-specific and goes into slot 10
                    // after any previous bitmap there is released.
                    if (Vacancies.nAgency == 3023)
                    {
                        if (Vacancies.images[10] != null)
                        {
                            Vacancies.images[10].Recycle();
                            Vacancies.images[10] = null;
                        }
                        helper.LayoutView(this, Resource.Id.imageView1, "B" + Vacancies.screen.ToString() + "mainTop.png", 10);
                    }
                    helper.LayoutView(this, Resource.Id.imageButton0, buttonPrefix + "btnMain0.png", 11);
                    helper.LayoutView(this, Resource.Id.imageButton1, buttonPrefix + "btnMain1.png", 12);
                    // Agency 3242 does not load images for twitterB, emailB and facebookB on these
                    // layouts.
                    if (Vacancies.nAgency != 3242)
                    {
                        helper.LayoutView(this, Resource.Id.twitterB, buttonPrefix + "btnMain2.png", 13);
                        helper.LayoutView(this, Resource.Id.emailB, buttonPrefix + "btnMain3.png", 14);
                        helper.LayoutView(this, Resource.Id.facebookB, buttonPrefix + "btnMain4.png", 15);
                    }
                    // Only layout 99 loads the contact button image. Layout 1 leaves contactB
                    // without one here.
                    if (Vacancies.nLayout == 99)
                    {
                        helper.LayoutView(this, Resource.Id.contactB, buttonPrefix + "btnMain5.png", 16);
                    }
                    break;
                // Layout 2 uses main7 with four buttons laid out by LayoutView2. It has no contact
                // button and never gets an nv badge.
                case 2:
                    SetContentView(Resource.Layout.main7);
                    helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                    helper.LayoutView2(this, Resource.Id.imageButton0, "btnMain0.png", 11);
                    helper.LayoutView2(this, Resource.Id.imageButton1, "btnMain1.png", 12);
                    helper.LayoutView2(this, Resource.Id.twitterB, "btnMain2.png", 13);
                    helper.LayoutView2(this, Resource.Id.emailB, "btnMain3.png", 14);
                    break;
                // Layout 11 pushes the button table down by 37% of the screen height. Only the
                // last assignment counts, so on a 1920-pixel-high screen the top padding is
                // (int)(1920 × 0.37) = 710 pixels.
                case 11:
                    SetContentView(Resource.Layout.main11);
                    Android.Util.DisplayMetrics metrics12 = this.Resources.DisplayMetrics;
                    double screenInches12 = metrics12.HeightPixels / (double)1776;
                    screenInches12 = 1;
                    screenInches12 = metrics12.HeightPixels * 0.37d;
                    TableLayout cl = (TableLayout)FindViewById(Resource.Id.mainbutton0);
                    cl.SetPaddingRelative(cl.PaddingStart, (int)screenInches12, cl.PaddingEnd, cl.PaddingBottom);
                    strVal1 = "";
                    
                    helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                    helper.LayoutView3(this, Resource.Id.imageButton0, strVal1 + "btnMain0.png", 11, 0.35f);
                    helper.LayoutView3(this, Resource.Id.imageButton1, strVal1 + "btnMain1.png", 12, 0.35f);
                    helper.LayoutView3(this, Resource.Id.twitterB, strVal1 + "btnMain2.png", 13, 0.35f);
                    helper.LayoutView3(this, Resource.Id.emailB, strVal1 + "btnMain3.png", 14, 0.35f);
                    helper.LayoutView3(this, Resource.Id.facebookB, strVal1 + "btnMain4.png", 15, 0.35f);
                    helper.LayoutView3(this, Resource.Id.contactB, strVal1 + "btnMain5.png", 16, 0.35f);



                    break;
                // Layout 33 has nine buttons in slots 11 to 19, all at scale 0.35, with an empty
                // name prefix.
                case 33:
                    strVal1 = "";
                    SetContentView(Resource.Layout.main33);

                    helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                    helper.LayoutView3(this, Resource.Id.imageButton0, strVal1 + "btnMain0.png", 11, 0.35f);
                    helper.LayoutView3(this, Resource.Id.imageButton1, strVal1 + "btnMain1.png", 12, 0.35f);
                    helper.LayoutView3(this, Resource.Id.twitterB, strVal1 + "btnMain2.png", 13, 0.35f);
                    helper.LayoutView3(this, Resource.Id.emailB, strVal1 + "btnMain3.png", 14, 0.35f);
                    helper.LayoutView3(this, Resource.Id.facebookB, strVal1 + "btnMain4.png", 15, 0.35f);
                    helper.LayoutView3(this, Resource.Id.contactB, strVal1 + "btnMain5.png", 16, 0.35f);
                    helper.LayoutView3(this, Resource.Id.imageButton6, strVal1 + "btnMain6.png", 17, 0.35f);
                    helper.LayoutView3(this, Resource.Id.imageButton7, strVal1 + "btnMain7.png", 18, 0.35f);
                    helper.LayoutView3(this, Resource.Id.imageButton8, strVal1 + "btnMain8.png", 19, 0.35f);





                    break;
                // Layout 3 uses main4. For agencies 3118, 3141 and 3140 a true "Switch" preference
                // prefixes every button image name with "x", and slots 11 to 16 are released first
                // so the variant is loaded fresh.
                case 3:
                    strVal1 = "";
                    SetContentView(Resource.Layout.main4);
                    if (Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141 || Vacancies.nAgency == 3140)
                        {
                        if (NSUserDefaults.StandardUserDefaults.BoolForKey("Switch"))
                        {
                            strVal1 = "x";
                        }
                        if (Vacancies.images[11] != null)
                        {
                            Vacancies.images[11].Recycle();
                            Vacancies.images[11] = null;
                            Vacancies.images[12].Recycle();
                            Vacancies.images[12] = null;
                            Vacancies.images[13].Recycle();
                            Vacancies.images[13] = null;
                            Vacancies.images[14].Recycle();
                            Vacancies.images[14] = null;
                            Vacancies.images[15].Recycle();
                            Vacancies.images[15] = null;
                            Vacancies.images[16].Recycle();
                            Vacancies.images[16] = null;
                        }
                    }
                    // Agency 3221 also releases slots 11 to 16 when slot 11 is loaded, so its
                    // signed-in or signed-out images can be loaded fresh.
                    if (Vacancies.nAgency == 3221)
                    {
                        if (Vacancies.images[11] != null)
                        {
                            Vacancies.images[11].Recycle();
                            Vacancies.images[11] = null;
                            Vacancies.images[12].Recycle();
                            Vacancies.images[12] = null;
                            Vacancies.images[13].Recycle();
                            Vacancies.images[13] = null;
                            Vacancies.images[14].Recycle();
                            Vacancies.images[14] = null;
                            Vacancies.images[15].Recycle();
                            Vacancies.images[15] = null;
                            Vacancies.images[16].Recycle();
                            Vacancies.images[16] = null;
                        }
                    }
                    // Signed in, agency 3221 uses "s" images for imageButton1, emailB, facebookB
                    // and contactB, while imageButton0 and twitterB keep their plain images.
                    if(Vacancies.nAgency == 3221 && Vacancies.signedin)
                    {
                        helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                        helper.LayoutView3(this, Resource.Id.imageButton0, strVal1 + "btnMain0.png", 11, 0.35f);
                        helper.LayoutView3(this, Resource.Id.imageButton1, strVal1 + "btnMain1s.png", 12, 0.35f);
                        helper.LayoutView3(this, Resource.Id.twitterB, strVal1 + "btnMain2.png", 13, 0.35f);
                        helper.LayoutView3(this, Resource.Id.emailB, strVal1 + "btnMain3s.png", 14, 0.35f);
                        helper.LayoutView3(this, Resource.Id.facebookB, strVal1 + "btnMain4s.png", 15, 0.35f);
                        helper.LayoutView3(this, Resource.Id.contactB, strVal1 + "btnMain5s.png", 16, 0.35f);
                    }
                    else if (Vacancies.nAgency == 3221)
                    {
                        helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                        helper.LayoutView3(this, Resource.Id.imageButton0, strVal1 + "btnMain0.png", 11, 0.35f);
                        helper.LayoutView3(this, Resource.Id.imageButton1, strVal1 + "btnMain1.png", 12, 0.35f);
                        helper.LayoutView3(this, Resource.Id.twitterB, strVal1 + "btnMain2.png", 13, 0.35f);
                        helper.LayoutView3(this, Resource.Id.emailB, strVal1 + "btnMain3.png", 14, 0.35f);
                        helper.LayoutView3(this, Resource.Id.facebookB, strVal1 + "btnMain4.png", 15, 0.35f);
                        helper.LayoutView3(this, Resource.Id.contactB, strVal1 + "btnMain5.png", 16, 0.35f);
                    }
                    else
                    {
                        helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                        helper.LayoutView3(this, Resource.Id.imageButton0, strVal1 + "btnMain0.png", 11, 0.35f);
                        helper.LayoutView3(this, Resource.Id.imageButton1, strVal1 + "btnMain1.png", 12, 0.35f);
                        helper.LayoutView3(this, Resource.Id.twitterB, strVal1 + "btnMain2.png", 13, 0.35f);
                        helper.LayoutView3(this, Resource.Id.emailB, strVal1 + "btnMain3.png", 14, 0.35f);
                        helper.LayoutView3(this, Resource.Id.facebookB, strVal1 + "btnMain4.png", 15, 0.35f);
                        helper.LayoutView3(this, Resource.Id.contactB, strVal1 + "btnMain5.png", 16, 0.35f);
                    }





                    break;
                // Layout 6 reuses main4 but lays out the buttons at scale 0.4 instead of 0.35.
                case 6:
                    SetContentView(Resource.Layout.main4);

                    helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                    helper.LayoutView3(this, Resource.Id.imageButton0, "btnMain0.png", 11, 0.4f);
                    helper.LayoutView3(this, Resource.Id.imageButton1, "btnMain1.png", 12, 0.4f);
                    helper.LayoutView3(this, Resource.Id.twitterB, "btnMain2.png", 13, 0.4f);
                    helper.LayoutView3(this, Resource.Id.emailB, "btnMain3.png", 14, 0.4f);
                    helper.LayoutView3(this, Resource.Id.facebookB, "btnMain4.png", 15, 0.4f);
                    helper.LayoutView3(this, Resource.Id.contactB, "btnMain5.png", 16, 0.4f);






                    break;
                // Layout 5 uses main5 and the screen prefix for five buttons, while contactB
                // always loads the unprefixed "btnMain5.png".
                case 5:
                    SetContentView(Resource.Layout.main5);
                    helper.LayoutView4(this, Resource.Id.imageView1, "mainTop.png", 10);
                    helper.LayoutView6(this, Resource.Id.imageButton0, strPrefix + "btnMain0.png", 11, 0.6f);
                    helper.LayoutView6(this, Resource.Id.imageButton1, strPrefix + "btnMain1.png", 12, 0.6f);
                    helper.LayoutView6(this, Resource.Id.twitterB, strPrefix + "btnMain2.png", 13, 0.6f);
                    helper.LayoutView6(this, Resource.Id.emailB, strPrefix + "btnMain3.png", 14, 0.6f);
                    helper.LayoutView6(this, Resource.Id.facebookB, strPrefix + "btnMain4.png", 15, 0.6f);
                    helper.LayoutView6(this, Resource.Id.contactB, "btnMain5.png", 16, 0.6f);
                    break;
                // Layout 7 uses main with five buttons and no contact button image.
                case 7:
                    SetContentView(Resource.Layout.main);
                    helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);

                    helper.LayoutView(this, Resource.Id.imageButton0, "btnMain0.png", 11);
                    helper.LayoutView(this, Resource.Id.imageButton1, "btnMain1.png", 12);
                    helper.LayoutView(this, Resource.Id.twitterB, "btnMain2.png", 13);
                    helper.LayoutView(this, Resource.Id.emailB, "btnMain3.png", 14);
                    helper.LayoutView(this, Resource.Id.facebookB, "btnMain4.png", 15);
                    break;
                // Layout 8 loads the same layout and images as layout 2. The handler switch below
                // also treats the two the same.
                case 8:
                    SetContentView(Resource.Layout.main7);
                    helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                    helper.LayoutView2(this, Resource.Id.imageButton0, "btnMain0.png", 11);
                    helper.LayoutView2(this, Resource.Id.imageButton1, "btnMain1.png", 12);
                    helper.LayoutView2(this, Resource.Id.twitterB, "btnMain2.png", 13);
                    helper.LayoutView2(this, Resource.Id.emailB, "btnMain3.png", 14);
                    break;
                
                // Layout 10 uses text buttons instead of images. The extra spaces pad the shorter
                // captions.
                case 10:
                    SetContentView(Resource.Layout.main8);
                    helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                    helper.LayoutTextButton(this, Resource.Id.current, "       Current Vacancies       ");
                    helper.LayoutTextButton(this, Resource.Id.appscurrent, "Job Applications");
                    helper.LayoutTextButton(this, Resource.Id.news, "      News      ");
                    helper.LayoutTextButton(this, Resource.Id.profile, "Profile & Settings");
                    helper.LayoutTextButton(this, Resource.Id.about, "About & Contacts");






                    break;

                // Layout 12 uses main0 with four image buttons and translates its four labels
                // through Vacancies.Find, the same labels OnResume translates for step "Last".
                case 12:
                    SetContentView(Resource.Layout.main0);
                    helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);

                    helper.LayoutView2(this, Resource.Id.imageButton0, "btnMain0.png", 11);
                    helper.LayoutView2(this, Resource.Id.imageButton1, "btnMain1.png", 12);
                    helper.LayoutView2(this, Resource.Id.twitterB, "btnMain2.png", 13);
                    helper.LayoutView2(this, Resource.Id.emailB, "btnMain3.png", 14);
                    FindViewById<TextView>(Resource.Id.textViewH).Text = Vacancies.Find(FindViewById<TextView>(Resource.Id.textViewH).Text, 0);
                    FindViewById<TextView>(Resource.Id.textViewFull).Text = Vacancies.Find(FindViewById<TextView>(Resource.Id.textViewFull).Text, 0);
                    FindViewById<TextView>(Resource.Id.textViewPart).Text = Vacancies.Find(FindViewById<TextView>(Resource.Id.textViewPart).Text, 0);
                    FindViewById<TextView>(Resource.Id.textViewRetired).Text = Vacancies.Find(FindViewById<TextView>(Resource.Id.textViewRetired).Text, 0);
                    break;

                // Layout 9 for agency 3088 picks a layout by screen height: under 1200 pixels the
                // small news layout, under 1770 the normal one, otherwise the large one. A
                // 1920-pixel screen gets the large layout. NewsBar fills the strip at once.
                case 9:
                    if (Vacancies.nAgency == 3088)
                    {
                        if (this.Resources.DisplayMetrics.HeightPixels < 1200)
                        {
                            SetContentView(Resource.Layout.mainnewssmall);
                        }
                        else if (this.Resources.DisplayMetrics.HeightPixels < 1770)
                        {
                            SetContentView(Resource.Layout.mainnews);
                        }
                        else
                        {
                            SetContentView(Resource.Layout.mainnewslarge);
                        }
                        NewsBar();
                    }
                    else
                    {
                        SetContentView(Resource.Layout.main9);
                    }
                    helper.LayoutView(this, Resource.Id.imageView1, "mainTop.png", 10);
                    // For agency 3088, slots 12 to 16 are released only when slot 13 is loaded,
                    // and all five are recycled without their own checks, so they must be loaded
                    // together.
                    if (Vacancies.nAgency == 3088 && Vacancies.images[13] != null)
                    {
                        Vacancies.images[12].Recycle();
                        Vacancies.images[12] = null;
                        Vacancies.images[13].Recycle();
                        Vacancies.images[13] = null;
                        Vacancies.images[14].Recycle();
                        Vacancies.images[14] = null;
                        Vacancies.images[15].Recycle();
                        Vacancies.images[15] = null;
                        Vacancies.images[16].Recycle();
                        Vacancies.images[16] = null;
                    }
                    // Agency 3088 uses LayoutView2 with "s" images on five buttons when signed in
                    // and allowed. Other agencies on layout 9 use LayoutView with plain images.
                    if (Vacancies.nAgency == 3088 && Vacancies.signedin && Vacancies.ballowed)
                    {
                        helper.LayoutView2(this, Resource.Id.imageButton0, "btnMain0.png", 11);
                        helper.LayoutView2(this, Resource.Id.imageButton1, "btnMain1s.png", 12);
                        helper.LayoutView2(this, Resource.Id.twitterB, "btnMain2s.png", 13);
                        helper.LayoutView2(this, Resource.Id.emailB, "btnMain3s.png", 14);
                        helper.LayoutView2(this, Resource.Id.facebookB, "btnMain4s.png", 15);
                        helper.LayoutView2(this, Resource.Id.contactB, "btnMain5s.png", 16);
                    }
                    else if (Vacancies.nAgency == 3088)
                    {
                        helper.LayoutView2(this, Resource.Id.imageButton0, "btnMain0.png", 11);
                        helper.LayoutView2(this, Resource.Id.imageButton1, "btnMain1.png", 12);
                        helper.LayoutView2(this, Resource.Id.twitterB, "btnMain2.png", 13);
                        helper.LayoutView2(this, Resource.Id.emailB, "btnMain3.png", 14);
                        helper.LayoutView2(this, Resource.Id.facebookB, "btnMain4.png", 15);
                        helper.LayoutView2(this, Resource.Id.contactB, "btnMain5.png", 16);
                    }
                    else
                    {
                        helper.LayoutView(this, Resource.Id.imageButton0, "btnMain0.png", 11);
                        helper.LayoutView(this, Resource.Id.imageButton1, "btnMain1.png", 12);
                        helper.LayoutView(this, Resource.Id.twitterB, "btnMain2.png", 13);
                        helper.LayoutView(this, Resource.Id.emailB, "btnMain3.png", 14);
                        helper.LayoutView(this, Resource.Id.facebookB, "btnMain4.png", 15);
                        helper.LayoutView(this, Resource.Id.contactB, "btnMain5.png", 16);
                    }
                    break;
                // Layout 4, and any layout number not listed, sets no content view here.
                case 4:
                    break;
                default:
                    break;
            }

            // Looked up after the layout is set. OnResume checks it for null before use.
            sv = FindViewById<ScrollView>(Resource.Id.scrollView1);
            // When the screen number has changed since the last run, the old background bitmap is
            // recycled and dropped so the correctly named image is loaded below.
            if (Vacancies.screen != Vacancies.nLastScreen)
            {
                if (Vacancies.background != null)
                {
                    Vacancies.background.Bitmap.Recycle();
                }
                System.GC.Collect();
                Vacancies.background = null;
            }
            // Agency 3009 keeps a separate background2, loaded once and kept while it is not null.
            if (Vacancies.nAgency == 3009 && Vacancies.background2 == null)
            {
                Vacancies.background2 = new BitmapDrawable(helper.LayoutImage(this, "wmainBg.png"));
            }
            // The background is loaded only when none is cached. Agency 3023 always uses
            // "BmainBg.png". Agency 3269 also loads a second background. Everyone else uses the
            // screen-prefixed name.
            if (Vacancies.background == null)
            {
                if (Vacancies.nAgency == 3023)
                {
                    Vacancies.background = new BitmapDrawable(helper.LayoutImage(this, "BmainBg.png"));
                }
                else if (Vacancies.nAgency == 3269)
                {
                    Vacancies.background = new BitmapDrawable(helper.LayoutImage(this, strPrefix + strVal + "mainBg.png"));
                    Vacancies.background2 = new BitmapDrawable(helper.LayoutImage(this, strPrefix + strVal + "mainBg2.png"));
                }
                else
                {
                    Vacancies.background = new BitmapDrawable(helper.LayoutImage(this, strPrefix + strVal + "mainBg.png"));
                }
            }
            if (Vacancies.nAgency == 3009)
            {
                sv.SetBackgroundDrawable(Vacancies.background2);
            }
            else
            {
                sv.SetBackgroundDrawable(Vacancies.background);
            }
            // Stored so the next OnCreate can tell whether the screen number changed.
            Vacancies.nLastScreen = Vacancies.screen;
            // The device id is checked, and whether the device is a phone is stored in bPhone.
            Vacancies.CheckDeviceId(this);
            Vacancies.bPhone = Vacancies.IsPhone(this);
            // Tapping the top image refreshes data: allowed state first, then helper.updatedata,
            // then waiting items for signed-in users, and finally the dBadge count on
            // Vacancies.dv.
            FindViewById<ImageView>(Resource.Id.imageView1).Click += delegate
            {
                Vacancies.CheckAllowed();
                helper.updatedata(this);
                if (Vacancies.signedin)
                {
                    Vacancies.CheckWaiting();
                }
                if (Vacancies.dv != null)
                {
                    Vacancies.GetBadge();
                    string logoBadge = Vacancies.dBadge.ToString();
                    if (Vacancies.dBadge < 10)
                        logoBadge = " " + logoBadge + " ";
                    Vacancies.dv.Text = logoBadge;
                    if (Vacancies.dBadge == 0)
                    {
                        Vacancies.dv.hide();
                    }
                    else
                    {
                        Vacancies.dv.show();
                    }
                }
            };

            // ib2 starts as null because not every layout case assigns it, while the other locals
            // are assigned in each case that uses them.
            ImageButton ib, ib2 = null, tb, eb, fb, cb;
            // Wires handlers by layout and agency. Whatever view is stored in Vacancies.ib,
            // Vacancies.nb and Vacancies.ob becomes the anchor for the bv, nv and ov badges
            // created after this switch, so changing those assignments moves the badges.
            switch (Vacancies.nLayout)
            {
                case 12:
                    // On first use of layout 12 (empty "Step") the step is set to "One" and the
                    // language picker opens. The return skips all wiring, the badges and the
                    // saved-message check.
                    if (string.IsNullOrEmpty(NSUserDefaults.StandardUserDefaults.StringForKey("Step")))
                    {
                        NSUserDefaults.StandardUserDefaults.SetString("One", "Step");
                        Android.Content.Intent langIntent = new Android.Content.Intent(this, typeof(SelectLang));
                        langIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(langIntent);
                        return;

                    }
                    ib = FindViewById<ImageButton>(Resource.Id.imageButton0);
                    // The search button, imageButton0, anchors the bv badge for layout 12.
                    Vacancies.ib = ib;
                    // The search screen opens only for signed-in users. A signed-out tap does
                    // nothing and shows no prompt.
                    ib.Click += delegate
                    {
                        if (Vacancies.signedin)
                        {
                            Android.Content.Intent i = new Android.Content.Intent(this, typeof(search));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                    };

                    ib2 = FindViewById<ImageButton>(Resource.Id.imageButton1);
                    ib2.Click += delegate
                    {
                        Intent i = null;
                        i = new Intent(this, typeof(Profile));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };

                    tb = FindViewById<ImageButton>(Resource.Id.twitterB);
                    tb.Click += delegate
                    {
                        // The "Job" preference is set to "No" before ContactUs opens.
                        NSUserDefaults.StandardUserDefaults.SetString("No", "Job");
                        Android.Content.Intent i = new Android.Content.Intent(this, typeof(ContactUs));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };

                    eb = FindViewById<ImageButton>(Resource.Id.emailB);
                    eb.Click += delegate
                    {
                        // The contact title is localised through Find. Single quotes in it are
                        // doubled so the title stays inside the query's string literal, and a null
                        // result is treated as an empty title.
                        string BName = Vacancies.Find("About NonStop", 0);
                        datamap.Contact cm = CSObject<datamap.Contact>.All().Where("Title ='" + (BName ?? "").Replace("'", "''") + "'").FirstItem;
                        if (cm != null)
                        {
                            Vacancies.ContactID = cm.ContactID;
                            Intent i = new Intent(this, typeof(ContactItem));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                    };
                    break;
                // Layout 11. Behaviour differs mainly between agency 3257 and the rest, and for
                // imageButton1 agency 3188 has its own diary flow.
                case 11:
                    ib = FindViewById<ImageButton>(Resource.Id.imageButton0);
                    // imageButton0 is stored in Vacancies.ob, which anchors the ov badge created
                    // later for agency 3188.
                    Vacancies.ob = ib;
                    if (Vacancies.nAgency == 3257)
                    {
                        // For agency 3257, signed-in users go to Profile, and signed-out users go
                        // to LoginView or Social depending on bLoginView.
                        ib.Click += delegate
                        {
                            Intent i = null;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(Profile));
                            }
                            else if (Vacancies.bLoginView)
                            {
                                i = new Intent(this, typeof(LoginView));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));

                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        };
                    }
                    else
                    {
                        ib.Click += delegate
                        {
                            if (Vacancies.signedin)
                            {
                                Intent i = new Intent(this, typeof(OpportunityActivity));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {
                                // Signed-out users get the login prompt (dialog 9), whose OK
                                // button leads to LoginView or Social.
                                showCustomDialog("Please Login to see your Opportunities.", 9);
                            }

                        };
                    }

                    if (Vacancies.nAgency == 3257)
                    {
                        ib2 = FindViewById<ImageButton>(Resource.Id.imageButton1);
                        Vacancies.ib = ib2;
                        ib2.Click += delegate
                        {
                            Intent i;
                            // With more than one job category the category list opens; with one or
                            // none the search screen opens directly.
                            if (CSObject<datamap.JobCat>.All().CountFast > 1)
                            {
                                i = new Android.Content.Intent(this, typeof(joblist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {
                                i = new Android.Content.Intent(this, typeof(search));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        };
                    }
                    else if (Vacancies.nAgency == 3188)
                    {
                        ib2 = FindViewById<ImageButton>(Resource.Id.imageButton1);
                        Vacancies.ib = ib2;
                        ib2.Click += delegate
                        {
                            // Diary flow, repeated in several places below. A progress dialog
                            // shows while a pool thread works. It fetches the diary from the
                            // bookings service when the data is synced and uses the locally stored
                            // "NewAvail" JSON when it is not, then opens NewAvailability with the
                            // result in Vacancies.bookings.
                            ProgressDialog progress = ProgressDialog.Show(this, "My Diary", "Checking and Fetching, please wait.");
                            ThreadPool.QueueUserWorkItem(o =>
                            {
                                if (Vacancies.signedin)
                                {
                                    string strAvail = "";
                                    if (Vacancies.Synced)
                                    {
                                        connex.Availability rq = new connex.Availability();
                                        rq.command = "all";
                                        rq.candidate_guid = Vacancies.strGUID;
                                        rq.username = "YOUR_USERNAME";
                                        rq.password = "YOUR_PASSWORD";
                                        rq.agency_guid = Vacancies.agency_guid;
                                        // Sends the "all" command with the candidate and agency
                                        // guids as JSON, passing 30000 as SendJson's third
                                        // argument.
                                        strAvail = Vacancies.SendJson("https://bookings.example/json.aspx", JsonConvert.SerializeObject(rq), 30000);
                                        progress.Dismiss();
                                        // An empty reply is handled like being offline: Synced is
                                        // set and the stored "NewAvail" copy is used. With nothing
                                        // stored the thread returns and no diary opens.
                                        if (string.IsNullOrEmpty(strAvail))
                                        {
                                            Vacancies.Synced = true;
                                            strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                            if (string.IsNullOrEmpty(strAvail))
                                            {
                                                return;
                                            }

                                        }
                                        else
                                        {
                                            // A non-empty reply is passed to StoreAvail before the
                                            // diary opens with the same JSON.
                                            Vacancies.StoreAvail(strAvail);

                                        }
                                    }
                                    else
                                    {
                                        strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                        // With unsynced local edits, the server is not asked at
                                        // all. The stored copy is used and bEnteredNoSync records
                                        // that the diary was opened in this state.
                                        Vacancies.bEnteredNoSync = true;
                                        if (string.IsNullOrEmpty(strAvail))
                                        {
                                            progress.Dismiss();
                                            return;
                                        }

                                    }
                                    // The JSON is turned into the shared bookings object before
                                    // the diary activity opens, so that activity finds it already
                                    // in place.
                                    Vacancies.bookings = JsonConvert.DeserializeObject<connex.Availability>(strAvail);
                                    Intent i = new Intent(this, typeof(NewAvailability));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                                else
                                {
                                    // The login prompt is sent to the UI thread because this code
                                    // runs on a pool thread.
                                    RunOnUiThread(() => showCustomDialog("Please Login to see your Diary.", 9));
                                }
                                progress.Dismiss();
                            });


                        };
                    }
                    tb = FindViewById<ImageButton>(Resource.Id.twitterB);
                    // twitterB anchors the nv badge on layout 11. For signed-in users it opens
                    // messages; signed-out users get the login prompt.
                    Vacancies.nb = tb;
                    tb.Click += delegate
                    {
                        if (Vacancies.signedin)
                        {

                            Intent i = new Intent(this, typeof(MessageActivity));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);

                        }
                        else
                        {

                            showCustomDialog("Please Login to see your messages.", 9);

                        }
                    };
                    if (Vacancies.nAgency == 3257)
                    {
                        // For agency 3257, emailB opens MyDocuments with the title "TIMESHEETS"
                        // for signed-in users and the login flow otherwise.
                        eb = FindViewById<ImageButton>(Resource.Id.emailB);
                        eb.Click += delegate
                        {
                            Intent i;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(MyDocuments));
                                i.PutExtra("Title", "TIMESHEETS");

                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {

                                i = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }

                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        };
                    }
                    else
                    {

                        // For other agencies emailB opens Profile when signed in and otherwise
                        // LoginView or Social.
                        eb = FindViewById<ImageButton>(Resource.Id.emailB);
                        eb.Click += delegate
                        {

                            Intent i = null;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(Profile));

                            }
                            else if (Vacancies.bLoginView)
                            {
                                i = new Intent(this, typeof(LoginView));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));

                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);

                        };
                    }
                    if (Vacancies.nAgency == 3257)
                    {

                        fb = FindViewById<ImageButton>(Resource.Id.facebookB);
                        fb.Click += delegate
                        {
                            Intent i;
                            if (Vacancies.signedin)
                            {
                                // Signed-in 3257 users open the contact page titled "_How are you"
                                // when it exists. No matching contact means nothing happens.
                                datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='_How are you'").FirstItem;
                                if (c != null)
                                {
                                    Vacancies.ContactID = c.ContactID;
                                    i = new Intent(this, typeof(ContactItem));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                            }
                            else
                            {
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(Social));

                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }

                        };


                    }
                    else
                    {

                        // For other agencies facebookB opens the "Contact Us" contact page when
                        // one exists.
                        fb = FindViewById<ImageButton>(Resource.Id.facebookB);
                        fb.Click += delegate
                        {
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Contact Us'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                Intent i = new Intent(this, typeof(ContactItem));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        };
                    }
                    if (Vacancies.nAgency == 3257)
                    {
                        cb = FindViewById<ImageButton>(Resource.Id.contactB);
                        // For agency 3257 signed in and allowed, a dBadge badge is attached to
                        // contactB and stored in Vacancies.dv, shown only when the count is not
                        // zero.
                        if (Vacancies.signedin && Vacancies.ballowed)
                        {
                            Vacancies.dv = new BadgeView(this, cb, BadgeView.DEFAULT_BADGE_COLOR);
                            string diaryBadge = Vacancies.dBadge.ToString();
                            if (Vacancies.dBadge < 10)
                                diaryBadge = " " + diaryBadge + " ";
                            Vacancies.dv.Text = diaryBadge;
                            if (Vacancies.dBadge != 0)
                            {
                                Vacancies.dv.show();
                            }
                        }
                        // contactB runs the same diary flow as the 3188 button above.
                        cb.Click += delegate
                        {
                            ProgressDialog progress = ProgressDialog.Show(this, "My Diary", "Checking and Fetching, please wait.");
                            ThreadPool.QueueUserWorkItem(o =>
                            {
                                if (Vacancies.signedin)
                                {
                                    string strAvail = "";
                                    if (Vacancies.Synced)
                                    {
                                        connex.Availability rq = new connex.Availability();
                                        rq.command = "all";
                                        rq.candidate_guid = Vacancies.strGUID;
                                        rq.username = "YOUR_USERNAME";
                                        rq.password = "YOUR_PASSWORD";
                                        rq.agency_guid = Vacancies.agency_guid;
                                        strAvail = Vacancies.SendJson("https://bookings.example/json.aspx", JsonConvert.SerializeObject(rq), 30000);
                                        progress.Dismiss();
                                        if (string.IsNullOrEmpty(strAvail))
                                        {
                                            Vacancies.Synced = true;
                                            strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                            if (string.IsNullOrEmpty(strAvail))
                                            {
                                                return;
                                            }

                                        }
                                        else
                                        {
                                            Vacancies.StoreAvail(strAvail);

                                        }
                                    }
                                    else
                                    {
                                        strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                        Vacancies.bEnteredNoSync = true;
                                        if (string.IsNullOrEmpty(strAvail))
                                        {
                                            progress.Dismiss();
                                            return;
                                        }

                                    }
                                    Vacancies.bookings = JsonConvert.DeserializeObject<connex.Availability>(strAvail);
                                    Intent i = new Intent(this, typeof(NewAvailability));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                                else
                                {
                                    RunOnUiThread(() => showCustomDialog("Please Login to see your Diary.", 9));
                                }
                                progress.Dismiss();
                            });

                        };
                    }
                    else
                    {
                        // For other layout-11 agencies contactB opens a fixed web page in the
                        // browser.
                        cb = FindViewById<ImageButton>(Resource.Id.contactB);
                        cb.Click += delegate
                        {
                            string url = "https://portal.example/Live/Password.aspx?ds=19";
                            Intent myIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                            StartActivity(myIntent);
                        };
                    }
                    break;
                // Layout 6. Agencies 3002 and 3064 swap the roles of several buttons.
                case 6:
                    ib = FindViewById <ImageButton>(Resource.Id.imageButton0);
                    // imageButton0 always opens the job list and anchors the bv badge.
                    Vacancies.ib = ib;
                    ib.Click += delegate
                    {

                        Intent i = new Android.Content.Intent(this, typeof(joblist));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    ib2 = FindViewById <ImageButton>(Resource.Id.imageButton1);
                    ib2.Click += delegate
                    {
                        Intent i;
                        // Agency 3064 opens job applications from imageButton1; everyone else
                        // opens the availability screen.
                        if (Vacancies.nAgency == 3064)
                        {
                            i = new Android.Content.Intent(this, typeof(jobapps));
                        }
                        else
                        {
                            i = new Android.Content.Intent(this, typeof(availability));
                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };


                    tb = FindViewById <ImageButton>(Resource.Id.twitterB);
                    tb.Click += delegate
                    {
                        Intent i = null;
                        // For 3002 and 3064, twitterB opens news. With more than one news category
                        // the list opens; with exactly one its CatID is stored and that category's
                        // stories open; with none nothing happens. Other agencies get profile
                        // settings or the login flow.
                        if (Vacancies.nAgency == 3002 || Vacancies.nAgency == 3064)
                        {
                            if (CSObject<datamap.NewCat>.All().CountFast > 1)
                            {
                                i = new Android.Content.Intent(this, typeof(newslist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                            {
                                Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                i = new Android.Content.Intent(this, typeof(storylist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                        else
                        {
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(profilesettings));
                            }
                            else if (Vacancies.bLoginView)
                            {
                                i = new Intent(this, typeof(LoginView));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));

                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                    };

                    eb = FindViewById <ImageButton>(Resource.Id.emailB);
                    eb.Click += delegate
                    {


                        Intent i = null;

                        if (Vacancies.nAgency == 3002 || Vacancies.nAgency == 3064)
                        {

                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(profilesettings));
                            }
                            else if (Vacancies.bLoginView)
                            {
                                i = new Intent(this, typeof(LoginView));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));

                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else
                        {
                            // For other agencies emailB opens the "Refer a Candidate" contact page
                            // when it exists. StartActivity(typeof(...)) is used without the
                            // SingleTop and NewTask flags.
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Refer a Candidate'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                StartActivity(typeof(ContactItem));
                            }
                        }

                    };


                    fb = FindViewById <ImageButton>(Resource.Id.facebookB);
                    fb.Click += delegate
                    {


                        Intent i = new Android.Content.Intent(this, typeof(ContactCatlist));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    cb = FindViewById <ImageButton>(Resource.Id.contactB);
                    // The nv badge goes on the button that opens news: twitterB for 3002 and 3064,
                    // contactB for everyone else.
                    if (Vacancies.nAgency == 3002 || Vacancies.nAgency == 3064)
                    {
                        Vacancies.nb = tb;
                    }
                    else
                    {
                        Vacancies.nb = cb;
                    }

                    cb.Click += delegate
                    {
                        if (Vacancies.nAgency == 3002 || Vacancies.nAgency == 3064)
                        {
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Follow Us'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                StartActivity(typeof(ContactItem));
                            }
                            else
                            {
                                // The stored Twitter value may start with "from:", which is
                                // removed before it is appended to the profile address.
                                string url = "https://twitter.com/" + (Vacancies.Twitter.Replace("from:", ""));
                                Intent myIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                                StartActivity(myIntent);
                            }
                        }
                        else if (CSObject<datamap.NewCat>.All().CountFast > 1)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(newslist));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                        {
                            Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                            Intent i = new Android.Content.Intent(this, typeof(storylist));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                    };
                    break;
                // Layouts 1, 5, 7, 9 and 99 share one set of handlers, mostly branching on agency.
                case 1:
                case 5:
                case 7:
                case 9:
                case 99:
                    ib = FindViewById<ImageButton>(Resource.Id.imageButton0);
                    ib2 = FindViewById<ImageButton>(Resource.Id.imageButton1);
                    // Agency 3079 moves the badges: imageButton0 gets the nv badge and
                    // imageButton1 gets the bv badge. Agency 3088 then clears the bv anchor.
                    if (Vacancies.nAgency != 3079)
                    {
                        Vacancies.ib = ib;
                    }
                    else
                    {
                        Vacancies.nb = ib;
                        Vacancies.ib = ib2;
                    }
                    if (Vacancies.nAgency == 3088)
                    {
                        Vacancies.ib = null;
                    }
                    ib.Click += delegate
                    {
                        Intent i;
                        // Agency 3032 shows jobs only to signed-in users, choosing the category
                        // list or search by category count. Signed-out users get the login prompt,
                        // and the return skips the routing below.
                        if (Vacancies.nAgency == 3032)
                        {
                            if (Vacancies.signedin)
                            {
                                if (CSObject<datamap.JobCat>.All().CountFast > 1)
                                {
                                    i = new Android.Content.Intent(this, typeof(joblist));
                                }
                                else
                                {
                                    i = new Android.Content.Intent(this, typeof(search));
                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {
                                showCustomDialog("Please Register or Login to see jobs.", 9);
                            }
                            return;
                        }
                        // Routing for imageButton0 by agency: 3079 opens news, 3083 and 3242 open
                        // search, a fixed group opens industry selection, and everyone else gets
                        // the job category list or search.
                        if (Vacancies.nAgency == 3079)
                        {
                            i = new Android.Content.Intent(this, typeof(newslist));
                        }
                        else if (Vacancies.nAgency == 3083 || Vacancies.nAgency == 3242)
                        {
                            i = new Android.Content.Intent(this, typeof(search));
                        }
                        else if (Vacancies.nAgency == 3151 || Vacancies.nAgency == 3004 || Vacancies.nAgency == 3108 || Vacancies.nAgency == 3101 || Vacancies.nAgency == 3054 || Vacancies.nAgency == 3095)
                        {
                            i = new Android.Content.Intent(this, typeof(IndustrySelection));
                        }
                        else if (CSObject<datamap.JobCat>.All().CountFast > 1)
                        {
                            i = new Android.Content.Intent(this, typeof(joblist));
                        }
                        else
                        {
                            i = new Android.Content.Intent(this, typeof(search));
                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    // For agency 3088 signed in and allowed, the dBadge badge is attached to
                    // imageButton1 and stored in Vacancies.dv for OnResume and the logo handler to
                    // refresh.
                    if (Vacancies.nAgency == 3088 && Vacancies.signedin && Vacancies.ballowed)
                    {
                        Vacancies.dv = new BadgeView(this, ib2, BadgeView.DEFAULT_BADGE_COLOR);
                        string diaryBadge = Vacancies.dBadge.ToString();
                        if (Vacancies.dBadge < 10)
                            diaryBadge = " " + diaryBadge + " ";
                        Vacancies.dv.Text = diaryBadge;
                        if (Vacancies.dBadge != 0)
                        {
                            Vacancies.dv.show();
                        }
                    }
                    ib2.Click += delegate
                    {
                        // Agency 3139 opens its own Benchmarx screen and skips all other routing.
                        if (Vacancies.nAgency == 3139)
                        {
                            StartActivity(typeof(Benchmarx));
                            return;
                        }
                        // The diary opens for signed-in users when bAvailable is set or the agency
                        // is one of the listed ones. Signed-out users of those agencies go to the
                        // login flow, except 3088, where a signed-out tap does nothing.
                        if (Vacancies.bAvailable || Vacancies.nAgency == 3088 || Vacancies.nAgency == 3101 || Vacancies.nAgency == 3157 || Vacancies.nAgency == 3240)
                        {
                            if (Vacancies.signedin)
                            {
                                ProgressDialog progress = ProgressDialog.Show(this, "My Diary", "Checking and Fetching, please wait.");
                                ThreadPool.QueueUserWorkItem(o =>
                                {
                                string strAvail = "";
                                if (Vacancies.Synced)
                                {
                                    connex.Availability rq = new connex.Availability();
                                    rq.command = "all";
                                    rq.candidate_guid = Vacancies.strGUID;
                                    rq.username = "YOUR_USERNAME";
                                    rq.password = "YOUR_PASSWORD";
                                    rq.agency_guid = Vacancies.agency_guid;
                                    strAvail = Vacancies.SendJson("https://bookings.example/json.aspx", JsonConvert.SerializeObject(rq), 30000);
                                    progress.Dismiss();
                                    if (string.IsNullOrEmpty(strAvail))
                                    {
                                        Vacancies.Synced = true;
                                        strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                        if (string.IsNullOrEmpty(strAvail))
                                        {
                                            return;
                                        }

                                    }
                                    else
                                    {
                                        Vacancies.StoreAvail(strAvail);

                                    }
                                }
                                else
                                {
                                    strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                    Vacancies.bEnteredNoSync = true;
                                    if (string.IsNullOrEmpty(strAvail))
                                    {
                                        progress.Dismiss();
                                        return;
                                    }

                                }
                                Vacancies.bookings = JsonConvert.DeserializeObject<connex.Availability>(strAvail);
                                Intent i = new Intent(this, typeof(NewAvailability));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                                progress.Dismiss();
                                });
                                return;
                            }
                            if (Vacancies.nAgency != 3088)
                            {
                                Intent i = null;
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(Social));
                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                        else if (Vacancies.nAgency == 3151 || Vacancies.nAgency == 3242)
                        {
                            // Agencies 3151 and 3242 open profile settings when signed in and
                            // Social otherwise, ignoring bLoginView.
                            Intent i = null;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(profilesettings));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));
                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else if (Vacancies.nAgency == 3122)
                        {
                            if (Vacancies.signedin)
                            {
                                // The "Take" preference is reset to 0 before the picture screen
                                // opens.
                                NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                                Intent i = new Intent(this, typeof(takepic));
                                StartActivity(i);
                            }
                            else
                            {
                                showCustomDialog("Please Login to send a picture.", 9);
                            }
                        }
                        else if (Vacancies.nAgency == 3095 || Vacancies.nAgency == 3101 || Vacancies.nAgency == 3110)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(availability));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else if (Vacancies.nAgency == 3075)
                        {
                            if (CSObject<datamap.NewCat>.All().CountFast > 1)
                            {
                                Intent i = new Android.Content.Intent(this, typeof(newslist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                            {
                                Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                Intent i = new Android.Content.Intent(this, typeof(storylist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                        else if (Vacancies.nAgency == 3079)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(search));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else
                        {
                            Intent i = new Android.Content.Intent(this, typeof(jobapps));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                    };
                    tb = FindViewById<ImageButton>(Resource.Id.twitterB);
                    // twitterB anchors the nv badge except for the listed agencies. Agency 3075
                    // uses imageButton1 instead, and agency 3088 clears the anchor.
                    if (Vacancies.nAgency != 3258 && Vacancies.nAgency != 3240 && Vacancies.nAgency != 3242 && Vacancies.nAgency != 3105 && Vacancies.nAgency != 3018 &&
                        Vacancies.nAgency != 3075 && Vacancies.nAgency != 3079 && Vacancies.nAgency != 3054 && Vacancies.nAgency != 2989 && Vacancies.nAgency != 3121)
                    {
                        Vacancies.nb = tb;
                    }
                    if (Vacancies.nAgency == 3075)
                    {
                        Vacancies.nb = ib2;
                    }
                    if (Vacancies.nAgency == 3088)
                    {
                        Vacancies.nb = null;
                    }
                    tb.Click += delegate
                    {
                        // For 3088 signed in and allowed, the timesheet page is fetched for the
                        // user's GUID and cached under "TimeSheet" before the viewer opens. When
                        // the fetch is empty the cached copy is shown; with neither, a toast says
                        // there are none.
                        if (Vacancies.nAgency == 3088 && Vacancies.signedin && Vacancies.ballowed)
                        {
                            if (Vacancies.ballowed)
                            {
                                string timeSheet = Vacancies.GetWeb("https://eduapp.example/timesheet.aspx?Id=" + Vacancies.strGUID, null, false);
                                if (!string.IsNullOrEmpty(timeSheet))
                                {
                                    NSUserDefaults.StandardUserDefaults.SetString(timeSheet, "TimeSheet");
                                    Intent i = new Intent(this, typeof(TimesheetView));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                    return;
                                }
                                timeSheet = NSUserDefaults.StandardUserDefaults.StringForKey("TimeSheet");
                                if (!string.IsNullOrEmpty(timeSheet))
                                {
                                    Intent i = new Intent(this, typeof(TimesheetView));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                    return;
                                }
                                Toast.MakeText(this, "No Current timesheets", ToastLength.Short).Show();
                            }
                        }
                        else if (Vacancies.nAgency != 3088)
                        {
                            // For every agency except 3088, twitterB branches by agency: documents
                            // or login for 3240 and 3258, the contact categories for 3139, a
                            // contact page for 3151, profile or login for a group, a filter list
                            // for 2989, a web page for 3105, and otherwise the news rule.
                            if (Vacancies.nAgency == 3240 || Vacancies.nAgency == 3258)
                            {
                                Intent i;
                                if (Vacancies.signedin)
                                {
                                    i = new Intent(this, typeof(MyDocuments));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(Social));
                                    if (Vacancies.bLoginView)
                                    {
                                        i = new Intent(this, typeof(LoginView));
                                    }
                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (Vacancies.nAgency == 3139)
                            {
                                Intent i = new Android.Content.Intent(this, typeof(ContactCatlist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (Vacancies.nAgency == 3151)
                            {
                                datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Refer a Candidate'").FirstItem;
                                if (c != null)
                                {
                                    Vacancies.ContactID = c.ContactID;
                                    StartActivity(typeof(ContactItem));
                                }
                            }
                            else if (Vacancies.nAgency == 3018 || Vacancies.nAgency == 3075 || Vacancies.nAgency == 3054 || Vacancies.nAgency == 3079 || Vacancies.nAgency == 3121)
                            {
                                Intent i = null;
                                if (Vacancies.signedin)
                                {
                                    i = new Intent(this, typeof(profilesettings));
                                }
                                else if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(Social));
                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (Vacancies.nAgency == 2989)
                            {
                                Intent i = new Android.Content.Intent(this, typeof(catfilterlist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (Vacancies.nAgency == 3105)
                            {
                                string url = "http://news.example/";
                                Intent myIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                                StartActivity(myIntent);
                            }
                            else if (CSObject<datamap.NewCat>.All().CountFast > 1)
                            {
                                Intent i = new Android.Content.Intent(this, typeof(newslist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                            {
                                Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                Intent i = new Android.Content.Intent(this, typeof(storylist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                    };
                    eb = FindViewById<ImageButton>(Resource.Id.emailB);
                    // For agency 3139 emailB anchors the nv badge because it is the news button
                    // there.
                    if (Vacancies.nAgency == 3139)
                    {
                        Vacancies.nb = eb;
                    }
                    // emailB routing: 3139 news and 3151 pricing contact return early. After that,
                    // Profile for 3088 and 3032, job applications for 3079, contact categories for
                    // 3018, 3054 and 3075, and otherwise profile settings or the login flow.
                    eb.Click += delegate
                    {
                        Intent i = null;
                        if (Vacancies.nAgency == 3139)
                        {
                            if (CSObject<datamap.NewCat>.All().CountFast > 1)
                            {
                                i = new Android.Content.Intent(this, typeof(newslist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                            {
                                Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                i = new Android.Content.Intent(this, typeof(storylist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            return;
                        }
                        if (Vacancies.nAgency == 3151)
                        {
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Pricing'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                StartActivity(typeof(ContactItem));
                            }
                            return;
                        }
                        if (Vacancies.nAgency == 3088 || Vacancies.nAgency == 3032)
                        {
                            i = new Intent(this, typeof(Profile));
                        }
                        else if (Vacancies.nAgency == 3079)
                        {
                            i = new Intent(this, typeof(jobapps));
                        }
                        else if (Vacancies.nAgency == 3018 || Vacancies.nAgency == 3054 || Vacancies.nAgency == 3075)
                        {
                            i = new Intent(this, typeof(ContactCatlist));
                        }
                        else if (Vacancies.signedin)
                        {
                            i = new Intent(this, typeof(profilesettings));
                        }
                        else if (Vacancies.bLoginView)
                        {
                            i = new Intent(this, typeof(LoginView));
                        }
                        else
                        {
                            i = new Intent(this, typeof(Social));
                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    fb = FindViewById<ImageButton>(Resource.Id.facebookB);
                    fb.Click += delegate
                    {
                        // For 3088 signed in and allowed, payslips follow the same fetch, cache
                        // under "Payslips", fall back to the cache, then toast pattern as
                        // timesheets.
                        if (Vacancies.nAgency == 3088 && Vacancies.signedin && Vacancies.ballowed)
                        {
                            if (Vacancies.ballowed)
                            {
                                string paySlips = Vacancies.GetWeb("https://eduapp.example/timepay.aspx?Id=" + Vacancies.strGUID, null, false);
                                if (!string.IsNullOrEmpty(paySlips))
                                {
                                    NSUserDefaults.StandardUserDefaults.SetString(paySlips, "Payslips");
                                    Intent i = new Intent(this, typeof(PaySlipView));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                    return;
                                }
                                paySlips = NSUserDefaults.StandardUserDefaults.StringForKey("Payslips");
                                if (!string.IsNullOrEmpty(paySlips))
                                {
                                    Intent i = new Intent(this, typeof(PaySlipView));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                    return;
                                }
                                Toast.MakeText(this, "No Current payslips", ToastLength.Short).Show();
                            }
                        }
                        else if (Vacancies.nAgency != 3088)
                        {
                            // For other agencies facebookB opens profile or Social for 3139, a
                            // referral contact for 3121 when allowed, a follow contact or the
                            // Twitter profile for 3018, 3054 and 3075, and otherwise the contact
                            // categories.
                            if (Vacancies.nAgency == 3139)
                            {
                                Intent i = null;
                                if (Vacancies.signedin)
                                {
                                    i = new Intent(this, typeof(profilesettings));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(Social));
                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (Vacancies.nAgency == 3121 && Vacancies.ballowed)
                            {
                                datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Refer a Friend'").FirstItem;
                                if (c != null)
                                {
                                    Vacancies.ContactID = c.ContactID;
                                    StartActivity(typeof(ContactItem));
                                }
                            }
                            else if (Vacancies.nAgency == 3018 || Vacancies.nAgency == 3054 || Vacancies.nAgency == 3075)
                            {
                                datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Follow Us'").FirstItem;
                                if (c != null)
                                {
                                    Vacancies.ContactID = c.ContactID;
                                    StartActivity(typeof(ContactItem));
                                }
                                else
                                {
                                    string url = "https://twitter.com/" + (Vacancies.Twitter.Replace("from:", ""));
                                    Intent myIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                                    StartActivity(myIntent);
                                }
                            }
                            else
                            {
                                Intent i = new Android.Content.Intent(this, typeof(ContactCatlist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                    };
                    // contactB is wired only for specific agencies on these layouts. For agency
                    // 3088 it opens messages when signed in and the contact categories otherwise.
                    if (Vacancies.nAgency == 3088)
                    {
                        cb = FindViewById<ImageButton>(Resource.Id.contactB);
                        cb.Click += delegate
                        {
                            Intent i;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(MessageActivity));
                            }
                            else
                            {
                                i = new Intent(this, typeof(ContactCatlist));
                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        };
                    }
                    else if (Vacancies.nAgency == 3101)
                    {
                        // For agency 3101 contactB opens a fixed timesheet web page in the
                        // browser.
                        cb = FindViewById<ImageButton>(Resource.Id.contactB);
                        cb.Click += delegate
                        {
                            string url = "https://timesheets.example/mobile";
                            Intent myIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                            StartActivity(myIntent);
                        };
                    }
                    else if (Vacancies.nAgency == 3009)
                    {
                        cb = FindViewById<ImageButton>(Resource.Id.contactB);
                        cb.Click += delegate
                        {
                            // Flips strPrefix, which the handler keeps between taps. From "" or
                            // "B" the first tap gives "W", the next gives "", then "W" again.
                            if (strPrefix == "W")
                            {
                                strPrefix = "";
                            }
                            else
                            {
                                strPrefix = "W";
                            }
                            // Slots 11 to 16 are released, then only slots 11 to 15 are reloaded
                            // with the new prefix, so contactB's own image is not reloaded.
                            for (int n = 11; n < 17; n++)
                            {
                                if (Vacancies.images[n] != null)
                                {
                                    Vacancies.images[n].Recycle();
                                    Vacancies.images[n] = null;
                                }
                            }
                            helper.LayoutView4(this, Resource.Id.imageButton0, strPrefix + "btnMain0.png", 11);
                            helper.LayoutView4(this, Resource.Id.imageButton1, strPrefix + "btnMain1.png", 12);
                            helper.LayoutView4(this, Resource.Id.twitterB, strPrefix + "btnMain2.png", 13);
                            helper.LayoutView4(this, Resource.Id.emailB, strPrefix + "btnMain3.png", 14);
                            helper.LayoutView4(this, Resource.Id.facebookB, strPrefix + "btnMain4.png", 15);
                        };
                    }
                    else if (Vacancies.nAgency == 3258 || Vacancies.nAgency == 3122 || Vacancies.nAgency == 3085 || Vacancies.nAgency == 3117 || Vacancies.nAgency == 3101 ||
                        Vacancies.nAgency == 3075 || Vacancies.nAgency == 3100 || Vacancies.nAgency == 3105 || Vacancies.nAgency == 3104 || Vacancies.nAgency == 3102 ||
                        Vacancies.nAgency == 3063 || Vacancies.nAgency == 3094 || Vacancies.nAgency == 3121)
                    {
                        // For the listed agencies contactB opens the "Follow Us" contact page when
                        // it exists.
                        cb = FindViewById<ImageButton>(Resource.Id.contactB);
                        cb.Click += delegate
                        {
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Follow Us'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                StartActivity(typeof(ContactItem));
                            }
                        };
                    }
                    else if (Vacancies.nAgency == 3157)
                    {
                        // For agency 3157 contactB opens documents when signed in and LoginView or
                        // Social otherwise.
                        cb = FindViewById<ImageButton>(Resource.Id.contactB);
                        cb.Click += delegate
                        {
                            Intent i;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(MyDocuments));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        };
                    }
                    break;
                // Layout 10 wires text views instead of image buttons. The "current vacancies"
                // view anchors the bv badge and the news view anchors the nv badge.
                case 10:
                    TextView txt = FindViewById<TextView>(Resource.Id.current);
                    Vacancies.ib = txt;
                    txt.Click += delegate
                    {
                        Intent i = new Android.Content.Intent(this, typeof(joblist));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    txt = FindViewById<TextView>(Resource.Id.appscurrent);

                    txt.Click += delegate
                    {
                        Intent i = new Android.Content.Intent(this, typeof(jobapps));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    txt = FindViewById<TextView>(Resource.Id.news);
                    txt.Click += delegate
                    {

                        // News opens the category list when there is more than one category,
                        // otherwise the single category's stories; with no category nothing
                        // happens.
                        if (CSObject<datamap.NewCat>.All().CountFast > 1)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(newslist));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else
                        {
                            if (CSObject<datamap.NewCat>.All().CountFast > 0)
                            {
                                Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                Intent i = new Android.Content.Intent(this, typeof(storylist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }

                        }
                    };
                    Vacancies.nb = txt;
                    txt = FindViewById<TextView>(Resource.Id.profile);
                    txt.Click += delegate
                    {
                        Intent i = null;
                        if (Vacancies.signedin)
                        {
                            i = new Intent(this, typeof(profilesettings));
                        }
                        else if (Vacancies.bLoginView)
                        {
                            i = new Intent(this, typeof(LoginView));
                        }
                        else
                        {
                            i = new Intent(this, typeof(Social));

                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    txt = FindViewById<TextView>(Resource.Id.about);

                    txt.Click += delegate
                    {
                        Intent i = new Android.Content.Intent(this, typeof(ContactCatlist));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    break;
                // Layouts 2 and 8 share handlers. Agency 3065 maps the buttons to a PAYE
                // calculator, a "Coming Soon." message, news and expenses, while 3022 and the rest
                // open the job list, availability or applications, and contacts.
                case 2:
                case 8:
                    ib = FindViewById<ImageButton>(Resource.Id.imageButton0);
                    Vacancies.ib = ib;
                    ib.Click += delegate
                    {
                        Intent i = null;
                        if (Vacancies.nAgency == 3065)
                        {
                            i = new Intent(this, typeof(payecalculator));
                        }
                        else
                        {
                            i = new Android.Content.Intent(this, typeof(joblist));
                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    ib2 = FindViewById<ImageButton>(Resource.Id.imageButton1);
                    ib2.Click += delegate
                    {
                        if (Vacancies.nAgency == 3065)
                        {
                            // The message uses dialog 1, and the return skips the rest of the
                            // handler.
                            showCustomDialog("Coming Soon.");
                            return;
                        }

                        if (Vacancies.nAgency == 3022)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(availability));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);

                        }
                        else
                        {
                            Intent i = new Android.Content.Intent(this, typeof(jobapps));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);

                        }
                    };

                    tb = FindViewById<ImageButton>(Resource.Id.twitterB);
                    tb.Click += delegate
                    {

                        if (Vacancies.nAgency == 3065)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(newslist));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else
                        if (Vacancies.nAgency == 3022)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(jobapps));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else
                        {
                            Intent i = new Android.Content.Intent(this, typeof(ContactCatlist));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }

                    };

                    eb = FindViewById<ImageButton>(Resource.Id.emailB);
                    eb.Click += delegate
                    {

                        if (Vacancies.nAgency == 3065)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(Expenses));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                            return;
                        }

                        // All agencies other than 3065 reach this point: profile settings when
                        // signed in, otherwise LoginView or Social.
                        Intent i1 = null;
                        if (Vacancies.signedin)
                        {
                            i1 = new Intent(this, typeof(profilesettings));
                        }
                        else if (Vacancies.bLoginView)
                        {
                            i1 = new Intent(this, typeof(LoginView));
                        }
                        else
                        {
                            i1 = new Intent(this, typeof(Social));

                        }
                        i1.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i1);


                    };
                    break;
                // Layout 33 has nine buttons, most of them needing sign-in. Signed-out taps go to
                // LoginView or Social according to bLoginView.
                case 33:
                    ib = FindViewById<ImageButton>(Resource.Id.imageButton0);
                    Vacancies.ib = ib;
                    ib.Click += delegate
                    {
                        Intent i = new Android.Content.Intent(this, typeof(IndustrySelection));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    ib2 = FindViewById<ImageButton>(Resource.Id.imageButton1);
                    ib2.Click += delegate
                    {
                        // These locals are declared outside the worker lambda, which captures
                        // them. Each tap's lambda uses its own copies because they are declared
                        // inside this click handler.
                        string strAvail;
                        Intent i;
                        connex.Availability rq;

                        if (Vacancies.signedin)

                        {
                            // Same diary flow as above: fetch or use the stored copy, deserialize
                            // into bookings, open NewAvailability.
                            ProgressDialog progress = ProgressDialog.Show(this, "My Diary", "Checking and Fetching, please wait.");
                            ThreadPool.QueueUserWorkItem(o =>
                            {
                            strAvail = "";
                            if (Vacancies.Synced)
                            {
                                rq = new connex.Availability();
                                rq.command = "all";
                                rq.candidate_guid = Vacancies.strGUID;
                                rq.username = "YOUR_USERNAME";
                                rq.password = "YOUR_PASSWORD";
                                rq.agency_guid = Vacancies.agency_guid;
                                strAvail = Vacancies.SendJson("https://bookings.example/json.aspx", JsonConvert.SerializeObject(rq), 30000);
                                progress.Dismiss();
                                if (string.IsNullOrEmpty(strAvail))
                                {
                                    Vacancies.Synced = true;
                                    strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                    if (string.IsNullOrEmpty(strAvail))
                                    {
                                        return;
                                    }

                                }
                                else
                                {
                                    Vacancies.StoreAvail(strAvail);

                                }
                            }
                            else
                            {
                                strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                Vacancies.bEnteredNoSync = true;
                                if (string.IsNullOrEmpty(strAvail))
                                {
                                    progress.Dismiss();
                                    return;
                                }

                            }

                            Vacancies.bookings = JsonConvert.DeserializeObject<connex.Availability>(strAvail);

                            i = new Intent(this, typeof(NewAvailability));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            this.StartActivity(i);
                            progress.Dismiss();
                            });
                            // Returning right after queuing the work keeps the signed-out redirect
                            // below from also running.
                            return;

                        }
                        if (Vacancies.bLoginView)
                        {
                            i = new Intent(this, typeof(LoginView));
                        }
                        else
                        {
                            i = new Intent(this, typeof(Social));

                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        this.StartActivity(i);
                    };


                    tb = FindViewById<ImageButton>(Resource.Id.twitterB);
                    tb.Click += delegate
                    {
                        Intent i;
                        if (Vacancies.signedin)
                        {
                            i = new Intent(this, typeof(MyDocuments));
                            // Documents open with the title extra "Register". imageButton7 below
                            // opens the same screen with "TIMESHEETS".
                            i.PutExtra("Title", "Register");
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                            return;

                        }
                        i = new Intent(this, typeof(Social));
                        if (Vacancies.bLoginView)
                        {
                            i = new Intent(this, typeof(LoginView));
                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);


                    };

                    eb = FindViewById<ImageButton>(Resource.Id.emailB);
                    eb.Click += delegate
                    {


                        Intent i;
                        if (Vacancies.signedin)
                        {
                            i = new Intent(this, typeof(profilesettings));
                            // Signed-in users get profile settings, or Profile when bLoginView is
                            // set.
                            if (Vacancies.bLoginView)
                            {
                                i = new Intent(this, typeof(Profile));
                            }
                        }
                        else if (Vacancies.bLoginView)
                        {
                            i = new Intent(this, typeof(LoginView));
                        }
                        else
                        {
                            i = new Intent(this, typeof(Social));

                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);


                    };


                    fb = FindViewById<ImageButton>(Resource.Id.facebookB);
                    fb.Click += delegate
                    {
                        Intent i;
                        if (Vacancies.signedin)
                        {
                            i = new Intent(this, typeof(MessageActivity));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                            return;
                        }
                        i = new Intent(this, typeof(Social));
                        if (Vacancies.bLoginView)
                        {
                            i = new Intent(this, typeof(LoginView));
                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };

                    cb = FindViewById<ImageButton>(Resource.Id.contactB);
                    cb.Click += delegate
                    {
                        // The callback screen is the default. Signed-out users get LoginView or
                        // Social instead, and because the flags were set on the first intent the
                        // replacement starts without them.
                        Intent i = new Android.Content.Intent(this, typeof(CallBackInfo));
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        if (!Vacancies.signedin)
                        {
                            if (Vacancies.bLoginView)
                            {
                                i = new Intent(this, typeof(LoginView));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));
                            }
                        }

                        this.StartActivity(i);
                    };
                    FindViewById<ImageButton>(Resource.Id.imageButton6).Click += delegate
                    {
                        if (Vacancies.signedin)
                        {
                            // Signed-in users open the "_Refer a friend" contact page when it
                            // exists.
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='_Refer a friend'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                StartActivity(typeof(ContactItem));
                            }
                        }
                        else
                        {
                            Intent i = new Intent(this, typeof(Social));
                            if (Vacancies.bLoginView)
                            {
                                i = new Intent(this, typeof(LoginView));
                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                    };
                    FindViewById<ImageButton>(Resource.Id.imageButton7).Click += delegate
                    {
                        Intent i;
                        if (Vacancies.signedin)
                        {
                            i = new Intent(this, typeof(MyDocuments));
                            i.PutExtra("Title", "TIMESHEETS");
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                            return;
                        }
                        i = new Intent(this, typeof(Social));
                        if (Vacancies.bLoginView)
                        {
                            i = new Intent(this, typeof(LoginView));
                        }
                        i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                        StartActivity(i);
                    };
                    FindViewById<ImageButton>(Resource.Id.imageButton8).Click += delegate
                    {
                        // On devices that are not phones the number is shown as text in dialog 1.
                        // On phones a confirmation dialog is built here, so it is neither a
                        // managed dialog nor tracked by currentDialog.
                        if (!Vacancies.IsPhone(this))
                        {
                            showCustomDialog("Please Call +441632960000");
                        }
                        else
                        {
                            Android.App.AlertDialog.Builder builder3 = new Android.App.AlertDialog.Builder(this);

                            builder3.SetMessage(Resource.String.OppMessage);
                            builder3.SetPositiveButton(Resource.String.Call, delegate (object a, DialogClickEventArgs b)
                            {
                                datamap.Agency ag = CSObject<datamap.Agency, int>.ReadSafe(Vacancies.nAgency);
                                var uri = Android.Net.Uri.Parse("tel:+441632960000");
                                var intent = new Intent(Intent.ActionCall);
                                intent.SetData(uri);
                                StartActivity(intent);
                            });
                            builder3.SetNegativeButton(Resource.String.Cancel, delegate (object a, DialogClickEventArgs b)
                            {
                            });
                            builder3.Create();
                            builder3.Show();
                        }

                    };
                    break;
                // Layout 3. A signed-in agency 3221 user sees opportunities on imageButton0 and
                // gets no bv badge on that button.
                case 3:
                    ib = FindViewById<ImageButton>(Resource.Id.imageButton0);
                    Vacancies.ib = ib;
                    if(Vacancies.nAgency == 3221 && Vacancies.signedin)
                    {
                        Vacancies.ib = null;
                    }
                    ib.Click += delegate
                    {
                        if (Vacancies.nAgency == 3221 && Vacancies.signedin)
                        {
                            Intent i = new Intent(this, typeof(OpportunityActivity));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                            return;
                        }
                        // For agency 3132 imageButton0 runs the diary flow for signed-in users and
                        // the login flow otherwise. Both paths return before the job routing
                        // below.
                        if (Vacancies.nAgency == 3132)
                        {
                            if (Vacancies.signedin)

                            {

                           
                                ProgressDialog progress = ProgressDialog.Show(this, "My Diary", "Checking and Fetching, please wait.");
                                ThreadPool.QueueUserWorkItem(o =>
                                {
                                string strAvail = "";
                                if (Vacancies.Synced)
                                {
                                    connex.Availability rq = new connex.Availability();
                                    rq.command = "all";
                                    rq.candidate_guid = Vacancies.strGUID;
                                    rq.username = "YOUR_USERNAME";
                                    rq.password = "YOUR_PASSWORD";
                                    rq.agency_guid = Vacancies.agency_guid;
                                    strAvail = Vacancies.SendJson("https://bookings.example/json.aspx", JsonConvert.SerializeObject(rq), 30000);
                                    progress.Dismiss();
                                    if (string.IsNullOrEmpty(strAvail))
                                    {
                                        Vacancies.Synced = true;
                                        strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                        if (string.IsNullOrEmpty(strAvail))
                                        {
                                            return;
                                        }

                                    }
                                    else
                                    {
                                        Vacancies.StoreAvail(strAvail);

                                    }
                                }
                                else
                                {
                                    strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                    Vacancies.bEnteredNoSync = true;
                                    if (string.IsNullOrEmpty(strAvail))
                                    {
                                        progress.Dismiss();
                                        return;
                                    }

                                }

                                Vacancies.bookings = JsonConvert.DeserializeObject<connex.Availability>(strAvail);

                                Intent i = new Intent(this, typeof(NewAvailability));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                this.StartActivity(i);
                                progress.Dismiss();
                                });
                                return;


                            }
                            else
                            {
                                Intent i = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }

                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                this.StartActivity(i);
                                return;

                            }
                        }
                        // Job routing for everyone else: search for 3082, industry selection for a
                        // fixed group, otherwise the category list or search by category count.
                        if (Vacancies.nAgency == 3082)
                        {
                            Intent i = new Intent(this, typeof(search));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else if(Vacancies.nAgency == 3267 || Vacancies.nAgency == 3263 || Vacancies.nAgency == 3004 || Vacancies.nAgency == 3108 || Vacancies.nAgency == 3086 || Vacancies.nAgency == 3090 ||
                                Vacancies.nAgency == 3008)
                        {
                            Android.Content.Intent i = new Android.Content.Intent(this, typeof(IndustrySelection));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else
                        {
                            if (CSObject<datamap.JobCat>.All().CountFast > 1)
                            {
                                Android.Content.Intent i = new Android.Content.Intent(this, typeof(joblist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {
                                Android.Content.Intent i = new Android.Content.Intent(this, typeof(search));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                    };
                    ib2 = FindViewById<ImageButton>(Resource.Id.imageButton1);
                    // For agency 3132 imageButton1 is the job button, so it anchors the bv badge.
                    if (Vacancies.nAgency == 3132)
                    {
                        Vacancies.ib = ib2;
                    }
                    ib2.Click += delegate
                    {
                        // imageButton1 routing: login or availability for 3245, messages for 3050,
                        // a training contact for 3172, jobs for 3132, documents for 3142, the
                        // diary for bAvailable or the listed agencies, news for 3092, availability
                        // for another group, and job applications otherwise.
                        if (Vacancies.nAgency == 3245)
                        {
                            if (!Vacancies.signedin)
                            {
                                Intent i = new Android.Content.Intent(this, typeof(LoginView));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {
                                Intent i = new Android.Content.Intent(this, typeof(BorneAvail));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                        else if (Vacancies.nAgency == 3050)
                        {
                            if (Vacancies.signedin)
                            {

                                Intent i = new Intent(this, typeof(MessageActivity));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);

                            }
                            else
                            {

                                showCustomDialog("Please Login to see your messages.", 9);

                            }
                        }
                        else if (Vacancies.nAgency == 3172)
                        {
                            string BName = "Online Training Courses";
                            // The title here is a fixed string with no quotes, put straight into
                            // the query.
                            datamap.Contact cm = CSObject<datamap.Contact>.All().Where("Title ='" + BName + "'").FirstItem;
                            if (cm != null)
                            {
                                Vacancies.ContactID = cm.ContactID;
                                this.StartActivity(typeof(ContactItem));

                            }

                        }
                        else
                        if (Vacancies.nAgency == 3132)
					    {
                            Vacancies.ib = ib2;
                            Intent i;

                            if (CSObject<datamap.JobCat>.All().CountFast > 1)
                            {
                                i = new Android.Content.Intent(this, typeof(joblist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {
                                i = new Android.Content.Intent(this, typeof(search));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
					    }
					    else if (Vacancies.nAgency == 3142)
					    {
                            Intent i;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(MyDocuments));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);

                            }
                            else
                            {

                                i = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }

                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);

                            }

                        }
                        else if (Vacancies.bAvailable || Vacancies.nAgency == 3240 || Vacancies.nAgency == 3198 ||
                            Vacancies.nAgency == 3155 || Vacancies.nAgency == 3059 ||
                            Vacancies.nAgency == 3168 || Vacancies.nAgency == 3144 || Vacancies.nAgency == 3097 ||
                            Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141 || Vacancies.nAgency == 3140 || Vacancies.nAgency == 3196)
                        {
                            if (Vacancies.signedin)
                            {

                                // Same diary flow as the other buttons, shared by every agency in
                                // the group above.
                                ProgressDialog progress = ProgressDialog.Show(this, "My Diary", "Checking and Fetching, please wait.");
                                ThreadPool.QueueUserWorkItem(o =>
                                {
                                string strAvail = "";
                                if (Vacancies.Synced)
                                {
                                    connex.Availability rq = new connex.Availability();
                                    rq.command = "all";
                                    rq.candidate_guid = Vacancies.strGUID;
                                    rq.username = "YOUR_USERNAME";
                                    rq.password = "YOUR_PASSWORD";
                                    rq.agency_guid = Vacancies.agency_guid;
                                    strAvail = Vacancies.SendJson("https://bookings.example/json.aspx", JsonConvert.SerializeObject(rq), 30000);
                                    progress.Dismiss();
                                    if (string.IsNullOrEmpty(strAvail))
                                    {
                                        Vacancies.Synced = true;
                                        strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                        if (string.IsNullOrEmpty(strAvail))
                                        {
                                            return;
                                        }

                                    }
                                    else
                                    {
                                        Vacancies.StoreAvail(strAvail);

                                    }
                                }
                                else
                                {
                                    strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                    Vacancies.bEnteredNoSync = true;
                                    if (string.IsNullOrEmpty(strAvail))
                                    {
                                        progress.Dismiss();
                                        return;
                                    }

                                }

                                Vacancies.bookings = JsonConvert.DeserializeObject<connex.Availability>(strAvail);

                                Intent i = new Intent(this, typeof(NewAvailability));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                this.StartActivity(i);
                                progress.Dismiss();
                                });
                                return;


                            }
                            else
                            {
                                Intent i = null;
                                // Signed-out users of 3251 and 3252 go to Profile. Others go to
                                // LoginView or Social.
                                if (Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252)
                                {
                                    i = new Intent(this, typeof(Profile));
                                }
                                else if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(Social));
                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                        else if (Vacancies.nAgency == 3092)
                        {
                            if (CSObject<datamap.NewCat>.All().CountFast > 1)
                            {
                                Intent i = new Android.Content.Intent(this, typeof(newslist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {
                                if (CSObject<datamap.NewCat>.All().CountFast > 0)
                                {
                                    Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                    Intent i = new Android.Content.Intent(this, typeof(storylist));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }

                            }
                        }
                        else if (Vacancies.nAgency == 3263 || Vacancies.nAgency == 3144 || Vacancies.nAgency == 3148 || Vacancies.nAgency == 3090 || Vacancies.nAgency == 3062)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(availability));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else
                        {


                            Intent i = new Android.Content.Intent(this, typeof(jobapps));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                    };


                    tb = FindViewById<ImageButton>(Resource.Id.twitterB);
                    eb = FindViewById<ImageButton>(Resource.Id.emailB);
                    // For agency 3092 imageButton1 is the news button, so it anchors the nv badge.
                    if (Vacancies.nAgency == 3092)
                    {
                        Vacancies.nb = ib2;
                    }
                    // twitterB and emailB handlers depend on agency. Each branch attaches its own
                    // pair of handlers, and several also set the nv anchor to whichever of the two
                    // opens news.
                    if (Vacancies.nAgency == 3008 || Vacancies.nAgency == 3038 || Vacancies.nAgency == 3035)
                    {
                        eb.Click += delegate
                        {
                            Intent i = new Android.Content.Intent(this, typeof(newslist));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        };
                        Vacancies.nb = eb;
                        tb.Click += delegate
                        {
                            Intent i = null;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(profilesettings));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(Profile));
                                }
                            }
                            else if (Vacancies.bLoginView)
                            {
                                i = new Intent(this, typeof(LoginView));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));

                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        };
                    }
                    else if (Vacancies.nAgency == 3168)
                    {
                        // For agency 3168 twitterB opens documents or Social, and emailB is the
                        // news button and badge anchor.
                        tb.Click += delegate
                        {
                            Intent i = null;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(MyDocuments));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        };
                        eb.Click += delegate
                        {
                            if (CSObject<datamap.NewCat>.All().CountFast > 1)
                            {
                                Intent i = new Android.Content.Intent(this, typeof(newslist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                            {
                                Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                Intent i = new Android.Content.Intent(this, typeof(storylist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        };
                        Vacancies.nb = eb;
                    }
                    else if (Vacancies.nAgency == 3280)
                    {
                        // For agency 3280 twitterB opens messages or LoginView and anchors the nv
                        // badge. A signed-out tap without bLoginView does nothing.
                        Vacancies.nb = tb;
                        tb.Click += delegate
                        {
                            if (Vacancies.signedin)
                            {
                                Intent i = new Intent(this, typeof(MessageActivity));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (Vacancies.bLoginView)
                            {
                                Intent i = new Intent(this, typeof(LoginView));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        };
                        eb.Click += delegate
                        {
                            Intent i = null;
                            if (Vacancies.signedin)
                            {
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(Profile));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(profilesettings));
                                }
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        };
                    }
                    else if (Vacancies.nAgency == 3269 || Vacancies.nAgency == 3240 || Vacancies.nAgency == 3198 || Vacancies.nAgency == 3118 || Vacancies.nAgency == 3141 || Vacancies.nAgency == 3140 ||
                        Vacancies.nAgency == 3196 || Vacancies.nAgency == 3283)
                    {
                        // For this group twitterB opens documents or the login flow, and emailB
                        // opens Profile or profile settings for signed-in users.
                        tb.Click += delegate
                        {
                            if (Vacancies.signedin)
                            {
                                Intent i = new Intent(this, typeof(MyDocuments));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else
                            {
                                Intent i = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }

                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        };
                        eb.Click += delegate
                        {
                            Intent i = null;
                            if (Vacancies.signedin)
                            {
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(Profile));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(profilesettings));
                                }
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        };
                    }
                    else if (Vacancies.nAgency == 3091 || Vacancies.nAgency == 3092)
                    {
                        // For 3091 and 3092 twitterB opens availability. emailB opens a referral
                        // contact for 3092 and profile or login for 3091.
                        tb.Click += delegate
                        {
                            Intent i = new Android.Content.Intent(this, typeof(availability));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        };
                        if (Vacancies.nAgency == 3092)
                        {
                            eb.Click += delegate
                            {
                                datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Refer a Colleague'").FirstItem;
                                if (c != null)
                                {
                                    Vacancies.ContactID = c.ContactID;
                                    StartActivity(typeof(ContactItem));
                                }
                            };
                        }
                        else
                        {
                            eb.Click += delegate
                            {
                                Intent i = null;
                                if (Vacancies.signedin)
                                {
                                    i = new Intent(this, typeof(profilesettings));
                                }
                                else if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(Social));

                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            };
                        }
                    }
                    else
                    {
                        // Remaining layout-3 agencies: twitterB goes to news views, documents,
                        // contact pages or the news list by agency, and most branches make
                        // twitterB the nv anchor.
                        if (Vacancies.nAgency == 3098)
                        {
                            tb.Click += delegate
                            {
                                Intent i = new Android.Content.Intent(this, typeof(NewsViews));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            };
                        }
                        else if (Vacancies.nAgency == 3155)
                        {
                            tb.Click += delegate
                            {
                                if (Vacancies.ballowed)
                                {
                                    Intent i = new Intent(this, typeof(MyDocuments));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                                else if (CSObject<datamap.NewCat>.All().CountFast > 1)
                                {
                                    Intent i = new Android.Content.Intent(this, typeof(newslist));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                                else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                                {
                                    Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                    Intent i = new Android.Content.Intent(this, typeof(storylist));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                            };
                            Vacancies.nb = tb;
                        }
                        else if (Vacancies.nAgency == 3245)
                        {
                            tb.Click += delegate
                            {
                                // This query uses "Title = 'Contact'" with FirstOrDefault, unlike
                                // the FirstItem lookups elsewhere.
                                datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title = 'Contact'").FirstOrDefault();
                                if (c != null)
                                {
                                    Vacancies.ContactID = c.ContactID;
                                    StartActivity(typeof(ContactItem));
                                }
                            };
                        }
                        else if (Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252)
                        {
                            tb.Click += delegate
                            {
                                datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Follow Us'").FirstItem;
                                if (c != null)
                                {
                                    Vacancies.ContactID = c.ContactID;
                                    StartActivity(typeof(ContactItem));
                                }
                            };
                        }
                        else if (Vacancies.nAgency == 3082)
                        {
                            tb.Click += delegate
                            {
                                if (Vacancies.signedin)
                                {
                                    Intent i = new Intent(this, typeof(MyDocuments));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                                else if (CSObject<datamap.NewCat>.All().CountFast > 1)
                                {
                                    Intent i = new Android.Content.Intent(this, typeof(newslist));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                                else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                                {
                                    Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                    Intent i = new Android.Content.Intent(this, typeof(storylist));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                            };
                            // For agency 3082 twitterB anchors the nv badge only when the user is
                            // signed out at creation time, since signed-in taps open documents
                            // instead of news.
                            if (!Vacancies.signedin)
                            {
                                Vacancies.nb = tb;
                            }
                        }
                        else
                        {
                            tb.Click += delegate
                            {
                                if (CSObject<datamap.NewCat>.All().CountFast > 1)
                                {
                                    Intent i = new Android.Content.Intent(this, typeof(newslist));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                                else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                                {
                                    Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                    Intent i = new Android.Content.Intent(this, typeof(storylist));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                }
                            };
                            Vacancies.nb = tb;
                        }
                        // emailB opens a referral contact for 3090 and 3263. Otherwise, in order:
                        // messages for signed-in 3221, profile or LoginView for 3245, then the
                        // general profile or login rule.
                        if (Vacancies.nAgency == 3090 || Vacancies.nAgency == 3263)
                        {
                            eb.Click += delegate
                            {
                                datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Refer a Colleague'").FirstItem;
                                if (c != null)
                                {
                                    Vacancies.ContactID = c.ContactID;
                                    StartActivity(typeof(ContactItem));
                                }
                            };
                        }
                        else
                        {
                            eb.Click += delegate
                            {
                                Intent i = null;
                                if (Vacancies.nAgency == 3221 && Vacancies.signedin)
                                {
                                    i = new Intent(this, typeof(MessageActivity));
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                    return;
                                }
                                if (Vacancies.nAgency == 3245)
                                {
                                    if (Vacancies.signedin)
                                    {
                                        i = new Intent(this, typeof(profilesettings));
                                    }
                                    else
                                    {
                                        i = new Intent(this, typeof(LoginView));
                                    }
                                    i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                    StartActivity(i);
                                    return;
                                }
                                if (Vacancies.signedin)
                                {
                                    i = new Intent(this, typeof(profilesettings));
                                    if (Vacancies.bLoginView)
                                    {
                                        i = new Intent(this, typeof(Profile));
                                    }
                                }
                                else if (Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252)
                                {
                                    i = new Intent(this, typeof(Profile));
                                }
                                else if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(Social));

                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            };
                        }
                    }


                    fb = FindViewById<ImageButton>(Resource.Id.facebookB);
                    // For agency 3198 facebookB is the news button and anchors the nv badge.
                    if (Vacancies.nAgency == 3198)
                    {
                        Vacancies.nb = fb;
                    }
                    // facebookB routing: Profile for signed-in 3221, documents or Social for 3008,
                    // news for 3198, the diary for 3142, the picture screen for 3086, otherwise
                    // the contact categories.
                    fb.Click += delegate
                    {
                        if (Vacancies.nAgency == 3221 && Vacancies.signedin)
                        {
                            Intent i = new Intent(this, typeof(Profile));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                            return;
                        }
                        if (Vacancies.nAgency == 3008)
                        {
                            Intent i;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(MyDocuments));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));
                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else if (Vacancies.nAgency == 3198)
                        {
                            if (CSObject<datamap.NewCat>.All().CountFast > 1)
                            {
                                Intent i = new Android.Content.Intent(this, typeof(newslist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                            else if (CSObject<datamap.NewCat>.All().CountFast > 0)
                            {
                                Vacancies.NewsCatID = CSObject<datamap.NewCat>.ReadFirst("").CatID;
                                Intent i = new Android.Content.Intent(this, typeof(storylist));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                        else if (Vacancies.nAgency == 3142)
                        {
                            if (Vacancies.signedin)
                            {
                                // Same diary flow as the other buttons. This branch has no return
                                // after queuing, but nothing follows it in the handler.
                                ProgressDialog progress = ProgressDialog.Show(this, "My Diary", "Checking and Fetching, please wait.");
                                ThreadPool.QueueUserWorkItem(o =>
                                {
                                string strAvail = "";
                                if (Vacancies.Synced)
                                {
                                    connex.Availability rq = new connex.Availability();
                                    rq.command = "all";
                                    rq.candidate_guid = Vacancies.strGUID;
                                    rq.username = "YOUR_USERNAME";
                                    rq.password = "YOUR_PASSWORD";
                                    rq.agency_guid = Vacancies.agency_guid;
                                    strAvail = Vacancies.SendJson("https://bookings.example/json.aspx", JsonConvert.SerializeObject(rq), 30000);
                                    progress.Dismiss();
                                    if (string.IsNullOrEmpty(strAvail))
                                    {
                                        Vacancies.Synced = true;
                                        strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                        if (string.IsNullOrEmpty(strAvail))
                                        {
                                            return;
                                        }

                                    }
                                    else
                                    {
                                        Vacancies.StoreAvail(strAvail);

                                    }
                                }
                                else
                                {
                                    strAvail = NSUserDefaults.StandardUserDefaults.StringForKey("NewAvail");
                                    Vacancies.bEnteredNoSync = true;
                                    if (string.IsNullOrEmpty(strAvail))
                                    {
                                        progress.Dismiss();
                                        return;
                                    }

                                }

                                Vacancies.bookings = JsonConvert.DeserializeObject<connex.Availability>(strAvail);

                                Intent i = new Intent(this, typeof(NewAvailability));
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                this.StartActivity(i);
                                progress.Dismiss();
                                });
                            }
                            else
                            {
                                Intent i = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                                i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                                StartActivity(i);
                            }
                        }
                        else if (Vacancies.nAgency == 3086)
                        {
                            if (Vacancies.signedin)
                            {
                                NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                                Intent i = new Intent(this, typeof(takepic));
                                StartActivity(i);
                            }
                            else
                            {
                                showCustomDialog("Please Login to send a picture.", 9);
                            }
                        }
                        else
                        {
                            Intent i = new Android.Content.Intent(this, typeof(ContactCatlist));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                    };
                    // contactB routing is checked in order, so an agency that matches an early
                    // branch never reaches the V1, bSocial or Twitter fallbacks below.
                    cb = FindViewById<ImageButton>(Resource.Id.contactB);
                    cb.Click += delegate
                    {
                        if (Vacancies.nAgency == 3283)
                        {
                            Intent i = null;

                            if (Vacancies.signedin)
                                i = new Intent(this, typeof(MessageActivity));
                            else
                            {
                                i = new Intent(this, typeof(Social));
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }

                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);

                        }
                        else if (Vacancies.nAgency == 3221 && Vacancies.signedin)
                        {
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='_Refer a colleague'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                StartActivity(typeof(ContactItem));

                            }
                        }
                        else if (Vacancies.nAgency == 3008)
                        {
                            Intent i = new Android.Content.Intent(this, typeof(CallBackInfo));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            if (!Vacancies.signedin)
                            {
                                if (Vacancies.bLoginView)
                                {
                                    i = new Intent(this, typeof(LoginView));
                                }
                                else
                                {
                                    i = new Intent(this, typeof(Social));
                                }
                            }

                            this.StartActivity(i);
                        }
                        else if (Vacancies.nAgency == 3198)
                        {
                            Android.Content.Intent i = new Android.Content.Intent(this, typeof(ContactCatlist));
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else if (Vacancies.nAgency == 3168)
                        {
                            Intent i = null;
                            if (Vacancies.signedin)
                            {
                                i = new Intent(this, typeof(profilesettings));
                            }
                            else if (Vacancies.bLoginView)
                            {
                                i = new Intent(this, typeof(LoginView));
                            }
                            else
                            {
                                i = new Intent(this, typeof(Social));

                            }
                            i.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                            StartActivity(i);
                        }
                        else if (Vacancies.nAgency == 3090 || Vacancies.nAgency == 3263)
                        {
                            if (Vacancies.signedin)
                            {
                                NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                                Intent i = new Intent(this, typeof(takepic));
                                StartActivity(i);
                            }
                            else
                            {
                                showCustomDialog("Please Login to send a picture.", 9);
                            }
                        }
                        else if (Vacancies.V1 || Vacancies.nAgency == 3004 || Vacancies.nAgency == 3240 || Vacancies.nAgency == 3280)
                        {
                            // Opens the "Follow Us" contact page when there is one, otherwise the
                            // agency's Twitter profile in the browser.
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Follow Us'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                StartActivity(typeof(ContactItem));

                            }
                            else
                            {
                                string url = "https://twitter.com/" + (Vacancies.Twitter.Replace("from:", ""));
                                Intent myIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                                StartActivity(myIntent);
                            }
                        }
                        else if (Vacancies.nAgency == 3091)
                        {
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Refer a Candidate'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                StartActivity(typeof(ContactItem));

                            }
                        }
                        else if (Vacancies.nAgency == 3251 || Vacancies.nAgency == 3252 || Vacancies.nAgency == 3038 || Vacancies.nAgency == 3196 || Vacancies.nAgency == 3050)
                        {
                            // Uses the first office telephone of the agency record: a plain
                            // message on devices that are not phones, the call dialog (id 3) on
                            // phones.
                            datamap.Agency ag = CSObject<datamap.Agency, int>.ReadSafe(Vacancies.nAgency);
                            if (!Vacancies.IsPhone(this))
                            {
                                showCustomDialog("Please Ring " + ag.Offices[0].Telephone);
                            }
                            else
                            {
                                shownumber("Call " + ag.Offices[0].Telephone);
                            }
                        }
                        else if (Vacancies.nAgency == 3172)
                        {
                            string BName = "Contact Us";
                            datamap.Contact cm = CSObject<datamap.Contact>.All().Where("Title ='" + BName + "'").FirstItem;
                            if (cm != null)
                            {
                                Vacancies.ContactID = cm.ContactID;
                                this.StartActivity(typeof(ContactItem));

                            }
                        }
                        else if (Vacancies.bSocial)
                        {
                            datamap.Contact c = CSObject<datamap.Contact>.All().Where("Title ='Follow Us'").FirstItem;
                            if (c != null)
                            {
                                Vacancies.ContactID = c.ContactID;
                                StartActivity(typeof(ContactItem));

                            }
                        }
                        else
                        {
                            // Final fallback: the agency's Twitter profile, with any "from:"
                            // prefix removed.
                            string url = "https://twitter.com/" + (Vacancies.Twitter.Replace("from:", ""));
                            Intent myIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                            StartActivity(myIntent);
                        }

                    };
                    break;
                case 4:
                    break;
            }
            // Badges are created only when the database file exists at this point. Each BadgeView
            // is attached to the view that the handler switch stored in Vacancies.ib, nb or ob.
            if (File.Exists(path))
            {
                // When bSwitch is set, SelectVert runs and Bad is set before the badge counts are
                // computed.
                if (Vacancies.bSwitch)
                {
                    Vacancies.SelectVert();
                    Vacancies.Bad = true;
                }

                Vacancies.GetBadge();

                string newBadge = "";
                // The bv badge shows nBadge on the view in Vacancies.ib, padded as elsewhere, and
                // is shown only when the count is not zero.
                Vacancies.bv = new BadgeView(this, Vacancies.ib, BadgeView.DEFAULT_BADGE_COLOR);
                newBadge = Vacancies.nBadge.ToString();
                if (Vacancies.nBadge < 10)
                    newBadge = " " + newBadge + " ";
                Vacancies.bv.Text = newBadge;
                if (Vacancies.nBadge != 0)
                {
                    Vacancies.bv.show();
                }
                // Layout 2 gets no nv badge. Every other layout attaches one to Vacancies.nb
                // showing newBadge.
                if (Vacancies.nLayout != 2)
                {

                    Vacancies.nv = new BadgeView(this, Vacancies.nb, BadgeView.DEFAULT_BADGE_COLOR);
                    newBadge = Vacancies.newBadge.ToString();
                    if (Vacancies.newBadge < 10)
                        newBadge = " " + newBadge + " ";
                    Vacancies.nv.Text = newBadge;
                    if (Vacancies.newBadge != 0)
                    {
                        Vacancies.nv.show();
                    }
                }
                // Only agency 3188 gets the third badge, on Vacancies.ob, showing oBadge.
                if (Vacancies.nAgency == 3188)
                {
                    Vacancies.ov = new BadgeView(this, Vacancies.ob, BadgeView.DEFAULT_BADGE_COLOR);
                    newBadge = Vacancies.oBadge.ToString();
                    if (Vacancies.oBadge < 10)
                        newBadge = " " + newBadge + " ";
                    Vacancies.ov.Text = newBadge;
                    if (Vacancies.oBadge != 0)
                    {
                        Vacancies.ov.show();
                    }

                }

            }
            // A collection is forced after the image and bitmap work above.
            System.GC.Collect();
            // A message saved under "last_msg" in the app's private preferences is shown once. It
            // is removed and committed before display, so a later OnCreate does not show it again.
            var prefs = GetSharedPreferences(PackageName, FileCreationMode.Private);
            String savedMessage = prefs.GetString("last_msg", "");
            if (!string.IsNullOrEmpty(savedMessage))
            {
                var prefEdit = prefs.Edit();
                prefEdit.Remove("last_msg");
                prefEdit.Commit();
                // Upper-casing makes the http and https search ignore case. Character positions in
                // the upper-cased copy are used on the original text, which works while
                // upper-casing keeps the length.
                var messageUpper = savedMessage.ToUpper();

                int posl = messageUpper.IndexOf("HTTP://");
                if (posl == -1)
                    posl = messageUpper.IndexOf("HTTPS://");
                // A message without a link is shown in plain dialog 1, and OnCreate ends there.
                if (posl == -1)
                {
                    showCustomDialog(savedMessage);
                    return;
                }
                strLink = savedMessage.Substring(posl);
                posl = strLink.IndexOf(" ");
                if (posl != -1)
                    strLink = strLink.Substring(0, posl);
                dialogMessage = savedMessage;
                // Dialog 5 shows the whole message and opens strLink when its positive button is
                // pressed.
                ShowDialog(5);
            }
        }
    }
   }
