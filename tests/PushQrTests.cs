/*
 * Covers push notifications and QR scanning. The scripts post pushes and scan results through
 * device commands, then check the notification list, the dialog Home shows for an opened
 * notification, and the intents sent. They also check that registering stored the same push token
 * on the device and on the server.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;
using static belreria.Tests.JobHelpers;

namespace belreria.Tests
{
    public class PushQrTests
    {
        const string Home = "== Home [MainActivity] ==";

        [Fact]
        public void RegisteringSendsThePushTokenAndPushesPostNotificationsThatHomeShows()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run(Register + "push Your interview is at 10am\npush See https://example.com/jobs/5005\nnotification 1\npress positive\npush Thanks\nnotification 1");

                // The token is the regId entry of the device's GCM preferences XML. Single throws
                // unless exactly one such entry exists.
                string token = XDocument.Load(phone.DeviceFile("shared_prefs/com.google.android.gcm.xml")).Descendants("string").Single(e => (string)e.Attribute("name") == "regId").Value;
                Assert.False(string.IsNullOrEmpty(token));
                Assert.Equal(new[] { token }, phone.Rows("select PushToken from Candidate where Email = 'ann@example.com'"));

                Assert.Contains("notification 0: Belreria - Your interview is at 10am", After(text, "push Your interview is at 10am"));
                Assert.Contains("notification 1: Belreria - See https://example.com/jobs/5005", After(text, "push See https://example.com/jobs/5005"));
                Assert.Contains(Home, After(text, "notification 1"));
                // Opening a notification shows Home with a dialog holding the message text. Its
                // positive button opens the link found in that text.
                Assert.Contains("| alert=See https://example.com/jobs/5005", After(text, "notification 1"));
                Assert.Contains("intent sent: android.intent.action.VIEW data=https://example.com/jobs/5005", After(text, "press positive"));
                // The opened notification left the list: the next one posted takes its place and still prints.
                Assert.Contains("notification 1: Belreria - Thanks", After(text, "push Thanks"));
                // Only the text from the last "notification 1" command onward is checked, because
                // earlier output also holds an alert for notification 1.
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
                // Three scans are run: a link, plain text, and a cancelled scan. Each starts from
                // menu QRCode, which sends the scanner intent, and the result command returns the
                // scan outcome.
                string text = phone.Run("menu QRCode\nresult text https://example.com/qr\nmenu QRCode\nresult text BR5005\npress OK\nmenu QRCode\nresult cancel");

                Assert.Contains("intent sent: com.google.zxing.client.android.SCAN", After(text, "menu QRCode"));
                string link = After(text, "result text https://example.com/qr");
                Assert.Contains(Home, link);
                Assert.Contains("intent sent: android.intent.action.VIEW data=https://example.com/qr", link);
                string plain = After(text, "result text BR5005");
                Assert.Contains("== QRCode [qrcode] ==", plain);
                // Plain text is shown as a row on the QRCode screen instead of being opened.
                Assert.Contains("  | BR5005\n", plain);
                Assert.DoesNotContain("intent sent: android.intent.action.VIEW", plain);
                Assert.Contains(Home, After(text, "press OK"));
                Assert.Contains(Home, After(text, "result cancel"));
            }
        }
    }
}
