// Stand-in for the phone: a text device that shows the top screen as text and takes one command a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android.App
{
    public static class Device
    {
        static TextWriter output;
        static int toastsShown, intentsShown;
        static HashSet<PostedNotification> notesShown = new HashSet<PostedNotification>();
        static Dictionary<int, View> numbered = new Dictionary<int, View>();
        static List<string> links = new List<string>();

        public const string Help = "commands: tap T | type T text | check T | row [LIST] N|TEXT | press positive|negative|neutral|TEXT | item N|TEXT | menu [ITEM] | link N|URL | back | result file PATH | result text TEXT | result cancel | push TEXT | notification N | net on|off | wait MS | show | quit   (T: an id name, a view's text, or #N from the screen)";

        public static void Run(Application app, Type launcher, TextReader input, TextWriter writer)
        {
            output = writer;
            DeviceHost.Start(app, launcher);
            Settle();
            Print();
            string line;
            while (!DeviceHost.Killed && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("//"))
                    continue;
                output.WriteLine("> " + line);
                if (line == "quit")
                    break;
                try
                {
                    if (!Command(line))
                        output.WriteLine("? " + Help);
                }
                catch (Exception e)
                {
                    output.WriteLine("! " + e.GetType().Name + ": " + e.Message + (Environment.GetEnvironmentVariable("DEVICE_TRACE") != null ? e.StackTrace : ""));
                }
                Settle();
                Print();
            }
            output.Flush();
        }

        // Lets queued UI work, worker threads behind progress dialogs and due posts finish.
        public static void Settle()
        {
            var end = DateTime.UtcNow.AddSeconds(60);
            int quiet = 0;
            while (!DeviceHost.Killed && DateTime.UtcNow < end && quiet < 8)
            {
                int ran;
                try
                {
                    ran = DeviceHost.RunPending();
                }
                catch (Exception e)
                {
                    // An uncaught exception on the UI thread ends the app, as on Android.
                    output.WriteLine("! the app stopped: " + e);
                    DeviceHost.Kill();
                    return;
                }
                bool busy = Open().Any(d => d is ProgressDialog) || WorkersBusy();
                quiet = ran > 0 || busy ? 0 : quiet + 1;
                System.Threading.Thread.Sleep(25);
            }
        }

        // The app's worker threads (the thread pool's work items, queued or running) keep the device waiting too.
        static bool WorkersBusy()
        {
            int available, io, max, maxIo;
            System.Threading.ThreadPool.GetAvailableThreads(out available, out io);
            System.Threading.ThreadPool.GetMaxThreads(out max, out maxIo);
            return System.Threading.ThreadPool.PendingWorkItemCount > 0 || available < max;
        }

        static bool Command(string line)
        {
            string verb = line.Split(' ')[0], rest = line.Substring(verb.Length).Trim();
            switch (verb)
            {
                case "show": return true;
                case "back": DeviceHost.Back(); return true;
                case "wait": DeviceHost.Wait(int.Parse(rest)); return true;
                case "net": DeviceHost.Connected = rest == "on"; return true;
                case "tap": Find(rest).Tap(); return true;
                case "check": ((CompoundButton)Find(rest)).PerformClick(); return true;
                case "type":
                    {
                        var m = Regex.Match(rest, "^(\"[^\"]*\"|\\S+)\\s?(.*)$");
                        var view = (TextView)Find(m.Groups[1].Value.Trim('"'));
                        view.RequestFocus();
                        // The field's whole text is replaced in one assignment. A phone's keyboard
                        // instead inserts characters one at a time at the cursor and keeps the
                        // text already in the field.
                        view.Text = m.Groups[2].Value;
                        return true;
                    }
                case "row":
                    {
                        var lists = Views().OfType<ListView>().ToList();
                        if (lists.Count == 0)
                            throw new ArgumentException("no list on the screen");
                        var list = lists.FirstOrDefault(l => rest.StartsWith(IdName(l) + " ")) ?? lists.First();
                        string which = rest.StartsWith(IdName(list) + " ") ? rest.Substring(IdName(list).Length + 1) : rest;
                        var rows = list.Rows;
                        int n;
                        if (!int.TryParse(which, out n))
                            n = rows.ToList().FindIndex(r => Walk(r).OfType<TextView>().Any(t => string.Equals(t.Text, which, StringComparison.OrdinalIgnoreCase)));
                        if (n < 0 || n >= rows.Count)
                            throw new ArgumentException("no such row: " + which);
                        // A finger on the row's text: the innermost clickable view under it takes the tap, else the list's item click.
                        var label = Walk(rows[n]).OfType<TextView>().FirstOrDefault(t => !(t is Button) && !(t is EditText) && !string.IsNullOrWhiteSpace(t.Text));
                        for (View v = label; v != null && v != rows[n]; v = v.Parent as View)
                            if (v.Clickable)
                            {
                                v.Tap();
                                return true;
                            }
                        // The row view is passed as null. On Android a tap hands the item click
                        // listener the row's view, so a listener that reads its view argument gets
                        // null here.
                        list.PerformItemClick(null, n, list.Adapter.GetItemId(n));
                        return true;
                    }
                case "press":
                    {
                        var d = TopDialog();
                        foreach (DialogButtonType b in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral })
                            if (string.Equals(rest, b.ToString(), StringComparison.OrdinalIgnoreCase) || string.Equals(rest, d.GetButtonText(b), StringComparison.OrdinalIgnoreCase))
                            {
                                d.PressButton(b);
                                return true;
                            }
                        throw new ArgumentException("no such button: " + rest);
                    }
                case "item":
                    {
                        if (DeviceHost.Popup is PopupMenu popup && popup.IsShowing)
                        {
                            popup.PerformMenuItemClick(Pick(((Menu)popup.Menu).VisibleItems, rest));
                            return true;
                        }
                        var d = TopDialog();
                        int i;
                        if (!int.TryParse(rest, out i))
                            i = d.Items == null ? -1 : Array.FindIndex(d.Items, s => string.Equals(s, rest, StringComparison.OrdinalIgnoreCase));
                        if (d.Items == null || i < 0 || i >= d.Items.Length)
                            throw new ArgumentException("no such item: " + rest);
                        d.PressItem(i);
                        return true;
                    }
                case "menu":
                    {
                        var top = DeviceHost.Top;
                        var menu = new Menu();
                        // A new menu is built and both callbacks run on every menu command.
                        // Android calls OnCreateOptionsMenu once until the menu is invalidated,
                        // and only OnPrepareOptionsMenu each time the menu is shown.
                        top.OnCreateOptionsMenu(menu);
                        top.OnPrepareOptionsMenu(menu);
                        if (rest.Length == 0)
                        {
                            int n = 0;
                            foreach (var item in menu.VisibleItems)
                                output.WriteLine("  menu " + n++ + ": " + item.Title);
                            return true;
                        }
                        top.OnOptionsItemSelected(Pick(menu.VisibleItems, rest));
                        return true;
                    }
                case "link":
                    {
                        int i;
                        var web = Views().OfType<WebView>().FirstOrDefault() ?? throw new ArgumentException("no web page on the screen");
                        if (int.TryParse(rest, out i) && (i < 0 || i >= links.Count))
                            throw new ArgumentException("no such link: " + rest);
                        web.FollowLink(int.TryParse(rest, out i) ? links[i] : rest);
                        return true;
                    }
                case "result":
                    {
                        if (rest == "cancel")
                        {
                            DeviceHost.AnswerResult(Result.Canceled, null);
                            return true;
                        }
                        var data = new Intent();
                        if (rest.StartsWith("file "))
                            data.SetData(Android.Net.Uri.FromFile(new Java.IO.File(Path.GetFullPath(rest.Substring(5)))));
                        else if (rest.StartsWith("text "))
                            data.PutExtra("SCAN_RESULT", rest.Substring(5));
                        else
                            return false;
                        DeviceHost.AnswerResult(Result.Ok, data);
                        return true;
                    }
                case "notification":
                    DeviceHost.OpenNotification(DeviceHost.Notifications[int.Parse(rest)]);
                    return true;
                case "push":
                    {
                        var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
                        intent.PutExtra("alert", rest);
                        DeviceHost.Broadcast(intent);
                        return true;
                    }
            }
            return false;
        }

        static T Pick<T>(IList<T> items, string which) where T : MenuItem
        {
            int i;
            var item = int.TryParse(which, out i) ? items.ElementAtOrDefault(i) : items.FirstOrDefault(m => string.Equals(m.Title, which, StringComparison.OrdinalIgnoreCase));
            return item ?? throw new ArgumentException("no such item: " + which);
        }

        static IEnumerable<Dialog> Open()
        {
            return DeviceHost.OpenDialogs;
        }

        static AlertDialog TopDialog()
        {
            return Open().LastOrDefault() as AlertDialog ?? throw new ArgumentException("no dialog with buttons or items is open");
        }

        static View Root()
        {
            // Only a dialog with its own view takes the activity's place as the root that tap,
            // type, check and row search. While a message or item dialog is open, the activity's
            // views can still be reached here, unlike on Android, where a dialog is modal and
            // keeps touches from the window behind it.
            var open = Open().LastOrDefault(d => d is AlertDialog a && a.View != null) as AlertDialog;
            if (open != null)
                return open.View;
            var top = DeviceHost.Top;
            return top == null ? null : top.Window.DecorViewRoot;
        }

        static IEnumerable<View> Views()
        {
            return Walk(Root());
        }

        static IEnumerable<View> Walk(View v)
        {
            if (v == null || v.Visibility != ViewStates.Visible)
                yield break;
            yield return v;
            if (v is ListView || v is WebView)
                yield break;
            if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    foreach (var c in Walk(g.GetChildAt(i)))
                        yield return c;
        }

        static View Find(string target)
        {
            int n;
            if (target.StartsWith("#") && int.TryParse(target.Substring(1), out n))
                return numbered[n];
            var all = Views().ToList();
            foreach (var list in all.OfType<ListView>().ToList())
                all.AddRange(list.Rows.SelectMany(Walk));
            return all.FirstOrDefault(v => v.Id > 0 && IdName(v) == target)
                ?? all.FirstOrDefault(v => v is TextView t && string.Equals(t.Text, target, StringComparison.OrdinalIgnoreCase))
                ?? all.FirstOrDefault(v => string.Equals(v.ContentDescription, target, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("no visible view " + target);
        }

        static string IdName(View v)
        {
            try { return ResourceTable.NameOf(v.Id); }
            catch { return null; }
        }

        public static void Print()
        {
            var sb = new StringBuilder();
            numbered.Clear();
            links.Clear();
            if (DeviceHost.Killed)
                sb.AppendLine("(the app has ended)");
            else if (DeviceHost.Top == null)
                sb.AppendLine("(no screen of the app is open)");
            var top = DeviceHost.Top;
            if (top != null && !DeviceHost.Killed)
            {
                sb.AppendLine("== " + top.Title + " [" + top.GetType().Name + "] ==");
                foreach (var v in Walk(top.Window.DecorViewRoot))
                    Describe(v, sb, "  ");
            }
            foreach (var d in Open())
            {
                var a = d as AlertDialog;
                sb.AppendLine("  +-- " + (d is ProgressDialog ? "progress" : "dialog") + (string.IsNullOrEmpty(d.Title) ? "" : ": " + d.Title));
                if (a != null && !string.IsNullOrEmpty(a.Message))
                    sb.AppendLine("  | " + a.Message);
                if (a != null && a.Items != null)
                    for (int i = 0; i < a.Items.Length; i++)
                        sb.AppendLine("  | item " + i + ": " + a.Items[i]);
                if (a != null && a.View != null)
                    foreach (var v in Walk(a.View))
                        Describe(v, sb, "  | ");
                if (a != null)
                    foreach (DialogButtonType b in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral })
                        if (a.GetButtonText(b) != null)
                            sb.AppendLine("  | [" + b.ToString().ToLowerInvariant() + ": " + a.GetButtonText(b) + "]");
            }
            if (DeviceHost.Popup is PopupMenu popup && popup.IsShowing)
                foreach (var item in ((Menu)popup.Menu).VisibleItems)
                    sb.AppendLine("  popup item: " + item.Title);
            lock (DeviceHost.Toasts)
                for (; toastsShown < DeviceHost.Toasts.Count; toastsShown++)
                    sb.AppendLine("  toast: " + DeviceHost.Toasts[toastsShown]);
            // Each notification posted since the last print, numbered by its place in the shade (an opened one leaves it).
            lock (DeviceHost.Notifications)
                for (int i = 0; i < DeviceHost.Notifications.Count; i++)
                    if (notesShown.Add(DeviceHost.Notifications[i]))
                        sb.AppendLine("  notification " + i + ": " + DeviceHost.Notifications[i].Title + " - " + DeviceHost.Notifications[i].Text);
            lock (DeviceHost.SentIntents)
                for (; intentsShown < DeviceHost.SentIntents.Count; intentsShown++)
                    sb.AppendLine("  intent sent: " + Intent(DeviceHost.SentIntents[intentsShown].Intent));
            if (DeviceHost.PendingResult != null)
                sb.AppendLine("  (waiting for an answer from another app: result file PATH | result text TEXT | result cancel)");
            output.Write(sb.ToString());
            output.Flush();
        }

        static string Intent(Intent i)
        {
            var sb = new StringBuilder(i.Action ?? "");
            if (i.Data != null)
                sb.Append(" data=" + i.Data);
            if (i.Type != null)
                sb.Append(" type=" + i.Type);
            if (i.Extras != null)
                foreach (var key in i.Extras.KeySet())
                    sb.Append(" " + key + "=" + i.Extras.Get(key));
            return sb.ToString();
        }

        static string RowText(View v)
        {
            if (v is ImageView image)
                return image.Drawable is Android.Graphics.Drawables.BitmapDrawable b && b.Bitmap != null && b.Bitmap.Name != null ? "image " + b.Bitmap.Name : null;
            return v is CompoundButton c ? (c.Checked ? "[x] " : "[ ] ") + c.Text : ((TextView)v).Text;
        }

        static void Describe(View v, StringBuilder sb, string indent)
        {
            string id = v.Id > 0 ? IdName(v) : null;
            string label = id ?? "";
            string text = null;
            if (v is ListView list)
            {
                var rows = list.Rows;
                sb.AppendLine(indent + "list " + label + " (" + rows.Count + " rows)");
                for (int r = 0; r < rows.Count; r++)
                {
                    sb.AppendLine(indent + "  row " + r + ": " + string.Join(" | ", Walk(rows[r]).Where(t => t is TextView && !(t is EditText) || t is ImageView).Select(RowText).Where(s => !string.IsNullOrWhiteSpace(s))));
                    foreach (var field in Walk(rows[r]).Where(f => f is EditText || f is CompoundButton || f is Button))
                        Describe(field, sb, indent + "    ");
                }
                return;
            }
            if (v is WebView web)
            {
                // Elements marked hidden are not shown by a WebView.
                string html = Regex.Replace(web.Html ?? "", "<([A-Za-z][\\w-]*)\\b[^>]*\\shidden(?=[\\s>=/])[^>]*>.*?</\\1\\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                foreach (Match m in Regex.Matches(html, "href\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase))
                    links.Add(m.Groups[1].Value);
                string plain = System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, "<(br|/p|/div|/h\\d|/li)[^>]*>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", ""));
                sb.AppendLine(indent + "web " + label + (web.Html == null ? " " + web.Url : ""));
                foreach (var l in plain.Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0))
                    sb.AppendLine(indent + "  " + l);
                for (int i = 0; i < links.Count; i++)
                    sb.AppendLine(indent + "  link " + i + ": " + links[i]);
                return;
            }
            if (v is CompoundButton cb)
                text = (cb.Checked ? "[x] " : "[ ] ") + cb.Text;
            else if (v is EditText e)
                text = "edit \"" + e.Text + "\"" + (string.IsNullOrEmpty(e.Hint) ? "" : " (" + e.Hint + ")");
            else if (v is Button b)
                text = "button \"" + b.Text + "\"";
            else if (v is TextView t)
                text = string.IsNullOrWhiteSpace(t.Text) ? null : "\"" + t.Text + "\"";
            else if (v is ImageView && v.Clickable)
                text = "image button" + (string.IsNullOrEmpty(v.ContentDescription) ? "" : " \"" + v.ContentDescription + "\"");
            else if (v is ViewGroup || !v.Clickable)
                text = null;
            else
                text = "tappable";
            if (text == null && !(v.Clickable && id != null))
                return;
            int n = numbered.Count;
            numbered[n] = v;
            sb.AppendLine(indent + "#" + n + " " + (label.Length > 0 ? label + ": " : "") + (text ?? "tappable"));
        }
    }
}
