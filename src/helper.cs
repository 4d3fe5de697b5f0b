// The app's helper: home screen images from the assets, button colours, e-mail check, and the pol.db3 download and update.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Vici.CoolStorage;

namespace belreria
{
    public static class helper
    {
        // The agency's content database, built by its server.
        static string DbUrl
        {
            get { return Vacancies.strRoot + "pol.db3?Agency=" + Vacancies.nAgency; }
        }

        static string DbPath
        {
            get { return System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "pol.db3"); }
        }

        // Columns of the user's own state (favourites, read marks, filters) kept across an update.
        static readonly string[] keep = { "Job JobID Viewed", "NewStory StoryID Viewed", "JobCat CatID Visible", "Industry IndustryID Visible", "AttributeItem AttributeItemID Visible" };

        class SqlTable
        {
            public string name { get; set; }
        }

        public static Bitmap LayoutImage(Context ctx, string assetName)
        {
            try
            {
                using (Stream s = ctx.Assets.Open(assetName))
                {
                    return BitmapFactory.DecodeStream(s, null, new BitmapFactory.Options { InSampleSize = 1 });
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void LayoutView(Activity act, int viewId, string assetName, int slot)
        {
            Bitmap bmp = LayoutImage(act, assetName);
            Vacancies.images[slot] = bmp;
            ImageView v = act.FindViewById(viewId) as ImageView;
            if (v != null && bmp != null)
                v.SetImageBitmap(bmp);
        }

        public static void LayoutView2(Activity act, int viewId, string assetName, int slot)
        {
            LayoutView(act, viewId, assetName, slot);
        }

        // Home layouts 3, 6, 11 and 33, and OnResume of agencies 3082/3088/3121/3155 (other builds).
        public static void LayoutView3(Activity act, int viewId, string assetName, int slot, float scale)
        {
            LayoutView(act, viewId, assetName, slot);
        }

        // Home layout 5 and a button handler of another home layout (other builds).
        public static void LayoutView4(Activity act, int viewId, string assetName, int slot)
        {
            LayoutView(act, viewId, assetName, slot);
        }

        // Home layout 5 (other builds).
        public static void LayoutView6(Activity act, int viewId, string assetName, int slot, float scale)
        {
            LayoutView(act, viewId, assetName, slot);
        }

        // Home layout 10 (other builds).
        public static void LayoutTextButton(Activity act, int viewId, string text)
        {
            TextView v = act.FindViewById(viewId) as TextView;
            v.Text = text;
            v.SetBackgroundColor(Vacancies.ButtonColor);
        }

        public static void ButtonColor(Button b)
        {
            b.SetBackgroundColor(Vacancies.ButtonColor);
        }

        public static bool IsValidEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        // Home layout 1 for agencies 3023/3079/3061 (main2), not reached.
        public static bool HasMenuButton(Context ctx)
        {
            return false;
        }

        // OpportunityElement: the opportunities list, which no screen of this build opens.
        public static int dpToPx(int dp)
        {
            return Vacancies.Main == null ? dp : (int)(dp * Vacancies.Main.Resources.DisplayMetrics.Density + 0.5f);
        }

        /// <summary>
        /// First start: fetches pol.db3 on a worker thread, then opens the home screen again with it.
        /// </summary>
        public static void download(Activity act, string dbPath)
        {
            var progress = ProgressDialog.Show(act, "Downloading", "Please Wait...", true);
            ThreadPool.QueueUserWorkItem(o =>
            {
                // Fetched beside the database and moved into place on the UI thread, where home looks for it.
                bool ok = Fetch(dbPath + ".new");
                act.RunOnUiThread(() =>
                {
                    progress.Dismiss();
                    if (ok)
                        File.Move(dbPath + ".new", dbPath, true);
                    if (!ok)
                    {
                        AlertDialog.Builder builder = new AlertDialog.Builder(act);
                        builder.SetMessage("The App needs an Initial Connection to the Internet.");
                        builder.SetPositiveButton("OK", delegate (object a, DialogClickEventArgs b)
                        {
                            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                        });
                        builder.Show();
                        return;
                    }
                    CSConfig.SetDB(dbPath);
                    act.StartActivity(new Intent(act, act.GetType()));
                    act.Finish();
                });
            });
        }

        /// <summary>
        /// Logo tap: fetches the agency's current content into pol.db3, keeping the User and Updates rows and the
        /// user's favourites, read marks and filters, then refreshes the new-jobs badge.
        /// </summary>
        public static void updatedata(Activity act)
        {
            string dbPath = DbPath;
            if (!File.Exists(dbPath))
                return;
            var progress = ProgressDialog.Show(act, "Updating", "Please Wait...", true);
            ThreadPool.QueueUserWorkItem(o =>
            {
                string tmp = dbPath + ".new";
                bool ok = Fetch(tmp);
                try
                {
                    if (ok)
                        Merge(tmp);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("updatedata: " + ex.Message);
                    ok = false;
                }
                File.Delete(tmp);
                act.RunOnUiThread(() =>
                {
                    progress.Dismiss();
                    if (ok && Vacancies.bv != null)
                    {
                        Vacancies.GetBadge();
                        Vacancies.bv.Text = Vacancies.nBadge < 10 ? " " + Vacancies.nBadge + " " : Vacancies.nBadge.ToString();
                        if (Vacancies.nBadge == 0)
                            Vacancies.bv.hide();
                        else
                            Vacancies.bv.show();
                    }
                });
            });
        }

        static bool Fetch(string path)
        {
            byte[] data;
            try
            {
                using (var client = new WebClientEx())
                {
                    data = client.DownloadData(new Uri(DbUrl));
                }
            }
            catch (Exception)
            {
                return false;
            }
            if (data == null || data.Length < 16 || Encoding.ASCII.GetString(data, 0, 15) != "SQLite format 3")
                return false;
            File.WriteAllBytes(path, data);
            return true;
        }

        // Copies every content table of the fetched file over the local one in one transaction.
        static void Merge(string newPath)
        {
            var sql = new StringBuilder("ATTACH DATABASE '" + newPath.Replace("'", "''") + "' AS n; BEGIN;");
            foreach (var k in keep)
            {
                var p = k.Split(' ');
                sql.AppendFormat("CREATE TEMP TABLE keep{0} AS SELECT {1}, {2} FROM main.[{0}];", p[0], p[1], p[2]);
            }
            foreach (var t in CSDatabase.RunQuery<SqlTable>("SELECT name FROM sqlite_master WHERE type = 'table'"))
            {
                if (t.name == "User" || t.name == "Updates" || t.name.StartsWith("sqlite_"))
                    continue;
                sql.AppendFormat("DELETE FROM main.[{0}]; INSERT INTO main.[{0}] SELECT * FROM n.[{0}];", t.name);
            }
            foreach (var k in keep)
            {
                var p = k.Split(' ');
                sql.AppendFormat("UPDATE main.[{0}] SET {2} = (SELECT k.{2} FROM keep{0} k WHERE k.{1} = [{0}].{1}) WHERE {1} IN (SELECT {1} FROM keep{0});", p[0], p[1], p[2]);
            }
            // Unread counts of the categories follow the kept read marks.
            sql.Append("UPDATE main.JobCat SET Jobs = (SELECT COUNT(*) FROM main.CatJobs c JOIN main.Job j ON j.JobID = c.JobID WHERE c.CatID = JobCat.CatID AND j.Viewed = 1);");
            sql.Append("COMMIT; DETACH DATABASE n;");
            CSDatabase.ExecuteNonQuery(sql.ToString());
        }
    }
}
