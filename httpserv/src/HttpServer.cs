/*
 * Serves a minimal HTTP/1.0 site. Start opens a listener on port 80, and run hands each accepted
 * connection to its own background thread. There serve checks the client address through
 * isAuthorizedIp, reads one request line, its headers and its body, answers once and closes the
 * connection. A POST to /login with a right password creates a session and redirects with an SID
 * cookie; requests with a session from the same address get files under res/www, others get the
 * login page. Each finished request reaches logChanged listeners as one tab-separated line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using httpserv.Utils;
using Util;

namespace httpserv
{
    /// <summary>
    /// Web server of the device: pages of res/www for logged-in users, the login page for others
    /// </summary>
    public class HttpServer
    {
        public delegate void dlgLogChanged(String s);
        public delegate Boolean dlgIpAuth(String ip);
        public event dlgLogChanged logChanged;
        public event dlgIpAuth IpAuth;

        public Sessions sessions = new Sessions();
        /// <summary>
        /// IpAuth's answer per client address, kept for the life of this object and guarded by a
        /// lock because every connection thread uses it.
        /// </summary>
        private Dictionary<String, Boolean> authorizedIps = new Dictionary<String, Boolean>();
        private TcpListener lsn;

        public int Port
        {
            get { return 80; }
        }

        /// <summary>
        /// Listens on all addresses, a background thread per connection
        /// </summary>
        public void Start()
        {
            lsn = new TcpListener(IPAddress.Any, Port);
            lsn.Start();
            Thread thr = new Thread(new ParameterizedThreadStart(run));
            thr.IsBackground = true;
            thr.Start(lsn);
        }

        public void Stop()
        {
            // Stopping the listener makes the blocking AcceptTcpClient in run throw, which ends
            // the accept loop; threads already serving clients are not stopped by it.
            lsn.Stop();
        }

        private void run(Object listener)
        {
            try
            {
                while (true)
                {
                    Thread thr = new Thread(new ParameterizedThreadStart(serve));
                    thr.IsBackground = true;
                    thr.Start(((TcpListener)listener).AcceptTcpClient());
                }
            }
            catch (Exception) { } // AcceptTcpClient throws once the listener is stopped
        }

        /// <summary>
        /// Logs a request (code -1 for FTP) and tells the listeners of logChanged
        /// </summary>
        public void WriteLog(int code, String method, String url, String user, String ip)
        {
            if (logChanged != null)
                logChanged(code + "\t" + method + "\t" + url + "\t" + user + "\t" + ip);
        }

        /// <summary>
        /// Asks the IpAuth handler the first time an ip is seen and keeps its answer
        /// </summary>
        public Boolean isAuthorizedIp(String ip)
        {
            lock (authorizedIps)
            {
                if (!authorizedIps.ContainsKey(ip))
                    authorizedIps[ip] = IpAuth == null || IpAuth(ip);
                return authorizedIps[ip];
            }
        }

        private static String readLine(Stream strm)
        {
            StringBuilder line = new StringBuilder();
            int data;
            // Reads byte by byte up to LF and drops CR, so CRLF and bare LF both end a line; each
            // byte becomes one char.
            while ((data = strm.ReadByte()) != '\n')
            {
                if (data == -1)
                    throw new Exception("End of stream reached");
                if (data != '\r')
                    line.Append((char)data);
            }
            return line.ToString();
        }

        private static String getValue(String list, char separator, String name)
        {
            foreach (String pair in list.Split(separator))
            {
                int i = pair.IndexOf('=');
                // The name before '=' is trimmed, which removes the space after ';' in a Cookie
                // header: " SID=ab12" with name "SID" gives "ab12". '+' becomes a space before
                // percent-decoding, so "%2B" stays '+'.
                if (i > 0 && pair.Substring(0, i).Trim() == name)
                    return Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
            }
            return null;
        }

        private static void answer(Stream strm, int code, String headers, byte[] body)
        {
            // Only 200, 302 and 404 get their own reason phrase; any other code is labelled as an
            // internal error.
            String status = code == 200 ? "OK" : code == 302 ? "Found" : code == 404 ? "Not Found" : "Internal Server Error";
            byte[] head = Encoding.UTF8.GetBytes("HTTP/1.0 " + code + " " + status + "\r\n" + headers
                + "Content-Type: text/html; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            strm.Write(head, 0, head.Length);
            strm.Write(body, 0, body.Length);
        }

        /// <summary>
        /// Answers one request of a client
        /// </summary>
        private void serve(Object client)
        {
            TcpClient tc = (TcpClient)client;
            String ip = ClientIP.getClientIP(tc);
            if (!isAuthorizedIp(ip))
            {
                // A refused client is closed without an answer and is not logged.
                tc.Close();
                return;
            }

            String method = "", url = "", user = "";
            int code = 500;
            NetworkStream ns = tc.GetStream();
            try
            {
                // E.g. "GET /index.html HTTP/1.1" gives method and target; a line with fewer than
                // two parts throws and ends as 500.
                String[] request = readLine(ns).Split(' ');
                method = request[0];
                url = request[1];
                String cookies = "", line;
                int length = 0;
                while ((line = readLine(ns)) != "")
                {
                    // Header names are matched case-insensitively; "cookie:" is 7 characters and
                    // "content-length:" 15, and a non-numeric length throws, giving 500.
                    if (line.ToLower().StartsWith("cookie:"))
                        cookies = line.Substring(7);
                    else if (line.ToLower().StartsWith("content-length:"))
                        length = int.Parse(line.Substring(15).Trim());
                }
                byte[] body = new byte[length];
                for (int read = 0; read < length; )
                    read += Math.Max(ns.Read(body, read, length - read), 1);

                // The session must match both the SID cookie and the client address, so the same
                // cookie sent from another address finds nothing.
                Session session = sessions.getSessionFromSID(getValue(cookies, ';', "SID"), ip);
                // E.g. "/my%20page.html?x=1" becomes "/my page.html".
                String file = Uri.UnescapeDataString(url.Split('?')[0]);
                String headers = "";
                if (method == "POST" && file == "/login")
                {
                    String form = Encoding.UTF8.GetString(body);
                    // A missing field counts as empty text; loginHash refuses a user whose stored
                    // hash is empty.
                    session = sessions.login(getValue(form, '&', "user") ?? "", getValue(form, '&', "password") ?? "", ip);
                    if (session != null)
                        headers = "Set-Cookie: SID=" + session.SID + "; path=/\r\nLocation: /\r\n";
                }

                String root = Path.GetFullPath(AppPath.getAppPath() + "/res/www");
                String path = root + "/login.html";
                if (session != null)
                {
                    user = session.user.Username;
                    // GetFullPath collapses ".." segments, so the prefix test below sees the real
                    // location.
                    path = Path.GetFullPath(root + (file == "/" ? "/index.html" : file));
                }

                if (headers != "")
                {
                    code = 302;
                    answer(ns, code, headers, new byte[0]);
                }
                else if (path.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(path))
                {
                    code = 200;
                    answer(ns, code, "", File.ReadAllBytes(path));
                }
                else
                {
                    code = 404;
                    answer(ns, code, "", Encoding.UTF8.GetBytes("<html><body><h1>404 Not Found</h1></body></html>"));
                }
            }
            catch (Exception)
            {
                // Sending the error page can itself fail once the client is gone, which is
                // ignored.
                code = 500;
                try
                {
                    answer(ns, code, "", Encoding.UTF8.GetBytes("<html><body><h1>500 Internal Server Error</h1></body></html>"));
                }
                catch (Exception) { }
            }
            tc.Close();
            // The log holds whatever was parsed before any error; fields never reached stay empty.
            WriteLog(code, method, url, user, ip);
        }
    }
}
