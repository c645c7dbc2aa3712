/*
 * Tests that an update check and an announce check download a comma-separated list over HTTP and
 * report higher versions or unread announcements through events. ListServer serves a fixed body on
 * a loopback port from a background thread. The Update and Announce helpers point the static
 * CurrentConfig URLs at that server, subscribe to the check's events, start the check and block on
 * a ManualResetEvent until a result arrives. The config URLs and the thread cultures are shared
 * state, so each helper sets them before starting its check, and Announce puts the cultures back
 * afterwards. The tests compare a short joined string built from the reported entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Lanvifen.Equipment.Config;
using SureFile.AppLogic;
using SureFile.Forms;
using Xunit;

namespace SureFile.Tests
{
    // The running assembly is 3.2; both checks download their list from a server on 127.0.0.1.
    public class UpdateAnnounceTests
    {
        // Serves body at /list.lst (404 elsewhere, or everywhere when body is null).
        private sealed class ListServer : IDisposable
        {
            private readonly HttpListener _Listener = new HttpListener();
            public readonly string Url;
            public readonly ManualResetEvent Served = new ManualResetEvent(false);

            public ListServer(string body)
            {
                // Binding port 0 makes the OS assign an unused port; the probe is then stopped so
                // that HttpListener can bind that same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/list.lst";
                // The prefix covers the whole root, so requests for other paths also reach the
                // handler and get the 404 reply.
                _Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                _Listener.Start();
                // The thread is a background thread, so it does not keep the test process alive
                // once the tests end.
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // GetContext blocks until a request arrives; after Dispose closes the
                            // listener it throws, and the empty catch ends the loop.
                            var ctx = _Listener.GetContext();
                            // When body is null, ok is false for every path, so every request gets
                            // a 404 that the checks see as a failed download.
                            bool ok = body != null && ctx.Request.Url.AbsolutePath == "/list.lst";
                            byte[] data = Encoding.UTF8.GetBytes(ok ? body : "not found");
                            ctx.Response.StatusCode = ok ? 200 : 404;
                            ctx.Response.OutputStream.Write(data, 0, data.Length);
                            ctx.Response.Close();
                            // Served is set after each response, so Announce can tell that a
                            // request was answered even when the check raises no event.
                            Served.Set();
                        }
                    }
                    catch { }
                }) { IsBackground = true }.Start();
            }

            public void Dispose() { _Listener.Close(); }
        }

        /// <summary>
        /// Returns "error" if the not-found event fired, otherwise the reported versions as
        /// "major.minor" joined by ";"; for example "3.9", or "" for an empty list.
        /// </summary>
        private static string Update(string body, out List<UpdateCheck.VersionInfo> found)
        {
            using (var server = new ListServer(body))
            {
                // The URL has to be set before GetHigherVersion, because the check takes the
                // address from CurrentConfig.
                CurrentConfig.AppUpdateCheckURL = server.Url;
                var done = new ManualResetEvent(false);
                List<UpdateCheck.VersionInfo> list = null;
                string error = null;
                var chk = new UpdateCheck();
                chk.OnFoundUpdateInfo += (s, l) => { list = l; done.Set(); };
                chk.OnNotFoundUpdateInfo += (s, m) => { error = m; done.Set(); };
                chk.GetHigherVersion();
                // Either event sets done, so this waits up to 10 seconds for whichever event comes
                // first.
                Assert.True(done.WaitOne(10000), "no update event");
                found = list;
                return error != null ? "error" : string.Join(";", list.Select(v => v.Major + "." + v.Minor));
            }
        }

        /// <summary>
        /// Returns null when the check raises no found event within 1.5 seconds after the server
        /// has answered.
        /// </summary>
        private static List<AnnounceCheck.AnnounceInfo> Announce(string body, string culture, params string[] readIds)
        {
            var thread = Thread.CurrentThread;
            CultureInfo oldCulture = thread.CurrentCulture, oldUICulture = thread.CurrentUICulture;
            using (var server = new ListServer(body))
            {
                try
                {
                    thread.CurrentCulture = thread.CurrentUICulture = new CultureInfo(culture);
                    // Only the list of the current culture's language is served.
                    bool jp = culture == "ja-JP";
                    // The other language's URL gets ".none" appended, so a request for it returns
                    // 404; for en-US, for example, the JP URL ends in "list.lst.none".
                    CurrentConfig.AppAnnounceCheckURL_JP = jp ? server.Url : server.Url + ".none";
                    CurrentConfig.AppAnnounceCheckURL_EN = jp ? server.Url + ".none" : server.Url;
                    // IDs placed in AnnounceIdList count as already read, and the check leaves
                    // them out of the reported list.
                    CurrentConfig.AnnounceIdList = readIds.ToList();
                    var done = new ManualResetEvent(false);
                    List<AnnounceCheck.AnnounceInfo> list = null;
                    var chk = new AnnounceCheck();
                    chk.OnFoundAnnounceInfo += (s, l) => { list = l; done.Set(); };
                    chk.GetAnnounce();
                    // The helper first waits for the request, then waits only briefly for the
                    // event, because a check with nothing to report raises no event at all.
                    Assert.True(server.Served.WaitOne(10000), "no request");
                    done.WaitOne(1500);
                    return list;
                }
                finally
                {
                    // Both cultures are restored in finally, so later tests on this thread do not
                    // run under ja-JP.
                    thread.CurrentCulture = oldCulture;
                    thread.CurrentUICulture = oldUICulture;
                }
            }
        }

        [Fact]
        public void UpdateCheckDownloadsTheListAndReportsTheHigherVersion()
        {
            List<UpdateCheck.VersionInfo> found;
            // 3.9 is above the running 3.2 and is reported, while 3.1 is below it and is dropped,
            // so the result is "3.9".
            Assert.Equal("3.9", Update("3,9,SureFile,2027/01/15,http://127.0.0.1/dl/\n3,1,SureFile,2025/04/01,http://127.0.0.1/old/\n", out found));
            var v = found.Single();
            Assert.Equal(new[] { "SureFile", "2027/01/15", "http://127.0.0.1/dl/" }, new[] { v.ProductNm, v.ReleaseDt, v.Url });
        }

        [Fact]
        public void UpdateListFormHidesOnTheUsersCloseButLetsAnExitClose()
        {
            List<UpdateCheck.VersionInfo> found;
            Update("3,9,SureFile,2027/01/15,http://127.0.0.1/dl/\n", out found);
            using (var frm = new FrmHigherVersion())
            {
                frm.SetHigherVersion(found);
                frm.Show();
                // The private FormClosing handler is called through reflection, so each close
                // reason can be tested without actually closing the form.
                var closing = typeof(FrmHigherVersion).GetMethod("FrmHigherVersion_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance);
                var user = new FormClosingEventArgs(CloseReason.UserClosing, false);
                // A UserClosing close is cancelled and the form is hidden instead, so the list can
                // be shown again later.
                closing.Invoke(frm, new object[] { frm, user });
                Assert.True(user.Cancel);
                Assert.False(frm.Visible);
                var exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
                // An ApplicationExitCall close is not cancelled, which lets the application shut
                // down.
                closing.Invoke(frm, new object[] { frm, exit });
                Assert.False(exit.Cancel);
            }
        }

        [Theory]
        // lower and equal versions only: an empty list (the "newest already" balloon)
        [InlineData("3,1,SureFile,2025/04/01,u\n3,2,SureFile,2026/01/01,u\n2,9,SureFile,2024/01/01,u\n", "")]
        // byte-order mark, CRLF and CR line ends, other field counts and blank lines skipped
        [InlineData("\uFEFF4,0,SureFile,2030/01/01,u\r\n# list  comment\r\n5,0,SureFile,2030/01/01\r\n\r\n4,1, SureFile ,2030/02/01,u,extra\r\n", "4.0")]
        [InlineData("\uFEFF# comment\r4,2,SureFile,2030/01/01,u\r\r", "4.2")]
        // a version that is no number ends the whole check as a failure, as does a failed download
        [InlineData("4,0,SureFile,2030/01/01,u\nx,1,SureFile,2030/01/01,u\n", "error")]
        [InlineData(null, "error")]
        // minor versions compare as whole numbers (3.10 is above 3.2); one row without a line end
        [InlineData("3,10,SureFile,2030/01/01,u\n3,1,SureFile,2025/04/01,u\n", "3.10")]
        [InlineData("4,0,SureFile,2030/01/01,u", "4.0")]
        public void UpdateListRules(string body, string expected)
        {
            List<UpdateCheck.VersionInfo> found;
            Assert.Equal(expected, Update(body, out found));
        }

        [Fact]
        public void DownloadingTwiceWithOneInstanceCompletesOnceEachTime()
        {
            // One server answers both downloads, because its loop keeps serving until it is
            // disposed.
            using (var server = new ListServer("3,9,SureFile,2027/01/15,u\n"))
            {
                var dl = new Lanvifen.Equipment.Web.HttpDownload();
                int completed = 0;
                var done = new AutoResetEvent(false);
                dl.OnDownloadDataComplete += (s, data, cancel) => { Interlocked.Increment(ref completed); done.Set(); };
                dl.DownloadToTextStream(server.Url, Encoding.UTF8, true);
                Assert.True(done.WaitOne(10000), "first download");
                dl.DownloadToTextStream(server.Url, Encoding.UTF8, true);
                Assert.True(done.WaitOne(10000), "second download");
                // The pause gives any extra completion event time to arrive, so a count of exactly
                // 2 shows that each download completed once.
                Thread.Sleep(500);
                Assert.Equal(2, completed);
            }
        }

        [Fact]
        public void AnnounceCheckDownloadsTheListAndReportsTheUnreadAnnouncement()
        {
            // A001 is marked as read, so only A002 is reported, and with en-US only the EN_ fields
            // are filled.
            var found = Announce("A001,2026/12/01,Maintenance,Closed on Sunday.,http://127.0.0.1/a1\nA002,2026/12/10,New camera,Now supported.,http://127.0.0.1/a2\n", "en-US", "A001");
            var a = found.Single();
            Assert.Equal(new[] { "A002", "2026/12/10", "New camera", "Now supported.", "http://127.0.0.1/a2" },
                new[] { a.AnounceId, a.AnounceDt, a.EN_Title, a.EN_Announce, a.EN_Url });
            Assert.Null(a.JP_Title);
        }

        [Theory]
        // other field counts, blank lines and empty IDs are skipped; CRLF and CR line ends
        [InlineData("\uFEFFA1,d,t\r\nA2,d,t,x,u\r\n\r\n,d,t,x,u\r\nA3,d,t,x,u,v\r\n", "en-US", "", "A2:EN")]
        [InlineData("# comment\rA1,d,t,x,u\rA2,d,t,x,u\r", "en-US", "A2", "A1:EN")]
        // the Japanese list fills the JP_ fields when culture and UI culture are ja-JP
        [InlineData("A1,d,題名,本文,u\n", "ja-JP", "", "A1:JP")]
        // all read, or a failed download: no event
        [InlineData("A1,d,t,x,u\nA2,d,t,x,u\n", "en-US", "A2,A1", "none")]
        [InlineData(null, "en-US", "", "none")]
        public void AnnounceListRules(string body, string culture, string readIds, string expected)
        {
            // Splitting with RemoveEmptyEntries turns "" into no read IDs at all, rather than a
            // single empty ID.
            var found = Announce(body, culture, readIds.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            // Each entry becomes "ID:JP" or "ID:EN" depending on whether JP_Title was set, joined
            // by ";"; a null result becomes "none".
            Assert.Equal(expected, found == null ? "none"
                : string.Join(";", found.Select(a => a.AnounceId + ":" + (a.JP_Title != null ? "JP" : "EN"))));
        }
    }
}
