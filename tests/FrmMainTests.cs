/*
 * Runs the main form end to end: each test gets a freshly shown form and a listener on a free
 * loopback port. It then clicks the connect button and accepts the form's socket on the listener
 * side. After that it sends data, closes the peer or checks the log and error file. Controls are
 * looked up by name in form.Controls, so renaming a control or nesting it in a container breaks
 * every test. Log checks poll while pumping messages, so updates the form posts to its own thread
 * get a chance to run.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyviNix.Tests
{
    // Drives FrmMain as Program starts it, against a TcpListener on 127.0.0.1.
    public class FrmMainTests : IDisposable
    {
        readonly FrmMain form = new FrmMain();
        /// <summary>
        /// Port 0 lets the system choose a free port, which is only known from LocalEndpoint after
        /// Start.
        /// </summary>
        readonly TcpListener server = new TcpListener(IPAddress.Loopback, 0);

        public FrmMainTests()
        {
            form.Show();
            server.Start();
            form.Controls["txtIp"].Text = "127.0.0.1";
            form.Controls["txtPort"].Text = ((IPEndPoint)server.LocalEndpoint).Port.ToString();
        }

        public void Dispose()
        {
            form.Close();
            server.Stop();
        }

        Button BtnConnect => (Button)form.Controls["btnConnect"];
        string Log => form.Controls["txtLog"].Text;

        /// <summary>
        /// The listener is already started, so the form's connect completes into its backlog and
        /// AcceptSocket returns that socket; it blocks if the form never connects.
        /// </summary>
        Socket Connect()
        {
            BtnConnect.PerformClick();
            return server.AcceptSocket();
        }

        /// <summary>
        /// Pumps and sleeps up to 100 times at 50 ms, about 5 seconds, then checks once more so a
        /// condition met on the last pass still counts.
        /// </summary>
        bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        /// <summary>
        /// Zero bytes read means the form's side closed; the 5000 ms timeout makes Receive throw
        /// rather than hang if it stays open.
        /// </summary>
        static bool ReadsEndOfStream(Socket peer)
        {
            peer.ReceiveTimeout = 5000;
            return peer.Receive(new byte[16]) == 0;
        }

        [Fact]
        public void ConnectLogsEachBlockTheServerSends()
        {
            int uiThread = Thread.CurrentThread.ManagedThreadId;
            bool offThread = false;
            // The |= keeps the flag true once any change arrives on another thread.
            form.Controls["txtLog"].TextChanged += (s, e) => offThread |= Thread.CurrentThread.ManagedThreadId != uiThread;
            using (Socket peer = Connect())
            {
                Assert.Equal("断开连接", BtnConnect.Text);
                Assert.Contains("已连接服务器", Log);
                peer.Send(Encoding.UTF8.GetBytes("hello"));
                Assert.True(WaitFor(() => Log.Contains("hello")), Log);
                peer.Send(Encoding.UTF8.GetBytes("你好，服务器"));
                Assert.True(WaitFor(() => Log.Contains("你好，服务器")), Log);
                // The log line starts with a timestamp in this format, then two spaces, then the
                // text.
                Assert.Matches(new Regex(@"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d  .*hello"), Log);
                Assert.False(offThread, "txtLog changed off the UI thread");
                // 3000 bytes arrive in two reads that split one character's UTF-8 bytes.
                peer.Send(Encoding.UTF8.GetBytes(new string('中', 1000)));
                Assert.True(WaitFor(() => Regex.Matches(Log, "中").Count == 1000), Log);
            }
        }

        [Fact]
        public void SecondPressDisconnects()
        {
            using (Socket peer = Connect())
            {
                BtnConnect.PerformClick();
                Assert.Equal("连接", BtnConnect.Text);
                Assert.EndsWith("与服务器已断开", Log);
                Assert.True(ReadsEndOfStream(peer));
            }
        }

        [Fact]
        public void ServerClosingEndsTheReceiveLoop()
        {
            using (Socket peer = Connect())
            {
                peer.Send(Encoding.UTF8.GetBytes("only 你好"));
                peer.Close();
                Assert.True(WaitFor(() => Log.Contains("only 你好")), Log);
                // Pumps the full 5 seconds so any text logged after the peer closed would show up
                // before the EndsWith check.
                WaitFor(() => false);
                Assert.EndsWith("only 你好", Log);
                BtnConnect.PerformClick();
                Assert.Equal("连接", BtnConnect.Text);
                Assert.EndsWith("与服务器已断开", Log);
            }
        }

        [Fact]
        public void ErrorsGoToErrorTxt()
        {
            // Paths are relative to the current directory; starting without the file makes the
            // line counts reflect only this test.
            File.Delete("error.txt");
            try
            {
                // A non-numeric port must fail, add one error line and leave the button unchanged.
                form.Controls["txtPort"].Text = "abc";
                BtnConnect.PerformClick();
                Assert.Equal("连接", BtnConnect.Text);
                Assert.Single(File.ReadAllLines("error.txt"));

                form.Controls["txtPort"].Text = ((IPEndPoint)server.LocalEndpoint).Port.ToString();
                // With the listener stopped the connect is refused, adding a second line.
                server.Stop();
                BtnConnect.PerformClick();
                Assert.Equal("连接", BtnConnect.Text);
                Assert.Equal(2, File.ReadAllLines("error.txt").Length);
            }
            finally
            {
                File.Delete("error.txt");
            }
        }

        [Fact]
        public void ClosingTheFormClosesTheConnection()
        {
            using (Socket peer = Connect())
            {
                form.Close();
                Assert.True(ReadsEndOfStream(peer));
            }
        }
    }
}
