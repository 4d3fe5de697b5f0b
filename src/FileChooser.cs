/*
 * Row data types and list adapters for two lists: Option entries shown by FileArrayAdapter with a
 * file or folder icon, and CVItem entries shown by CVListAdapter with a warning or delete icon.
 * Both adapters reuse a recycled row view when one is passed in, and take their colours from the
 * static Vacancies settings.
 */
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;

using Android.Database;
using Android.Provider;
using Android.Graphics;

using Android.Support.V4.App;
using Android.Support.V4.Content;
using Newtonsoft.Json;
using System;
using Vici.CoolStorage;
using datamap;
using Newtonsoft.Json.Linq;
using Java.IO;
using Android.Text;

using Plugin.FilePicker;
using static Android.Widget.AdapterView;

namespace belreria
{
    public class Option
    {
        public string Name;
        public string Data;
        public string Path;
        public Option(string Name, string Data, string Path)
        {
            this.Name = Name;
            this.Data = Data;
            this.Path = Path;
        }
    }

    /// <summary>
    /// Adapter over the list the caller passes in. The list is stored by reference, so the caller's
    /// changes appear once the list view rebinds.
    /// </summary>
    public class FileArrayAdapter : BaseAdapter<Option>
    {
        private Context c;
        private int id;
        private List<Option> items;

        public FileArrayAdapter(Context context, int textViewResourceId, List<Option> objects)
        {
            c = context;
            id = textViewResourceId;
            items = objects;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            if (v == null)
            {
                LayoutInflater vi = (LayoutInflater)c.GetSystemService(Context.LayoutInflaterService);
                // New rows are inflated from the layout id given to the constructor, and recycled
                // rows are reused as they are.
                v = vi.Inflate(id, null);
            }
            Option o = items[position];
			if (o != null)
			{
				var t1 = (TextView)v.FindViewById(Resource.Id.TVTitle);
				var t2 = (TextView)v.FindViewById(Resource.Id.TVData);

				t1.SetTextColor(Vacancies.TextColor);
				t2.SetTextColor(Vacancies.TextColor);


                if (t1 != null)
                    t1.Text = o.Name.ToString();
                if (t2 != null)
                    t2.Text = o.Data.ToString();
				var iv = (ImageView)v.FindViewById(Resource.Id.imgicon);
				// The folder icon appears when Data is "Folder" or Name is "..". For example,
				// Option("..", "Parent Directory", p) gets the folder icon, and Option("cv.pdf",
				// "12 KB", p) gets the file icon.
				if ((t2.Text != "Folder") && (t1.Text != ".."))
				{
					iv.SetImageResource(Resource.Drawable.file);
				}
				else
				{
					iv.SetImageResource(Resource.Drawable.folder);
				}
			}
			return v;
        }

        public override Option this[int position]
        {
            get
            {
                return items[position];
            }
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }
        /// <summary>
        /// Item ids are just row positions, so an id moves with its row when the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

    }//end class

    public class CVItem
    {
        public string title;
        public int ID;
        public CVItem(string t, int i)
        {
            this.title = t;
            this.ID = i;
        }
    }


    /// <summary>
    /// Adapter for CVItem rows that shows each title with a warning, delete or no icon. Row colours
    /// and text size follow Vacancies, and bPhone is read once, at construction.
    /// </summary>
    public class CVListAdapter : BaseAdapter
    {

        private readonly Activity context;
        private bool bPhone;
        private bool bDel = true;
        public List<CVItem> items;

        public CVListAdapter(Activity context, List<CVItem> it, bool bDelete = true)
        {
            this.context = context;
            this.items = it;

            this.bPhone = Vacancies.bPhone;
            this.bDel = bDelete;
        }

        #region implementation
        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Returns the position wrapped as a Java object rather than the item; GetItemAtPosition
        /// returns the CVItem itself.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            var view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.invitelibrary, parent, false)) as RelativeLayout;

            // With table views on, rows alternate colours: even positions (0, 2, …) get
            // WindowColorA and odd positions get WindowColor.
            if (Vacancies.bTableViews)
            {
                if ((position % 2) == 0)
                    view.SetBackgroundColor(Vacancies.WindowColorA);
                else
                    view.SetBackgroundColor(Vacancies.WindowColor);
            }

			var tname = view.FindViewById(Resource.Id.TVTitle) as TextView;

			var timg = view.FindViewById(Resource.Id.imgicon) as ImageView;

			string strTitle = "";

            strTitle = item.title;

            // An ID of -1 marks an entry shown with the warning icon. Other entries get the delete
            // icon only when the adapter was built with bDelete true.
            if (item.ID == -1)
            {
				timg.SetImageResource(Resource.Mipmap.ic_warning);

			}
			else
			{
				if (bDel)
					timg.SetImageResource(Resource.Drawable.delete);
			}
            // A non-zero screen value tints the icon by multiplying its pixels with TintColor.
            if (Vacancies.screen != 0)
            {
				timg.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
			}

			tname.SetText(strTitle, TextView.BufferType.Normal);
			tname.SetTextColor(Vacancies.TextColor);

			// When bPhone is false, titles are set to 22 scaled pixels.
			if (!bPhone)
				tname.TextSize = 22;

			return view;


        }

        #endregion

        public CVItem GetItemAtPosition(int position)
        {
            return items[position];
        }

    }
}
///end namespace
