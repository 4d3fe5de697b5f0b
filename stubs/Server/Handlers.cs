// Stand-in (replacement) for the agency's back-end servers: the endpoints the app calls, answered from the store and the content.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Handlers
    {
        readonly Store store;
        readonly Content content;

        public Handlers(Store store, Content content)
        {
            this.store = store;
            this.content = content;
        }

        class Call
        {
            public Request Req;
            public Dictionary<string, string> Query, Form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string Q(string k) => Query.TryGetValue(k, out var v) ? v : F(k);
            public string F(string k) => Form.TryGetValue(k, out var v) ? v : null;
        }

        static Dictionary<string, string> ParseForm(string s)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (s ?? "").Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int i = pair.IndexOf('=');
                var k = WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i));
                if (!d.ContainsKey(k))
                    d[k] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
            return d;
        }

        static Response Json(object o)
        {
            return Response.Text(JsonConvert.SerializeObject(o), "application/json; charset=utf-8");
        }

        static Response Status(int code, string message = "")
        {
            return Json(new { errorCode = code, errorMessage = message });
        }

        public Response Handle(Request req)
        {
            var c = new Call { Req = req, Query = ParseForm(req.Query) };
            var type = req.Headers.TryGetValue("Content-Type", out var ct) ? ct : "";
            if (type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                c.Form = ParseForm(Encoding.UTF8.GetString(req.Body));
            string path = req.Url.AbsolutePath.ToLowerInvariant();
            if (req.Url.Host == LinkedInHost)
                return LinkedInService(c, path);
            if (path.EndsWith(".db3"))
            {
                if (c.Q("Agency") != null && !content.IsAgency(c.Q("Agency")))
                    return new Response { Status = 404 };
                return new Response { ContentType = "application/octet-stream", Body = content.BuildDb() };
            }
            switch (path.Substring(path.LastIndexOf('/') + 1))
            {
                case "api.aspx": return Api(c);
                case "allowed.aspx": return Allowed(c);
                case "waiting.aspx": return Waiting(c);
                case "gdpr.aspx": return GdprList(c);
                case "linkedin.aspx": return LinkedIn(c);
                case "file.aspx": return DropboxCv(c);
                case "json.aspx": return Bookings(c);
            }
            return new Response { Status = 404, Body = Encoding.UTF8.GetBytes("Not found") };
        }

        Response Api(Call c)
        {
            var agency = c.Q("Agency");
            var request = (c.Q("Request") ?? "").ToLowerInvariant();
            if (!content.IsAgency(agency))
                return Status(1, "Unknown agency.");
            switch (request)
            {
                case "login": return Login(c);
                case "register": return Register(c);
                case "device": return Device(c);
                case "forgotpassword": return Forgot(c);
                case "unregister": return Unregister(c);
                case "extradata": return ExtraData(c);
                case "jobstatus": return JobStatus(c);
                case "applyjob": return Apply(c);
                case "cancelapply": return Cancel(c);
                case "calljob": return CallJob(c);
                case "refer": return Refer(c);
                case "referrals": return Referrals(c);
                case "listcvs": return ListCvs(c);
                case "addcv": return AddCv(c);
                case "deletecv": return DeleteCv(c);
                case "messages": return Messages(c);
                case "messagecall": return MessageCall(c);
                case "deletemessage": return DeleteMessage(c);
            }
            return Status(1, "Unknown request.");
        }

        // ---- candidates ----

        Dictionary<string, object> Candidate(string guid)
        {
            if (string.IsNullOrEmpty(guid))
                return null;
            return store.Row("select * from Candidate where GUID = @p0 and Agency = @p1 and Deleted = 0", guid, content.Agency);
        }

        Dictionary<string, object> ByEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
                return null;
            return store.Row("select * from Candidate where lower(Email) = lower(@p0) and Agency = @p1 and Deleted = 0", email.Trim(), content.Agency);
        }

        // The app sends passwords sometimes URL-encoded once more than the query or form itself.
        static bool Matches(object stored, string given)
        {
            var s = stored as string;
            if (string.IsNullOrEmpty(s) || given == null)
                return false;
            return s == given || s == WebUtility.UrlDecode(given);
        }

        static string S(Dictionary<string, object> row, string k)
        {
            return row[k] as string ?? "";
        }

        static object Person(Dictionary<string, object> r)
        {
            return new
            {
                GUID = S(r, "GUID"),
                First_Name = S(r, "FirstName"),
                Last_Name = S(r, "LastName"),
                EmailAddress = S(r, "Email"),
                Nickname = S(r, "Nickname"),
                Password = S(r, "Password"),
                Phone = S(r, "Phone"),
                Citizenship = S(r, "Citizenship"),
                extraStateProvince = S(r, "StateProvince"),
                ExtraDetail = new[]
                {
                    new { extraHouseNo = S(r, "HouseNo"), extraStreetAddress = S(r, "Street"), extraCity = S(r, "City"), extraPostCode = S(r, "PostCode"), extraStateProvince = S(r, "StateProvince") }
                }
            };
        }

        Response PersonResult(string guid)
        {
            return Json(new { errorCode = 0, errorMessage = "", data = Person(Candidate(guid)) });
        }

        Response Login(Call c)
        {
            var r = ByEmail(c.Q("User"));
            if (r == null)
                return Status(1, "Incorrect Email or Password!");
            // A known address with a wrong password: the app offers a password reminder to the address in the message.
            if (!Matches(r["Password"], c.Q("Password")))
                return Status(3, S(r, "Email"));
            return PersonResult(S(r, "GUID"));
        }

        static readonly string[] Fields = { "FirstName:First_Name", "LastName:Last_Name", "Email:EmailAddress", "Nickname:Nickname", "Phone:Phone",
            "Citizenship:Citizenship", "HouseNo:extraHouseNo", "Street:extraStreetAddress", "City:extraCity", "PostCode:extraPostCode",
            "StateProvince:extraStateProvince", "DateOfBirth:extraDateOfBirth", "Sex:extraSex", "PushToken:PushToken" };

        void SaveFields(string guid, JObject j)
        {
            foreach (var f in Fields)
            {
                var p = f.Split(':');
                var v = j[p[1]];
                if (v != null && v.Type != JTokenType.Null)
                    store.Exec("update Candidate set " + p[0] + " = @p0 where GUID = @p1", v.Type == JTokenType.Date ? ((DateTime)v).ToString("yyyy-MM-dd") : (string)v, guid);
            }
            var pwd = (string)j["Password"];
            if (!string.IsNullOrEmpty(pwd))
                store.Exec("update Candidate set Password = @p0 where GUID = @p1", WebUtility.UrlDecode(pwd), guid);
            var device = (string)j["DeviceMD5"];
            if (!string.IsNullOrEmpty(device))
                store.Exec("insert or replace into Device (GUID, DeviceMD5, Date) values (@p0, @p1, @p2)", guid, device, Store.Now());
        }

        // One command for sign-in (e-mail and password, or LinkedIn), new registration and update (GUID given).
        Response Register(Call c)
        {
            JObject j;
            try
            {
                j = JObject.Parse(c.Q("Register") ?? "");
            }
            catch (JsonException)
            {
                return Status(1, "The registration details could not be read.");
            }
            string email = ((string)j["EmailAddress"] ?? "").Trim(), pwd = (string)j["Password"] ?? "", guid = (string)j["GUID"];
            bool social = string.Equals((string)j["Social"], "true", StringComparison.OrdinalIgnoreCase);
            var existing = ByEmail(email);

            if (!string.IsNullOrEmpty(guid))
            {
                if (Candidate(guid) == null)
                    return Status(1, "Your account could not be found. Please sign in again.");
                if (existing != null && S(existing, "GUID") != guid)
                    return Status(2, "This email address is already registered.");
                SaveFields(guid, j);
                return PersonResult(guid);
            }

            if (j["First_Name"] == null)
            {
                if (existing == null)
                    return Status(3, "This email address is not registered.");
                if (social)
                {
                    // LinkedIn has vouched for the address: keep the token for the linkedin.aspx calls.
                    store.Exec("insert or replace into LinkedIn (GUID, Token, Secret, Date) values (@p0, @p1, (select Secret from LinkedIn where GUID = @p0), @p2)",
                        S(existing, "GUID"), WebUtility.UrlDecode(pwd), Store.Now());
                    return PersonResult(S(existing, "GUID"));
                }
                if (!Matches(existing["Password"], pwd))
                    return Status(3, "Incorrect Email or Password!");
                return PersonResult(S(existing, "GUID"));
            }

            if (string.IsNullOrEmpty(email) || email.IndexOf('@') < 1)
                return Status(1, "Please supply a valid email address.");
            if (string.IsNullOrEmpty(pwd))
                return Status(1, "Please supply a password.");
            if (existing != null)
            {
                var token = store.Scalar("select Token from LinkedIn where GUID = @p0", S(existing, "GUID"));
                if (!Matches(existing["Password"], pwd) && !Matches(token, pwd))
                    return Status(2, "This email address is already registered.");
                SaveFields(S(existing, "GUID"), j);
                return PersonResult(S(existing, "GUID"));
            }
            guid = Guid.NewGuid().ToString();
            store.Exec("insert into Candidate (GUID, Agency, Social, Created) values (@p0, @p1, @p2, @p3)", guid, content.Agency, social ? 1 : 0, Store.Now());
            SaveFields(guid, j);
            if (!string.IsNullOrEmpty(content.Welcome))
                store.Exec("insert into Message (GUID, ThreadID, FromAgency, Message, Date) values (@p0, null, 1, @p1, @p2)", guid, content.Welcome, Store.Now());
            return PersonResult(guid);
        }

        Response Device(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Your account could not be found.");
            var id = c.Q("DeviceMD5");
            if (id == null && c.Q("Device") != null)
            {
                try
                {
                    id = (string)JObject.Parse(c.Q("Device"))["DeviceMD5"];
                }
                catch (JsonException)
                {
                }
            }
            if (string.IsNullOrEmpty(id))
                return Status(1, "No device given.");
            store.Exec("insert or replace into Device (GUID, DeviceMD5, Date) values (@p0, @p1, @p2)", S(r, "GUID"), id, Store.Now());
            return Json(new { errorCode = 0, errorMessage = "", data = new { Phone = S(r, "Phone") } });
        }

        Response Forgot(Call c)
        {
            var email = c.Q("email") ?? "";
            var r = ByEmail(email) ?? ByEmail(email.Replace(' ', '+'));
            if (r == null)
                return Status(1, "The email supplied does not match any known account.");
            var agency = content.Rows("Agency").First();
            store.Exec("insert into Outbox (ToAddress, Subject, Body, Date) values (@p0, @p1, @p2, @p3)", S(r, "Email"),
                "Your " + (string)agency["Name"] + " password", "Dear " + S(r, "FirstName") + ",\nYour password is: " + S(r, "Password"), Store.Now());
            return Status(0);
        }

        Response Unregister(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Your account could not be found.");
            store.Exec("update Candidate set Deleted = 1 where GUID = @p0", S(r, "GUID"));
            return Status(0, "Your request has been registered.");
        }

        Response Allowed(Call c)
        {
            return Response.Text(content.IsAgency(c.Q("Agency")) && Candidate(c.Q("GUID")) != null ? "YES" : "NO");
        }

        // ---- extra data and GDPR ----

        Response GdprList(Call c)
        {
            var id = c.Q("ID");
            if (!string.IsNullOrEmpty(id) && !content.IsAgency(id))
                return Json(new object[0]);
            var list = new JArray();
            foreach (JObject g in content.Gdpr)
            {
                var o = (JObject)g.DeepClone();
                o["Ticked"] = false;
                o["IP"] = "";
                o["date"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss");
                list.Add(o);
            }
            return Response.Text(list.ToString(Formatting.None), "application/json; charset=utf-8");
        }

        Response ExtraData(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Your account could not be found.");
            string guid = S(r, "GUID"), posted = c.F("ExtraData");
            if (!string.IsNullOrEmpty(posted))
            {
                JObject j;
                try
                {
                    j = JObject.Parse(posted);
                }
                catch (JsonException)
                {
                    return Status(1, "The extra details could not be read.");
                }
                var g = j.Properties().FirstOrDefault(p => p.Name.Contains("GDPR") && p.Value is JArray);
                if (g != null)
                {
                    foreach (var e in (JArray)g.Value)
                    {
                        if (e is JArray a && a.Count >= 2)
                            store.Exec("insert or replace into GdprChoice (GUID, GdprID, Ticked, IP, Date) values (@p0, @p1, @p2, @p3, @p4)", guid,
                                Convert.ToInt32(a[0].ToString()), (bool)a[1] ? 1 : 0, a.Count > 2 ? a[2].ToString() : c.Req.Headers.GetValueOrDefault("X-Forwarded-For", "127.0.0.1"),
                                a.Count > 3 ? a[3].ToString() : DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    g.Remove();
                }
                store.Exec("insert or replace into ExtraData (GUID, Data, Date) values (@p0, @p1, @p2)", guid, j.ToString(Formatting.None), Store.Now());
            }
            var stored = store.Scalar("select Data from ExtraData where GUID = @p0", guid) as string;
            var data = string.IsNullOrEmpty(stored) ? new JObject() : JObject.Parse(stored);
            var choices = store.Query("select * from GdprChoice where GUID = @p0 order by GdprID", guid);
            if (choices.Count > 0)
                data["GDPR"] = new JArray(choices.Select(ch => new JArray(ch["GdprID"].ToString(), (long)ch["Ticked"] != 0, ch["IP"], ch["Date"])));
            return Json(new { errorCode = 0, errorMessage = "", data = data.HasValues ? data.ToString(Formatting.None) : "" });
        }

        // ---- jobs ----

        Response JobStatus(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Json(new { errorCode = 1, errorMessage = "Your account could not be found.", data = new object[0] });
            var apps = store.Query("select * from Application where GUID = @p0 order by ID", S(r, "GUID"));
            var data = apps.Select(a => new
            {
                JOBID = (long)a["JobID"],
                APPLICATIONID = (long)a["ID"],
                statuses = store.Query("select Status from AppStatus where ApplicationID = @p0 order by ID", a["ID"]).Select(s => new { status = (long)s["Status"] }).ToArray()
            });
            return Json(new { errorCode = 0, errorMessage = "", data });
        }

        static string JobRef(Call c)
        {
            return (c.Q("Ref") ?? "").Trim();
        }

        Response Apply(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Please sign in to apply.");
            var job = content.JobByRef(JobRef(c));
            if (job == null && int.TryParse(c.Q("ID"), out var jid))
                job = content.JobById(jid);
            if (job == null)
                return Status(1, "This vacancy is no longer available.");
            string guid = S(r, "GUID");
            int cv = int.TryParse(c.Q("CVID"), out var n) ? n : 0;
            if (cv != 0 && store.Scalar("select count(*) from CV where ID = @p0 and GUID = @p1 and Deleted = 0", cv, guid) is long k && k == 0)
                return Status(1, "The CV could not be found.");
            var open = store.Scalar("select count(*) from Application a where a.GUID = @p0 and a.JobID = @p1 and not exists (select 1 from AppStatus s where s.ApplicationID = a.ID and s.Status = 8)",
                guid, (int)job["JobID"]);
            if ((long)open > 0)
                return Status(2, "You have already applied for this job.");
            var id = store.Insert("insert into Application (GUID, JobID, Ref, CVID, Filters, Date) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                guid, (int)job["JobID"], (string)job["Reference"], cv, c.F("Filters") ?? "", Store.Now());
            store.Exec("insert into AppStatus (ApplicationID, Status, Date) values (@p0, 1, @p1)", id, Store.Now());
            return Status(0);
        }

        Response Cancel(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Please sign in.");
            var app = store.Row("select * from Application where ID = @p0 and GUID = @p1", c.Q("ID"), S(r, "GUID"));
            if (app == null)
                return Status(1, "The application could not be found.");
            if ((long)store.Scalar("select count(*) from AppStatus where ApplicationID = @p0 and Status = 8", app["ID"]) > 0)
                return Status(2, "This application has already been cancelled.");
            store.Exec("insert into AppStatus (ApplicationID, Status, Date) values (@p0, 8, @p1)", app["ID"], Store.Now());
            return Status(0);
        }

        Response CallJob(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Please sign in.");
            var job = content.JobByRef(JobRef(c));
            if (job == null)
                return Status(1, "This vacancy is no longer available.");
            store.Exec("insert into CallRequest (GUID, JobID, Ref, Filters, Date) values (@p0, @p1, @p2, @p3, @p4)", S(r, "GUID"), (int)job["JobID"], (string)job["Reference"], c.F("Filters") ?? "", Store.Now());
            return Json(new { errorCode = 0, errorMessage = "", data = new { Phone = S(r, "Phone") } });
        }

        Response Refer(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Please sign in.");
            string name = (c.Q("Name") ?? "").Trim(), email = (c.Q("Email") ?? "").Trim(), reference = JobRef(c);
            if (name.Length == 0)
                return Status(1, "Please supply your friend's name.");
            if (email.IndexOf('@') < 1)
                return Status(1, "Please supply a valid email address.");
            var job = content.JobByRef(reference);
            if (reference.Length > 0 && job == null)
                return Status(1, "This vacancy is no longer available.");
            store.Exec("insert into Referral (GUID, Name, Email, Ref, Date) values (@p0, @p1, @p2, @p3, @p4)", S(r, "GUID"), name, email, reference, Store.Now());
            var agency = (string)content.Rows("Agency").First()["Name"];
            store.Exec("insert into Outbox (ToAddress, Subject, Body, Date) values (@p0, @p1, @p2, @p3)", email,
                S(r, "FirstName") + " " + S(r, "LastName") + " has referred you to " + agency,
                "Dear " + name + ",\n" + (job != null ? "You may be interested in our vacancy " + (string)job["Title"] + " (" + reference + ")." : "Please get in touch with us about our vacancies."),
                Store.Now());
            return Json(new { errorCode = 0, errorMessage = "", data = new { Phone = S(r, "Phone") } });
        }

        Response Referrals(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            var since = Content.ParseDate(c.Q("Date") ?? "");
            var rows = r == null ? new List<Dictionary<string, object>>() : store.Query("select * from Referral where GUID = @p0 order by ID", S(r, "GUID"));
            var data = rows.Where(x => Content.ParseDate((string)x["Date"]) >= since).Select(x =>
            {
                var name = ((string)x["Name"]).Split(' ', 2);
                return new { Date = x["Date"], First_Name = name[0], Last_Name = name.Length > 1 ? name[1] : "" };
            });
            return Json(new { errorCode = r == null ? 1 : 0, data });
        }

        // ---- CVs ----

        Response ListCvs(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Json(new { errorCode = 1, errorMessage = "Your account could not be found.", data = new object[0] });
            var data = store.Query("select ID, Name from CV where GUID = @p0 and Deleted = 0 order by ID", S(r, "GUID")).Select(x => new { ID = (long)x["ID"], name = (string)x["Name"] });
            return Json(new { errorCode = 0, errorMessage = "", data });
        }

        Response AddCv(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Your account could not be found.");
            var part = Multipart(c.Req);
            if (part == null)
                return Status(1, "No file was received.");
            var name = !string.IsNullOrEmpty(c.Q("FileName")) ? c.Q("FileName") : part.Item1;
            var id = store.Insert("insert into CV (GUID, Name, Data, Date) values (@p0, @p1, @p2, @p3)", S(r, "GUID"), name, part.Item2, Store.Now());
            return Json(new { errorCode = 0, errorMessage = "", ID = id });
        }

        // The first file part of a multipart/form-data body: its file name and bytes.
        static Tuple<string, byte[]> Multipart(Request req)
        {
            var type = req.Headers.GetValueOrDefault("Content-Type", "");
            int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0)
                return null;
            var boundary = Encoding.ASCII.GetBytes("--" + type.Substring(b + 9).Trim('"', ' '));
            var body = req.Body;
            int start = IndexOf(body, boundary, 0);
            while (start >= 0)
            {
                int headStart = start + boundary.Length + 2;
                int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headStart);
                if (headEnd < 0)
                    return null;
                var head = Encoding.UTF8.GetString(body, headStart, headEnd - headStart);
                int next = IndexOf(body, boundary, headEnd);
                if (next < 0)
                    return null;
                int f = head.IndexOf("filename=\"", StringComparison.OrdinalIgnoreCase);
                if (f >= 0)
                {
                    var name = head.Substring(f + 10, head.IndexOf('"', f + 10) - f - 10);
                    int dataStart = headEnd + 4, dataEnd = next - 2;
                    return Tuple.Create(name, body.Skip(dataStart).Take(dataEnd - dataStart).ToArray());
                }
                start = next;
            }
            return null;
        }

        static int IndexOf(byte[] hay, byte[] needle, int from)
        {
            for (int i = from; i <= hay.Length - needle.Length; i++)
            {
                int k = 0;
                while (k < needle.Length && hay[i + k] == needle[k])
                    k++;
                if (k == needle.Length)
                    return i;
            }
            return -1;
        }

        Response DeleteCv(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Your account could not be found.");
            if (store.Exec("update CV set Deleted = 1 where ID = @p0 and GUID = @p1 and Deleted = 0", c.Q("ID"), S(r, "GUID")) == 0)
                return Status(1, "The CV could not be found.");
            return Status(0);
        }

        // Dropbox chooser: the CV is kept as its link (no outside host is fetched).
        Response DropboxCv(Call c)
        {
            var r = Candidate(c.F("GUID"));
            if (r == null || string.IsNullOrEmpty(c.F("data")))
                return Status(1, "No file was received.");
            var name = string.IsNullOrEmpty(c.F("name")) ? c.F("data").Split('/').Last().Split('?')[0] : c.F("name");
            store.Exec("insert into CV (GUID, Name, Link, Date) values (@p0, @p1, @p2, @p3)", S(r, "GUID"), name, c.F("data"), Store.Now());
            return Status(0);
        }

        // LinkedIn: keeps the candidate's tokens; without Send it adds the "LinkedIn Profile" CV built from the stored profile.
        Response LinkedIn(Call c)
        {
            var r = Candidate(c.Q("UserID"));
            if (r == null || !content.IsAgency(c.Q("AgencyID")))
                return Response.Text("NO");
            string guid = S(r, "GUID");
            store.Exec("insert or replace into LinkedIn (GUID, Token, Secret, Date) values (@p0, @p1, @p2, @p3)", guid, c.Q("SToken"), c.Q("Secret"), Store.Now());
            if (c.Q("Send") == null)
            {
                var text = S(r, "FirstName") + " " + S(r, "LastName") + "\n" + S(r, "Email") + "\n" + S(r, "Phone") + "\n" + S(r, "Nickname").Replace('!', '\n');
                store.Exec("update CV set Deleted = 1 where GUID = @p0 and Name = 'LinkedIn Profile'", guid);
                store.Exec("insert into CV (GUID, Name, Data, Date) values (@p0, 'LinkedIn Profile', @p1, @p2)", guid, Encoding.UTF8.GetBytes(text), Store.Now());
            }
            return Response.Text("OK");
        }

        // ---- messages ----

        Response Messages(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Json(new { errorCode = 1, data = new object[0] });
            var since = Content.ParseDate(c.Q("Date") ?? "");
            var data = store.Query("select * from Message where GUID = @p0 and Deleted = 0 order by ID", S(r, "GUID"))
                .Where(m => Content.ParseDate((string)m["Date"]) >= since)
                .Select(m => new { ID = (long)m["ID"], PushedMessage = new { ThreadID = m["ThreadID"] as long?, Message = (string)m["Message"] } });
            return Json(new { errorCode = 0, data });
        }

        // Details is "<reason><br/><text>" for a call-back, or "<thread ID><br/><original><br/><reply>" with M=1.
        // Without a GUID (signed out) it is a visitor's message, stored with no candidate.
        Response MessageCall(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            var details = c.F("Details");
            if ((r == null && !string.IsNullOrEmpty(c.Q("GUID"))) || string.IsNullOrEmpty(details))
                return Status(1, "Message failed.");
            string guid = r == null ? null : S(r, "GUID");
            var parts = details.Split("<br/>");
            if (c.Q("M") == "1" && parts.Length >= 2 && long.TryParse(parts[0], out var thread) &&
                store.Row("select ID from Message where ID = @p0 and GUID = @p1 and ThreadID is null", thread, guid) != null)
            {
                store.Exec("insert into Message (GUID, ThreadID, FromAgency, Message, Date) values (@p0, @p1, 0, @p2, @p3)", guid, thread, parts[parts.Length - 1], Store.Now());
                return Status(0);
            }
            store.Exec("insert into Message (GUID, ThreadID, FromAgency, Message, Date) values (@p0, null, 0, @p1, @p2)", guid, string.Join("\n", parts).Trim(), Store.Now());
            return Status(0);
        }

        Response DeleteMessage(Call c)
        {
            var r = Candidate(c.Q("GUID"));
            if (r == null)
                return Status(1, "Your account could not be found.");
            if (store.Exec("update Message set Deleted = 1 where GUID = @p0 and (ID = @p1 or ThreadID = @p1)", S(r, "GUID"), c.Q("ID")) == 0)
                return Status(1, "The message could not be found.");
            return Status(0);
        }

        // ---- badge counts ----

        Response Waiting(Call c)
        {
            var since = Content.ParseDate(c.Q("Date") ?? "");
            var r = Candidate(c.Q("GUID"));
            int messages = 0, bookings = 0;
            string last = "";
            if (r != null)
            {
                var m = store.Query("select Message, Date from Message where GUID = @p0 and FromAgency = 1 and Deleted = 0 order by ID", S(r, "GUID"))
                    .Where(x => Content.ParseDate((string)x["Date"]) > since).ToList();
                messages = m.Count;
                last = m.Count > 0 ? (string)m.Last()["Message"] : "";
                bookings = store.Query("select Changed from Booking where GUID = @p0 and DayState like '%Working%'", S(r, "GUID"))
                    .Count(x => Content.ParseDate((string)x["Changed"]) > since);
            }
            return Json(new
            {
                sTime = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fff"),
                nNews = content.IsAgency(c.Q("Agency")) ? content.StoriesSince(since) : 0,
                nMessages = messages,
                Message = last,
                nBookings = bookings,
                nOpps = 0
            });
        }

        // ---- availability (bookings json.aspx) ----

        Response Bookings(Call c)
        {
            JObject j;
            try
            {
                j = JObject.Parse(Encoding.UTF8.GetString(c.Req.Body));
            }
            catch (JsonException)
            {
                return new Response { Status = 400 };
            }
            var command = ((string)j["command"] ?? "").ToLowerInvariant();
            var r = Candidate((string)j["candidate_guid"]);
            if (r != null && j["Events"] is JArray events)
            {
                string guid = S(r, "GUID");
                foreach (JObject e in events)
                {
                    var vals = new object[] { (int?)e["ParentID"] ?? 0, (string)e["DayState"], D(e["StartDateTime"]), D(e["EndDateTime"]),
                        (string)e["Subject"], (string)e["Description"], (string)e["Location"], Store.Now(), guid, (int?)e["EventID"] ?? 0 };
                    if (command == "add")
                        store.Exec("insert into Booking (ParentID, DayState, StartDateTime, EndDateTime, Subject, Description, Location, Changed, GUID) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", vals);
                    else if (command == "update")
                        store.Exec("update Booking set ParentID = @p0, DayState = @p1, StartDateTime = @p2, EndDateTime = @p3, Subject = @p4, Description = @p5, Location = @p6, Changed = @p7 where GUID = @p8 and EventID = @p9", vals);
                    else if (command == "delete")
                        store.Exec("delete from Booking where GUID = @p8 and EventID = @p9", vals);
                }
            }
            var list = r == null ? new List<Dictionary<string, object>>() : store.Query("select * from Booking where GUID = @p0 order by StartDateTime, EventID", S(r, "GUID"));
            return Json(new
            {
                command = (string)j["command"],
                candidate_guid = (string)j["candidate_guid"],
                username = (string)j["username"],
                password = "",
                agency_guid = content.AgencyGuid,
                Events = list.Select(e => new
                {
                    EventID = (long)e["EventID"],
                    ParentID = (long)e["ParentID"],
                    DayState = (string)e["DayState"],
                    Subject = (string)e["Subject"] ?? "",
                    Description = (string)e["Description"] ?? "",
                    Location = (string)e["Location"] ?? "",
                    StartDateTime = (string)e["StartDateTime"],
                    EndDateTime = (string)e["EndDateTime"],
                    Dirty = false,
                    Local = false,
                    Gone = false
                })
            });
        }

        static string D(JToken t)
        {
            if (t == null || t.Type == JTokenType.Null)
                return null;
            return t.Type == JTokenType.Date ? ((DateTime)t).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) : (string)t;
        }
    }
}
