/*
 * Drives a signed-in phone and a signed-out phone through the Contact Us page with scripted
 * commands. It then checks the printed screens and the rows the server stored in its Message
 * table.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace belreria.Tests
{
    public class ContactTests
    {
        const string Page = "row About\nrow Contact Us\n";

        [Fact]
        public void ContactUsPageCallsBackMailsMapsAndSendsAMessageThatShowsUnderMessages()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run(phone.SignIn() + "press OK\nmenu About\n" + Page +
                    "link 1\npress OK\nrow Contact Us\nlink 2\nlink 3\nlink 0\ntype #3 When can I start?\nrow Send\npress OK\nmenu Messages");
                Assert.Contains("| Thank You. Your call back request has been sent.", text);
                Assert.Contains("android.intent.extra.EMAIL=[info@belreria.example]", text);
                Assert.Contains("android.intent.extra.TITLE=Send Email", text);
                // Matches counts every maps launch, so Single fails both if link 3 opened the map
                // twice and if it never opened it.
                Assert.Single(Regex.Matches(text, "intent sent: android.intent.action.VIEW data=https://www.google.co.uk/maps"));
                Assert.Contains("| Thank You. Your message has been sent.", text);
                // Only the text after the last MessageActivity screen is searched, with \r dropped
                // so the expected \n breaks match. Its first row must show the form's subject,
                // Ann's name and her email.
                Assert.Contains("row 1: Contact Us\nAnn Lee\nann@example.com\n", text.Substring(text.LastIndexOf("[MessageActivity]")).Replace("\r", ""));
                // Two rows from g-ann are expected, in the order stored: one for the call back
                // request and one for the form's message.
                Assert.Equal(new[] { "g-ann", "g-ann" }, phone.Rows("select GUID from Message where FromAgency = 0 order by ID"));
            }
        }

        [Fact]
        public void SignedOutTheContactFormStoresAVisitorsMessage()
        {
            using (var phone = new Phone())
            {
                string text = phone.Run("tap twitterB\n" + Page + "link 0\ntype #0 Bob Stone\ntype #1 bob@example.com\ntype #3 Any night shifts?\nrow Send");
                Assert.Contains("| Thank You. Your message has been sent.", text);
                // No candidate: the GUID is empty.
                Assert.Equal(new[] { "|Contact Us\nBob Stone\nbob@example.com\n\nAny night shifts?" }, phone.Rows("select GUID, Message from Message where FromAgency = 0"));
            }
        }
    }
}
