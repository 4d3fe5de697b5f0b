/*
 * Exercises registration, sign-in, the password reminder, profile updates and account deletion end
 * to end. The scripts fill the register form reached through Profile and answer the GDPR dialogs.
 * The assertions read the printed dialogs, the last screen before quit, the server's Candidate and
 * Outbox tables, and the device's stored settings file.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;
using static belreria.Tests.JobHelpers;

namespace belreria.Tests
{
    // Job 10 (register, sign in, update, sign out, reminder) and job 11 (GDPR consent, account deletion).
    public class ProfileTests
    {
        /// <summary>
        /// Opens the register form from Home and fills every field except the password, which each
        /// test types itself.
        /// </summary>
        const string Fields = "tap emailB\ntap linkedInLogo\ntype firstnameEdit Ann\ntype lastnameEdit Lee\ntype phonenumberEdit 07700900123\ntype emailEdit ann@example.com\n";

        // The screen after the last command before quit.
        static string Last(string text)
        {
            // Cuts the text at the last quit prompt, then keeps it from the prompt before that.
            // For example "...\n> back\nA\n> quit\n" gives "> back\nA". The method throws if no
            // quit prompt was printed.
            text = text.Substring(0, text.LastIndexOf("\n> quit"));
            return text.Substring(text.LastIndexOf("\n> ") + 1);
        }

        [Fact]
        public void RegisterThroughTheGdprScreenThenUpdateDetails()
        {
            using (var phone = new Phone())
            {
                // row 3 is tapped once before any box is ticked and once after the ticks. Only the
                // second pass ends with the registration header, after which the form is used to
                // update the details.
                string text = phone.Run(Fields + "type passwordEdit secret123\ntap register\npress OK\nrow 3\npress OK\npress OK\ncheck #1\npress OK\ncheck #0\npress OK\ncheck #1\nrow 3\n" +
                    "tap register\ntype lastnameEdit Lee-Smith\ntype phonenumberEdit 07700900999\ntap update");
                Assert.Contains("| Please confirm your GDPR options.", text);
                Assert.Contains("row 0: [ ] Store my details*", text);
                Assert.Contains("row 1: [ ] Job alerts", text);
                Assert.Contains("| Not all mandatory fields have been selected.", text);
                Assert.Contains("headerEdit: \"Thank you for registering\"", text);
                string profile = Last(text);
                Assert.Contains("update: button \"Update Details\"", profile);
                Assert.Contains("signout: button \"Sign Out\"", profile);
                Assert.DoesNotContain("register:", profile);
                Assert.DoesNotContain("signin:", profile);
                // The changed last name and phone reach the server, and the candidate is not
                // marked deleted.
                Assert.Equal(new[] { "Lee-Smith|07700900999|0" }, phone.Rows("select LastName, Phone, Deleted from Candidate where Email = 'ann@example.com'"));
                // Job alerts ticked, Store my details ticked, then Job alerts unticked: the withdrawal is stamped after the consent.
                var choices = JArray.Parse((string)JObject.Parse(File.ReadAllText(phone.DeviceFile("NSUserDefaults.json")))["sendGDPR"]);
                Assert.False((bool)choices[1]["Ticked"]);
                Assert.True((DateTime)choices[1]["date"] > (DateTime)choices[0]["date"]);
            }
        }

        [Fact]
        public void RegisterChecksAndTheSignInReminder()
        {
            using (var phone = new Phone())
            {
                // Three failed attempts: a missing first name, an address without @, and a
                // seven-character password. None of them may create a candidate.
                string checks = phone.Run("tap emailB\ntap linkedInLogo\ntype lastnameEdit Lee\ntype phonenumberEdit 07700900123\ntype emailEdit ann@example.com\ntype passwordEdit secret123\ntap register\npress OK\n" +
                    "type firstnameEdit Ann\ntype emailEdit annexample.com\ntap register\npress OK\ntype emailEdit ann@example.com\ntype passwordEdit secret1\ntap register");
                Assert.Contains("| Please enter your First Name", checks);
                Assert.Contains("| Invalid Email Address", checks);
                Assert.Contains("| Password should be 8 characters or more.", checks);
                Assert.Empty(phone.Rows("select * from Candidate"));

                // Ann in the server's store; an unknown address, then hers with a wrong password (the reminder), Jo's (with an '&') too, then Ann's right one.
                phone.SignIn();
                phone.Sql("insert into Candidate (GUID, Agency, Email, Password, FirstName, LastName, Phone, Created) values ('g-jo', 3027, 'bo&jo@example.com', 'jopass123', 'Jo', 'Bo', '07700900124', '2026-01-01T00:00:00')");
                string text = phone.Run("tap emailB\ntap linkedInLogo\ntype emailEdit bob@example.com\ntype passwordEdit secret123\ntap signin\npress OK\n" +
                    "type emailEdit ann@example.com\ntype passwordEdit wrongpass1\ntap signin\npress Yes\npress OK\n" +
                    "type emailEdit bo&jo@example.com\ntap signin\npress Yes\npress OK\ntype emailEdit ann@example.com\ntype passwordEdit secret123\ntap signin");
                Assert.Contains("| Incorrect Email or Password!", text);
                Assert.Contains("| Send Password Reminder?", text);
                // Each reminder mail is matched by the password in its body, so every address must
                // receive its own password.
                Assert.Equal(new[] { "ann@example.com" }, phone.Rows("select ToAddress from Outbox where Body like '%secret123%'"));
                Assert.Equal(new[] { "bo&jo@example.com" }, phone.Rows("select ToAddress from Outbox where Body like '%jopass123%'"));
                Assert.Contains("signout: button \"Sign Out\"", Last(text));
            }
        }

        [Fact]
        public void DeleteAccountFromTheGdprScreenOfASignedInPhone()
        {
            using (var phone = new Phone())
            {
                // After signing in, the details are filled and Update leads to the GDPR screen.
                // There, row 3 followed by Yes ends in the deletion request.
                string text = phone.Run(phone.SignIn() + "press OK\n" +
                    "type firstnameEdit Ann\ntype lastnameEdit Lee\ntype phonenumberEdit 07700900123\ntap update\npress OK\nrow 3\npress Yes\npress OK");
                Assert.Contains("| Please confirm your GDPR options.", text);
                Assert.Contains("image GDPRDelete.png", text);
                Assert.Contains("| Your REQUEST has been registered and will be actioned shortly. App will now close.", text);
                // The app closes after the request, so the last screen has no app screen open.
                Assert.Contains("(no screen of the app is open)", Last(text));
                // Deletion sets the Deleted flag on the candidate row instead of removing the row.
                Assert.Equal(new[] { "1" }, phone.Rows("select Deleted from Candidate where GUID = 'g-ann'"));
            }
        }
    }
}
