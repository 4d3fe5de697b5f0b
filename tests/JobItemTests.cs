/*
 * Each test registers Ann through the app's own screens, then scripts the job, application and CV
 * screens. Results are read from the screen printed after a command and from the server's
 * Application, AppStatus, CallRequest and CV rows. The phone's Dir holds the files that
 * file-picker results hand to the app.
 */
using System.IO;
using Xunit;
using static belreria.Tests.JobHelpers;

namespace belreria.Tests
{
    // Jobs 7 (apply, see and cancel applications), 8 (call me) and 13 (manage CVs), from a candidate registered through the app.
    public class JobItemTests
    {
        [Fact]
        public void AppliesWithoutAndWithCvListsBothAndCancelsOneOnce()
        {
            using (var phone = new Phone())
            {
                string cv = Path.Combine(phone.Dir, "dropcv.txt");
                File.WriteAllText(cv, "CV");
                // Applies to Senior Care Assistant without a CV, adds a Dropbox CV and applies
                // with it to Staff Nurse. It then tries Agency Nurse with the network off, and
                // finally taps Apply on Staff Nurse from the applications list.
                string text = phone.Run(Register + "back\ntap imageButton0\nrow Care Assistants\nrow Senior Care Assistant\ntap btnApply\npress Apply\npress OK\nback\nback\nback\n" +
                    "tap emailB\nrow CVs\nrow Add Dropbox CV\nresult file " + cv + "\nback\nback\n" +
                    "tap imageButton0\nrow Nursing\nrow Staff Nurse - Surgical Ward\ntap btnApply\nrow dropcv.txt\npress OK\npress OK\nback\n" +
                    "row Agency Nurse & Mentor\ntap btnApply\nrow dropcv.txt\nnet off\npress positive\nnet on\npress OK\ntap btnApply\nback\nback\nback\nback\n" +
                    "tap imageButton1\nrow Staff Nurse - Surgical Ward\ntap btnApply");
                Assert.Contains("| Apply Without CV", After(text, "tap btnApply"));
                Assert.Contains("Your job application has been received.", After(text, "press Apply"));
                Assert.Contains("| Apply with dropcv.txt?", After(text, "row dropcv.txt"));
                // An apply that gets no answer says so, and the job still offers Apply, not a cancel of another application.
                Assert.Contains("| Communication Error, Please try again.", After(text, "press positive"));
                // The fourth btnApply tap, on Agency Nurse once the network is back, again offers
                // the CV list.
                Assert.Contains("== Please select a CV [CVList] ==", After(text, "tap btnApply", 4));
                string apps = After(text, "tap imageButton1");
                Assert.Contains("row 0: Senior Care Assistant", apps);
                Assert.Contains("row 1: Staff Nurse - Surgical Ward", apps);
                // Only the output after the final tap is searched, so the cancel message must come
                // from it.
                Assert.Contains("| Your Application has been Cancelled.", text.Substring(text.LastIndexOf("> tap btnApply")));
                // CVID > 0 yields 1 or 0. The failed Agency Nurse apply left no row, so only two
                // applications exist.
                Assert.Equal(new[] { "BR5001!NUR|1", "BR5003!CAR|0" }, phone.Rows("select Ref, CVID > 0 from Application order by Ref"));
                // Status 8 is found once, on the Staff Nurse application that the last tap
                // cancelled.
                Assert.Equal(new[] { "BR5001!NUR" }, phone.Rows("select Ref from Application join AppStatus on ApplicationID = Application.ID where Status = 8"));
            }
        }

        [Fact]
        public void CallMeWorksAfterTheAppIsStartedAgain()
        {
            using (var phone = new Phone())
            {
                const string Call = "One of our consultants will call you shortly";
                Assert.Contains(Call, After(phone.Run(Register + "back\ntap imageButton0\nrow Care Assistants\nrow Senior Care Assistant\ntap btnCall"), "tap btnCall"));
                // A second Run on the same phone starts the app again with no sign-in commands, so
                // the registered candidate must still be signed in.
                Assert.Contains(Call, After(phone.Run("tap imageButton0\nrow Nursing\nrow Agency Nurse & Mentor\ntap btnCall"), "tap btnCall"));
                Assert.Equal(new[] { "BR5003!CAR", "BR5002!NUR" }, phone.Rows("select Ref from CallRequest order by ID"));
            }
        }

        [Fact]
        public void UploadsAFileAddsADropboxCvDeletesOneAndCancelledPickAddsNothing()
        {
            using (var phone = new Phone())
            {
                string upload = Path.Combine(phone.Dir, "mycv.txt"), drop = Path.Combine(phone.Dir, "dropcv.txt");
                File.WriteAllText(upload, "My CV");
                File.WriteAllText(drop, "Dropbox CV");
                string text = phone.Run(Register + "back\ntap emailB\nrow CVs\nrow Upload CV\nresult file " + upload + "\nrow Add Dropbox CV\nresult file " + drop +
                    "\nrow mycv.txt\npress positive\nrow Upload CV\nresult cancel");
                Assert.Contains("android.intent.action.GET_CONTENT", After(text, "row Upload CV"));
                // New CVs follow the list's first three rows, so the upload lands at row 3 and the
                // Dropbox CV at row 4.
                Assert.Contains("row 3: mycv.txt", After(text, "result file " + upload));
                Assert.Contains("row 4: dropcv.txt", After(text, "result file " + drop));
                // Deleting mycv.txt takes the list from five rows to four, and dropcv.txt moves up
                // to row 3.
                Assert.Contains("(4 rows)", After(text, "press positive"));
                Assert.Contains("row 3: dropcv.txt", After(text, "press positive"));
                Assert.Contains("(4 rows)", After(text, "result cancel"));
                // The deleted upload stays stored with its text and Deleted = 1. The Dropbox CV
                // holds no data, which Rows prints as empty.
                Assert.Equal(new[] { "mycv.txt|My CV|1", "dropcv.txt||0" }, phone.Rows("select Name, cast(Data as text), Deleted from CV order by ID"));
            }
        }
    }
}
