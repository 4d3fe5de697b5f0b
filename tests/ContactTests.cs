using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

namespace belreria.Tests
{
    public class ContactTests
    {
        const string Page = "row About\nrow Contact Us\n";

        // The messages the app sent, as (GUID, Message) from the server's store.
        static List<string[]> Sent(Phone phone)
        {
            using (var db = new SqliteConnection("Data Source=" + phone.StoreFile + ";Pooling=False"))
            {
                db.Open();
                var cmd = db.CreateCommand();
                cmd.CommandText = "select GUID, Message from Message where FromAgency = 0 order by ID";
                using (var r = cmd.ExecuteReader())
                {
                    var rows = new List<string[]>();
                    while (r.Read())
                        rows.Add(new[] { r.IsDBNull(0) ? null : r.GetString(0), r.GetString(1) });
                    return rows;
                }
            }
        }

        [Fact]
        public void ContactUsPageCallsBackMailsMapsAndSendsAMessageThatShowsUnderMessages()
        {
            using (var phone = new Phone())
            {
                phone.Sql("insert into Candidate (GUID, Agency, Email, Password, FirstName, LastName, Phone, Created) values ('g-ann', 3027, 'ann@example.com', 'secret123', 'Ann', 'Lee', '07700900123', '2026-01-01T00:00:00')");
                string text = phone.Run("tap emailB\ntap linkedInLogo\ntype emailEdit ann@example.com\ntype passwordEdit secret123\ntap signin\npress OK\nmenu About\n" + Page +
                    "link 1\npress OK\nrow Contact Us\nlink 2\nlink 3\nlink 0\ntype #3 When can I start?\nrow Send\npress OK\nmenu Messages");
                Assert.Contains("| Thank You. Your call back request has been sent.", text);
                Assert.Contains("android.intent.extra.EMAIL=[info@belreria.example]", text);
                Assert.Contains("android.intent.extra.TITLE=Send Email", text);
                Assert.Single(Regex.Matches(text, "intent sent: android.intent.action.VIEW data=https://www.google.co.uk/maps"));
                Assert.Contains("| Thank You. Your message has been sent.", text);
                Assert.Contains("row 1: Contact Us\nAnn Lee\nann@example.com\n", text.Substring(text.LastIndexOf("[MessageActivity]")).Replace("\r", ""));
                Assert.Equal(new[] { "g-ann", "g-ann" }, Sent(phone).Select(m => m[0]));
            }
        }

        [Fact]
        public void SignedOutTheContactFormStoresAVisitorsMessage()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run("tap twitterB\n" + Page + "link 0\ntype #0 Bob Stone\ntype #1 bob@example.com\ntype #3 Any night shifts?\nrow Send");
                Assert.Contains("| Thank You. Your message has been sent.", text);
                var m = Assert.Single(Sent(phone));
                Assert.Null(m[0]);
                Assert.Equal("Contact Us\nBob Stone\nbob@example.com\n\nAny night shifts?", m[1]);
            }
        }
    }
}
