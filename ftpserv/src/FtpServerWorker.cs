using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using httpserv;

namespace ftpserv
{
	internal class PasvWorker 
	{
		private static readonly int MINPORT = 15000;
		private static readonly int MAXPORT = 15200;
		private static int portDelta = 0;
		private static object lockObj = new Object();
		private int port;
		private TcpListener lsn;
		public Thread t;
		public NetworkStream ns;
		public TcpClient tcpClient;
		private bool isRunning;

		public int Port {
			get { return port; }
		}

		public PasvWorker(string listeningInterfaceIP)
		{
			// portDelta is static, so the port scan is serialized across all instances.
			lock (lockObj) // to prevent problem when 2 FTP clients have PASV connections at the same time
			{
				bool binding = false;
				int nbtry=0;
				while (!binding)
				{
					// The 201 attempts match the 201 ports in 15000..15200, so each port is tried
					// once before giving up.
					if (nbtry > 200)
						throw new Exception();

					nbtry++;
					try 
					{
						port  = MINPORT + PasvWorker.portDelta;
						lsn = new TcpListener(System.Net.IPAddress.Parse(listeningInterfaceIP), port);
						lsn.Start();
						binding = true;
					}
					catch (Exception){}

					// Advances even after a successful bind, so the next worker starts at the next
					// port. For example, after binding 15200 it wraps to 15000.
					PasvWorker.portDelta++;
					if (MINPORT + PasvWorker.portDelta > MAXPORT)
						PasvWorker.portDelta = 0;
				}
			}
		}
		
		public void run() 
		{
			try 
			{
				isRunning = true;
				// Accepts one data connection only, then stops listening to free the port.
				tcpClient = lsn.AcceptTcpClient();
				ns = tcpClient.GetStream();
				lsn.Stop();
			}
			catch (Exception){}
			isRunning = false;
		}

		public void end() 
		{
			try 
			{
				lsn.Stop();
			}
			catch (Exception){} 
			try 
			{
				tcpClient.Client.Shutdown(System.Net.Sockets.SocketShutdown.Both);
				tcpClient.Client.Close();
			}
			catch (Exception){}
			try 
			{
				if (ns != null) 
				{
					ns.Close();
					ns = null;
				}
				// The thread is aborted only if it is still blocked in the accept.
				if (isRunning)
					t.Abort();
			}
			catch (Exception){}
		}
	}

	/// <summary>
	/// Represent a FTP server bind to a given IP address
	/// </summary>
	internal class FtpServerWorker
	{
		public string serverIP;
		public FtpServer ftpServer;
		public bool bRunning;
		private TcpListener lsn;// listen connections from FTP clients

		public FtpServerWorker(string serverIP, FtpServer ftpServer)
		{
			this.serverIP = serverIP;
			this.ftpServer = ftpServer;
		}
	
		/// <summary>
		/// Create a client/control connection listener
		/// </summary>
		public void Start()
		{
			bRunning = true;
			Thread thr = new Thread (new ThreadStart (this.run));
			thr.IsBackground = true;
			thr.Start();
		}

		/// <summary>
		/// Stop the server and dispose all current client connections
		/// </summary>
		public void Stop()
		{
			bRunning = false;
			try 
			{ 
				lsn.Stop();
			}
			catch  (Exception){}
		}

		/// <summary>
		/// Main client/control connection listener loop
		/// </summary>
		private void run() 
		{
			// If the start fails, bRunning is cleared, which lets refreshListeningIP retry this
			// address later.
			try 
			{
				lsn = new TcpListener(System.Net.IPAddress.Parse(serverIP), 21);
				lsn.Start();
				// Stop makes the blocked accept throw, and the loop then sees bRunning false.
				while (bRunning) 
				{
					try 
					{
						TcpClient tc = lsn.AcceptTcpClient();
						ControlWorker controlWorker = new ControlWorker(tc,this);
						Thread thr = new Thread (new ThreadStart (controlWorker.run));
						thr.IsBackground = true;
						thr.Start();
					}
					catch (Exception){}//lsn.AcceptTcpClient(); -> When the listener is stopped gives a Exception
				}
			lsn.Stop();
			}
			catch (Exception){ bRunning = false; } // lsn.Start(); -> can already being started if last close was improper and connection socket is not released by OS
		}
	}
}
