/*
 * Lets the user tick any number of items of one attribute loaded from local storage, and keeps the
 * choice in user defaults. The intent supplies the attribute title (Value) and the defaults key
 * (Name). InitializeRoot ticks items already saved under that key, and OnStop writes the ticked
 * captions back as a JSON string list.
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
   public class MultiAttribView : DialogActivity
    {
       protected override void OnCreate (Bundle savedInstanceState)
       {
           // Value is both the screen title and the attribute Title looked up; Name is the key the
           // selection is stored under.
           strValue = Intent.GetStringExtra ("Value");
           strJson = Intent.GetStringExtra ("Name");
           InitializeRoot ();
           base.OnCreate (savedInstanceState);
       }

       protected override void OnStop ()
       {
           List<string> s = new List<string> ();
           // Every element in the first section is read as a TickElement, and the ticked captions
           // replace the earlier saved list.
           foreach (var a in Root.Sections [0].Elements) {
               if ((a as TickElement).Value) {
                  s.Add ((a as TickElement).Caption);
               }
           }
           NSUserDefaults.StandardUserDefaults.SetString (JsonConvert.SerializeObject(s),strJson);            
           base.OnStop ();
       }
       private void InitializeRoot()
       {
           string strJsonData = NSUserDefaults.StandardUserDefaults.StringForKey(strJson); 
           List<string> s = new List<string> ();
           if (string.IsNullOrEmpty (strJsonData) == false) {
               s = JsonConvert.DeserializeObject<List<string>> (strJsonData);
               // Saved entries are cut at the first '|', so "Forklift|12" is matched as
               // "Forklift"; entries without '|' stay as they are.
               for (int loop = 0;loop < s.Count;loop++) {
                   int nPos = s[loop].IndexOf('|');
                   if(nPos != -1)
                   {
                       s[loop] = s[loop].Substring(0, nPos);
                   }
               }
           }
           // Setup your root view
           Root = new RootElement (strValue);
           Section section = new Section ("");
           // Only the first attribute with a matching title is used; if none matches, d stays null
           // and the section is left empty.
           var q = CSObject<datamap.Attribute>.All ().Where (x => x.Title == strValue);

           datamap.Attribute theattr = q.FirstOrDefault ();
           List<string> d = null;
           if (theattr != null) {
                // Items are listed alphabetically by title.
                d = (from p in theattr.AttributeItems orderby p.Title select p).Select (p => p.Title).ToList ();	
           }

           for (int loop = 0;d != null && loop < d.Count;loop++) {

                TickElement r = null;
                // An item is ticked when its exact title appears in the saved list.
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
       private string strJson = "";
    }

}
