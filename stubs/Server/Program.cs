// Stand-in (replacement) for the agency's back-end servers: a loopback HTTP/HTTPS proxy that answers every host itself.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace Server
{
    /// <summary>
    /// Accepts loopback TCP connections, serving each on its own task, and answers one request per
    /// connection using handlers built from the store and content files named by the arguments,
    /// then closes the connection. For a CONNECT request it replies 200 and wraps the stream in
    /// TLS. The TLS certificate is a leaf issued once per host by a CA that is created fresh at
    /// each start and written as PEM to the cert-out path. It then reads the next request from
    /// inside that tunnel with an https URL. Request bodies are read by Content-Length or chunked
    /// encoding, and a handler exception becomes a 500 response carrying its message. Status lines
    /// name only OK, Not Found or Error, and HEAD replies send headers without the body.
    /// </summary>
    public class Request
    {
        public string Method;
        public Uri Url;
        public string Query = "";
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
    }

    public class Response
    {
        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];

        public static Response Text(string text, string type = "text/plain; charset=utf-8")
        {
            return new Response { ContentType = type, Body = Encoding.UTF8.GetBytes(text ?? "") };
        }
    }

    public static class Program
    {
        static X509Certificate2 ca;
        static readonly ConcurrentDictionary<string, X509Certificate2> certs = new ConcurrentDictionary<string, X509Certificate2>(StringComparer.OrdinalIgnoreCase);
        static Handlers handlers;
        static bool log;

        public static int Main(string[] args)
        {
            int port = 8027;
            string store = "server-store.db3", data = null, schema = null, certOut = "server-ca.pem";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--db": store = args[++i]; break;
                    case "--data": data = args[++i]; break;
                    case "--schema": schema = args[++i]; break;
                    case "--cert-out": certOut = args[++i]; break;
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--log": log = true; break;
                    default: port = int.Parse(args[i]); break;
                }
            }
            data = data ?? Content.Find("agency3027.json");
            schema = schema ?? Content.Find(Path.Combine("src", "Assets", "pol.sql"));
            handlers = new Handlers(new Store(store), new Content(data, schema));

            ca = MakeCa();
            File.WriteAllText(certOut, ca.ExportCertificatePem() + "\n");

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            Console.WriteLine("certificate " + Path.GetFullPath(certOut));
            Console.WriteLine("data " + Path.GetFullPath(data) + ", schema " + Path.GetFullPath(schema) + ", store " + Path.GetFullPath(store));
            while (true)
            {
                var client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    var req = ReadRequest(stream);
                    if (req == null)
                        return;
                    if (req.Method == "CONNECT")
                    {
                        string host = req.Url.Host;
                        Write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n"));
                        var ssl = new SslStream(stream, false);
                        ssl.AuthenticateAsServer(CertFor(host), false, false);
                        stream = ssl;
                        req = ReadRequest(stream, "https://" + host);
                        if (req == null)
                            return;
                    }
                    Response res;
                    try
                    {
                        res = handlers.Handle(req);
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(req.Method + " " + req.Url + ": " + ex);
                        res = new Response { Status = 500, Body = Encoding.UTF8.GetBytes(ex.Message) };
                    }
                    if (log)
                        Console.WriteLine(req.Method + " " + req.Url + " -> " + res.Status + " (" + res.Body.Length + " bytes)");
                    var head = "HTTP/1.1 " + res.Status + " " + (res.Status == 200 ? "OK" : res.Status == 404 ? "Not Found" : "Error") + "\r\n" +
                        "Content-Type: " + res.ContentType + "\r\nContent-Length: " + res.Body.Length + "\r\nConnection: close\r\n\r\n";
                    Write(stream, Encoding.ASCII.GetBytes(head));
                    if (req.Method != "HEAD")
                        Write(stream, res.Body);
                    stream.Flush();
                }
                catch (Exception ex)
                {
                    if (log)
                        Console.Error.WriteLine("connection: " + ex.Message);
                }
            }
        }

        static void Write(Stream s, byte[] b)
        {
            s.Write(b, 0, b.Length);
        }

        static string ReadLine(Stream s)
        {
            var sb = new StringBuilder();
            int c;
            while ((c = s.ReadByte()) != -1)
            {
                if (c == '\n')
                    return sb.ToString().TrimEnd('\r');
                sb.Append((char)c);
            }
            return sb.Length > 0 ? sb.ToString() : null;
        }

        static byte[] ReadBytes(Stream s, int n)
        {
            var b = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = s.Read(b, got, n - got);
                if (r <= 0)
                    throw new EndOfStreamException();
                got += r;
            }
            return b;
        }

        // Reads one request; origin-form targets (inside a tunnel or sent directly) are completed from the Host header.
        static Request ReadRequest(Stream s, string scheme = null)
        {
            string line = ReadLine(s);
            if (string.IsNullOrEmpty(line))
                return null;
            var parts = line.Split(' ');
            var req = new Request { Method = parts[0].ToUpperInvariant() };
            string h;
            while (!string.IsNullOrEmpty(h = ReadLine(s)))
            {
                int i = h.IndexOf(':');
                if (i > 0)
                    req.Headers[h.Substring(0, i).Trim()] = h.Substring(i + 1).Trim();
            }
            string target = parts[1];
            int q = target.IndexOf('?');
            if (q >= 0)
                req.Query = target.Substring(q + 1);
            if (req.Method == "CONNECT")
                req.Url = new Uri("https://" + target);
            else if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                req.Url = new Uri(target);
            else
                req.Url = new Uri((scheme ?? "http://" + (req.Headers.TryGetValue("Host", out var host) ? host : "localhost")) + target);
            if (scheme != null && req.Headers.TryGetValue("Host", out var th))
                req.Url = new Uri("https://" + th + target);

            if (req.Headers.TryGetValue("Expect", out var ex) && ex.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                Write(s, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
            if (req.Headers.TryGetValue("Content-Length", out var len))
                req.Body = ReadBytes(s, int.Parse(len));
            else if (req.Headers.TryGetValue("Transfer-Encoding", out var te) && te.Contains("chunked", StringComparison.OrdinalIgnoreCase))
            {
                var ms = new MemoryStream();
                while (true)
                {
                    int n = Convert.ToInt32(ReadLine(s).Split(';')[0].Trim(), 16);
                    if (n == 0)
                        break;
                    ms.Write(ReadBytes(s, n));
                    ReadLine(s);
                }
                while (!string.IsNullOrEmpty(ReadLine(s)))
                {
                }
                req.Body = ms.ToArray();
            }
            return req;
        }

        static X509Certificate2 MakeCa()
        {
            var key = RSA.Create(2048);
            var creq = new CertificateRequest("CN=Agency servers stand-in CA", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            creq.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            creq.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
            creq.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(creq.PublicKey, false));
            return creq.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
        }

        // One leaf certificate per host, issued by the CA on first use.
        static X509Certificate2 CertFor(string host)
        {
            return certs.GetOrAdd(host, h =>
            {
                var key = RSA.Create(2048);
                var creq = new CertificateRequest("CN=" + h, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var san = new SubjectAlternativeNameBuilder();
                if (IPAddress.TryParse(h, out var ip))
                    san.AddIpAddress(ip);
                else
                    san.AddDnsName(h);
                creq.CertificateExtensions.Add(san.Build());
                creq.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
                creq.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, false));
                creq.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                var serial = new byte[12];
                RandomNumberGenerator.Fill(serial);
                serial[0] &= 0x7F;
                using (var cert = creq.Create(ca, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(2), serial))
                {
                    return X509CertificateLoader.LoadPkcs12(cert.CopyWithPrivateKey(key).Export(X509ContentType.Pkcs12), null);
                }
            });
        }
    }
}
