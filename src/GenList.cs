/*
 * Shows a single-choice list built from values passed through NSUserDefaults. "LTitle" gives the
 * title, "List" a JSON string array of options and "Res" the key that receives the answer. Picking
 * an option stores its caption under that key, returns Result.Ok and closes the screen.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json;
using MonoDroid.Dialog;


namespace belreria
{
    [Activity(WindowSoftInputMode = SoftInput.AdjustPan, Label = "")]
    public class GenList : DialogActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            InitializeRoot();
            base.OnCreate(bundle);
        } 

        private void InitializeRoot()
        {
            string Title = NSUserDefaults.StandardUserDefaults.StringForKey("LTitle");
            string strMes = "Please select your ";
            string strRes = NSUserDefaults.StandardUserDefaults.StringForKey("Res");
            string strjsonlist = NSUserDefaults.StandardUserDefaults.StringForKey("List");
            List<string> lst = JsonConvert.DeserializeObject<List<string>>(strjsonlist);

            this.Root = new RootElement(Title);
            var gSection = new Section(strMes + Title);

            for (int j = 0; j < lst.Count; j++)
            {
                // item is declared before the action so the closure can read the caption of the
                // element it is attached to. Values start at 1, so the third option gets 3.
                RadioElement3 item = null;
                Action tick = () =>
                {
                    NSUserDefaults.StandardUserDefaults.SetString(item.Caption, strRes);
                    Intent resultIntent = new Intent();
                    this.SetResult(Result.Ok, resultIntent);
                    this.Finish();
                };
                item = new RadioElement3(lst[j], j + 1, tick);
                item.color = Vacancies.TextColor;
                gSection.Add(item);
            }

            this.Root.Add(gSection);
        }
    }
}
