/*
 * Runs an HttpServer and an FtpServer built on it, and drives them over real sockets through
 * FtpClient, checking reply codes and the files left on disk. xUnit makes a new instance for each
 * test, so every test gets its own temporary directory holding one folder and one 11-byte file.
 * The constructor sets the admin password, fills that directory, subscribes to the HTTP log and
 * then starts both servers. Dispose stops them in reverse order and deletes the directory with
 * everything the tests added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ftpserv;
using httpserv;
using Xunit;

public class FtpServerTests : IDisposable
{
    private HttpServer httpServer = new HttpServer();
    private FtpServer ftpServer;
    /// <summary>
    /// Filled by the HTTP server's logChanged handler and polled by the tests. Both the add and the
    /// check lock the list, so they never touch it at once.
    /// </summary>
    private List<String> log = new List<String>();
    /// <summary>
    /// A random name under the temporary folder, so no two test instances share files.
    /// </summary>
    private String dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public FtpServerTests()
    {
        Users.setPassword("admin", "secret");
        Directory.CreateDirectory(dir + "/folder");
        // 11 bytes: the listing checks this size, and REST 6 leaves the last five bytes.
        File.WriteAllText(dir + "/file.txt", "hello world");
        // as MainWindowSP.enable() does past the licence check
        httpServer.logChanged += s => { lock (log) log.Add(s); };
        httpServer.Start();
        // The FTP server is built from the HTTP server that is already running and is started
        // after it.
        ftpServer = new FtpServer(httpServer);
        ftpServer.Start();
        // Gives the listener time to open port 21 before FtpClient connects from its field
        // initializer.
        System.Threading.Thread.Sleep(300);
    }

    public void Dispose()
    {
        ftpServer.Stop();
        httpServer.Stop();
        // Recursive, so files the tests upload, rename or move are removed as well.
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ClientListsUploadsDownloadsAndRenames()
    {
        using (FtpClient ftp = new FtpClient())
        {
            byte[] received;
            Assert.StartsWith("230", ftp.login("admin", "secret"));
            Assert.StartsWith("200", ftp.send("CWD " + dir));
            Assert.Equal("257 \"" + dir + "\" is current directory.", ftp.send("PWD"));

            // The listing arrives on a passive data connection as CRLF-separated lines, with the
            // folder line before the file line.
            Assert.StartsWith("226", ftp.transfer("LIST", null, out received));
            String[] listing = Encoding.UTF8.GetString(received).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.EndsWith(" <DIR> folder", listing[0]);
            Assert.EndsWith(" 11 file.txt", listing[1]);

            byte[] upload = new byte[100000];
            // A fixed seed gives the same 100000 bytes on every run, so a mismatch can be
            // reproduced.
            new Random(1).NextBytes(upload);
            Assert.StartsWith("226", ftp.transfer("STOR up.bin", upload, out received));
            Assert.StartsWith("226", ftp.transfer("RETR up.bin", null, out received));
            Assert.Equal(upload, received);
            // The size reported after STOR equals the bytes sent, so the upload arrived whole.
            Assert.Equal("213 100000", ftp.send("SIZE up.bin"));

            // REST is sent after PASV and before RETR. The download of "hello world" then starts
            // at offset 6 and yields "world".
            Assert.StartsWith("226", ftp.transfer("RETR file.txt", null, out received, "REST 6"));
            Assert.Equal("world", Encoding.UTF8.GetString(received));

            Assert.StartsWith("350", ftp.send("RNFR up.bin"));
            Assert.StartsWith("250", ftp.send("RNTO renamed.bin"));
            Assert.True(File.Exists(dir + "/renamed.bin"));
            // RNFR/RNTO renames directories as well as files.
            Assert.StartsWith("350", ftp.send("RNFR folder"));
            Assert.StartsWith("250", ftp.send("RNTO moved"));
            Assert.True(Directory.Exists(dir + "/moved"));
            Assert.StartsWith("250", ftp.send("DELE renamed.bin"));
            Assert.False(File.Exists(dir + "/renamed.bin"));
            Assert.StartsWith("221", ftp.send("QUIT"));
        }
        // Logging may lag the replies, so the UI is pumped until this exact tab-separated line
        // appears.
        FormHelper.pumpUntil(() => { lock (log) return log.Contains("-1\tFTP\tUser logged in as \"admin\"\t\t127.0.0.1"); });
    }

    [Fact]
    public void WebSessionLogsInWithItsSid()
    {
        String page = HttpServerTests.request("POST", "/login", null, "user=admin&password=secret");
        // The SID is the 32 characters that follow "SID=" in the raw login response.
        String sid = page.Substring(page.IndexOf("SID=") + 4, 32);
        using (FtpClient ftp = new FtpClient())
        {
            // A well-formed 32-character SID that no web login issued is refused with 530. Only
            // the real one logs in.
            Assert.StartsWith("530", ftp.login("session", "0123456789abcdef0123456789abcdef"));
            Assert.StartsWith("230", ftp.login("session", sid));
        }
    }

    [Fact]
    public void ErrorPathsAnswerWithTheirCodes()
    {
        using (FtpClient ftp = new FtpClient())
        {
            // PWD before any login is answered 503, not 530.
            Assert.StartsWith("503", ftp.send("PWD"));
            Assert.StartsWith("530", ftp.login("admin", "wrong"));
            Assert.StartsWith("230", ftp.login("admin", "secret"));
            // RNTO with no preceding RNFR is answered 503.
            Assert.StartsWith("503", ftp.send("RNTO " + dir + "/other"));
            Assert.StartsWith("550", ftp.send("CWD " + dir + "/missing"));
            Assert.StartsWith("550", ftp.send("RNFR " + dir + "/missing"));
            byte[] received;
            // With no 150 reply, transfer reads nothing from the data connection and returns the
            // 550 directly.
            Assert.StartsWith("550", ftp.transfer("RETR " + dir + "/missing", null, out received));
            // a rejected file name, or no PASV before it, fails the upload alone
            Assert.StartsWith("550", ftp.transfer("STOR " + dir + "/bad*name", new byte[1], out received));
            Assert.StartsWith("550", ftp.send("STOR " + dir + "/new.txt"));
            Assert.StartsWith("221", ftp.send("QUIT"));
        }
    }

    [Fact]
    public void InterruptedTransfersReleaseTheirFiles()
    {
        using (FileStream big = File.Create(dir + "/big.bin"))
            big.SetLength(64 << 20);
        using (FtpClient ftp = new FtpClient())
        {
            Assert.StartsWith("230", ftp.login("admin", "secret"));
            Assert.StartsWith("200", ftp.send("CWD " + dir));
            Assert.StartsWith("550", ftp.interrupt("RETR big.bin", null));
            // Opening with FileShare.None throws while the server still has the file open, so
            // getting past this line shows the aborted RETR released it.
            File.Open(dir + "/big.bin", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
            Assert.StartsWith("550", ftp.interrupt("STOR up.bin", new byte[1000]));
            // The same check after the aborted upload.
            File.Open(dir + "/up.bin", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }
    }

    [Fact]
    public void BusyPortIsListenedOnAtTheNextRefresh()
    {
        ftpServer.Stop();
        TcpListener busy = new TcpListener(IPAddress.Loopback, 21);
        // Port 21 is held by another listener while the FTP server starts.
        busy.Start();
        ftpServer.Start();
        System.Threading.Thread.Sleep(300);
        busy.Stop();
        // as a network change does
        ftpServer.refreshListeningIP();
        System.Threading.Thread.Sleep(300);
        // The login succeeds only if the refresh made the server listen on the port once it was
        // free.
        using (FtpClient ftp = new FtpClient())
            Assert.StartsWith("230", ftp.login("admin", "secret"));
    }
}
