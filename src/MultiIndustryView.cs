/*
 * Lets the user tick any number of industry sectors from local storage and keeps the choice under
 * the selSector key in user defaults. InitializeRoot ticks sectors already saved there, and OnStop
 * saves the ticked captions back as a JSON string list.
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
using Android.Content.PM;
using Newtonsoft.Json;
using Vici.CoolStorage;

namespace belreria
{
   [Activity (Label = "", WindowSoftInputMode = SoftInput.AdjustResize)]			
   public class MultiIndustryView : DialogActivity
    {
       protected override void OnCreate (Bundle savedInstanceState)
       {
           // Value is used only as the screen title.
           strValue = Intent.GetStringExtra ("Value");
           InitializeRoot ();
           base.OnCreate (savedInstanceState);
       }

       protected override void OnStop ()
       {
           List<string> s = new List<string> ();
           // Every element in the first section is read as a TickElement, and the saved list is
           // replaced by the captions currently ticked.
           foreach (var a in Root.Sections [0].Elements) {
               if ((a as TickElement).Value) {
                  s.Add ((a as TickElement).Caption);
               }
           }
           NSUserDefaults.StandardUserDefaults.SetString (JsonConvert.SerializeObject(s),"selSector");            
           base.OnStop ();
       }
       private void InitializeRoot()
       {
           string strJsonData = NSUserDefaults.StandardUserDefaults.StringForKey("selSector");        
           List<string> s = new List<string> ();
           if (string.IsNullOrEmpty (strJsonData) == false) {
               s = JsonConvert.DeserializeObject<List<string>> (strJsonData);
           }
           // Setup your root view
           Root = new RootElement (strValue);
           Section section = new Section ("");
           // All industry titles are listed in the order the store returns them, with no sorting.
           List<string> d = CSObject<Industry>.All ().Select (x => x.Title).ToList ();
           for (int loop = 0;loop < d.Count;loop++) {

                TickElement r = null;
                // Ticked state comes from an exact title match against the saved list. Saved
                // titles no longer present are ignored and are dropped at the next save.
                if (s.Contains (d [loop]) == true) {             
                    r = new TickElement (d [loop],true);
                } else {
                    r = new TickElement (d [loop],false);
                }
                section.Add (r);
            }


           Root.Add (section);
       }
       private string strValue = "";



    }
  

}
