using System.Linq;
using System.Xml.Linq;
using Microsoft.Data.Sqlite;
using Xunit;

namespace belreria.Tests
{
    public class PushQrTests
    {
        const string Home = "== Home [MainActivity] ==";

        // What the device printed after the given command, up to the next one.
        static string After(string text, string command)
        {
            int start = text.IndexOf("> " + command + "\n");
            Assert.True(start >= 0, "no command " + command);
            start += command.Length + 3;
            int end = text.IndexOf("\n> ", start);
            return end < 0 ? text.Substring(start) : text.Substring(start, end - start + 1);
        }

        [Fact]
        public void RegisteringSendsThePushTokenAndPushesPostNotificationsThatHomeShows()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run("tap emailB\ntap linkedInLogo\ntype firstnameEdit Ann\ntype lastnameEdit Lee\ntype phonenumberEdit 07700900123\n" +
                    "type emailEdit ann@example.com\ntype passwordEdit secret123\ntap register\npress OK\ncheck #0\npress OK\nrow 3\ntap register\n" +
                    "push Your interview is at 10am\npush See https://example.com/jobs/5005\nnotification 1\npress positive\npush Thanks\nnotification 1");

                string token = XDocument.Load(phone.DeviceFile("shared_prefs/com.google.android.gcm.xml")).Descendants("string").Single(e => (string)e.Attribute("name") == "regId").Value;
                Assert.False(string.IsNullOrEmpty(token));
                using (var db = new SqliteConnection("Data Source=" + phone.StoreFile + ";Pooling=False"))
                {
                    db.Open();
                    var cmd = db.CreateCommand();
                    cmd.CommandText = "select PushToken from Candidate where Email = 'ann@example.com'";
                    Assert.Equal(token, (string)cmd.ExecuteScalar());
                }

                Assert.Contains("notification 0: Belreria - Your interview is at 10am", After(text, "push Your interview is at 10am"));
                Assert.Contains("notification 1: Belreria - See https://example.com/jobs/5005", After(text, "push See https://example.com/jobs/5005"));
                Assert.Contains(Home, After(text, "notification 1"));
                Assert.Contains("| alert=See https://example.com/jobs/5005", After(text, "notification 1"));
                Assert.Contains("intent sent: android.intent.action.VIEW data=https://example.com/jobs/5005", After(text, "press positive"));
                // The opened notification left the list: the next one posted takes its place and still prints.
                Assert.Contains("notification 1: Belreria - Thanks", After(text, "push Thanks"));
                string last = text.Substring(text.LastIndexOf("> notification 1"));
                Assert.Contains("| alert=Thanks", last);
                Assert.Contains("[positive: OK]", last);
            }
        }

        [Fact]
        public void QrCodeOpensALinkShowsPlainTextAndCancelReturnsHome()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run("menu QRCode\nresult text https://example.com/qr\nmenu QRCode\nresult text BR5005\npress OK\nmenu QRCode\nresult cancel");

                Assert.Contains("intent sent: com.google.zxing.client.android.SCAN", After(text, "menu QRCode"));
                string link = After(text, "result text https://example.com/qr");
                Assert.Contains(Home, link);
                Assert.Contains("intent sent: android.intent.action.VIEW data=https://example.com/qr", link);
                string plain = After(text, "result text BR5005");
                Assert.Contains("== QRCode [qrcode] ==", plain);
                Assert.Contains("  | BR5005\n", plain);
                Assert.DoesNotContain("intent sent: android.intent.action.VIEW", plain);
                Assert.StartsWith(Home, After(text, "press OK"));
                Assert.StartsWith(Home, After(text, "result cancel"));
            }
        }
    }
}
