/*
 * Shows one message line in a dialog list and runs its tap actions through Android alert dialogs.
 * The constructor builds four delegates over the shared fields. act is the tap handler that
 * GetView attaches to the text, and it leads either to Showit or to the Reply/Delete pair. Rows
 * flagged bReply are follow-on rows under a message: they render in italics, ignore taps, and are
 * removed along with the message above them when that message is deleted.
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
    public class MessageElement : Element
    {
        TextView _textView;
        /// <summary>
        /// Activity that owns every dialog built here; it also starts the link intent and is
        /// reloaded after a delete.
        /// </summary>
        private DialogActivity who;
        private Action Reply;
        private Action Delete;
        private Action Showit;
        public EventHandler act;
        private int ID;
        /// <summary>
        /// Marks a reply row. Delete relies on reply rows sitting directly after their parent
        /// message in the same section.
        /// </summary>
        public bool bReply;

        /// <summary>
        /// Shows strMessage with a single okay button whose handler does nothing, so pressing it
        /// only dismisses the dialog.
        /// </summary>
        private void showCustomDialog(string strMessage)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(who);
            alert.SetMessage(strMessage);
            alert.SetPositiveButton(Resource.String.okay, (a, b) => {
            });
            alert.Show();
        }
        /// <summary>
        /// Message text shown in the row; Showit, act and Reply all read it, and Reply also sends
        /// it back with the reply.
        /// </summary>
        private string strTitle = "";
        public MessageElement(string str, int pID, DialogActivity pwho, bool pReply = false)
            : base("")
        {
            ID = pID;
            bReply = pReply;
            strTitle = str;
            who = pwho;

            // Asks for confirmation, then sends the delete request for ID. Rows are removed
            // locally only when the response is non-empty, so an empty or failed request leaves
            // the list unchanged.
            Delete = delegate
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(who);
                alert.SetTitle("Delete Message");
                alert.SetMessage("Delete this message?");
                alert.SetPositiveButton("Delete", (a, b) =>
                {
                    if (!string.IsNullOrEmpty(belreria.Vacancies.GetWeb(belreria.Vacancies.strAPI + belreria.Vacancies.nAgency.ToString() + "&Request=deletemessage&GUID=" + belreria.Vacancies.strGUID + "&ID=" + ID.ToString(), null, false)))
                    {
                        Section section = (Section)Parent;
                        if (section != null)
                        {
                            // Finds the run of reply rows after this message. For example, with
                            // [M0, R1, R2, M3] and this message at 0, the scan stops at 3 and i
                            // drops to 2. Indices 2 and then 1 are removed, and M0 goes last.
                            int ido = section.Elements.IndexOf(this);
                            int i = ido + 1;
                            for (; i < section.Elements.Count; i++)
                            {
                                if (!((MessageElement)section.Elements[i]).bReply)
                                    break;
                            }
                            i--;
                            // Removing from the end backwards keeps the lower indices that are
                            // still to be removed valid.
                            for (; ido != i; i--)
                            {
                                section.Remove(section.Elements[i]);
                            }
                            section.Remove(this);
                        }
                        who.ReloadData();
                    }
                });
                alert.SetNegativeButton("Cancel", (a, b) => { });
                alert.Show();
            };

            Showit = delegate
            {
                string stro = strTitle.Substring(strTitle.IndexOf("http://"));
                Intent fappIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(stro));
                who.StartActivity(fappIntent);
            };

            Reply = delegate
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(who);
                alert.SetTitle("Message Reply");
                alert.SetMessage("Please type your reply below.");
                EditText input = new EditText(who);
                alert.SetView(input);

                alert.SetPositiveButton("Reply", (a, b) =>
                {
                    // Sends the message ID and title, joined by a line-break tag, together with
                    // the typed reply. This path needs who to be a MessageActivity.
                    string strReply = input.Text;
                    ((belreria.MessageActivity)who).SendAndReport(ID.ToString() + "<br/>" + strTitle, strReply);
                });
                alert.SetNegativeButton("Cancel", (a, b) => { });
                alert.Show();
            };

            // Reply rows ignore taps. A message containing a link gets Open Link and Cancel; any
            // other message gets Reply, with Delete on the negative button.
            act = delegate
            {
                    if (bReply)
                        return;

                    AlertDialog.Builder alert = new AlertDialog.Builder(who);
                    alert.SetTitle("Message");
                    alert.SetMessage("What would you like to do.");

                    if (strTitle.IndexOf("http://")!=-1)
                    {
                        alert.SetPositiveButton("Open Link", (a, b) =>
                        {
                            Showit();
                        });
                        alert.SetNegativeButton("Cancel", (a, b) => { });
                    }
                    else
                    {
                        alert.SetPositiveButton("Reply", (a, b) =>
                        {
                            Reply();
                        });
                        alert.SetNegativeButton("Delete", (a, b) =>
                        {
                            Delete();
                        });
                    }
                    alert.Show();

            };
        }

        /// <summary>
        /// Builds a RelativeLayout holding one full-width text line. The style follows bReply
        /// (italic for replies, bold for messages), and the size follows IsPhone: 18 dip on phones,
        /// 24 otherwise.
        /// </summary>
        public override Android.Views.View GetView(Android.Content.Context context, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            var view = convertView as RelativeLayout;
            if (view == null)
                view = new RelativeLayout(context);
            else
                view.RemoveAllViews();

            int marginInPx = 1;
            view = new RelativeLayout(context);
            _textView = new TextView(context);
            // act is attached to this text view, so tapping the text opens the action dialog for
            // non-reply rows.
            _textView.Click+=act;
            _textView.Text = strTitle;
            if (bReply)
            {
                _textView.SetTypeface(null, TypefaceStyle.Italic);
            }
            else
            {
                _textView.SetTypeface(null, TypefaceStyle.Bold);
            }
            if (belreria.Vacancies.IsPhone(context))
            {
                _textView.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
            }
            else
            {
                _textView.SetTextSize(Android.Util.ComplexUnitType.Dip, 24);
            }
            _textView.SetTextColor(Android.Graphics.Color.Black);

            // marginInPx is fixed at 1, so the text view is always added.
            if (marginInPx != 0)
            {
                RelativeLayout.LayoutParams _avatarParams = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent);
                _avatarParams.SetMargins(10, 2, 5, 2);
                _avatarParams.AddRule(LayoutRules.AlignParentLeft);
                view.AddView(_textView, _avatarParams);
            }

            return view;
        }
    }
}
