/*
 * Lists the user's uploaded documents grouped by document type, and lets the user add more through
 * Dropbox or the camera/picker screen. InitializeRoot fetches the types, using the document groups
 * or, when the agency has none, all types. It makes one section per type headed by a myTick and
 * fills each section with that type's documents, mapped to paths in a local folder named after the
 * agency. A Dropbox pick returns through OnActivityResult, is posted to the server, and the list
 * is rebuilt. bReloaded keeps OnCreate and the first OnResume from building the list twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using MonoDroid.Dialog;
using datamap;
using System.IO;
using Android.Content.PM;
using Newtonsoft.Json;
using Vici.CoolStorage;
using Android.Support.V4.Content;
using Android.Provider;
using Dropins.Chooser.Android;


namespace belreria
{
   [Activity (Label = "", WindowSoftInputMode = SoftInput.AdjustResize)]			
   public class MyDocuments : DialogActivity
   {
       /// <summary>
       /// Created in OnCreate before InitializeRoot, because the tap dialog's DropBox button
       /// launches it.
       /// </summary>
       DBChooser chooser;
       /// <summary>
       /// Request code that marks results coming back from the Dropbox chooser.
       /// </summary>
       const int dropboxRequest = 99;

       /// <summary>
       /// Set once the list is built and cleared on pause, so OnResume rebuilds only after the
       /// screen has been paused.
       /// </summary>
       bool bReloaded = false;

       protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
       {
           // Results for other request codes are also handed to the base class.
           if (requestCode != dropboxRequest) {
               base.OnActivityResult (requestCode, resultCode, data);
           }
           // A cancelled or failed pick leaves the list untouched.
           if (resultCode != Result.Ok) {
               return;
           }

           DBChooser.Result result = new DBChooser.Result (data);
           string strName = result.Name;
           string strDataLink = result.Link.ToString ();
           // The chosen file's direct link and name are posted with the user's GUID to the
           // drop-file endpoint, tagged with the current agency and document type.
           string str = Vacancies.uploadWeb2(Vacancies.strDropFile + "?Agency=" + Vacancies.nAgency.ToString() + "&type=" + Vacancies.documenttype.ToString(), new[] { "data", "name", "GUID" }, new[] { strDataLink, strName, Vacancies.strGUID},true);

           // An empty response is reported with a toast, but the list is still rebuilt afterwards.
           if (string.IsNullOrEmpty (str)) {
               Toast toast = Toast.MakeText (this, "Unable to connect.   Please try again when you have a stable internet connection.", ToastLength.Long);

               toast.SetGravity (GravityFlags.Center, 0, 0);
               toast.Show ();
           }

           this.InitializeRoot ();
           this.ReloadData ();
       }

       protected override void OnPause ()
       {
           base.OnPause (); // Always call the superclass

           this.bReloaded = false;
       }



       protected override void OnResume ()
       {
           base.OnResume ();

           if (this.bReloaded == false) {
               this.InitializeRoot ();
               this.ReloadData ();
           }


       }
       static readonly int REQUEST_CAMERA = 0;
       private void RequestCameraPermission ()
       {
           // Requests the camera permission with request code 0 only when it is not already
           // granted.
           if (CheckSelfPermission (Android.Manifest.Permission.Camera) == Permission.Granted) {
              
               return;
           } else {
               
               RequestPermissions (new string[] { Android.Manifest.Permission.Camera }, REQUEST_CAMERA);
              
               return;
           }
       }
       Java.IO.File _dir;
       private void CreateDirectoryForPictures ()
       {

           // _dir is set only when the agency record is found; otherwise it keeps its earlier
           // value.
           var a = datamap.Agency.ReadSafe(Vacancies.nAgency);
           if (a != null) {
               try{
                   // The folder is named after the agency under the public Documents directory; if
                   // that throws, the external storage root is used instead.
                   _dir = new Java.IO.File (
                       Android.OS.Environment.GetExternalStoragePublicDirectory (Android.OS.Environment.DirectoryDocuments), a.Name);
               }catch{
                   _dir = new Java.IO.File (
              Android.OS.Environment.ExternalStorageDirectory, a.Name);
               }
               // Mkdirs also creates any missing parent folders.
               if (!_dir.Exists ()) {
                   _dir.Mkdirs ();
               }
           }
                 
       }
       public void InitializeRoot()
       {
            CreateDirectoryForPictures ();
            string strTitle = Intent.GetStringExtra ("Title");
           if (string.IsNullOrEmpty(strTitle))
           {
               strTitle = "My Documents";
           }

            // Tapping a type header offers DropBox, the camera/picker screen or cancel. The labels
            // switch to the alternative language when nIRet is 1.
            Action tap = () => {
                AlertDialog.Builder alert = new AlertDialog.Builder (this);
                alert.SetTitle (Vacancies.nIRet == 1 ? "dogfennau" : strTitle);
                alert.SetMessage (Vacancies.nIRet == 1 ? "anfon Gyda" : "Send With");
                alert.SetPositiveButton ("DropBox", delegate {					
// upload to dropbox

					chooser.ForResultType(DBChooser.ResultType.DirectLink)
                    .Launch(this, dropboxRequest);
		                   });
                alert.SetNeutralButton ("Camera/Picker", delegate {
                    // Take is reset to 0 before the picture screen opens.
                    NSUserDefaults.StandardUserDefaults.SetInt(0,"Take");
                    Intent intent = new Intent(this, typeof(takepic));
                    StartActivity(intent);

                });

                alert.SetNegativeButton (Vacancies.Find("Cancel"), delegate {
                    
                });

                alert.Show ();

            };

            // Setup your root view

            RootElement r = new RootElement(Vacancies.nIRet == 1 ? "fy Dogfennau" : strTitle);

           var sections = new List<Section> ();

           
            string strRet = "";
            // Local file paths for documents are built inside this folder.
            string camDir =  _dir.AbsolutePath;
            strRet = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=docgroup&GUID=" + Vacancies.strGUID, null, false);
            bool bViaType = false;
            DocGroupResult docgrouppres = null;
            if (!string.IsNullOrEmpty(strRet))
            {
                docgrouppres = Newtonsoft.Json.JsonConvert.DeserializeObject<DocGroupResult>(strRet);
            }
            // A parsed response whose data is null means no groups, so the full list of document
            // types is fetched instead and read with the other result shape.
            if (docgrouppres != null && docgrouppres.data == null)
            {
                bViaType = true;
                strRet = Vacancies.GetWeb(Vacancies.strAPI + Vacancies.nAgency.ToString() + "&Request=doctypes", null, false);
            }


			if (!string.IsNullOrEmpty(strRet)) {
                

                if (bViaType == true)
                {
                    var docgroup = Newtonsoft.Json.JsonConvert.DeserializeObject<doctyperesult>(strRet);
                    
                    foreach (var a in docgroup.data)
                    {
                        Section section = new Section("");
                        // The same screen serves two lists. The TIMESHEETS title keeps only types
                        // whose title contains an underscore and shows it without underscores, so
                        // "_Timesheet" becomes "Timesheet". Any other title keeps only types
                        // without one.
                        if (strTitle == "TIMESHEETS")
                        {
                            if (a.Title.IndexOf("_") != -1)
                            {
                                section.Add(new myTick(a.Title.Replace("_", ""), tap, a.Number, this));
                                sections.Add(section);
                            }
                        }
                        else
                        {
                            if (a.Title.IndexOf("_") == -1)
                            {
                                section.Add(new myTick(a.Title, tap, a.Number, this));
                                sections.Add(section);
                            }
                        }

                    }
                }
                else
                {

                    var docgroup = Newtonsoft.Json.JsonConvert.DeserializeObject<datamap.DocGroupResult>(strRet);
                    foreach (var a in docgroup.data.DocumentGroupTypes)
                    {
                        Section section = new Section("");
                        if (strTitle == "TIMESHEETS")
                        {
                            if (a.DocType.Title.IndexOf("_") != -1)
                            {
                                section.Add(new myTick(a.DocType.Title.Replace("_", ""), tap, a.DocType.Number, this));
                                sections.Add(section);
                            }
                        }
                        else
                        {
                            if (a.DocType.Title.IndexOf("_") == -1)
                            {
                                section.Add(new myTick(a.DocType.Title, tap, a.DocType.Number, this));
                                sections.Add(section);
                            }
                        }

                    }

                }
				// An empty response leaves documents null, and no documents are listed.
				strRet = Vacancies.GetWeb (Vacancies.strAPI + Vacancies.nAgency.ToString () + "&Request=documents&GUID=" + Vacancies.strGUID, null, false);
				documentresult documents = null;
				if (!string.IsNullOrEmpty(strRet))
				{
					documents = Newtonsoft.Json.JsonConvert.DeserializeObject<documentresult> (strRet);
				}
				// If the documents call fails, no type section is added to the root either, so the
				// screen shows only its title.
				if (documents != null && documents.data != null) {
					
					foreach (var section in sections) {
						
						// The header myTick is always element 0 of its section, and its value is
						// the type number used to pick that section's documents.
						myTick tx = section.Elements [0] as myTick;
						var docs = documents.data.Where (f => f.type == tx.value).ToList ();
                        // For two agency IDs, a blank timesheet with a fixed negative ID and type
                        // is appended to each section's documents.
                        if (strTitle.ToUpper() == "TIMESHEETS")
                        {
                            datamap.document temp = new document();
                            if (Vacancies.nAgency == 3278)
                            {
                                temp.ID = -1173;
                                temp.filename = "Blank Time Sheet.pdf";
                                temp.name = "Blank Time Sheet";
                                temp.type = 439;
                                docs.Add(temp);
                            }
                            else if (Vacancies.nAgency == 3257)
                            {
                                temp.ID = -2080;
                                temp.filename = "Blank Time Sheet.pdf";
                                temp.name = "Blank Time Sheet";
                                temp.type = 479;
                                docs.Add(temp);
                            }
                            
                        }
						for (int loop = 0; loop < docs.Count; loop++)
						{
                            // With the exact TIMESHEETS title, document sizes are passed as 0.
                            if (strTitle == "TIMESHEETS")
                            {
                                
                                section.Add(new MyDocumentElement(0, docs[loop].name, docs[loop].ID, DocumentPath(camDir, docs[loop].filename), this));
                                
                            }
                            else
                            {
                                section.Add(new MyDocumentElement(docs[loop].size, docs[loop].name, docs[loop].ID, DocumentPath(camDir, docs[loop].filename), this));
                            }
                                
						}
                        // One agency ID shows only sections holding at least one document beyond
                        // the header; all others show every type section.
                        if (Vacancies.nAgency != 3168)
                        {
                            r.Add(section);
                        }
                        else
                        {
                            if (section.Elements.Count > 1)
                            {
                                r.Add(section);
                            }
                        }

                    }
				}
			}

           // The root is replaced whole, and bReloaded then stops the next OnResume from building
           // it again.
           Root = r;

           this.bReloaded = true;

       }

       /// <summary>
       /// Resolves fileName inside baseDir; a name that would land outside it keeps only its last
       /// part. Example: baseDir /s/Docs with ../../a.pdf resolves to /a.pdf, which does not start
       /// with /s/Docs/, so /s/Docs/a.pdf is returned.
       /// </summary>
       private static string DocumentPath(string baseDir, string fileName)
       {
           // The trailing separator stops a sibling such as /s/Docs2/x from counting as inside
           // /s/Docs.
           string basePath = System.IO.Path.GetFullPath(baseDir).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
           string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDir, fileName));
           if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
           {
               fullPath = System.IO.Path.Combine(baseDir, System.IO.Path.GetFileName(fullPath));
           }
           return fullPath;
       }

       protected override void OnCreate (Bundle bundle)
       {
           // The chooser needs the Dropbox app key and must exist before the list's tap action can
           // be used.
           chooser = new DBChooser (belreria.Vacancies.dropboxAppKey);
           this.InitializeRoot ();
           base.OnCreate (bundle);


       }

   }

}
