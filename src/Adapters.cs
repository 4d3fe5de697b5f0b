// The app's list adapters for industries and job categories (filter lists) and a news category's stories.
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using datamap;
using Vici.CoolStorage;

namespace belreria
{
    // Reached only through catfilterlist (Vacancies.bFilters): industrylist.
    public class IndustryListAdapter : BaseAdapter
    {
        public List<Industry> items;

        /// <summary>
        /// Only the list is kept; the context and mode arguments are dropped.
        /// </summary>
        public IndustryListAdapter(Activity context, List<Industry> it, int mode)
        {
            items = it;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// GetItem returns the position, not the Industry; use GetItemAtPosition to get the object.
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
            return null;
        }

        public Industry GetItemAtPosition(int position)
        {
            return items[position];
        }
    }

    // Reached only through catfilterlist (Vacancies.bFilters): itemfilterlist.
    public class CategoryListAdapter : BaseAdapter
    {
        CSList<JobCat> items;

        /// <summary>
        /// Only the CoolStorage list is kept; Count and GetItemAtPosition read it directly.
        /// </summary>
        public CategoryListAdapter(Activity context, CSList<JobCat> it, int nLHW)
        {
            items = it;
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
            return null;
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
        List<NewStory> items;

        public NewsItemListAdapter(Activity context, NewCat cat)
        {
            this.context = context;
            // "Date-" sorts by Date descending. The ToList copy is taken once, so stories added
            // later only appear when a new adapter is built.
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
            // A recycled row is reused only if it is a RelativeLayout. Otherwise JobTopListItem is
            // inflated without attaching it to parent.
            RelativeLayout view = convertView as RelativeLayout ?? context.LayoutInflater.Inflate(Resource.Layout.JobTopListItem, parent, false) as RelativeLayout;
            // Rows alternate colours, e.g. row 0 gets WindowColorA and row 1 gets WindowColor.
            // Without bTableViews the background is not set here.
            if (Vacancies.bTableViews)
                view.SetBackgroundColor((position % 2) == 0 ? Vacancies.WindowColorA : Vacancies.WindowColor);
            TextView title = view.FindViewById(Resource.Id.jobtitle) as TextView;
            TextView body = view.FindViewById(Resource.Id.TextView3) as TextView;
            ImageView iv = view.FindViewById(Resource.Id.imageHeader) as ImageView;
            ImageView iv2 = view.FindViewById(Resource.Id.ImageView1) as ImageView;
            // Unread stories show the yellow bullet; read ones show the transparent drawable.
            iv.SetImageResource(item.Viewed ? Resource.Drawable.transparent : Resource.Drawable.yellowbullet);
            iv2.SetImageResource(Resource.Drawable.nextblue);
            // A null title is shown as empty text.
            title.SetText(item.Title ?? "", TextView.BufferType.Normal);
            title.SetTextColor(Vacancies.TitleColor);
            title.SetTypeface(null, item.Viewed ? TypefaceStyle.Normal : TypefaceStyle.Bold);
            // The date is shown as day, short month name and four-digit year; unread stories get "
            // New" appended.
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
