/*
 * Drives the app with text commands on a fresh Phone per test and checks the printed screens for
 * the parts a visitor uses without signing in. Each test sends one multi-line script to Phone.Run.
 * It passes the whole output and a command to After, adding an occurrence number when that command
 * repeats, and asserts on the text that comes back. Every Phone copies the same data file into its
 * own temporary directory. Counts such as eight jobs, or two entries per category, therefore rest
 * on that shared data and on a device with nothing read yet.
 */
using Xunit;
using static belreria.Tests.JobHelpers;

namespace belreria.Tests
{
    // The jobs a visitor does without signing in: browse, search, read and favourite, favourites, news.
    public class JobTests
    {
        [Fact]
        public void JobsListsCategoriesThenACategorysJobsThenTheJobsPage()
        {
            using (var phone = new Phone())
            {
                // The script opens Jobs from the home screen, picks the Nursing category, then
                // picks a job in it by title. Rows here are chosen by their text, not by index.
                string text = phone.Run("tap imageButton0\nrow Nursing\nrow Staff Nurse - Surgical Ward");
                string categories = After(text, "tap imageButton0");
                Assert.Contains("== Jobs [joblist] ==", categories);
                // On a fresh device all four categories hold two jobs and none has been read, so
                // each row reads 2 Entries 2 unread.
                foreach (var row in new[] { "Care Assistants", "IT Support", "Nursing", "Software Development" })
                    Assert.Contains(row + " | 2 Entries 2 unread", categories);
                string jobs = After(text, "row Nursing");
                Assert.Contains("== Nursing [joblist] ==", jobs);
                Assert.Contains("(2 rows)", jobs);
                // A job row joins title, date, place, pay and summary with " | ", so this one
                // assertion checks the layout of a whole row.
                Assert.Contains("Staff Nurse - Surgical Ward | 28 Nov | London | £28k - £34k/Year | Band 5 nurse for a busy surgical ward", jobs);
                Assert.Contains("Agency Nurse & Mentor | 26 Nov | Cardiff", jobs);
                string page = After(text, "row Staff Nurse - Surgical Ward");
                Assert.Contains("== Job Details [AgencyJobItem] ==", page);
                Assert.Contains("A Band 5 Staff Nurse is needed for a surgical ward in central London.", page);
            }
        }

        [Fact]
        public void SearchRetriesWithAllWordsThenAnyWordOpensAJobAndXClears()
        {
            using (var phone = new Phone())
            {
                // Each searchButton2 tap runs the search for what is typed in searchText. The back
                // returns from the opened job to the results before the second search is typed,
                // and searchButton1 clears the field.
                string text = phone.Run("menu Search\ntype searchText night nurse\ntap searchButton2\nrow 0\nback\n" +
                    "type searchText nurse plumber\ntap searchButton2\ntap searchButton1");
                // Opening Search before typing anything lists all eight jobs.
                Assert.Contains("(8 rows)", After(text, "menu Search"));
                // No job holds "night nurse"; the one holding both words is found.
                string allWords = After(text, "tap searchButton2");
                Assert.Contains("(1 rows)", allWords);
                Assert.Contains("row 0: Staff Nurse - Surgical Ward", allWords);
                string page = After(text, "row 0");
                Assert.Contains("== Job Details [AgencyJobItem] ==", page);
                Assert.Contains("A Band 5 Staff Nurse is needed", page);
                // No job holds both words; those holding either are found.
                string anyWord = After(text, "tap searchButton2", 2);
                Assert.Contains("(2 rows)", anyWord);
                Assert.Contains("Staff Nurse - Surgical Ward", anyWord);
                Assert.Contains("Agency Nurse & Mentor", anyWord);
                string cleared = After(text, "tap searchButton1");
                // Clearing empties the text field and brings back the full list of eight rows.
                Assert.Contains("searchText: edit \"\"", cleared);
                Assert.Contains("(8 rows)", cleared);
            }
        }

