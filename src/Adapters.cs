// The app's list adapters for industries, job categories (filter lists, a tick when shown) and a news category's stories.
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using datamap;
using Vici.CoolStorage;

namespace belreria
{
    /// <summary>
    /// Rows of the filter lists: title, "On"/"Off" and a tick for the shown ones, from JobTopListItem.
    /// </summary>
    static class FilterRow
    {
        public static View Get(Activity context, View convertView, ViewGroup parent, int position, string title, bool on)
        {
            RelativeLayout view = convertView as RelativeLayout ?? context.LayoutInflater.Inflate(Resource.Layout.JobTopListItem, parent, false) as RelativeLayout;
            if (Vacancies.bTableViews)
                view.SetBackgroundColor((position % 2) == 0 ? Vacancies.WindowColorA : Vacancies.WindowColor);
            TextView tv = view.FindViewById(Resource.Id.jobtitle) as TextView;
            TextView body = view.FindViewById(Resource.Id.TextView3) as TextView;
            ImageView iv = view.FindViewById(Resource.Id.imageHeader) as ImageView;
            ImageView iv2 = view.FindViewById(Resource.Id.ImageView1) as ImageView;
            iv.SetImageResource(on ? Resource.Drawable.Tick : Resource.Drawable.transparent);
            iv2.SetImageResource(Resource.Drawable.nextblue);
            tv.SetText(title.Replace("&amp;", "&"), TextView.BufferType.Normal);
            tv.SetTextColor(Vacancies.TitleColor);
            tv.SetTypeface(null, TypefaceStyle.Bold);
            body.SetText(on ? "On" : "Off", TextView.BufferType.Normal);
            body.SetTextColor(Vacancies.HeadlineColor);
            return view;
        }
    }

    public class IndustryListAdapter : BaseAdapter
    {
        Activity context;
        public List<Industry> items;
        int nMode;

        public IndustryListAdapter(Activity context, List<Industry> it, int mode)
        {
            this.context = context;
            items = it;
            nMode = mode;
        }

        public override int Count
        {
            get { return items.Count; }
        }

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
            return FilterRow.Get(context, convertView, parent, position, items[position].Title, items[position].Visible);
        }

        public Industry GetItemAtPosition(int position)
        {
            return items[position];
        }
    }

    public class CategoryListAdapter : BaseAdapter
    {
        Activity context;
        public CSList<JobCat> items;
        int nLHW;

        public CategoryListAdapter(Activity context, CSList<JobCat> it, int nLHW)
        {
            this.context = context;
            items = it;
            this.nLHW = nLHW;
        }

        public override int Count
        {
            get { return items.Count; }
        }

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
            return FilterRow.Get(context, convertView, parent, position, items[position].Title, items[position].Visible);
        }

        public JobCat GetItemAtPosition(int position)
        {
            return items[position];
        }
    }

    /// <summary>
    /// Stories of one news category, newest first; unread ones are bold and marked "New".
    /// </summary>
    public class NewsItemListAdapter : BaseAdapter
    {
        Activity context;
        public List<NewStory> items;

        public NewsItemListAdapter(Activity context, NewCat cat)
        {
            this.context = context;
            items = cat.NewStories.OrderedBy("Date-").ToList();
        }

        public override int Count
        {
            get { return items.Count; }
        }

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
            RelativeLayout view = convertView as RelativeLayout ?? context.LayoutInflater.Inflate(Resource.Layout.JobTopListItem, parent, false) as RelativeLayout;
            if (Vacancies.bTableViews)
                view.SetBackgroundColor((position % 2) == 0 ? Vacancies.WindowColorA : Vacancies.WindowColor);
            TextView title = view.FindViewById(Resource.Id.jobtitle) as TextView;
            TextView body = view.FindViewById(Resource.Id.TextView3) as TextView;
            ImageView iv = view.FindViewById(Resource.Id.imageHeader) as ImageView;
            ImageView iv2 = view.FindViewById(Resource.Id.ImageView1) as ImageView;
            iv.SetImageResource(item.Viewed ? Resource.Drawable.transparent : Resource.Drawable.yellowbullet);
            iv2.SetImageResource(Resource.Drawable.nextblue);
            title.SetText(item.Title ?? "", TextView.BufferType.Normal);
            title.SetTextColor(Vacancies.TitleColor);
            title.SetTypeface(null, item.Viewed ? TypefaceStyle.Normal : TypefaceStyle.Bold);
            body.SetText(item.Date.ToString("dd MMM yyyy") + (item.Viewed ? "" : "  New"), TextView.BufferType.Normal);
            body.SetTextColor(Vacancies.HeadlineColor);
            return view;
        }

        public NewStory GetItemAtPosition(int position)
        {
            return items[position];
        }
    }
}
