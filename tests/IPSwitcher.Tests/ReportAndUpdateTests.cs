/*
 * Tests the error report mail and the update check against local python3 servers on loopback
 * ports. FreePort picks a port, StartServer launches a script and waits until that port accepts
 * connections, and Certificate supplies a localhost certificate that both the servers and this
 * process use. SmtpHost, SmtpPort and UpdateHost are pointed at the server through AppConfig
 * before each call, and each started server is killed in a finally block, so a failed assertion
 * doesn't leave it running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using VelnoMex;
using Xunit;

namespace IPSwitcher.Tests
{
    public class ReportAndUpdateTests
    {
        /// <summary>
        /// Port 0 makes the system choose a free port; the listener stops before returning so the
        /// server can bind it.
        /// </summary>
        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A certificate and key for localhost, made once, as the stand-ins' arguments. The tests
        /// trust this certificate, as `cert-sync --user` makes Mono trust it for the program.
        /// </summary>
        static string Certificate()
        {
            // The folder is shared by all tests and runs, so the key pair is made only while
            // cert.pem is absent.
            string dir = Path.Combine(Path.GetTempPath(), "ipswitcher-tls");
            if (!File.Exists(Path.Combine(dir, "cert.pem")))
            {
                Directory.CreateDirectory(dir);
                // openssl writes key.pem and cert.pem into the working folder; the subjectAltName
                // lets the name localhost match the certificate.
                Process.Start(new ProcessStartInfo("openssl", "req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=localhost -addext subjectAltName=DNS:localhost -keyout key.pem -out cert.pem")
                    { UseShellExecute = false, WorkingDirectory = dir, RedirectStandardError = true }).WaitForExit();
            }
            string hash = new X509Certificate2(Path.Combine(dir, "cert.pem")).GetCertHashString();
            // The callback is process-wide and accepts exactly this certificate, matched by its
            // hash, replacing any earlier callback.
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) => cert.GetCertHashString() == hash;
            // Both paths are quoted and led by a space, ready to be appended to a script's
            // arguments.
            return " \"" + Path.Combine(dir, "cert.pem") + "\" \"" + Path.Combine(dir, "key.pem") + "\"";
        }

        /// <summary>
        /// Starts a python3 stand-in and waits until it listens on the port.
        /// </summary>
        static Process StartServer(int port, string arguments)
        {
            Process server = Process.Start(new ProcessStartInfo("python3", arguments) { UseShellExecute = false });
            // Each connect attempt throws SocketException until the script listens; after 10
            // seconds without success the assertion fails.
            Assert.True(SpinWait.SpinUntil(() =>
            {
                try { using (new TcpClient("127.0.0.1", port)) return true; }
                catch (SocketException) { return false; }
            }, 10000));
            return server;
        }

        [Fact]
        public void ErrorReportArrivesAtStandIn()
        {
            string file = Helpers.ExampleCopy();
            string folder = Path.Combine(Path.GetDirectoryName(file), "mails");
            int port = FreePort();
            // The script gets the port, the folder for received mails and the certificate pair.
            Process server = StartServer(port, "\"" + Path.Combine(Helpers.StubsFolder(), "smtp_receiver.py") + "\" " + port + " \"" + folder + "\"" + Certificate());
            try
            {
                // The stand-in takes mail only over STARTTLS.
                AppConfig.SetSetting("SmtpHost", "localhost");
                AppConfig.SetSetting("SmtpPort", port.ToString());
                // A logged exception creates the log file that the report attaches.
                Log.WriteExceptionToLog(new Exception("logged failure"), file, "test");

                // The error text is the assertion message, so a failed send shows its cause.
                Assert.True(SendReport.SendErrorReport("System.Exception: boom <in> Load", Log.GetLogFile(file), out string error), error);

                // The first mail received is expected as message-1.eml in the mail folder.
                string mail = File.ReadAllText(Path.Combine(folder, "message-1.eml"));
                Assert.Contains("Subject: IPSwitcher " + AboutBox.AssemblyVersion + " Exception report", mail);
                // The report text's angle brackets arrive HTML-escaped in the body.
                Assert.Contains("System.Exception: boom &lt;in&gt; Load", mail);
                // Splitting on "filename=" gives one part per attachment, each starting with that
                // attachment's name.
                string[] parts = mail.Split(new[] { "filename=" }, StringSplitOptions.None);
                // Attachment picks the part that starts with the name and a line break, drops the
                // name, and base64-decodes to UTF-8 text the first non-empty block between blank
                // lines, which is the body after the attachment's headers.
                string Attachment(string name) => Encoding.UTF8.GetString(Convert.FromBase64String(parts.Single(p => p.StartsWith(name + "\r\n")).Substring(name.Length).Split(new[] { "\r\n\r\n" }, StringSplitOptions.RemoveEmptyEntries)[0]));
                Assert.Contains("logged failure", Attachment("Example.log"));
                // The card information attachment must name the first listed card.
                Assert.Contains("Name: " + MainWindowTests.ListedCards()[0].Name, Attachment("NetworkCardInfo.txt"));
            }
            finally
            {
                server.Kill();
            }
        }

        [Fact]
        public void FailedSendGivesError()
        {
            AppConfig.SetSetting("SmtpHost", "127.0.0.1");
            // With nothing listening on the free port the send must fail, returning false and a
            // non-empty error.
            AppConfig.SetSetting("SmtpPort", FreePort().ToString());
            Assert.False(SendReport.SendErrorReport("text", "", out string error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void CheckForUpdateAgainstServedVersions()
        {
            string folder = Path.GetDirectoryName(Helpers.ExampleCopy());
            string versions = Path.Combine(folder, "versions.txt");
            int port = FreePort();
            Process server = StartServer(port, "\"" + Path.Combine(Helpers.StubsFolder(), "https_server.py") + "\" " + port + " \"" + folder + "\"" + Certificate());
            try
            {
                // UpdateHost carries both host and port.
                AppConfig.SetSetting("UpdateHost", "localhost:" + port);
                string header = "application,version,date,url\n";

                File.WriteAllText(versions, header + "Other,1.0.0.0,2026-11-01,http://other.test/\nIPSwitcher,9.0.0.0,2026-12-01,http://updates.test/\n");
                Assert.True(UpdateChecker.CheckForUpdate(out string message, out string url, out bool hasNewVersion, false));
                Assert.True(hasNewVersion);
                Assert.Equal("http://updates.test/", url);
                Assert.StartsWith("There is a newer version of IPSwitcher.", message);
                Assert.EndsWith("Open website?", message);

                // A row with the running assembly's own version counts as up to date.
                File.WriteAllText(versions, header + "IPSwitcher," + AboutBox.AssemblyVersion + ",2026-12-01,http://updates.test/\n");
                Assert.True(UpdateChecker.CheckForUpdate(out message, out url, out hasNewVersion, false));
                Assert.False(hasNewVersion);
                Assert.StartsWith("IPSwitcher is up to date.", message);

                // Versions compare by number, not as text.
                File.WriteAllText(versions, header + "IPSwitcher,1.00.0.0,2026-12-01,http://updates.test/\n");
                Assert.True(UpdateChecker.CheckForUpdate(out message, out url, out hasNewVersion, false));
                Assert.StartsWith("IPSwitcher is up to date.", message);

                File.WriteAllText(versions, header + "Other,1.0.0.0,2026-11-01,http://other.test/\n");
                // Without an IPSwitcher row the check returns false.
                Assert.False(UpdateChecker.CheckForUpdate(out message, out url, out hasNewVersion, false));
            }
            finally
            {
                server.Kill();
            }
        }

        [Fact]
        public void UpdateCheckRefusesPlainHttp()
        {
            string folder = Path.GetDirectoryName(Helpers.ExampleCopy());
            File.WriteAllText(Path.Combine(folder, "versions.txt"), "application,version,date,url\nIPSwitcher,9.0.0.0,2026-12-01,http://updates.test/\n");
            int port = FreePort();
            // Python's http.server serves the same versions.txt over plain HTTP.
            Process server = StartServer(port, "-m http.server " + port + " --bind 127.0.0.1 --directory \"" + folder + "\"");
            try
            {
                AppConfig.SetSetting("UpdateHost", "localhost:" + port);
                // The check must fail over plain HTTP although the served file names a newer
                // version.
                Assert.False(UpdateChecker.CheckForUpdate(out string message, out string url, out bool hasNewVersion, false));
                Assert.False(hasNewVersion);
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