        [Fact]
        public void JobPageTogglesFavouriteSharesAndItsReadMarkLowersTheUnreadCounts()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run("tap imageButton0\nrow Nursing\nrow Staff Nurse - Surgical Ward\ntap fav\ntap fav\ntap btnShare\ntap btnShareB\nback\nback\nback");
                // Everything before the first "\n> " prompt is the start-up screen, whose new-jobs
                // badge reads 8 before any job is opened.
                Assert.Contains("\" 8 \"", text.Substring(0, text.IndexOf("\n> ")));
                Assert.Contains("toast: Added to Favourites", After(text, "tap fav"));
                Assert.Contains("toast: Removed from Favourites", After(text, "tap fav", 2));
                // The title goes into the shared text with its spaces turned into plus signs,
                // while the fixed prefix keeps its spaces.
                Assert.Contains("intent sent: android.intent.action.VIEW data=https://twitter.com/intent/tweet?text=New Job : Staff+Nurse+-+Surgical+Ward", After(text, "tap btnShare"));
                string mail = After(text, "tap btnShareB");
                Assert.Contains("intent sent: android.intent.action.CHOOSER", mail);
                Assert.Contains("act=android.intent.action.SEND typ=text/html", mail);
                Assert.Contains("android.intent.extra.SUBJECT=Staff Nurse - Surgical Ward", mail);
                Assert.Contains("A Band 5 Staff Nurse is needed", mail);
                // After leaving the job page the Nursing row falls from 2 to 1 unread, because
                // opening the job marked it read.
                Assert.Contains("Nursing | 2 Entries 1 unread", After(text, "back", 2));
                string home = After(text, "back", 3);
                Assert.Contains("== Home [MainActivity] ==", home);
                // Three backs reach Home, where the badge falls from 8 to 7. The same read mark
                // lowers both counts.
                Assert.Contains("\" 7 \"", home);
            }
        }

        [Fact]
        public void FavouritesSaysThereAreNoneThenListsTheFlaggedJobs()
        {
            using (var phone = new Phone())
            {
                // Favourites is opened while empty, then two jobs are flagged from the search
                // list, and Favourites is opened again.
                string text = phone.Run("menu Favourites\nmenu Search\nrow Staff Nurse - Surgical Ward\ntap fav\nback\nrow C# Developer\ntap fav\nback\nmenu Favourites\nrow C# Developer");
                string none = After(text, "menu Favourites");
                Assert.Contains("(0 rows)", none);
                Assert.Contains("toast: There are currently no jobs flagged as Favourite", none);
                string favourites = After(text, "menu Favourites", 2);
                Assert.Contains("== Favourites [Favourites] ==", favourites);
                Assert.Contains("(2 rows)", favourites);
                Assert.Contains("Staff Nurse - Surgical Ward", favourites);
                Assert.Contains("C# Developer", favourites);
                // With jobs flagged, the empty-list toast must not appear.
                Assert.DoesNotContain("toast:", favourites);
                // The second "row C# Developer" is chosen from the favourites list, so the job
                // page also opens from there.
                Assert.Contains("Build and maintain .NET services for a public body.", After(text, "row C# Developer", 2));
            }
        }

        [Fact]
        public void NewsListsCategoriesThenStoriesThenAStoryWhoseNewMarkIsThenGone()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run("menu News\nrow General\nrow Winter shifts\nback");
                string categories = After(text, "menu News");
                Assert.Contains("== News [newslist] ==", categories);
                Assert.Contains("row 0: Cardiff News", categories);
                Assert.Contains("row 1: General", categories);
                string stories = After(text, "row General");
                Assert.Contains("== General [storylist] ==", stories);
                // Two spaces followed by New mark a story that has not been opened.
                Assert.Contains("Winter shifts | 27 Nov 2025  New", stories);
                Assert.Contains("New office opening | 20 Nov 2025  New", stories);
                string story = After(text, "row Winter shifts");
                Assert.Contains("== Winter shifts [JobItem] ==", story);
                Assert.Contains("Extra winter shifts are now open for booking in the app.", story);
                string again = After(text, "back");
                // Once the story has been opened, its row ends right after the date with a
                // newline. The story not opened keeps its mark.
                Assert.Contains("Winter shifts | 27 Nov 2025\n", again);
                Assert.Contains("New office opening | 20 Nov 2025  New", again);
            }
        }
    }
}
