using System.IO;

using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MonoDroid.Dialog;
using Vici.CoolStorage;

namespace belreria
{
    [Activity(Label = "", WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ExtraDetailsITS : DialogActivity
    {
         public int i;
        private RadioElement3 rad;
        private RootElement re;
        private Section sc;
        private Section main;
        List<RadioElement3> all = new List<RadioElement3>();
        protected override void OnCreate(Bundle bundle)
        {
            // The element tree is built before base.OnCreate so the dialog activity has a Root to
            // show.
            InitializeRoot();
            base.OnCreate(bundle);
        }

         protected override void OnStop()
        {
            string lis = "";
            Vacancies.strExtra = "";
            for (int x = 0;x < all.Count;x++)
            {
                if (all[x].bOn)
                {
                    // Each ticked item adds "Group-Caption," to the list, so a non-empty result
                    // always ends with a comma.
                    lis = lis + all[x].Group + "-" + all[x].Caption + ",";
                }
                // Each flag is stored under its running index, so the order of items in the asset
                // file must stay stable or saved ticks land on other items.
                NSUserDefaults.StandardUserDefaults.SetBool(all[x].bOn, x.ToString());
            }
            Vacancies.strExtra = lis;
            Intent data = new Intent();
            SetResult(Result.Ok, data);
            base.OnStop();

        }


        private void InitializeRoot()
        {
            Root = new RootElement("Tickets / Qualifications");
            System.IO.StreamReader file = new System.IO.StreamReader(Assets.Open("3084Extra.txt"));

            string line = "";
            // The first line of the file is read and discarded.
            line = file.ReadLine();
            main = new Section();
            Root.Sections.Add(main);
             
            int k=0;
            while (!file.EndOfStream)
            {
                line = file.ReadLine();
                // A line starting with '!' opens a new group. Any other line is an item of the
                // last group, so the first data line must be a '!' header or sc and re are still
                // null. An empty line throws here.
                if (line[0] != '!')
                {
                    rad = new RadioElement3(line,   k, null);
                    all.Add(rad);
                    sc.Elements.Add(rad);
                    rad.Group = re.Caption;
                    try
                    {
                        // Falls back to unticked if the stored flag cannot be read.
                        rad.bOn = NSUserDefaults.StandardUserDefaults.BoolForKey(k.ToString());
                    }
                    catch
                    {
                        rad.bOn = false;
                    }
                    k++;
                }
                else
                {
                    i++;
                    re = new RootElement(line.Substring(1), new RadioGroup("tst", -1));
                    sc = new Section();
                    re.Add(sc);

                    main.Elements.Add(re);
                }
            }
            file.Close();

        }

    }
}
