/*
 * Covers the parts a signed-in candidate uses. Each script begins with the commands returned by
 * phone.SignIn(), and server rows are seeded with phone.Sql before Run when a test needs them. The
 * assertions check the dialogs and screens the app printed, and the rows the server stored, read
 * back with phone.Rows.
 */
using Xunit;
using static belreria.Tests.JobHelpers;

namespace belreria.Tests
{
    // The jobs of a signed-in candidate: refer a friend, profile & settings, messages, referrals.
    public class ProfileJobTests
    {
        [Fact]
        public void ReferAFriendNeedsANameAndAnEmailThenIsStoredOnTheServer()
        {
            using (var phone = new Phone())
            {
                // button1 is tapped three times: first with an empty form, then with only the
                // name, then with name and email. Each error dialog is dismissed with OK before
                // the next field is typed.
                string text = phone.Run(phone.SignIn() + "menu Jobs\nrow Nursing\nrow Staff Nurse - Surgical Ward\ntap btnReferC\n" +
                    "tap button1\npress OK\ntype fname Bob Smith\ntap button1\npress OK\ntype femail bob@example.com\ntap button1");
                Assert.Contains("== Refer A Friend [refer] ==", After(text, "tap btnReferC"));
                Assert.Contains("| Please enter your friend's name.", After(text, "tap button1"));
                Assert.Contains("| Please enter a valid e-mail address.", After(text, "tap button1", 2));
                Assert.Contains("| Your refer a friend has been successful", After(text, "tap button1", 3));
                // The stored referral carries the signed-in candidate's GUID and the reference of
                // the job whose page the form was opened from.
                Assert.Equal(new[] { "g-ann|Bob Smith|bob@example.com|BR5001!NUR" }, phone.Rows("select GUID, Name, Email, Ref from Referral"));
            }
        }

        [Fact]
        public void ProfileAndSettingsReachesTheProfileAndTheCvs()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run(phone.SignIn() + "menu Home\ntap emailB\nrow Profile\nback\nrow CVs");
                // The second emailB tap is the one made from Home after signing in, and it reaches
                // Profile & Settings.
                Assert.Contains("== Profile & Settings [profilesettings] ==", After(text, "tap emailB", 2));
                string profile = After(text, "row Profile");
                Assert.Contains("[Profile] ==", profile);
                Assert.Contains("txtUsername: edit \"ann@example.com\"", profile);
                Assert.Contains("signout: button \"Sign Out\"", profile);
                string cvs = After(text, "row CVs");
                Assert.Contains("== Your CVs [CVList] ==", cvs);
                Assert.Contains("row 0: Upload CV", cvs);
            }
        }

        [Fact]
        public void MessagesTakeAReplyAndADelete()
        {
            using (var phone = new Phone())
            {
                string signIn = phone.SignIn();
                // The agency message goes straight into the server store before Run, with a null
                // ThreadID, so the app has it to list when Messages is opened.
                phone.Sql("insert into Message (GUID, ThreadID, FromAgency, Message, Date) values ('g-ann', null, 1, 'Your interview is confirmed', '2026-01-02T00:00:00.000')");
                // The reply is typed between two Reply presses. Messages is then opened again to
                // show the thread, and Delete is pressed twice on the opened message.
                string text = phone.Run(signIn + "menu Messages\npress OK\nrow 0\npress Reply\ntype #0 I will be there\npress Reply\npress OK\n" +
                    "menu Messages\nrow 0\npress Delete\npress Delete");
                Assert.Contains("row 0: Your interview is confirmed", After(text, "menu Messages"));
                Assert.Contains("| Thank You. Your notification has been sent.", After(text, "press Reply", 2));
                string thread = After(text, "menu Messages", 2);
                Assert.Contains("row 0: Your interview is confirmed", thread);
                Assert.Contains("row 1: I will be there", thread);
                Assert.Contains("(0 rows)", After(text, "press Delete", 2));
                // The reply is stored with ThreadID 1 and FromAgency 0, under the agency message.
                // Both rows end with Deleted set to 1, which is why the list then shows no rows.
                Assert.Equal(new[] { "|1|Your interview is confirmed|1", "1|0|I will be there|1" }, phone.Rows("select ThreadID, FromAgency, Message, Deleted from Message order by ID"));
            }
        }

        [Fact]
        public void ReferralsRefersAColleagueThenListsTheReferrals()
        {
            using (var phone = new Phone())
            {
                // link 0 on the Referrals page opens the colleague form. After OK and back, link 1
                // opens the list of referrals.
                string text = phone.Run(phone.SignIn() + "menu Referrals\nlink 0\ntype fname Carol Jones\ntype femail carol@example.com\ntap button1\npress OK\nback\nlink 1");
                Assert.Contains("== Refer a colleague [ContactItem] ==", After(text, "menu Referrals"));
                Assert.Contains("== Refer A Colleague [RefCandidate] ==", After(text, "link 0"));
                Assert.Contains("| Thank you. Your colleague has been referred.", After(text, "tap button1"));
                string list = After(text, "link 1");
                Assert.Contains("== My Referrals [ListReferrals] ==", list);
                Assert.Contains("(1 rows)", list);
                Assert.Contains(" | Carol Jones", list);
                // A colleague referral is stored with an empty Ref, unlike a referral made from a
                // job page, which carries that job's reference.
                Assert.Equal(new[] { "g-ann|Carol Jones|carol@example.com|" }, phone.Rows("select GUID, Name, Email, Ref from Referral"));
            }
        }
    }
}
