using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace CyviNix
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Socket
        /// </summary>
        Socket? socket;
        /// <summary>
        /// IPEndPoint
        /// </summary>
        IPEndPoint? endpoint;
        /// <summary>
        /// 连接按钮状态
        /// </summary>
        private string strConnect = "连接";
        private string strDisconnect = "断开连接";

        /// <summary>
        /// 在应用程序中，当从其他线程调用控件以便对其进行属性修改时，可能出现上述异常，我们应该避免在控件的创建线程之外对控件执行操作。 
        /// 
        /// 我们可以设置Control.CheckForillegalCrossThreadCalls属性为false以使.NET Framework不会自动监测控件安全地从创建该控件的线程之外被调用，默认为True。
        /// 建议打开这个调试开关以方便调试跨线程问题。
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// btnConnect按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                // The button caption doubles as the connection state, so strConnect and
                // strDisconnect must stay equal to the captions set elsewhere.
                if (btnConnect.Text == strConnect)
                {
                    socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    IPAddress ipAddress = IPAddress.Parse(txtIp.Text);
                    // A non-numeric or out-of-range port throws here before any connect; the catch
                    // below closes the new socket and writes the message to error.txt.
                    int port = Convert.ToInt32(txtPort.Text);
                    endpoint = new IPEndPoint(ipAddress, port);

                    socket.Connect(endpoint);

                    this.ShowLog("提示信息：", "已连接服务器");

                    btnConnect.Text = strDisconnect;

                    // Background thread so a blocked Receive does not keep the process alive after
                    // the form closes.
                    // It reads this connection's socket, not the field that a reconnect replaces.
                    Socket connected = socket;
                    Thread thread = new Thread(() => receive(connected));
                    thread.IsBackground = true;
                    thread.Start();
                }
                else if (btnConnect.Text == strDisconnect)
                {
                    // Closing the socket makes the pending Receive on the receive thread throw,
                    // which is caught and logged before the loop sees Connected is false and
                    // exits.
                    socket.Disconnect(false);
                    socket.Close();

                    btnConnect.Text = strConnect;

                    this.ShowLog("提示信息：", "与服务器已断开");
                }
            }
            catch (Exception ex)
            {
                // A failed connect leaves the caption at strConnect, and its new socket is closed.
                if (btnConnect.Text == strConnect)
                {
                    socket?.Close();
                }
                File.AppendAllText("error.txt", $"{ex.Message}\r\n");
            }
        }

        private void ShowLog(string type, string str)
        {
            txtLog.AppendText(String.Format("\r\n{0}  {1}{2}", FormatDateTime(), type, str));
        }

        private string FormatDateTime()
        {
           return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 接收消息
        /// </summary>
        private void receive(Socket socket)
        {
            // Runs until the socket is null or no longer connected, or the server closes its end;
            // exceptions are logged and the loop retries.
            Decoder decoder = Encoding.UTF8.GetDecoder();
            while (true)
            {
                try
                {
                    if (socket != null && socket.Connected)
                    {
                        byte[] bytes = new byte[2048];
                        // Receive blocks until data arrives; it returns 0 once the peer closes the
                        // connection, and the loop ends there.
                        int i = socket.Receive(bytes);
                        if (i == 0)
                        {
                            break;
                        }

                        string str = string.Empty;
                        for (int j = 0; j < i; j++)
                        {
                            str += String.Format("{0:X2} ", bytes[j]);
                        }

                        // The decoder keeps the bytes of a UTF-8 character split across two reads
                        // until the rest arrive.
                        char[] chars = new char[i];
                        string message = new string(chars, 0, decoder.GetChars(bytes, 0, i, chars, 0));

                        // The receive thread hands the message to the UI thread, which owns txtLog.
                        this.Invoke(new Action(() => ShowLog("十六进制：", message)));
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    File.AppendAllText("error.txt", $"{ex.Message}\r\n");
                }
            }
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (socket != null && socket.Connected)
            {
                socket.Disconnect(false);
                socket.Close();
            }
        }
    }
}
