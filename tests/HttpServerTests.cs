/*
 * Tests HttpServer through raw HTTP/1.0 requests on port 80, and tests the Sessions store
 * directly. request writes a single request with an optional SID cookie and body, then reads until
 * the server closes the socket; FtpServerTests and MainWindowTests reuse it. Each test starts its
 * own server and stops it in finally, so port 80 is free for the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using httpserv;
using Xunit;

// Windows Forms and the fixed ports 21 and 80 allow one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HttpServerTests
{
    /// <summary>
    /// Sends a raw HTTP request to 127.0.0.1:80 and returns all that comes back ("" for no answer)
    /// </summary>
    public static String request(String method, String url, String cookie, String body)
    {
        using (TcpClient tc = new TcpClient("127.0.0.1", 80))
        {
            // A null cookie or body adds no header and concatenates as empty, leaving only the
            // blank line that ends the headers.
            byte[] data = Encoding.UTF8.GetBytes(method + " " + url + " HTTP/1.0\r\nHost: 127.0.0.1\r\n"
                + (cookie == null ? "" : "Cookie: SID=" + cookie + "\r\n")
                + (body == null ? "" : "Content-Length: " + body.Length + "\r\n") + "\r\n" + body);
            tc.GetStream().Write(data, 0, data.Length);
            // ReadToEnd returns when the server closes the connection. It gives "" when the server
            // closes without answering.
            return new StreamReader(tc.GetStream()).ReadToEnd();
        }
    }

    [Fact]
    public void BrowserLogsInAndGetsPages()
    {
        Users.setPassword("admin", "secret");
        HttpServer server = new HttpServer();
        List<String> log = new List<String>();
        server.logChanged += s => { lock (log) log.Add(s); };
        // Pumps the UI until the exact log line shows, since log lines may come after the
        // response.
        Action<String> logged = line => FormHelper.pumpUntil(() => { lock (log) return log.Contains(line); });
        server.Start();
        try
        {
            String page = request("GET", "/", null, null);
            Assert.StartsWith("HTTP/1.0 200", page);
            Assert.Contains("action=\"/login\"", page);
            // A log line holds status, method, path, user and IP, separated by tabs. The user is
            // empty before login.
            logged("200\tGET\t/\t\t127.0.0.1");

            page = request("POST", "/login", null, "user=admin&password=wrong");
            // A wrong password gets the login form again and no cookie.
            Assert.DoesNotContain("Set-Cookie", page);
            Assert.Contains("action=\"/login\"", page);

            page = request("POST", "/login", null, "user=admin&password=secret");
            Assert.StartsWith("HTTP/1.0 302", page);
            Assert.Contains("Location: /", page);
            String sid = page.Substring(page.IndexOf("SID=") + 4, 32);

            page = request("GET", "/", sid, null);
            Assert.Contains("ftp://session:", page);
            // The same path is now logged with the session's user.
            logged("200\tGET\t/\tadmin\t127.0.0.1");

            Assert.StartsWith("HTTP/1.0 404", request("GET", "/missing.html", sid, null));
            logged("404\tGET\t/missing.html\tadmin\t127.0.0.1");
            // no path leaves res/www
            Assert.StartsWith("HTTP/1.0 404", request("GET", "/../lang/en.txt", sid, null));
            // A NUL in the path fails with 500, and the request is still logged.
            Assert.StartsWith("HTTP/1.0 500", request("GET", "/%00", sid, null));
            logged("500\tGET\t/%00\tadmin\t127.0.0.1");

            // the main window disables and enables the same way
            server.Stop();
            server = new HttpServer();
            server.Start();
            // The fresh server answers the old cookie with the login form.
            Assert.Contains("action=\"/login\"", request("GET", "/", sid, null));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void RefusedIpGetsNoAnswerAndIsAskedOnce()
    {
        HttpServer server = new HttpServer();
        int asked = 0;
        // Counts each call and refuses loopback. Two empty answers with only one call show the
        // verdict is kept for that IP.
        server.IpAuth += ip => { asked++; return ip != "127.0.0.1"; };
        server.Start();
        try
        {
            Assert.Equal("", request("GET", "/", null, null));
            Assert.Equal("", request("GET", "/", null, null));
            Assert.Equal(1, asked);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void SessionsBelongToTheirIpAndNeedAStoredPassword()
    {
        Users.setPassword("admin", "secret");
        Sessions sessions = new Sessions();
        Session session = sessions.login("admin", "secret", "127.0.0.1");
        Assert.Same(session, sessions.getSessionFromSID(session.SID, "127.0.0.1"));
        // A SID resolves only from the IP that logged in.
        Assert.Null(sessions.getSessionFromSID(session.SID, "127.0.0.2"));
        // loginHash takes a password already hashed with Users.hash.
        Assert.NotNull(sessions.loginHash("admin", Users.hash("secret"), "127.0.0.1"));
        Assert.Null(sessions.login("nobody", "secret", "127.0.0.1"));

        // With the password cleared, neither an empty password nor an empty hash logs in.
        Users.setPassword("admin", "");
        Assert.Null(sessions.login("admin", "", "127.0.0.1"));
        Assert.Null(sessions.loginHash("admin", "", "127.0.0.1"));
    }
}
