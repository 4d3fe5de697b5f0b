// Runs the server replacement and the app on the text device, as the README's start command does.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace belreria.Tests
{
    /// <summary>
    /// Each instance owns a new temporary directory holding a copy of the data file, the server
    /// store and the device files, plus one server process that lives until Dispose. Run may be
    /// called several times, and each run sees the device and server state left by the runs before
    /// it.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// A fresh GUID per instance gives each test its own files.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "belreria-" + Guid.NewGuid().ToString("N"));
        public readonly string DataFile;
        readonly Process server;
        readonly string proxy;

        public Phone()
        {
            Directory.CreateDirectory(Dir);
            DataFile = Path.Combine(Dir, "agency3027.json");
            // The path of the data file to copy comes from the assembly metadata entry keyed
            // DataFile. First throws if that entry is absent.
            File.Copy(typeof(Phone).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "DataFile").Value, DataFile);
            server = Process.Start(Info("Server.dll", "0", "--db", StoreFile, "--data", DataFile, "--cert-out", Path.Combine(Dir, "ca.pem")));
            proxy = "http://" + server.StandardOutput.ReadLine().Substring("listening ".Length);
        }

        public string StoreFile { get { return Path.Combine(Dir, "server.db3"); } }

        public string DeviceFile(string name) { return Path.Combine(Dir, "device", "Documents", name); }

        // Starts the app, sends the commands and quit, and returns all the device printed.
        public string Run(string commands, bool offline = false)
        {
            // Device files live under Dir/device, which is how later runs keep the app's database
            // and settings.
            var info = Info("Start.dll", "--data", Path.Combine(Dir, "device"));
            if (offline)
                info.ArgumentList.Add("--offline");
            // Both proxy variables point at the server. SSL_CERT_FILE names the certificate file
            // the server wrote, so the app's HTTPS calls accept it.
            info.Environment["http_proxy"] = info.Environment["https_proxy"] = proxy;
            info.Environment["SSL_CERT_FILE"] = Path.Combine(Dir, "ca.pem");
            using (var app = Process.Start(info))
            {
                // quit is appended so the app ends after the script. Closing stdin then marks the
                // end of input.
                app.StandardInput.Write(commands + "\nquit\n");
                app.StandardInput.Close();
                // Output is read asynchronously before waiting, so the app is not held up on a
                // full output pipe. After two minutes the app is killed and whatever it printed is
                // returned.
                var text = app.StandardOutput.ReadToEndAsync();
                if (!app.WaitForExit(120000))
                    app.Kill();
                return text.Result;
            }
        }

        public void Sql(string sql, params object[] args)
        {
            // With pooling off, disposing the connection closes it rather than returning it to a
            // pool.
            using (var db = new SqliteConnection("Data Source=" + StoreFile + ";Pooling=False"))
            {
                db.Open();
                var cmd = db.CreateCommand();
                cmd.CommandText = sql;
                for (int i = 0; i < args.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, args[i]);
                cmd.ExecuteNonQuery();
            }
        }

        static ProcessStartInfo Info(string dll, params string[] args)
        {
            var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, dll));
            foreach (var a in args)
                info.ArgumentList.Add(a);
            return info;
        }

        public void Dispose()
        {
            // Killing a server that has already exited throws InvalidOperationException, which is
            // ignored. An IOException while deleting the directory is ignored too.
            try { server.Kill(); server.WaitForExit(); } catch (InvalidOperationException) { }
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
