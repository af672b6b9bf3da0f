using System;
using System.Net;
using System.Net.Sockets;

namespace httpserv.Utils
{
    public class ClientIP
    {
        /// <summary>
        /// IPv4 address of the remote end of a connection, as text
        /// </summary>
        public static String getClientIP(TcpClient client)
        {
            return ((IPEndPoint)client.Client.RemoteEndPoint).Address.MapToIPv4().ToString();
        }
    }
}
