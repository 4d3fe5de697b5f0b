/*
 * Shows a CoolStorage list of ContactCat records as an Android list, one row per record. Each row
 * is a ContactTopListItem layout, restyled from the shared Vacancies settings. The adapter keeps
 * the list it is given by reference in the public items field, so Count and GetView always read
 * whatever that list holds at the time. GetItemAtPosition returns the record behind a row.
 */
using System;
using Vici.CoolStorage;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using datamap;
using Android.Graphics.Drawables;
using Java.Lang;

namespace belreria
{
    public class ContactCatListAdapter : BaseAdapter
    {
        Activity context;
        public CSList<ContactCat> items;
        bool bPhone;

        public ContactCatListAdapter(Activity context, CSList<ContactCat> it)
        {
            this.context = context;
            items = it;
            // Looked up once here; GetView uses it to enlarge the title on anything that is not a
            // phone.
            bPhone = Vacancies.IsPhone(context);
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position itself, boxed, not the record; callers that need the ContactCat
            // use GetItemAtPosition.
            return position;
        }

        public override long GetItemId(int position)
        {

            return position;
        }


        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            RelativeLayout view = convertView as RelativeLayout;
            // A recycled row is reused, and the layout is inflated only when the list has none to
            // offer.
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.ContactTopListItem, parent, false) as RelativeLayout;

            if (Vacancies.bTableViews)
            {
                // Even positions get WindowColorA and odd ones WindowColor, which gives
                // alternating stripes.
                if ((position % 2) == 0)
                    view.SetBackgroundColor(Vacancies.WindowColorA);
                else
                    view.SetBackgroundColor(Vacancies.WindowColor);

            }
            ImageView iv = view.FindViewById(Resource.Id.imageHeader) as ImageView;
            TextView title = view.FindViewById(Resource.Id.jobtitle) as TextView;
            ImageView iv2 = view.FindViewById(Resource.Id.ImageView1) as ImageView;

            iv.SetImageResource(Resource.Drawable.yellowbullet);

            string st = item.Title;

            if (Vacancies.screen != 0)
            {
                iv.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);

                // screen is used as a 1-based index into strIndustry, so it must lie between 1 and
                // that array's length. With an industry named X, the title "X-Sales_!" loses "X-"
                // here and "_!" below, and shows as "Sales". Replace removes every occurrence of
                // the text, not only a leading one.
                string st2 = Vacancies.strIndustry[Vacancies.screen - 1];
                if (st.Contains(st2 + "-"))
                {
                    st = st.Replace(st2 + "-", "");
                }
                if (st.Contains("General-"))
                {
                    st = st.Replace("General-", "");
                }
            }
            // The "_!" marker is removed whatever the screen value.
            if (st.Contains("_!"))
            {
                st = st.Replace("_!", "");
            }


            title.SetText(st, TextView.BufferType.Normal);
            title.SetTextColor(Vacancies.TextColor);
            title.SetTypeface(null, TypefaceStyle.Bold);


            if (!bPhone)
            {
                title.TextSize = 22;

            }

            iv2.SetImageResource(Resource.Drawable.nextgreen);

            if (Vacancies.screen != 0)
            {
                iv2.SetColorFilter(Vacancies.TintColor, PorterDuff.Mode.Multiply);
            }

            return view;
        }

        public ContactCat GetItemAtPosition(int position)
        {
            return items[position];
        }


    }

}
