using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

/// <summary>
/// Minimal FTP client for the tests: control connection on 127.0.0.1:21, passive data connections
/// </summary>
public class FtpClient : IDisposable
{
    private TcpClient control = new TcpClient("127.0.0.1", 21);
    private StreamReader reader;

    public FtpClient()
    {
        reader = new StreamReader(control.GetStream(), Encoding.UTF8);
        read();
    }

    /// <summary>
    /// The last line of the next reply ("" when the connection was closed)
    /// </summary>
    public String read()
    {
        String line;
        do
        {
            line = reader.ReadLine() ?? "";
        } while (line.Length > 3 && line[3] == '-');
        return line;
    }

    public String send(String command)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(command + "\r\n");
        control.GetStream().Write(bytes, 0, bytes.Length);
        return read();
    }

    public String login(String user, String password)
    {
        send("USER " + user);
        return send("PASS " + password);
    }

    /// <summary>
    /// PASV, then restart (a REST command, when given) and the command; returns the bytes of the data connection (or sends upload) and the final reply
    /// </summary>
    public String transfer(String command, byte[] upload, out byte[] received, String restart = null)
    {
        TcpClient data = openData();
        if (restart != null)
            send(restart);
        String reply = send(command);
        MemoryStream copy = new MemoryStream();
        if (upload != null)
            data.GetStream().Write(upload, 0, upload.Length);
        else if (reply.StartsWith("150"))
            data.GetStream().CopyTo(copy);
        data.Close();
        received = copy.ToArray();
        return reply.StartsWith("150") ? read() : reply;
    }

    /// <summary>
    /// PASV and the command; the data connection is reset after sending upload (or after the first bytes of a download); returns the final reply
    /// </summary>
    public String interrupt(String command, byte[] upload)
    {
        TcpClient data = openData();
        send(command);
        if (upload != null)
            data.GetStream().Write(upload, 0, upload.Length);
        else
            data.GetStream().Read(new byte[1024], 0, 1024);
        data.Client.LingerState = new LingerOption(true, 0);
        data.Client.Close();
        return read();
    }

    private TcpClient openData()
    {
        String[] numbers = send("PASV").Split('(', ')')[1].Split(',');
        return new TcpClient("127.0.0.1", int.Parse(numbers[4]) * 256 + int.Parse(numbers[5]));
    }

    public void Dispose()
    {
        control.Close();
    }
}
