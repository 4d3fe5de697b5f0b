/*
 * Checks how the app starts. The first run downloads into the device database and shows Home,
 * later runs can start offline from that database, and an offline first start ends the app. It
 * also checks that the new-jobs badge follows the data file and that the logo refresh pulls in new
 * jobs and message counts. Tests change the data file or the server store between runs of one
 * Phone, so each change shows up on the next Run.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace belreria.Tests
{
    public class StartTests
    {
        const string Home = "== Home [MainActivity] ==";

        [Fact]
        public void FirstStartDownloadsAndShowsHomeThenStartsFromTheStoredDatabase()
        {
            using (var phone = new Phone())
            {
                // An empty script still ends with quit, so the output is just the start-up screen.
                string first = phone.Run("");
                Assert.Contains(Home, first);
                foreach (var button in new[] { "imageButton0: image button \"Jobs\"", "imageButton1: image button \"Job Applications\"", "twitterB: image button \"About\"", "emailB: image button \"Profile\"" })
                    Assert.Contains(button, first);
                Assert.Contains("\" 8 \"", first);
                Assert.Contains("toast: Press our logo for updates.", first);
                Assert.True(File.Exists(phone.DeviceFile("pol.db3")));

                // The database from the first run lets this offline start skip the connection
                // check.
                string second = phone.Run("", offline: true);
                Assert.Contains(Home, second);
                Assert.Contains("\" 8 \"", second);
                Assert.DoesNotContain("Initial Connection", second);
            }
        }

        [Fact]
        public void TheNewJobsBadgeLeavesOutJobsOfAHiddenAttributeItem()
        {
            using (var phone = new Phone())
            {
                var data = JObject.Parse(File.ReadAllText(phone.DataFile));
                // Hiding attribute item 13 lowers the badge from 8 to 5, so jobs tied to a hidden
                // item are left out of the count.
                data["pol"]["AttributeItem"].First(i => (int)i["AttributeItemID"] == 13)["Visible"] = 0;
                File.WriteAllText(phone.DataFile, data.ToString());

                string text = phone.Run("");
                Assert.Contains(Home, text);
                Assert.Contains("\" 5 \"", text);
            }
        }

        [Fact]
        public void WithoutConnectionTheFirstStartAsksForOneAndOkEndsTheApp()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run("press OK", offline: true);
                Assert.Contains("| The App needs an Initial Connection to the Internet.", text);
                // Carriage returns are removed so the ending matches on either line ending.
                Assert.EndsWith("(the app has ended)\n", text.Replace("\r", ""));
                // Ending at this point leaves no database on the device.
                Assert.False(File.Exists(phone.DeviceFile("pol.db3")));
            }
        }

        [Fact]
        public void LogoTapFetchesNewJobsKeepsTheUserAndStoresWaitingCounts()
        {
            using (var phone = new Phone())
            {
                // A first run downloads the database before the candidate is added and signs in.
                phone.Run("");
                phone.Sql("insert into Candidate (GUID, Agency, Email, Password, FirstName, LastName, Phone, Created) values ('g-ann', 3027, 'ann@example.com', 'secret123', 'Ann', 'Lee', '07700900123', '2026-01-01T00:00:00')");
                phone.Run("tap emailB\ntap linkedInLogo\ntype emailEdit ann@example.com\ntype passwordEdit secret123\ntap signin");

                var data = JObject.Parse(File.ReadAllText(phone.DataFile));
                // The new job is a copy of the first job in the data file with a new id, title and
                // reference. It is then linked to category 101 and two attribute items.
                var job = (JObject)data["pol"]["Job"][0].DeepClone();
                job["JobID"] = 5099;
                job["Title"] = "Theatre Nurse";
                job["Reference"] = "BR5099!NUR";
                ((JArray)data["pol"]["Job"]).Add(job);
                ((JArray)data["pol"]["CatJobs"]).Add(new JObject { ["CatID"] = 101, ["JobID"] = 5099 });
                foreach (var item in new[] { 11, 21 })
                    ((JArray)data["pol"]["AttribJob"]).Add(new JObject { ["JobID"] = 5099, ["AttributeItemID"] = item });
                File.WriteAllText(phone.DataFile, data.ToString());
                // The message is inserted into the server store so the refresh has a waiting
                // message to count.
                phone.Sql("insert into Message (GUID, ThreadID, FromAgency, Message, Date) values ('g-ann', 1, 1, 'Your interview is confirmed', '2099-01-01T00:00:00.000')");

                // imageView1 is the logo tap. The new job must show under Nursing, the badge rises
                // to 9, and emailB still opens Profile & Settings, so the refresh kept the user
                // signed in.
                string text = phone.Run("tap imageView1\ntap imageButton0\nrow Nursing\nback\nback\ntap emailB");
                Assert.Contains("Theatre Nurse", text);
                Assert.Contains("\" 9 \"", text);
                Assert.Contains("[profilesettings]", text);
                // The refresh stores the waiting message count and the latest message text in the
                // device defaults file.
                var stored = JObject.Parse(File.ReadAllText(phone.DeviceFile("NSUserDefaults.json")));
                Assert.Equal("1", (string)stored["NMessage"]);
                Assert.Equal("Your interview is confirmed", (string)stored["alert"]);
            }
        }
    }
}
