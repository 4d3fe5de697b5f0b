/*
 * Shows the signed-in user's CVs in a list, in one of two modes chosen by the Select intent extra.
 * In management mode, three action rows come before the CVs: upload a file, pick a CV through the
 * Dropbox chooser, and start the authdrop screen. In that mode, tapping a CV asks whether to
 * delete it. In selection mode, tapping a CV asks whether to apply with it to the job in
 * Vacancies.strJobRef. Both questions use the shared message dialog, whose OK handler reads the ID
 * and nPos stored at tap time. After a server change, the CV list is fetched again, cached in
 * CV.json and stored in Vacancies.myCV.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using MonoDroid.Dialog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace belreria
{
    [Activity(Label = "Your CVs")]
    public class CVList : ActivityA
    {
        /// <summary>
        /// Holds the message dialog that was last prepared, so dismissDialog can close it before
        /// another message is shown.
        /// </summary>
        protected Dialog currentDialog;
        /// <summary>
        /// Holds the text for the next dialog. It is set by showCustomDialog and applied to
        /// MESSAGE_DIALOG in OnPrepareDialog.
        /// </summary>
        private string dialogMessage;
        protected const int MESSAGE_DIALOG = 2;
        /// <summary>
        /// Holds the rows given to the adapter. In management mode the first three are action rows
        /// with ID -1, and the user's CVs follow them.
        /// </summary>
        List<CVItem> CVItems;
        CVListAdapter listAdapter;
        Dropins.Chooser.Android.DBChooser chooser;
        /// <summary>
        /// This is the request code used to launch the Dropbox chooser and checked again in
        /// OnActivityResult.
        /// </summary>
        private const int dropboxRequest = 0;
        /// <summary>
        /// These are the CV ID and list position of the row tapped last, which the MESSAGE_DIALOG
        /// OK handler reads. Both stay -1 until a CV row is tapped.
        /// </summary>
        int ID = -1, nPos = -1;
        /// <summary>
        /// True means management mode (upload, link, delete), and false means choosing a CV to
        /// apply with.
        /// </summary>
        bool bMode = true;
        /// <summary>
        /// Each dialog is created once per id and reused, so dialog 1 takes dialogMessage only when
        /// it is first created, while MESSAGE_DIALOG has its text replaced in OnPrepareDialog every
        /// time it is shown.
        /// </summary>
        protected override Dialog OnCreateDialog(int id)
        {
            Android.App.AlertDialog.Builder builder;
            switch (id)
            {
                case 1:
                    builder = new Android.App.AlertDialog.Builder(this);
                    builder.SetMessage(dialogMessage);
                    builder.SetPositiveButton(Resource.String.OK, (sender, args) =>
                    {
                    });
                    return builder.Create();
                case MESSAGE_DIALOG:
                    builder = new Android.App.AlertDialog.Builder(this);
                    // This text is replaced in OnPrepareDialog before the dialog appears.
                    builder.SetMessage("                                 ");

                    builder.SetPositiveButton(Resource.String.OK, (sender, args) =>
                    {
                        Console.WriteLine("OK");
                        string response;
                        // In selection mode, OK sends the application. The URL-encoded job
                        // reference, the stored CV ID and the filters from Vacancies.SendFilters
                        // are posted to applyjob.
                        if (!bMode)
                        {
                            response = Vacancies.uploadWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=applyjob&GUID=" + Vacancies.strGUID + "&DeviceMD5=" + Vacancies.DeviceId +
                            "&Ref=" + System.Web.HttpUtility.UrlEncode(Vacancies.strJobRef) + "&CVID=" + ID.ToString(), "Filters", Vacancies.SendFilters(), false);
                            string strMessage = "Communication Error, Please try again.";
                            Vacancies.Success = false;
                            // With an empty response, Vacancies.strMessage gets the communication
                            // error and Success stays false.
                            if (!string.IsNullOrEmpty(response))
                            {
                                // Any reply that parses sets the thank-you text, and a non-zero
                                // errorCode replaces it with the server's errorMessage.
                                datamap.statusresult1 status1 = JsonConvert.DeserializeObject<datamap.statusresult1>(response);

                                strMessage = "Thank you\nYour application has been received.";
                                if (status1.errorCode != 0)
                                    strMessage = status1.errorMessage;
                                else
                                {
                                    // After a successful application the job status list is
                                    // fetched again, so the stored applications include the new
                                    // one.
                                    string cache = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=jobstatus&GUID=" + Vacancies.strGUID, null, false);
                                    if (!string.IsNullOrEmpty(cache))
                                    {
                                        datamap.statusresult status = JsonConvert.DeserializeObject<datamap.statusresult>(cache);
                                        if (status.errorCode == 0)
                                        {
                                            Vacancies.Success = true;
                                            if(status.data!= null && status.data.Count>0)
                                            {
                                                // Each returned JOBID is replaced by the value the
                                                // local job table gives for it. Entries that end up
                                                // as 0 are removed in the next loop.
                                                foreach( datamap.retap aapp in status.data)
                                                {
                                                    string strSelect = "select jobid from job where jobID='{0}'";
                                                    int jobID=aapp.JOBID;
                                                    int val=Vici.CoolStorage.CSDatabase.GetScalar<int>(string.Format(strSelect, jobID.ToString()));
                                                    aapp.JOBID = val;
                                                }
                                                // The loop runs backwards so RemoveAt does not shift
                                                // entries that have not been checked yet. For
                                                // example, with JOBIDs [5, 0, 7], index 1 is removed
                                                // and 5 and 7 remain.
                                                for (int cnt = status.data.Count - 1; cnt >= 0; cnt--)
                                                {
                                                    if (status.data[cnt].JOBID == 0)
                                                        status.data.RemoveAt(cnt);
                                                }
                                            }
                                            // The filtered status is cached in App.json and
                                            // becomes the current Vacancies.status.
                                            StreamWriter sw = new StreamWriter(Path.Combine(Vacancies.strPath, "App.json"));
                                            sw.Write(JsonConvert.SerializeObject(status));
                                            sw.Close();
                                            Vacancies.status = status;
                                        }
                                    }
                                }
                            }
                            // The outcome text and the applied flag are left in Vacancies and the
                            // screen closes. Success is true only when the jobstatus fetch also
                            // returned errorCode 0.
                            Vacancies.strMessage = strMessage;
                            Vacancies.bApplied = true;
                            Finish();
                            return;
                        }
                        // In management mode, OK deletes the CV with the stored ID. Only a
                        // non-empty reply leads to fetching the list again and removing the row.
                        string result = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=deletecv&GUID=" + Vacancies.strGUID + 
                            "&ID=" + ID.ToString(), null, false);
                        if (!string.IsNullOrEmpty(result))
                        {
                            result = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + Vacancies.strGUID, null, false);
                            if (!string.IsNullOrEmpty(result))
                            {
                                datamap.cvresult cv = JsonConvert.DeserializeObject<datamap.cvresult>(result);
                                if (cv.errorCode == 0)
                                {
                                    Vacancies.myCV = cv;
                                    StreamWriter sw = new StreamWriter(Path.Combine(Vacancies.strPath, "CV.json"));
                                    sw.Write(result);
                                    sw.Close();
                                }
                            }
                            // The tapped row is removed from the adapter whenever a position was
                            // recorded, even if the list fetch that comes before it failed.
                            if(nPos!=-1)
                            { 
                                listAdapter.items.RemoveAt(nPos);
                                listAdapter.NotifyDataSetChanged();
                            }
                        }
                    });

                    builder.SetNegativeButton(Resource.String.Cancel, (sender, args) =>
                    {
                        Console.WriteLine("Close");
                    });

                    return builder.Create();
            }
            return base.OnCreateDialog(id);
        }

        /// <summary>
        /// This runs before every showing, so MESSAGE_DIALOG always shows the latest dialogMessage
        /// and is remembered as currentDialog.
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
        /// Closes any message dialog that is showing, stores the text and shows dialog i. With i =
        /// 1, the notice dialog keeps the text it had when it was first created.
        /// </summary>
        protected void showCustomDialog(String text, int i)
        {
            dismissDialog();
            dialogMessage = text;
            ShowDialog(i);
        }

        /// <summary>
        /// This overload always shows MESSAGE_DIALOG, with OK and Cancel buttons.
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
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            Vacancies.Menus(menu);
            return true;
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            // Vacancies.DoMenu handles the chosen item with -1 as its last argument, and this
            // screen then closes.
            Vacancies.DoMenu(this, id, -1);
            Finish();
            return true;
        }
        /// <summary>
        /// Picks up a CV that was added while this screen was in the background. FileAdded 1
        /// appends the last CV in Vacancies.myCV. FileAdded 2 appends it only if it is named
        /// "LinkedIn Profile" and no row has that title yet. The flag then goes back to 0, so each
        /// addition is applied once.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (Vacancies.FileAdded != 0)
            {
                if (Vacancies.myCV != null)
                {
                    datamap.CV data1 = Vacancies.myCV.data[Vacancies.myCV.data.Count - 1];
                    if (Vacancies.FileAdded == 2)
                    {
                        if (data1.name == "LinkedIn Profile" && listAdapter.items.Find(x => x.title == data1.name) == null)
                            listAdapter.items.Add(new CVItem(data1.name, data1.ID));
                    }
                    else if (Vacancies.FileAdded == 1)
                        listAdapter.items.Add(new CVItem(data1.name, data1.ID));
                    listAdapter.NotifyDataSetChanged();
                }
                Vacancies.FileAdded = 0;
            }

        }
        /// <summary>
        /// Handles the chooser result. Any result other than Ok ends here. Otherwise the chosen
        /// file's direct link and name are posted to Vacancies.strDrop together with the user's
        /// GUID, and then the CV list is fetched again.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode != dropboxRequest)
                base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode != Result.Ok) { return; }

            Dropins.Chooser.Android.DBChooser.Result resultChooser = new Dropins.Chooser.Android.DBChooser.Result(data);
            string name = resultChooser.Name;
            string strUrl = resultChooser.Link.ToString();
            Vacancies.uploadWeb2(Vacancies.strDrop, new string[] { "data", "name", "GUID" }, new string[] { strUrl, name, Vacancies.strGUID }, true);
            string result = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + Vacancies.strGUID, null, false);
            if (!string.IsNullOrEmpty(result))
            {
                datamap.cvresult cv = JsonConvert.DeserializeObject<datamap.cvresult>(result);
                if (cv.errorCode == 0)
                {
                    Vacancies.myCV = cv;
                    StreamWriter sw = new StreamWriter(Path.Combine(Vacancies.strPath, "CV.json"));
                    sw.Write(result);
                    sw.Close();
                }
            }
            // The new CV is taken as the last entry; if the refetch failed the previous last CV is
            // already listed and is not added again.
            if (Vacancies.myCV != null)
            {
                datamap.CV dataCV = Vacancies.myCV.data[Vacancies.myCV.data.Count - 1];
                if (listAdapter.items.Find(x => x.ID == dataCV.ID) == null)
                    listAdapter.items.Add(new CVItem(dataCV.name, dataCV.ID));
                listAdapter.NotifyDataSetChanged();
            }
        }
        protected override void OnCreate(Bundle bundle)
        {
            // Below API level 11 the title bar is hidden.
            if ((int)Build.VERSION.SdkInt < 11)
                this.RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.cvlist);
            chooser = new Dropins.Chooser.Android.DBChooser(Vacancies.dropboxAppKey);
            Caption = "Your CVs";
            // A missing Select extra comes back as null, which is not "false", so bMode becomes
            // false. Only an explicit "false" gives management mode.
            if(Intent.GetStringExtra("Select") != "false")
            {
                bMode = false;
            }
            if (!bMode)
                Caption = "Please select a CV";
            base.OnCreate(bundle);
            Vacancies.SetBackGround(Window.PeekDecorView(), null);
            CVItems = new List<CVItem>();
            if (bMode)
            {
                CVItems.Add(new CVItem("Upload CV", -1));
                CVItems.Add(new CVItem("Add Dropbox CV", -1));
                CVItems.Add(new CVItem("Authorise LinkedIn", -1));
            }
            // If the user is not signed in, the screen closes at once. The action rows have been
            // added by then, but no list has been built.
            if (!Vacancies.signedin)
            {
                Finish();
                return;
            }
            // The server is asked for the list only when Vacancies.myCV holds no cached list. A
            // reply with errorCode 0 is also written to CV.json.
            if (Vacancies.myCV == null)
            {
                string result = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + Vacancies.strGUID, null, false);
                if (!string.IsNullOrEmpty(result))
                {
                    datamap.cvresult cv = JsonConvert.DeserializeObject<datamap.cvresult>(result);
                    if (cv.errorCode == 0)
                    {
                        Vacancies.myCV = cv;
                        StreamWriter sw = new StreamWriter(Path.Combine(Vacancies.strPath, "CV.json"));
                        sw.Write(result);
                        sw.Close();
                    }
                }
            }
            if (Vacancies.myCV != null)
            {
                foreach (datamap.CV data in Vacancies.myCV.data)
                {
                    CVItems.Add(new CVItem(data.name, data.ID));
                }
            }
            listAdapter = new CVListAdapter(this, CVItems, bMode);
            ListView listView = FindViewById<ListView>(Resource.Id.listview);
            // With table views on, list dividers are removed.
            if (Vacancies.bTableViews)
                listView.DividerHeight = 0;
            listView.Adapter = listAdapter;

            listView.ItemClick += listView_ItemClick;
        }

        /// <summary>
        /// The async handler is started without being awaited, so the click handler returns while a
        /// file pick or upload is still running.
        /// </summary>
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            listView_ItemClickAsync(this, e);
        }

        private async System.Threading.Tasks.Task listView_ItemClickAsync(object sender, AdapterView.ItemClickEventArgs e)
        {
            // In management mode, positions 0 to 2 are the action rows and higher positions are
            // CVs. In selection mode, every position is a CV.
            int position = e.Position;
            if (bMode)
            {
                if (position == 0)
                {
                    try
                    {
                        // The picker is limited to images, PDF, plain text and Word documents. A
                        // cancelled pick returns null and the handler ends.
                        var file = await Plugin.FilePicker.CrossFilePicker.Current.PickFile(new string[] 
                        {
                            "image/*",
                            "application/pdf",
                            "text/plain",
                            "application/msword",
                            "application/vnd.openxmlformats-officedocument.wordprocessingml.document"
                        });

                        if (file == null)
                            return;

                        Console.WriteLine("File name chosen: " + file.FileName);
                        Console.WriteLine("File data: " + System.Text.Encoding.UTF8.GetString(file.DataArray));
                        // The file is uploaded from its path with WebClient.UploadFile, and the
                        // escaped file name goes into the addcv query. An empty reply ends the
                        // handler.
                        System.Net.WebClient wClient=new System.Net.WebClient ();
                        string sUrl = Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=addcv&GUID=" + Vacancies.strGUID+ "&FileName=" + Uri.EscapeDataString(file.FileName) + "&EC=1";
                        byte[] bytes= wClient.UploadFile (sUrl, file.FilePath);
                        string response = System.Text.Encoding.UTF8.GetString(bytes);
                        if (string.IsNullOrEmpty(response))
                            return;
                        response = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=listcvs&GUID=" + Vacancies.strGUID, null, false);
                        if (string.IsNullOrEmpty(response))
                            return;
                        datamap.cvresult cv = JsonConvert.DeserializeObject<datamap.cvresult>(response);
                        // On success the new list is cached, and FileAdded is set to 1 so that
                        // OnResume appends the newest CV to the list.
                        if (cv.errorCode == 0)
                        {
                            StreamWriter sw = new StreamWriter(Path.Combine(Vacancies.strPath, "CV.json"));
                            sw.Write(response);
                            sw.Close();
                            Vacancies.FileAdded = 1;
                            Vacancies.myCV = cv;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any failure while picking or uploading is only written to the console.
                        Console.WriteLine("Exception choosing file: " + ex.ToString());
                    }
                }
                else if (position == 1)
                {
                    // The Dropbox chooser is launched only on API level 12 or above. Older devices
                    // see notice dialog 1 instead.
                    if ((int)Build.VERSION.SdkInt < 12)
                        showCustomDialog("Sorry. Not supported on Android verions below 3.1",1);
                    else
                        chooser.ForResultType(Dropins.Chooser.Android.DBChooser.ResultType.DirectLink).Launch(this, dropboxRequest);
                }
                else if(position ==2)
                {
                    Intent intent = new Intent(this, typeof(authdrop));
                    intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask);
                    StartActivity(intent);
                }
                else
                {
                    // For a CV row, its ID and position are stored before the question is shown,
                    // because the dialog's OK handler reads them.
                    var item = listAdapter.GetItemAtPosition(position);
                    nPos = position;
                    ID = item.ID;
                    showCustomDialog("Delete CV " + item.title + "?");
                }
            }
            else
            {
                var item = listAdapter.GetItemAtPosition(position);
                nPos = position;
                ID = item.ID;
                // One agency ID gets a fixed confirmation text, and all others get a question that
                // names the CV.
                if(Vacancies.nAgency==3267)
                    showCustomDialog("Apply Now\nClick OK to confirm");
                else
                    showCustomDialog("Apply with " + item.title + "?");
            }
        }
    }

}
