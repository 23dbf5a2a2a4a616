/*
 * Runs a helper web server as a child mono process on a free loopback port and routes the
 * program's default web proxy through it until disposed. The constructor picks the port, passes
 * the data folder either as an argument or through SC_WEB_DATA, and trusts the certificate once
 * per process. It then starts the child and waits for its ready line before switching the proxy,
 * and Dispose undoes each of these steps.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SpyCatcher.Tests
{
    /// <summary>
    /// The web stand-in (stubs/WebServices) on a free loopback port, set as the proxy of the
    /// program's web requests as the start command's http_proxy does, with its certificate
    /// trusted as the start command trusts it.
    /// </summary>
    internal sealed class WebStandIn : IDisposable
    {
        public readonly int Port;
        public readonly string DataFolder = Behind.NewFolder();
        private readonly Process process;
        /// <summary>
        /// Captured at field initialization, before the constructor replaces the proxy, so Dispose
        /// restores the earlier value.
        /// </summary>
        private readonly IWebProxy savedProxy = WebRequest.DefaultWebProxy;
        /// <summary>
        /// Static, so cert-sync runs at most once per process, and it is set only after a zero exit
        /// code.
        /// </summary>
        private static bool trusted;

        public WebStandIn(string fingerprintsFolder = null)
        {
            // Port 0 lets the OS choose a free port, and the listener is stopped so the child can
            // bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpyCatcher.WebServices.exe");
            string args = "\"" + exe + "\" " + Port;
            if (fingerprintsFolder != null)
                args += " \"" + fingerprintsFolder + "\" \"" + DataFolder + "\"";
            else
                Environment.SetEnvironmentVariable("SC_WEB_DATA", DataFolder);
            if (!trusted)
            {
                // The path climbs five levels above the output folder to reach the certificate.
                string pem = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "WebServices", "proclist.example.pem");
                Process sync = Process.Start(new ProcessStartInfo("cert-sync", "--user \"" + pem + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                string output = sync.StandardOutput.ReadToEnd();
                sync.WaitForExit();
                if (sync.ExitCode != 0)
                    throw new InvalidOperationException("cert-sync did not trust " + pem + ": " + output);
                trusted = true;
            }
            ProcessStartInfo start = new ProcessStartInfo("mono", args);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            // This blocks until the first line arrives, and it gives null if the child exits
            // without writing.
            string said = process.StandardOutput.ReadLine();
            if (said == null || !said.StartsWith("Web stand-in listening on 127.0.0.1:" + Port + " "))
            {
                // The proxy is still unchanged here, so Dispose only needs to end the child.
                Dispose();
                throw new InvalidOperationException("The web stand-in did not start: " + said);
            }
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Port);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = savedProxy;
            Environment.SetEnvironmentVariable("SC_WEB_DATA", null);
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }
    }
}
