/*
 * Lets the user capture a photo or video, or pick an existing image, and then uploads the chosen
 * file to a web endpoint built from values in Vacancies; a second activity lists the contacts of
 * one category. In takepic, OnCreate reads the "Take" integer from NSUserDefaults, and only when
 * it is 0 does it prepare the agency folder and show dialog 1. Each dialog button launches an
 * external activity and sets "Take" to 1, and some upload outcomes set it back to 0.
 * OnActivityResult routes results by request code: picked images go through ProcessPick and
 * ProcessPick2, and captures go through TakePick, all of them resolving a filesystem path with
 * GetRealPathFromURI before uploading on a pool thread. tigers shows the contacts of the category
 * titled "_Save Wild Tigers" and opens a detail or list screen on tap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Vici.CoolStorage;
using datamap;
using System.Net;
using System.IO;
using Android.Text;
using Android.Util;
using Android.Text.Method;
using Android.Text.Style;
using System.Diagnostics;

namespace belreria
{
	[Activity(Label="takepic")]
	public class takepic : ActivityA
	{

        /// <summary>
        /// Folder that captured photos and videos are written into. CreateDirectoryForPictures sets
        /// it, and leaves it as it was when no agency row is found.
        /// </summary>
        private Java.IO.File _dir;
        /// <summary>
        /// Target file of the current capture: the capture intent writes to it and OnActivityResult
        /// reads it back. It is saved under the "file" key so that it outlives recreation of the
        /// activity.
        /// </summary>
        private Java.IO.File _file;
        /// <summary>
        /// Name of the last launched capture or pick, made from a new GUID plus ".png" or ".mp4",
        /// so no capture overwrites an earlier file in _dir.
        /// </summary>
        private string strFileName;

        /// <summary>
        /// Request codes passed to StartActivityForResult. The switch in OnActivityResult matches
        /// PickImageId and TakeImageId, and photo and video capture both use TakeImageId.
        /// </summary>
        public const int PickImageId = 1000;
        public const int TakeImageId = 2000;
        public const int ReceiptImageId = 3000;

        /// <summary>
        /// Builds the chooser for dialog id 1 and passes other ids to the base class. Each button
        /// sets "Take" to 1 once its intent is started, or to 0 if building or starting it throws.
        /// Because OnCreate opens the chooser only on 0, a later OnCreate does not reopen it while
        /// an external activity is pending.
        /// </summary>
        protected override Dialog OnCreateDialog(int id)
        {
            if (id == 1)
            {
                var ab = new AlertDialog.Builder(this);
                // When Vacancies.nAgency is 3082, the message leaves out video and the Video
                // button further down is not added.
                if (Vacancies.nAgency == 3082)
                {
                    ab.SetMessage("Do you want to take or pick a picture?");
                }
                else
                {
                    ab.SetMessage("Do you want to video, take or pick a picture?");
                }
                ab.SetPositiveButton(Resource.String.Take, delegate
                {
                    try
                    {
                        var intent = new Intent(MediaStore.ActionImageCapture);

                        intent.AddFlags(ActivityFlags.SingleTop);
                        intent.AddFlags(ActivityFlags.ReorderToFront);

                        strFileName = string.Format("{0}.png", System.Guid.NewGuid());
                        _file = new Java.IO.File(_dir, strFileName);

                        // ExtraOutput makes the camera app write the full image to _file instead
                        // of returning only a thumbnail in the result intent. OnActivityResult
                        // later looks for the file at this same path.
                        intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(_file));

                        StartActivityForResult(intent, takepic.TakeImageId);

                        NSUserDefaults.StandardUserDefaults.SetInt(1, "Take");

                    }
                    catch (Exception)
                    {
                        NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                    }
                });
                if (Vacancies.nAgency != 3082)
                {
                    ab.SetNeutralButton(Resource.String.Video, delegate
                    {
                        try
                        {
                            var intent = new Intent(MediaStore.ActionVideoCapture);

                            intent.AddFlags(ActivityFlags.SingleTop);
                            intent.AddFlags(ActivityFlags.ReorderToFront);

                            strFileName = string.Format("{0}.mp4", System.Guid.NewGuid());
                            _file = new Java.IO.File(_dir, strFileName);

                            intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(_file));
                            // ExtraVideoQuality 1 asks the capture app for high quality, where 0
                            // means low.
                            intent.PutExtra(MediaStore.ExtraVideoQuality, 1);

                            // Video results share TakeImageId, so OnActivityResult handles them
                            // with the photo code, and TakePick tells the two apart only by the
                            // ".mp4" in the path.
                            StartActivityForResult(intent, takepic.TakeImageId);

                            NSUserDefaults.StandardUserDefaults.SetInt(1, "Take");

                        }
                        catch (Exception)
                        {
                            NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                        }
                    });
                }
                ab.SetNegativeButton(Resource.String.Pick, delegate
                {

                    try
                    {
                        // Create an intent to start the Android Image picker
                        strFileName = string.Format("{0}.png", System.Guid.NewGuid());
                        var pickImageIntent = new Intent(Intent.ActionGetContent, MediaStore.Images.Media.ExternalContentUri);
                        pickImageIntent.SetType("image/*");
                        // Call our activity that was registered  to handle Intents that capture an image/File.
                        StartActivityForResult(Intent.CreateChooser(pickImageIntent, "Pick Picture"), PickImageId);
                        NSUserDefaults.StandardUserDefaults.SetInt(1, "Take");

                    }
                    catch (Exception)
                    {
                        NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                    }
                });
                return ab.Create();
            }
            return base.OnCreateDialog(id);
        }

        /// <summary>
        /// Asks the package manager which activities can handle an image-capture intent;
        /// MatchDefaultOnly keeps only those that accept implicit intents. Returns true when at
        /// least one matches.
        /// </summary>
        private bool IsThereAnAppToTakePictures()
        {
            var intent = new Intent(MediaStore.ActionImageCapture);
            IList<Android.Content.PM.ResolveInfo> availableActivities =
                PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        /// <summary>
        /// Reads the Agency row for Vacancies.nAgency and points _dir at a folder named after the
        /// agency. The folder sits under the public Documents directory, or under the root of
        /// external storage if building that path throws. Missing folders, parents included, are
        /// created by Mkdirs; with no agency row nothing changes.
        /// </summary>
        private void CreateDirectoryForPictures()
        {
            var agency = Vici.CoolStorage.CSObject<datamap.Agency, int>.ReadSafe(Vacancies.nAgency);

            if (agency != null)
            {
                try
                {
                    _dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), agency.Name);
                }
                catch
                {
                    _dir = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory, agency.Name);
                }
                if (!_dir.Exists())
                {
                    _dir.Mkdirs();
                }
            }
        }

        /// <summary>
        /// Handler-shaped entry that opens the same chooser dialog that OnCreate shows.
        /// </summary>
        private void TakeAPicture(object sender, EventArgs eventArgs)
        {
            ShowDialog(1);
        }


		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
            // A screen recreated while the camera is open gets back the file the camera writes.
            if (bundle != null && bundle.GetString("file") != null)
                _file = new Java.IO.File(bundle.GetString("file"));

            // The value stays -1 when reading "Take" throws, and then neither the folder nor the
            // chooser is set up. Only 0 opens the chooser, so a screen recreated while a capture
            // or pick is pending (flag 1) just waits for OnActivityResult.
            int take = -1;
            try
            {
                take = NSUserDefaults.StandardUserDefaults.IntForKey("Take");
            }
            catch(Exception)
            {
				var builder = new AlertDialog.Builder(this);
				builder.SetMessage("Key");
				builder.SetPositiveButton(Android.Resource.String.Ok, delegate
                {
                });
				builder.Show();
            }
            try
            {
                // The folder has to exist before the chooser appears, because the Take and Video
                // buttons build _file inside _dir.
                if (take == 0)
                    CreateDirectoryForPictures();
            }
            catch(Exception)
            {
				var builder = new AlertDialog.Builder(this);
				builder.SetMessage("Directory");
				builder.SetPositiveButton(Android.Resource.String.Ok, delegate
                {
                });
				builder.Show();

            }
            try
            {
                // If no installed app handles image capture, no chooser is shown and the screen
                // stays open without a dialog.
                if (take == 0)
                    if (IsThereAnAppToTakePictures())
                        ShowDialog(1);
            }
            catch (Exception ex)
            {
				var builder = new AlertDialog.Builder(this);
				builder.SetMessage(ex.Message);
				builder.SetPositiveButton(Android.Resource.String.Ok, delegate
                {
                });
				builder.Show();

			}
        }

        /// <summary>
        /// Confirms a picked image before sending it. The intent's Data URI is resolved through
        /// GetRealPathFromURI, falling back to the URI's own path, and the file must exist. Yes
        /// hands the same intent to ProcessPick2, while No or a missing file finishes the activity.
        /// A null intent does nothing.
        /// </summary>
        private void ProcessPick(Intent data)
        {
            /*
             * Called after the intent for Pick Image Finished. The IntentData will have the file you have selected with it.  
             */

            if (data != null)
            {

                var uriString = "";
                Android.Net.Uri uri = null;
                if (data.Data != null)
                {
                    uri = data.Data;
                    uriString = GetRealPathFromURI(uri);
                }
                // A null data.Data leaves uri null and uriString empty, which leads to "File Not
                // Found." below.
                if (string.IsNullOrEmpty(uriString) && uri != null)
                {
                    uriString = uri.Path;
                }

                bool e = System.IO.File.Exists(uriString);
                var builder = new AlertDialog.Builder(this);
                if (e)
                {
                    builder.SetMessage("Send Image?");
                    builder.SetPositiveButton(Resource.String.yes, delegate
                    {
                        ProcessPick2(data);
                    });
                    builder.SetNegativeButton(Resource.String.no, delegate
                    {
                        Finish();
                    });

                    RunOnUiThread(() =>
                        {
                            builder.Show();
                        });

                    return;
                }
                builder.SetMessage("File Not Found.");
                builder.SetPositiveButton(Android.Resource.String.Ok, delegate
                {
                    Finish();
                });
                RunOnUiThread(() =>
                {
                    builder.Show();
                });

            }
        }

        /// <summary>
        /// Resolves the picked image's path again in the same way and uploads it. It shows an
        /// indeterminate progress dialog, posts the file with WebClient.UploadFile on a thread-pool
        /// thread, and goes back to the UI thread through RunOnUiThread for every outcome. A
        /// non-empty response body counts as success and an empty one as failure, and both reset
        /// "Take" to 0; an exception only shows its message.
        /// </summary>
        private void ProcessPick2(Intent data)
        {
            var builder = new AlertDialog.Builder(this);

            if (data != null)
            {

                var uriString = "";
                Android.Net.Uri uri = null;
                if (data.Data != null)
                {
                    uri = data.Data;
                    uriString = GetRealPathFromURI(uri);
                }
                if (string.IsNullOrEmpty(uriString))
                {
                    uriString = uri.Path;
                }
                if (System.IO.File.Exists(uriString))
                {
                    var progress = ProgressDialog.Show(this, "Sending               ", "Please Wait...", true);
                    ThreadPool.QueueUserWorkItem(o =>
                    {
                        WebClient wc = new WebClient();
                        // Vacancies.strAPI is followed directly by the agency number and then the
                        // Request, GUID and type parameters. For example, nAgency 12, GUID "g" and
                        // documenttype 2 give strAPI + "12&Request=SendImage&GUID=g&type=2".
                        string r = Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=SendImage&GUID=" + Vacancies.strGUID + "&type=" + Vacancies.documenttype.ToString();
                        byte[] b = null;
                        try
                        {
                            // UploadFile posts the file as multipart form data and blocks until
                            // the response body arrives, which is why this runs on a pool thread
                            // rather than the UI thread.
                            b = wc.UploadFile(r, uriString);
                        }
                        catch (Exception ex)
                        {
                            // The early return keeps a second message off the same builder.
                            RunOnUiThread(() =>
                                {
                                    progress.Hide();
                                    builder.SetMessage(ex.Message);
                                    builder.SetPositiveButton(Android.Resource.String.Ok,
                                        delegate
                                        {
                                            Finish();
                                        });
                                    builder.Show();
                                });
                            return;
                        }
                        // The response bytes are decoded as UTF-8; a null or empty body takes the
                        // failure branch below.
                        string strResponse = "";
                        if (b != null)
                            strResponse = System.Text.Encoding.UTF8.GetString(b);

                        if (string.IsNullOrEmpty(strResponse))
                        {
                            RunOnUiThread(() =>
                            {
                                progress.Hide();
                                builder.SetMessage("Image Failed To Sent.");
                                builder.SetPositiveButton(Android.Resource.String.Ok,
                                    delegate
                                    {
                                        Finish();
                                    });
                                builder.Show();
 								NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                            });
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                progress.Hide();
                                builder.SetMessage("Your Image has been sent.");
                                builder.SetPositiveButton(Android.Resource.String.Ok,
                                    delegate
                                    {
										// On success, "Take" is reset only when OK is tapped, just
										// before Finish. On an empty response it is reset as soon
										// as the dialog is shown.
										NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                                        Finish();
                                    });
                                builder.Show();
                            });

                        }
                    });
                }
                else
                {
                    builder.SetMessage("File Not Found.");
                    builder.SetPositiveButton(Android.Resource.String.Ok,
                        delegate
                        {
                            Finish();
                        });
                    builder.Show();
                };
            }
        }

        /// <summary>
        /// Uploads a captured photo or video from strPathx, with the same request URL, thread
        /// handling and response rules as ProcessPick2. The dialog text names the media: a path
        /// containing ".mp4" gives "Video has been sent.", and a ".png" path gives "Image has been
        /// sent."
        /// </summary>
        private void TakePick(Intent data, string strPathx)
        {
            var builder = new AlertDialog.Builder(this);

            string strWhat = "Image";
            if (strPathx.IndexOf(".mp4") != -1)
                strWhat = "Video";

            var progress = ProgressDialog.Show(this, "Sending               ", "Please Wait...", true);
            ThreadPool.QueueUserWorkItem(o =>
            {
                WebClient wc = new WebClient();
                string r = Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=SendImage&GUID=" + Vacancies.strGUID + "&type=" + Vacancies.documenttype.ToString();
                byte[] b = null;
                try
                {
                    b = wc.UploadFile(r, strPathx);
                }
                catch (Exception ex)
                {
                    RunOnUiThread(() =>
                        {
                            progress.Hide();
                            builder.SetMessage(ex.Message);
                            builder.SetPositiveButton(Android.Resource.String.Ok,
                                delegate
                                {
                                    Finish();
                                });
                            builder.Show();
                        });
                    return;
                }
                string strResponse = System.Text.Encoding.UTF8.GetString(b);

                if (string.IsNullOrEmpty(strResponse))
                {
                    RunOnUiThread(() =>
                    {
                        progress.Hide();
                        builder.SetMessage(strWhat + " Failed To Sent.");
                        builder.SetPositiveButton(Android.Resource.String.Ok,
                            delegate
                            {
                                Finish();
                            });
                        builder.Show();
                        NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                    });
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        progress.Hide();
                        builder.SetMessage(strWhat + " has been sent.");
                        builder.SetPositiveButton(Android.Resource.String.Ok,
                            delegate
                            {
                                Finish();
                            });
                        // "Take" returns to 0 on both empty and non-empty responses before the
                        // dialog appears; an upload exception leaves it unchanged.
                        NSUserDefaults.StandardUserDefaults.SetInt(0, "Take");
                        builder.Show();
                    });

                }
            });

        }

        /// <summary>
        /// Any result other than Ok, such as a cancelled camera or picker, finishes the activity.
        /// Picked images go to ProcessPick. Captures are found through _file and confirmed with a
        /// "Send" dialog before TakePick uploads them.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode != Result.Ok)
            {
                Finish();
                return;
            }
            switch (requestCode)
            {
                case PickImageId:
                    ProcessPick(data);
                    break;

                case TakeImageId:
                    var AlertBuilder = new AlertDialog.Builder(this);

                    Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    // _file is set in the dialog handlers, or from the saved state if the
                    // activity was recreated while the camera was open.
                    Android.Net.Uri contentUri = Android.Net.Uri.FromFile(_file);

                    var strPathx = GetRealPathFromURI(contentUri);
                    if (string.IsNullOrEmpty(strPathx))
                    {
                        strPathx = contentUri.Path;
                    }
                    // The file exists only if the capture app actually wrote to the ExtraOutput
                    // location; otherwise the user sees "File Not Found." and the activity
                    // finishes.
                    if (System.IO.File.Exists(strPathx))
                    {
                        AlertBuilder.SetMessage("Send");
                        AlertBuilder.SetPositiveButton(Resource.String.yes, delegate
                        {
                            TakePick(data, strPathx);
                        });
                        AlertBuilder.SetNegativeButton(Resource.String.no, delegate
                        {
                            Finish();
                        });
                        AlertBuilder.Show();
                    }
                    else
                    {
                        AlertBuilder.SetMessage("File Not Found.");
                        AlertBuilder.SetPositiveButton(Android.Resource.String.Ok, delegate
                        {
                            Finish();
                        });
                        AlertBuilder.Show();
                    }

                    break;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Stores _file's path under "file", which OnCreate reads back, so a capture result still
        /// finds its file if the activity was destroyed while the camera ran.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            if (_file != null)
                outState.PutString("file", _file.Path);
        }

        #region Image Pick Section
        /// <summary>
        /// Maps a content or document URI to a filesystem path. Before API 19 it queries the URI's
        /// data column directly. From 19 on, it resolves only document URIs that do not come from
        /// the external-storage provider: download ids through the public downloads content URI,
        /// and media ids through the MediaStore table named by the id's prefix. Every branch that
        /// yields null or empty falls back to uri.Path.
        /// </summary>
        public string GetRealPathFromURI(Android.Net.Uri uri)
        {
            bool isKitKat = (int)Build.VERSION.SdkInt >= 19;

            string filePath = "";
            if (!isKitKat)
            {
                filePath = GetPathToImage(uri);
            }
            else if (DocumentsContract.IsDocumentUri(this, uri) && !IsExternalStorageDocument(uri))
            {
                if (IsDownloadsDocument(uri) && long.TryParse(DocumentsContract.GetDocumentId(uri), out long nDocId))
                {
                    // Only numeric download ids are looked up; ids with a prefix fall back to
                    // uri.Path.
                    Android.Net.Uri contentUri = ContentUris.WithAppendedId(Android.Net.Uri.Parse("content://downloads/public_downloads"), nDocId);
                    filePath = GetDataColumn(this, contentUri, null, null);
                }
                else if (IsMediaDocument(uri))
                {
                    var docId = DocumentsContract.GetDocumentId(uri);
                    // Media document ids have the form "type:id". For example, "image:42" gives
                    // type "image" and selectionArgs {"42"}, which are queried against the
                    // external images table with "_id=?".
                    string[] split = docId.Split(':');
                    string type = split[0];

                    Android.Net.Uri contentUri = null;
                    if ("image".Equals(type))
                    {
                        contentUri = MediaStore.Images.Media.ExternalContentUri;
                    }
                    else if ("video".Equals(type))
                    {
                        contentUri = MediaStore.Video.Media.ExternalContentUri;
                    }
                    else if ("audio".Equals(type))
                    {
                        contentUri = MediaStore.Audio.Media.ExternalContentUri;
                    }

                    string selection = "_id=?";
                    string[] selectionArgs = new string[]
                    {
                        split[1]
                    };

                    filePath = GetDataColumn(this, contentUri, selection, selectionArgs);
                    // If the typed table has no matching row, the same id is tried once more in
                    // the internal video table.
                    if (string.IsNullOrEmpty(filePath))
                    {
                        contentUri = MediaStore.Video.Media.InternalContentUri;
                        filePath = GetDataColumn(this, contentUri, selection, selectionArgs);
                    }
                }
            }
            if (string.IsNullOrEmpty(filePath))
                filePath = uri.Path;
            return filePath;
        }

        /// <summary>
        /// Returns the "_data" column of the first row that matches selection, or null when the
        /// query gives no cursor or no rows. The cursor is closed in finally, including when the
        /// value is returned early. GetColumnIndexOrThrow throws if the provider has no such
        /// column.
        /// </summary>
        private string GetDataColumn(Android.Content.Context context, Android.Net.Uri uri, string selection, string[] selectionArgs)
        {
            ICursor cursor = null;
            string column = "_data";
            string[] projection = { column };

            try
            {
                cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null);
                if (cursor != null && cursor.MoveToFirst())
                {
                    int index = cursor.GetColumnIndexOrThrow(column);
                    return cursor.GetString(index);
                }
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
            return null;
        }

        /// <summary>
        /// These authority checks tell which documents provider issued a URI, and
        /// GetRealPathFromURI uses them to choose how to look it up.
        /// </summary>
        private bool IsExternalStorageDocument(Android.Net.Uri uri)
        {
            return "com.android.externalstorage.documents".Equals(uri.Authority);
        }

        private bool IsDownloadsDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.downloads.documents".Equals(uri.Authority);
        }

        private bool IsMediaDocument(Android.Net.Uri uri)
        {
            return "com.android.providers.media.documents".Equals(uri.Authority);
        }

        private bool IsGooglePhotosUri(Android.Net.Uri uri)
        {
            return "com.google.android.apps.photos.content".Equals(uri.Authority);
        }

        /// <summary>
        /// Queries contentUri for the MediaStore data column and returns the first row's value. It
        /// returns null when there is no cursor, no rows or any exception, and closes the cursor in
        /// every case.
        /// </summary>
        public string GetPathToImage(Android.Net.Uri contentUri)
        {
            ICursor cursor = null;
            try
            {
                string[] qry = { MediaStore.Images.Media.InterfaceConsts.Data };
                cursor = this.ContentResolver.Query(contentUri, qry, null, null, null);

                if (cursor != null && cursor.Count > 0)
                {
                    cursor.MoveToFirst();
                    int idx = cursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Data);
                    return cursor.GetString(idx);
                }
                else
                    return null;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
        }

        #endregion

    }
    /// <summary>
    /// Lists the contacts of the category titled "_Save Wild Tigers", ordered by the "Date-"
    /// expression. The options menu is shared through Vacancies, and tapping a row opens a detail
    /// or list screen.
    /// </summary>
    [Activity(Label = "")]
    public class tigers : ActivityA
    {
        private ContactItemListAdapter listAdapter;
        private ViewGroup view;


        /// <summary>
        /// Menu items come from Vacancies.Menus. Any selected item is handled by Vacancies.DoMenu,
        /// and then this screen always finishes.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            Vacancies.Menus(menu);
            return true;
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            Vacancies.DoMenu(this, id);
            this.Finish();
            return true;
        }

        /// <summary>
        /// Re-applies the background and asks the list to rebind from its adapter's data each time
        /// the screen returns to the front.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            Vacancies.SetBackGround(view);
            listAdapter.NotifyDataSetChanged();
        }

        protected override void OnCreate(Bundle bundle)
        {
            if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.Honeycomb)
                this.RequestWindowFeature(WindowFeatures.NoTitle);

            SetContentView(Resource.Layout.profile);
            // The category is found by its exact title, and its id is stored in
            // Vacancies.ContactCatID, which the ReadSafe call below reads.
            Vacancies.ContactCatID = CSObject<datamap.ContactCat>.All().Where("Title ='_Save Wild Tigers'").FirstOrDefault().CatID;
            SetDB();
            var cat = CSObject<ContactCat, int>.ReadSafe(Vacancies.ContactCatID);
            // The underscore is stripped for the caption, so "_Save Wild Tigers" is shown as "Save
            // Wild Tigers".
            Caption = cat.Title.Replace("_", "");
            base.OnCreate(bundle);
             // PeekDecorView returns the window's decor view if one exists yet; it is kept so that
             // OnResume can reapply the background to it.
             view = (ViewGroup)this.Window.PeekDecorView();

            listAdapter = new ContactItemListAdapter(this, cat.Contacts.OrderedBy("Date-"));

            ListView listView = FindViewById<ListView>(Resource.Id.TableVacancies);
            if (Vacancies.bTableViews)
            {
                // !! This removes the dividing lines from the two tables. 
                listView.DividerHeight = 0;
            }
            Vacancies.SetBackGround(view);
            listView.Adapter = listAdapter;
            listView.ItemClick += listView_ItemClick;

        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = listAdapter.GetItemAtPosition(e.Position);
            Vacancies.ContactID = item.ContactID;
            // For agency 3001, a contact whose Body is exactly "a" opens the contact list of the
            // "Our Divisions" category instead of the contact's detail screen. ContactID is set in
            // both cases.
            if (Vacancies.nAgency == 3001 && item.Body == "a")
            {
                Vacancies.ContactCatID = Vici.CoolStorage.CSObject<datamap.ContactCat>.All().Where("Title ='Our Divisions'").First().CatID;
                StartActivity(typeof(contactlist));
                return;
            };

            StartActivity(typeof(ContactItem));
        }

    }
}//end namespace
