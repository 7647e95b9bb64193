/*
 * Tests the update helpers end to end. One test runs a local HttpListener that serves a version
 * XML. Another starts the Update stub and reads the Update.log it writes. Another drives the
 * message dialog from a WinForms timer, and the last checks the join helpers. These tests change
 * static Appinfo values, and the version test restores Version in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using UpdateChecker;
using WebUIDemo;
using Xunit;

namespace Tests
{
    public class UpdateHelperTests
    {
        #region 判断是否存在更新
        [Fact]
        public void UpdateCheck_ReadsVersionFromServerXml()
        {
            // Binding to port 0 makes the OS pick a free port, which is read and released so
            // HttpListener can use it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The server lambda captures this variable, so later assignments change what the
            // server returns without restarting it.
            string served = "1.0.0.1";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            string version = Appinfo.Version;
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // listener.Stop in the finally block makes GetContext throw, which ends this
                    // background loop.
                    try { ctx = listener.GetContext(); } catch { return; }
                    if (ctx.Request.Url.AbsolutePath == "/update.xml")
                    {
                        // The server file holds an element named after the app, carrying a version
                        // attribute.
                        byte[] body = Encoding.UTF8.GetBytes("<AutoUpdater><" + Appinfo.AppName + " version=\"" + served + "\"/></AutoUpdater>");
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else
                    {
                        ctx.Response.StatusCode = 404;
                    }
                    ctx.Response.Close();
                }
            });
            try
            {
                // Only /update.xml is served, so these asserts require the helpers to fetch
                // ServerURL plus ".xml".
                Appinfo.ServerURL = "http://127.0.0.1:" + port + "/update";
                Assert.Equal("1.0.0.1", UpdateHelper.ReadVersionAttribute(Appinfo.ServerURL, Appinfo.AppName));
                Assert.True(UpdateHelper.IsUpdateAvailable());
                Appinfo.Version = "1.0.0.9";
                served = "1.0.0.10";
                Assert.True(UpdateHelper.IsUpdateAvailable());
                served = Appinfo.Version;
                Assert.False(UpdateHelper.IsUpdateAvailable());
                // The 404 branch must produce an empty string, not an exception.
                Assert.Equal("", UpdateHelper.ReadVersionAttribute("http://127.0.0.1:" + port + "/missing", Appinfo.AppName));
            }
            finally
            {
                listener.Stop();
                Appinfo.Version = version;
            }
        }
        #endregion

        #region 更新类
        [Fact]
        public void LaunchUpdater_StartsUpdateExeWithJoinedArguments()
        {
            // The Update stub writes this log into the app directory. Deleting it first makes sure
            // the polling below sees only this run's output.
            string log = Path.Combine(UpdateHelper.GetAppDirectory(), "Update.log");
            File.Delete(log);
            // The path includes a space and non-ASCII text, to show that it survives as a single
            // argument.
            UpdateHelper.LaunchUpdater("/tmp/包 1.zip");
            // Polls for up to 100 × 200 ms, or 20 seconds. The extra sleep afterwards gives the
            // stub time to finish writing.
            for (int i = 0; i < 100 && !File.Exists(log); i++)
            {
                System.Threading.Thread.Sleep(200);
            }
            System.Threading.Thread.Sleep(200);
            // The stub splits its single argument on "|sp|". LaunchUpdater must therefore join
            // these four values in exactly this order.
            string[] expected = { UpdateHelper.GetCurrentProcessName(), "/tmp/包 1.zip", Appinfo.Version, Appinfo.ServerURL };
            Assert.Equal(expected, File.ReadAllLines(log));
        }
        #endregion

        #region 扩展MsBox
        [Fact]
        public void ShowMessage_ShowsMessageWithVerifyCodeAsCaption()
        {
            string caption = null, body = null;
            Size size = Size.Empty;
            // This is a WinForms timer, so it ticks on the UI thread inside the modal dialog's
            // message loop while ShowMessage blocks.
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.OfType<FrmMessageBox>().FirstOrDefault();
                if (form != null)
                {
                    timer.Stop();
                    caption = form.Text;
                    body = form.Controls.OfType<Label>().Single().Text;
                    size = form.Size;
                    // Clicking the accept button closes the dialog with OK, which lets ShowMessage
                    // return so the asserts can run.
                    form.AcceptButton.PerformClick();
                }
            };
            timer.Start();
            UpdateHelper.ShowMessage("发现新版本", true, MessageBoxIcon.Information, "VC-2026");
            Assert.Equal("VC-2026", caption);
            Assert.Equal("发现新版本", body);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // This overload is expected to show the half-screen size.
            Assert.Equal(new Size(area.Width / 2, area.Height / 2), size);
        }
        #endregion

        #region 拼接参数
        [Fact]
        public void Join_JoinsValuesWithSeparator()
        {
            List<string> items = new List<string> { "a", "b", "c" };
            Assert.Equal("a|b|c", UpdateHelper.JoinStrings(items, "|"));
            Assert.Equal("1,2,3", UpdateHelper.JoinItems(new[] { 1, 2, 3 }, ","));
            // The expected "2" means whole doubles must be written without a fractional part.
            Assert.Equal("1.5;2", UpdateHelper.JoinDoubles(new List<double> { 1.5, 2 }, ";"));
            Assert.Equal("abc", UpdateHelper.ConcatStrings(items));
            Assert.Equal("k=v&x=y", UpdateHelper.JoinKeyValuePairs(new Dictionary<string, string> { { "k", "v" }, { "x", "y" } }, "&"));
            // Joining starts from index 1, so "a" is skipped and the result is "b-c".
            Assert.Equal("b-c", UpdateHelper.JoinStringsFrom(items, "-", 1));
        }
        #endregion
    }
}
