/*
 * Checks sign-in through the LinkedIn authorize page reached by tapping fbLogo on the Social
 * screen. The page is answered by link index, and the test asserts on the printed screens, split
 * per command, and on the server store read with Phone.Rows.
 */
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

        [Fact]
        public void AllowRegistersTheMemberSignsInAgainAsTheSameCandidateAndAuthoriseAddsTheLinkedInCv()
        {
            using (var phone = new Phone())
            {
                // The commands map to screens as follows: s[2] follows the fbLogo tap, s[3]
                // follows allowing with link 0, s[4] follows signing out, and s[5] follows the
                // second fbLogo tap.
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
                // Allowing twice leaves a single candidate row, so the second sign-in reuses the
                // first registration.
                Assert.Equal(new[] { "alex.morgan@example.com|Alex|07700 900461" }, phone.Rows("select Email, FirstName, Phone from Candidate"));

                // This run shares the device state left by the first run, which ended signed in.
                // s[3] is the authorize page reached from the CV list, and s[4] is the list after
                // allowing.
                s = Screens(phone.Run("tap emailB\nrow CVs\nrow Authorise LinkedIn\nlink 0"));
                Assert.Contains(Page, s[3]);
                Assert.Contains("[CVList]", s[4]);
                Assert.Contains(": LinkedIn Profile", s[4]);
                Assert.Equal(new[] { "1" }, phone.Rows("select count(*) from CV where Name = 'LinkedIn Profile' and Deleted = 0"));
            }
        }

        [Fact]
        public void CancelOnTheAuthorizePageGoesBackToSocialSignedOut()
        {
            using (var phone = new Phone())
            {
                // link 1 cancels the authorize page, and s[3] shows Social again. A further fbLogo
                // tap brings the page back, and no candidate is stored.
                var s = Screens(phone.Run("tap emailB\ntap fbLogo\nlink 1\ntap fbLogo"));
                Assert.Contains("[Social]", s[3]);
                Assert.Contains(Page, s[4]);
                Assert.Empty(phone.Rows("select * from Candidate"));
            }
        }
    }
}
