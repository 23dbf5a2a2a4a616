// Stand-in for the product's web servers: the pages of the connection check, the licence server
// (which always refuses), the version check, the fingerprint update files, the bad-file reports
// and the host lookup of the hosts file analyser. SpyCatcher reaches it as an HTTP proxy, so its
// own URLs stay as they are: start this program, then SpyCatcher with
// http_proxy=http://127.0.0.1:<port>. The host lookup is HTTPS: the stand-in answers
// CONNECT proclist.example:443 itself, with the certificate proclist.example.pem/.pfx, which Mono
// must trust first (cert-sync --user proclist.example.pem).
//
// mono SpyCatcher.WebServices.exe [port] [fingerprints folder] [data folder]
//   port                 8642 when not given
//   fingerprints folder  else $SC_FINGERPRINTS_DIR, else stubs/WebServices/Fingerprints50
//   data folder          else $SC_WEB_DATA, else /tmp/spycatcher-web; holds research-reports.log,
//                        and latest-version.txt if it has one (else stubs/WebServices' one is read)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace SpyCatcher.WebServices
{
    class Program
    {
        private const int DefaultPort = 8642;
        // Both licence queries are refused with "1": "invalid order number" to the retail check,
        // "trial already used on this machine" to the trial check. An error status, a network
        // error or a reply the program does not know would let it in, so nothing else is sent.
        private const string LicenceRefusal = "1";
        private const string LookupHost = "proclist.example";

        private static string fingerprintsDir;
        private static string dataDir;
        private static string sourceDir;
        private static TcpListener listener;
        private static ManualResetEvent stopRequested = new ManualResetEvent(false);
        private static readonly object reportLock = new object();

        static int Main(string[] args)
        {
            int port = args.Length > 0 ? Int32.Parse(args[0]) : DefaultPort;
            sourceDir = FindSourceDir();
            fingerprintsDir = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("SC_FINGERPRINTS_DIR");
            if (String.IsNullOrEmpty(fingerprintsDir))
                fingerprintsDir = Path.Combine(sourceDir, "Fingerprints50");
            dataDir = args.Length > 2 ? args[2] : Environment.GetEnvironmentVariable("SC_WEB_DATA");
            if (String.IsNullOrEmpty(dataDir))
                dataDir = "/tmp/spycatcher-web";

            try
            {
                listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
            }
            catch (SocketException e)
            {
                Console.Error.WriteLine("Cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                return 1;
            }

            Console.WriteLine("Web stand-in listening on 127.0.0.1:" + port + " (use http_proxy=http://127.0.0.1:" + port + ")");
            Console.WriteLine("Fingerprint files: " + fingerprintsDir);
            Console.WriteLine("Data folder: " + dataDir);

            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                stopRequested.Set();
            };

            Thread acceptThread = new Thread(new ThreadStart(AcceptLoop));
            acceptThread.IsBackground = true;
            acceptThread.Start();

            stopRequested.WaitOne();
            listener.Stop();
            Console.WriteLine("Stopped.");
            return 0;
        }

        /// <summary>
        /// stubs/WebServices, found by walking up from the program's folder; the program's folder
        /// when it is not there.
        /// </summary>
        private static string FindSourceDir()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null)
            {
                string candidate = Path.Combine(dir.FullName, "stubs", "WebServices");
                if (Directory.Exists(candidate))
                    return candidate;
                dir = dir.Parent;
            }
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        #region Connections

        private class Request
        {
            public string RequestLine;
            public string Method;
            public string Target;
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public byte[] Body = new byte[0];
            public Uri Url;
        }

        private class Response
        {
            public int Status;
            public string ContentType;
            public byte[] Body;

            public Response(int status, string contentType, byte[] body)
            {
                Status = status;
                ContentType = contentType;
                Body = body;
            }

            public Response(int status, string contentType, string body)
                : this(status, contentType, Encoding.UTF8.GetBytes(body))
            {
            }
        }

        private static void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                Thread t = new Thread(new ParameterizedThreadStart(Serve));
                t.IsBackground = true;
                t.Start(client);
            }
        }

        private static void Serve(object state)
        {
            using (TcpClient client = (TcpClient)state)
            {
                try
                {
                    Stream stream = client.GetStream();
                    stream.ReadTimeout = 30000;
                    Request request = ReadRequest(stream);
                    if (request == null)
                        return;

                    Response response;
                    if (request.Method == "CONNECT" && request.Target.Equals(LookupHost + ":443", StringComparison.OrdinalIgnoreCase))
                    {
                        // The tunnel ends here: TLS as proclist.example, then one request in it.
                        byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                        stream.Write(established, 0, established.Length);
                        SslStream tls = new SslStream(stream);
                        tls.AuthenticateAsServer(new X509Certificate2(Path.Combine(sourceDir, LookupHost + ".pfx"), ""), false, SslProtocols.Tls12, false);
                        stream = tls;
                        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + request.RequestLine + " -> 200");
                        request = ReadRequest(stream);
                        if (request == null)
                            return;
                        response = request.Url != null && request.Url.AbsolutePath == "/tools/dns.php"
                            ? HostLookup(request.Url.Query)
                            : new Response(404, "text/plain", "Not found.\n");
                    }
                    else
                        response = Answer(request);
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + request.RequestLine + " -> " + response.Status);
                    WriteResponse(stream, response);
                }
                catch (Exception e)
                {
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " connection error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Reads the request line, the headers and a Content-Length body. Null when the
        /// connection closes before a request line arrives.
        /// </summary>
        private static Request ReadRequest(Stream stream)
        {
            BufferedStream input = new BufferedStream(stream);
            string line = ReadLine(input);
            while (line != null && line.Length == 0)
                line = ReadLine(input);
            if (line == null)
                return null;

            Request request = new Request();
            request.RequestLine = line;
            string[] parts = line.Split(' ');
            request.Method = parts[0];
            request.Target = parts.Length > 1 ? parts[1] : "";

            while ((line = ReadLine(input)) != null && line.Length > 0)
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }

            string value;
            if (request.Headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
            {
                byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                stream.Write(cont, 0, cont.Length);
            }
            if (request.Headers.TryGetValue("Content-Length", out value))
            {
                request.Body = new byte[Int32.Parse(value)];
                int read = 0;
                while (read < request.Body.Length)
                {
                    int n = input.Read(request.Body, read, request.Body.Length - read);
                    if (n <= 0)
                        throw new IOException("Connection closed inside the request body.");
                    read += n;
                }
            }

            if (request.Target.StartsWith("/") && request.Headers.TryGetValue("Host", out value))
                Uri.TryCreate("http://" + value + request.Target, UriKind.Absolute, out request.Url);
            else
                Uri.TryCreate(request.Target, UriKind.Absolute, out request.Url);
            return request;
        }

        private static string ReadLine(Stream input)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = input.ReadByte()) != -1)
            {
                if (b == '\n')
                    return sb.ToString().TrimEnd('\r');
                sb.Append((char)b);
            }
            return sb.Length > 0 ? sb.ToString() : null;
        }

        private static void WriteResponse(Stream stream, Response response)
        {
            string reason;
            switch (response.Status)
            {
                case 200: reason = "OK"; break;
                case 400: reason = "Bad Request"; break;
                case 404: reason = "Not Found"; break;
                case 502: reason = "Bad Gateway"; break;
                default: reason = "Error"; break;
            }
            string head = "HTTP/1.1 " + response.Status + " " + reason + "\r\n"
                + "Content-Type: " + response.ContentType + "\r\n"
                + "Content-Length: " + response.Body.Length + "\r\n"
                + "Connection: close\r\n"
                + "\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(response.Body, 0, response.Body.Length);
            stream.Flush();
        }

        #endregion

        #region Answers

        private static Response Answer(Request request)
        {
            if (request.Method == "CONNECT")
                return new Response(502, "text/plain", "The web stand-in serves HTTPS for " + LookupHost + " alone.\n");
            if (request.Url == null)
                return new Response(400, "text/plain", "Bad request.\n");

            string host = request.Url.Host.ToLowerInvariant();
            string path = request.Url.AbsolutePath;

            if (host == "data.brightwave.example")
            {
                if (path.Equals("/ldb3/query3", StringComparison.OrdinalIgnoreCase)
                    || path.Equals("/ldb3/query3trial", StringComparison.OrdinalIgnoreCase))
                    return new Response(200, "text/plain", LicenceRefusal);
            }
            else if (host == "www.brightwave.example" || host == "www.microsoft.com")
            {
                if (host == "www.brightwave.example" && path.Equals("/versioncheck/hb.php", StringComparison.OrdinalIgnoreCase))
                    return VersionCheck(request.Url.Query);
                return new Response(200, "text/html",
                    "<html><head><title>" + host + "</title></head><body><p>Web stand-in page of " + host + ".</p></body></html>\n");
            }
            else if (host == "www.vendor.example")
            {
                int i = path.IndexOf("/Fingerprints50/", StringComparison.OrdinalIgnoreCase);
                if (i >= 0)
                    return FingerprintFile(Uri.UnescapeDataString(path.Substring(i + "/Fingerprints50/".Length)));
                if (request.Method == "POST" && path.TrimEnd('/').Equals("/research", StringComparison.OrdinalIgnoreCase))
                    return Report(request.Body);
            }
            return new Response(404, "text/plain", "Not found.\n");
        }

        /// <summary>
        /// The program takes everything after "New version URL:" as the download URL, so a newer
        /// version is answered with that line alone.
        /// </summary>
        private static Response VersionCheck(string query)
        {
            Dictionary<string, string> values = ParseQuery(query);
            string current;
            if (!values.TryGetValue("prodver", out current) && !values.TryGetValue("ver", out current))
                current = "0";

            string file = Path.Combine(dataDir, "latest-version.txt");
            if (!File.Exists(file))
                file = Path.Combine(sourceDir, "latest-version.txt");
            if (File.Exists(file))
            {
                string[] lines = File.ReadAllLines(file);
                if (lines.Length >= 2 && CompareVersions(lines[0].Trim(), current) > 0)
                    return new Response(200, "text/plain", "New version URL:" + lines[1].Trim());
            }
            return new Response(200, "text/plain", "No new version.");
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    values[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return values;
        }

        /// <summary>
        /// Compares dotted versions number by number; a missing number counts as 0, and each
        /// part counts by its leading digits.
        /// </summary>
        private static int CompareVersions(string a, string b)
        {
            string[] pa = a.Split('.');
            string[] pb = b.Split('.');
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                int na = i < pa.Length ? LeadingNumber(pa[i]) : 0;
                int nb = i < pb.Length ? LeadingNumber(pb[i]) : 0;
                if (na != nb)
                    return na.CompareTo(nb);
            }
            return 0;
        }

        private static int LeadingNumber(string s)
        {
            int n = 0;
            foreach (char c in s.Trim())
            {
                if (c < '0' || c > '9')
                    break;
                n = n * 10 + (c - '0');
            }
            return n;
        }

        /// <summary>
        /// The host lookup, standing in for DNS on the internet: the addresses that dns.txt gives
        /// the name, as "name:ip1:ip2..."; "name:" (no address) for a name it does not hold.
        /// </summary>
        private static Response HostLookup(string query)
        {
            string name;
            if (!ParseQuery(query).TryGetValue("name", out name))
                return new Response(400, "text/plain", "Bad request.\n");

            string answer = name + ":";
            foreach (string line in File.ReadAllLines(Path.Combine(sourceDir, "dns.txt")))
            {
                string[] fields = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length > 1 && !line.StartsWith("#") && fields[0].Equals(name, StringComparison.OrdinalIgnoreCase))
                    answer = name + ":" + String.Join(":", fields, 1, fields.Length - 1);
            }
            return new Response(200, "text/plain", answer);
        }

        private static Response FingerprintFile(string name)
        {
            if (name.Length == 0 || name.Contains("/") || name.Contains("\\") || name == "..")
                return new Response(404, "text/plain", "Not found.\n");

            string file = Path.Combine(fingerprintsDir, name);
            if (!File.Exists(file))
                return new Response(404, "text/plain", "Not found.\n");

            string type = name.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) ? "text/plain" : "application/octet-stream";
            return new Response(200, type, File.ReadAllBytes(file));
        }

        private static Response Report(byte[] body)
        {
            lock (reportLock)
            {
                Directory.CreateDirectory(dataDir);
                File.AppendAllText(Path.Combine(dataDir, "research-reports.log"),
                    "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "] " + Encoding.UTF8.GetString(body) + "\n");
            }
            return new Response(200, "text/plain", "Thank you.");
        }

        #endregion
    }
}
