// Stand-in (replacement) for the agency's back-end servers: the agency's content, read from its data file, and the pol.db3 built from it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Content
    {
        readonly string dataPath, schemaPath;
        JObject data;
        DateTime loaded;

        public Content(string dataPath, string schemaPath)
        {
            this.dataPath = dataPath;
            this.schemaPath = schemaPath;
            Data();
        }

        // Looks for a file in the current folder and its parents, then in this project's folder and its parents.
        public static string Find(string rel)
        {
            var src = typeof(Content).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "SourceDir")?.Value;
            foreach (var start in new[] { Directory.GetCurrentDirectory(), src ?? AppContext.BaseDirectory })
            {
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    foreach (var p in new[] { Path.Combine(d.FullName, rel), Path.Combine(d.FullName, "stubs", "Server", rel) })
                    {
                        if (File.Exists(p))
                            return p;
                    }
                }
            }
            return rel;
        }

        // The data file is read again whenever it has changed.
        JObject Data()
        {
            lock (this)
            {
                var t = File.GetLastWriteTimeUtc(dataPath);
                if (data == null || t != loaded)
                {
                    data = JObject.Parse(File.ReadAllText(dataPath));
                    loaded = t;
                }
                return data;
            }
        }

        JObject Settings => (JObject)Data()["server"];
        public int Agency => (int)Settings["agency"];
        public string AgencyGuid => (string)Settings["agencyGuid"];
        public bool Active => (bool?)Settings["active"] ?? false;
        public string Welcome => (string)Settings["welcome"];
        public JArray Gdpr => (JArray)Settings["gdpr"] ?? new JArray();
        public JObject LinkedInMember => (JObject)Settings["linkedinMember"];

        public IEnumerable<JObject> Rows(string table)
        {
            return ((JArray)Data()["pol"][table] ?? new JArray()).Cast<JObject>();
        }

        public bool IsAgency(string id)
        {
            return Active && Rows("Agency").Any(a => (int)a["AgencyID"] == Agency) &&
                (id == Agency.ToString() || string.Equals(id, AgencyGuid, StringComparison.OrdinalIgnoreCase));
        }

        public JObject JobByRef(string reference)
        {
            return Rows("Job").FirstOrDefault(j => string.Equals((string)j["Reference"], reference, StringComparison.OrdinalIgnoreCase));
        }

        public JObject JobById(int id)
        {
            return Rows("Job").FirstOrDefault(j => (int)j["JobID"] == id);
        }

        public int StoriesSince(DateTime since)
        {
            return Rows("NewStory").Count(s => ParseDate((string)s["Date"]) > since);
        }

        public static DateTime ParseDate(string s)
        {
            DateTime d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out d) ? d : DateTime.MinValue;
        }

        // Hourly rate the app's salary filter compares against (0 = negotiable, always shown).
        static double Hourly(double amount, int salaryType)
        {
            switch (salaryType)
            {
                case 1: return amount;
                case 2: return amount / 7.5;
                case 3: return amount / 37.5;
                case 4: return amount * 12 / 52 / 37.5;
                default: return amount / 52 / 37.5;
            }
        }

        // Builds pol.db3 from the app's schema and the data file; the derived columns are computed here.
        public byte[] BuildDb()
        {
            var file = Path.Combine(Path.GetTempPath(), "pol-" + Guid.NewGuid().ToString("N") + ".db3");
            try
            {
                using (var db = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
                {
                    db.Open();
                    using (var cmd = db.CreateCommand())
                    {
                        cmd.CommandText = File.ReadAllText(schemaPath);
                        cmd.ExecuteNonQuery();
                    }
                    using (var tx = db.BeginTransaction())
                    {
                        var catJobs = Rows("CatJobs").ToList();
                        foreach (var table in ((JObject)Data()["pol"]).Properties())
                        {
                            foreach (JObject src in (JArray)table.Value)
                            {
                                var row = (JObject)src.DeepClone();
                                if (table.Name == "Job")
                                {
                                    int st = (int?)row["SalaryType"] ?? 5;
                                    if (row["LocalMin"] == null)
                                        row["LocalMin"] = Math.Round(Hourly((double?)row["MinSalary"] ?? 0, st), 2);
                                    if (row["LocalMax"] == null)
                                        row["LocalMax"] = Math.Round(Hourly((double?)row["MaxSalary"] ?? 0, st), 2);
                                    if (row["Viewed"] == null)
                                        row["Viewed"] = 1;
                                }
                                if (table.Name == "JobCat")
                                {
                                    int n = catJobs.Count(c => (int)c["CatID"] == (int)row["CatID"]);
                                    row["Jobs"] = n;
                                    row["NewOnes"] = n;
                                }
                                if (table.Name == "Updates" && (int)row["UpdateID"] == 1 && row["Updated"].Type == JTokenType.Null)
                                    row["Updated"] = loaded.ToString("yyyy-MM-dd HH:mm:ss");
                                Insert(db, table.Name, row);
                            }
                        }
                        tx.Commit();
                    }
                }
                return File.ReadAllBytes(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        static void Insert(SqliteConnection db, string table, JObject row)
        {
            var cols = row.Properties().Select(p => p.Name).ToList();
            using (var cmd = db.CreateCommand())
            {
                cmd.CommandText = "insert into [" + table + "] (" + string.Join(",", cols.Select(c => "[" + c + "]")) + ") values (" +
                    string.Join(",", cols.Select((c, i) => "@p" + i)) + ")";
                for (int i = 0; i < cols.Count; i++)
                {
                    var v = row[cols[i]];
                    object o = v.Type == JTokenType.Null ? DBNull.Value : v.Type == JTokenType.Boolean ? ((bool)v ? 1 : 0) : ((JValue)v).Value;
                    cmd.Parameters.AddWithValue("@p" + i, o);
                }
                cmd.ExecuteNonQuery();
            }
        }
    }
}
