// What the tests of the jobs share: a candidate to sign in, the server's stored rows, and the screen the device printed after a command.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace belreria.Tests
{
    static class JobHelpers
    {
        // Registers candidate Ann through Profile and the GDPR screen (the required choice ticked).
        public const string Register = "tap emailB\ntap linkedInLogo\ntype firstnameEdit Ann\ntype lastnameEdit Lee\ntype phonenumberEdit 07700900123\n" +
            "type emailEdit ann@example.com\ntype passwordEdit secret123\ntap register\npress OK\ncheck #0\npress OK\nrow 3\ntap register\n";

        // Puts a candidate into the server's store and returns the commands that sign her in through Profile.
        public static string SignIn(this Phone phone)
        {
            phone.Sql("insert into Candidate (GUID, Agency, Email, Password, FirstName, LastName, Phone, Created) values ('g-ann', 3027, 'ann@example.com', 'secret123', 'Ann', 'Lee', '07700900123', '2026-01-01T00:00:00')");
            return "tap emailB\ntap linkedInLogo\ntype emailEdit ann@example.com\ntype passwordEdit secret123\ntap signin\n";
        }

        // The rows the query finds in the server's store, each as its columns joined by '|'.
        public static List<string> Rows(this Phone phone, string sql)
        {
            using (var db = new SqliteConnection("Data Source=" + phone.StoreFile + ";Pooling=False"))
            {
                db.Open();
                var cmd = db.CreateCommand();
                cmd.CommandText = sql;
                var rows = new List<string>();
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => r.IsDBNull(i) ? "" : Convert.ToString(r.GetValue(i)))));
                return rows;
            }
        }

        // The screen the device printed after the nth time it was given the command.
        public static string After(string text, string command, int nth = 1)
        {
            var screens = text.Replace("\r", "").Split("\n> ").Where(s => s.StartsWith(command + "\n")).ToList();
            return nth <= screens.Count ? screens[nth - 1] : "(no screen after " + command + " #" + nth + ")";
        }
    }
}
