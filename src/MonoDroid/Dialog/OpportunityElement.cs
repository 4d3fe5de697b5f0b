/*
 * Shows one opportunity as a row with an expand button, a caption and a close button, and handles
 * opening and deleting it. The constructor derives Caption and strStore from the Oppts record and
 * builds the handlers that GetView later attaches. act3 hands the record to OppCalendar through
 * the static Vacancies.opp field and then starts that activity. act confirms the delete, sends it
 * to the server and removes the row only after a reply comes back.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Telephony;
using belreria;
using Android.App;
using Android.Net;

namespace MonoDroid.Dialog
{
	public class OpportunityElement : Element
	{
        public Action delete;
        private int ID;
        private string strStore;
        private datamap.Oppts op;
        private TextView _textView;
        private ImageButton _imageView;
        private ImageButton _imageView2;
        /// <summary>
        /// Public delete handler, attached to the close button in GetView.
        /// </summary>
        public EventHandler act;
        private EventHandler act2;
        private EventHandler act3;
        private DialogActivity who;
        /// <summary>
        /// SubJect must contain "&lt;br/&gt;" and at least one '*' before it, or the Substring or
        /// the index into strTemp3 throws. Example: SubJect "A*B&lt;br/&gt;x" gives strStore "B".
        /// With Location "1 Road\rTown", the parts are ["1 Road", "Town"], so Caption becomes
        /// "A\r\nB\r\nTown".
        /// </summary>
        public OpportunityElement(datamap.Oppts kl,DialogActivity pwho) : base("")
        {
            who = pwho;
            string strTemp = kl.SubJect.Substring(0,kl.SubJect.IndexOf("<br/>"));
            // Carriage returns count as separators, so the caption always ends with the last
            // comma- or line-separated part of Location.
            string[] strTemp2 = kl.Location.Replace("\r", ",").Split(',');
            string[] strTemp3 = strTemp.Split('*');
            strStore = strTemp3[1];
            Caption = strTemp.Replace("*", "\r\n") + "\r\n" + strTemp2[strTemp2.Length-1].Trim();
            op = kl;
            ID = kl.ID;
            // The record is passed through a static field rather than the intent, so it must be
            // set before StartActivity, and a later tap on another row overwrites it.
            act3 = delegate
            {
                belreria.Vacancies.opp = op;
                Intent intent = new Intent(GetContext(), typeof(belreria.OppCalendar));
                GetContext().StartActivity(intent);
            };
            act = delegate
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(who);
                alert.SetTitle("Delete Opportunity");
                alert.SetMessage("Do you want to delete?");
                alert.SetPositiveButton("Ok", (a, b) =>
                {
                    // The row is removed only when the request returns non-empty text; otherwise
                    // the list stays as it was.
                    if (!string.IsNullOrEmpty(belreria.Vacancies.GetWeb("https://bookings.example/delete.aspx?GUID=" + belreria.Vacancies.strGUID + "&ID=" + ID.ToString(), null, false)))
                    {
                        Section section = (Section)Parent;
                        if (section != null)
                            section.Remove(this);
                        who.ReloadData();
                    }
                });
                alert.SetNegativeButton("Cancel", (a, b) => { });
                alert.Show();

            };
        }

        /// <summary>
        /// Reuses convertView when it is a RelativeLayout, clearing its children first, then
        /// inserts one horizontal LinearLayout at index 0.
        /// </summary>
        public override Android.Views.View GetView(Android.Content.Context context, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var view = convertView as RelativeLayout;
            if (view != null)
                view.RemoveAllViews();
            else
                view = new RelativeLayout(context);

            int marginInPx = 1;

            _imageView = new ImageButton(context);
            _textView = new TextView(context);
            _imageView2 = new ImageButton(context);

            // Both the expand button and the caption open the calendar; only the close button
            // deletes.
            _imageView.Click+=act3;
            _imageView2.Click += act;
            _textView.Click+=act3;

            _imageView.SetBackgroundResource(Resource.Drawable.expand);
            _imageView2.SetBackgroundResource(Resource.Drawable.closebox);
            _textView.Text = Caption;
            _textView.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
            _textView.SetTextColor(Android.Graphics.Color.Black);
            _textView.SetTypeface(null, TypefaceStyle.Italic);

            // marginInPx is fixed at 1, so this block always runs and the row is always built.
            if (marginInPx != 0)
            {
                LinearLayout.LayoutParams _avatarParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                _avatarParams.LeftMargin = belreria.helper.dpToPx(5);
                _avatarParams.Gravity = GravityFlags.CenterVertical;
                _imageView.LayoutParameters = _avatarParams;

                _avatarParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                _avatarParams.LeftMargin = belreria.helper.dpToPx(10);
                _avatarParams.Gravity = GravityFlags.CenterVertical;
                // The caption gets a fixed 275dp width between the two buttons instead of wrapping
                // to its content.
                _avatarParams.Width = belreria.helper.dpToPx(275);
                _textView.LayoutParameters = _avatarParams;

                _avatarParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                // Right gravity on the close button is requested inside a horizontal layout, next
                // to the fixed-width caption.
                _avatarParams.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
                _imageView2.LayoutParameters = _avatarParams;

                LinearLayout _layout = new LinearLayout(context);
                _layout.Orientation = Orientation.Horizontal;
                _layout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                _layout.AddView(_imageView);
                _layout.AddView(_textView);
                _layout.AddView(_imageView2);
                view.AddView(_layout, 0);
            }
            return view;
		}
	}
}
