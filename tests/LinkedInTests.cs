using Microsoft.Data.Sqlite;
using Xunit;

namespace belreria.Tests
{
    public class LinkedInTests
    {
        const string Page = "Sign in as Alex Morgan (alex.morgan@example.com) and let the app read your profile?";

        // The screen the device printed after each command: [0] at the start, [n] after the n-th command.
        static string[] Screens(string text)
        {
            return text.Split("\n> ");
        }

        static long Count(Phone phone, string sql)
        {
            using (var db = new SqliteConnection("Data Source=" + phone.StoreFile + ";Pooling=False"))
            {
                db.Open();
                var cmd = db.CreateCommand();
                cmd.CommandText = sql;
                return (long)cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void AllowRegistersTheMemberSignsInAgainAsTheSameCandidateAndAuthoriseAddsTheLinkedInCv()
        {
            using (var phone = new Phone())
            {
                var s = Screens(phone.Run("tap emailB\ntap fbLogo\nlink 0\ntap signout\ntap fbLogo"));
                Assert.Contains("[authdrop]", s[2]);
                Assert.Contains(Page, s[2]);
                foreach (var i in new[] { 3, 5 })
                {
                    Assert.Contains("txtUserFirstName: edit \"Alex\"", s[i]);
                    Assert.Contains("txtUserLastName: edit \"Morgan\"", s[i]);
                    Assert.Contains("signout: button \"Sign Out\"", s[i]);
                }
                Assert.Contains("[Social]", s[4]);
                Assert.Equal(1, Count(phone, "select count(*) from Candidate where Email = 'alex.morgan@example.com' and FirstName = 'Alex' and Phone = '07700 900461'"));
                Assert.Equal(1, Count(phone, "select count(*) from Candidate"));

                s = Screens(phone.Run("tap emailB\nrow CVs\nrow Authorise LinkedIn\nlink 0"));
                Assert.Contains(Page, s[3]);
                Assert.Contains("[CVList]", s[4]);
                Assert.Contains(": LinkedIn Profile", s[4]);
                Assert.Equal(1, Count(phone, "select count(*) from CV where Name = 'LinkedIn Profile' and Deleted = 0"));
            }
        }

        [Fact]
        public void CancelOnTheAuthorizePageGoesBackToSocialSignedOut()
        {
            using (var phone = new Phone())
            {
                var s = Screens(phone.Run("tap emailB\ntap fbLogo\nlink 1\ntap fbLogo"));
                Assert.Contains("[Social]", s[3]);
                Assert.Contains(Page, s[4]);
                Assert.Equal(0, Count(phone, "select count(*) from Candidate"));
            }
        }
    }
}
