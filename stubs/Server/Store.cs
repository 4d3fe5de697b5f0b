// Stand-in (replacement) for the agency's back-end servers: their SQLite store of candidates, applications, CVs, messages and bookings.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace Server
{
    public class Store
    {
        readonly SqliteConnection db;
        readonly object gate = new object();

        const string Schema = @"
create table if not exists Candidate (GUID text primary key, Agency int, Email text, Password text, FirstName text, LastName text,
  Nickname text, Phone text, Citizenship text, HouseNo text, Street text, City text, PostCode text, StateProvince text,
  DateOfBirth text, Sex text, PushToken text, Social int default 0, Created text, Deleted int default 0);
create table if not exists Device (GUID text, DeviceMD5 text, Date text, primary key (GUID, DeviceMD5));
create table if not exists Application (ID integer primary key autoincrement, GUID text, JobID int, Ref text, CVID int, Filters text, Date text);
create table if not exists AppStatus (ID integer primary key autoincrement, ApplicationID int, Status int, Date text);
create table if not exists CV (ID integer primary key autoincrement, GUID text, Name text, Data blob, Link text, Date text, Deleted int default 0);
create table if not exists Message (ID integer primary key autoincrement, GUID text, ThreadID int, FromAgency int, Message text, Date text, Deleted int default 0);
create table if not exists ExtraData (GUID text primary key, Data text, Date text);
create table if not exists GdprChoice (GUID text, GdprID int, Ticked int, IP text, Date text, primary key (GUID, GdprID));
create table if not exists CallRequest (ID integer primary key autoincrement, GUID text, JobID int, Ref text, Filters text, Date text);
create table if not exists Referral (ID integer primary key autoincrement, GUID text, Name text, Email text, Ref text, Date text);
create table if not exists Booking (EventID integer primary key autoincrement, GUID text, ParentID int, DayState text, StartDateTime text,
  EndDateTime text, Subject text, Description text, Location text, Changed text);
create table if not exists LinkedIn (GUID text primary key, Token text, Secret text, Date text);
create table if not exists Outbox (ID integer primary key autoincrement, ToAddress text, Subject text, Body text, Date text);
";

        public Store(string path)
        {
            db = new SqliteConnection("Data Source=" + path);
            db.Open();
            Exec(Schema);
        }

        public static string Now()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fff");
        }

        SqliteCommand Command(string sql, object[] args)
        {
            var cmd = db.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            return cmd;
        }

        public int Exec(string sql, params object[] args)
        {
            lock (gate)
            {
                using (var cmd = Command(sql, args))
                    return cmd.ExecuteNonQuery();
            }
        }

        public long Insert(string sql, params object[] args)
        {
            lock (gate)
            {
                using (var cmd = Command(sql + "; select last_insert_rowid();", args))
                    return (long)cmd.ExecuteScalar();
            }
        }

        public object Scalar(string sql, params object[] args)
        {
            lock (gate)
            {
                using (var cmd = Command(sql, args))
                {
                    var v = cmd.ExecuteScalar();
                    return v == DBNull.Value ? null : v;
                }
            }
        }

        public List<Dictionary<string, object>> Query(string sql, params object[] args)
        {
            var rows = new List<Dictionary<string, object>>();
            lock (gate)
            {
                using (var cmd = Command(sql, args))
                using (var r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < r.FieldCount; i++)
                            row[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public Dictionary<string, object> Row(string sql, params object[] args)
        {
            var rows = Query(sql, args);
            return rows.Count > 0 ? rows[0] : null;
        }
    }
}
