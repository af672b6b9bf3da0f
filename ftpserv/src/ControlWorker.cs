/*
 * Runs one FTP control connection: it reads CRLF-terminated commands from the client socket,
 * dispatches each by name, and writes numeric replies. Client paths are resolved against the
 * static baseDir by getPhysicalDirectory, which accepts only paths that exist, as checked by
 * validatePathInput walking the real directory tree. New names for STOR, MKD and RNTO are only
 * syntax-checked by validatePathSyntax. Data transfers need a PASV first, which starts a
 * PasvWorker accept thread; LIST, RETR and STOR then wait on it, use its stream and end it. Until
 * a PASS yields an admin session, every command except USER and PASS gets 503, and
 * lastCmd/lastParameters carry REST offsets and RNFR sources into the next command.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Threading;
using httpserv.Utils;
using httpserv;

namespace ftpserv
{
    /// <summary>
    /// Control connection of a FTP client (i.e. FileZilla)
    /// </summary>
    internal class ControlWorker
    {
        /// <summary>
        /// Control socket accepted by FtpServerWorker; its stream carries both commands and
        /// replies.
        /// </summary>
        public TcpClient tcpClient;
        /// <summary>
        /// Taken from the owning FtpServer; supplies IP authorization, sessions and the log.
        /// </summary>
        public HttpServer httpServer;
        /// <summary>
        /// Owning listener: its bRunning flag keeps the command loop going, and its serverIP is the
        /// address advertised in PASV replies.
        /// </summary>
        public FtpServerWorker ftpServerWorker;
        /// <summary>
        /// Root of the served tree, shared by every connection because it is static; physical paths
        /// are built as baseDir plus a relative path from validatePathInput.
        /// </summary>
        public static string baseDir = "/";

        // information about the current FTP client
        private string username;
        /// <summary>
        /// Raw PASS argument; it is a session id instead of a password when the user name is
        /// "session".
        /// </summary>
        private string password;
        /// <summary>
        /// Starts at "/"; CWD stores a resolved directory path here and CDUP keeps a trailing "/",
        /// so relative arguments can be appended directly.
        /// </summary>
        private string currentDirectory = "/";
        /// <summary>
        /// Command and argument of the previous request, overwritten after every request; REST and
        /// RNFR state is only seen by the command right after them.
        /// </summary>
        private string lastCmd;
        private string lastParameters;
        private string currentType = "A";
        private bool utf8on;
        /// <summary>
        /// Empty until run fills it; used for the ban check, session lookups and every log entry.
        /// </summary>
        private string clientIP="";

        /// <summary>
        /// Takes the HTTP server from the worker's FtpServer, so that server must already be set
        /// when connections arrive.
        /// </summary>
        public ControlWorker(System.Net.Sockets.TcpClient client, FtpServerWorker ftpServerWorker)
		{
			tcpClient = client;
			this.ftpServerWorker = ftpServerWorker;
            httpServer = ftpServerWorker.ftpServer.httpServer;
		}

		/// <summary>
		/// Send a formatted response to the FTP client
		/// </summary>
		public void sendResponse(Stream strm, int code, String txt) 
		{
			// A non-negative code gives a final line such as "230 text"; a negative code gives a
			// continuation line, e.g. -230 becomes "230-text", sent before the final line of a
			// multi-line reply.
			String response = null;
			if(code >= 0)
				response = code + " " + txt + "\r\n";
			else
				response = (-code) + "-" + txt + "\r\n";
			// Replies are always UTF-8, whatever OPTS was sent.
			byte [] rspBytes = Encoding.UTF8.GetBytes(response);

            // Only 5xx replies are logged, as errors.
            if (code >= 500 && code < 600)
            {
                writeLog("ERROR : " + txt);
            }
			strm.Write(rspBytes,0,rspBytes.Length);	
		}
		
		/// <summary>
		/// Read a request from FTP client, requests are ending with CRLF
		/// </summary>
		public String readRequest(Stream strm)
		{
			// Reads one byte at a time so nothing past the request's CRLF is consumed; last tracks
			// 0 = nothing, 1 = just saw CR, 2 = saw CR then LF. For "PWD\r\n" the letters keep
			// last at 0, CR sets 1, LF sets 2 and ends the loop; the returned string keeps the
			// CRLF, which run strips.
			bool done = false;
			MemoryStream memStrm = new MemoryStream(1024);
			int last=0;
			while (!done) 
			{
				// -1 means the peer closed the stream; the exception ends run's command loop
				// through its outer catch.
				int data = strm.ReadByte();
				if (data != -1)
				{
					// read until CRLF
					if (last == 0 && data == 13)
						last = 1;
					else if  (last == 1 && data == 10)
						last = 2;
					else
						last=0;
					memStrm.WriteByte((byte)data);
					if (last == 2)
						done = true;
				}
				else
					throw new Exception("End of stream reached");
			}
		
			// GetBuffer returns the whole backing array, which can be longer than the data, so
			// decoding is limited to Length; decoding at the end keeps multi-byte UTF-8 characters
			// intact.
			return Encoding.UTF8.GetString(memStrm.GetBuffer(), 0, (int)memStrm.Length);
		}

		/// <summary>
		/// Transform logical directory name to physical directory name
		/// </summary>
		public string getPhysicalDirectory(string logicalDir)
		{
            // Throws when the path does not exist under baseDir; callers catch this and reply 550.
            // With baseDir "/", "pub/a.txt" gives "/pub/a.txt", folder "pub" gives "/pub/", and ""
            // or "/" gives "/".
            string path = validatePathInput(baseDir, logicalDir);
            if (path == null)
                throw new Exception("Path not valid");
            
            return baseDir + path;
		}

        /// <summary>
        /// If a path is valid - returns the path, otherwise it throws a exception
        /// </summary>
        public static string validatePathSyntax(string filename)
        {
            // Checks a name that need not exist yet; backslashes count as separators.
            filename = filename.Replace('\\', '/');

            string[] parts = filename.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                // Any segment starting with "..", ending with "." or holding one of # < > : ? * |
                // is rejected, so "a/../b", "." and "name." all fail.
                if (part.StartsWith("..") || part.EndsWith(".") || part.IndexOfAny(new char[] { '#', '<', '>', ':', '?', '*', '|' }) != -1)
                {
                    throw new Exception("Invalid path syntax");
                }

                // Empty segments come from doubled slashes; "a//b" fails while "/a" and "a/" pass.
                // An empty input splits to one empty segment and passes.
                if (part == "" && i != 0 && i != parts.Length - 1) //Only start and end can be with empty strings (note: res may end in /)
                {
                    throw new Exception("Invalid path syntax");
                }
            }

            // Only the separators are changed; existence is not checked, so callers prepend a
            // resolved parent directory.
            return filename;
        }

        /// <summary>
        /// Returns the path relative to basePath if it exists (folders end with "/"),
        /// "" for the root folder, or null if the path does not exist
        /// </summary>
        public static string validatePathInput(string basePath, string file)
        {
            // Leading and trailing slashes are dropped, so "/", "" and "//" all mean the root.
            file = file.Replace('\\', '/').Trim('/');
            if (file == "")
            {
                return "";
            }

            string path = "";
            string[] parts = file.Split('/');
            // Walks one segment per level, comparing with == against the real entry names, so
            // matching is exact and case-sensitive.
            DirectoryInfo current = new DirectoryInfo(basePath);
            bool isFile = false;
            // The walk stops as soon as a segment matches no directory, because current is then
            // null.
            for (int i = 0; i < parts.Length && current != null; i++)
            {
                var directories = current.GetDirectories();
                var files = current.GetFiles();
                // Cleared before matching so a miss ends the walk.
                current = null;
                for (int j = 0; j < directories.Length; j++)
                {
                    if (directories[j].Name == parts[i])
                    {
                        current = directories[j];
                        path += "/" + directories[j].Name;
                        break;
                    }
                }

                // Only the last segment may name a file, and only when no directory has that name,
                // so a directory wins over a file of the same name.
                if (current == null && i == parts.Length-1)
                {
                    for (int j = 0; j < files.Length; j++)
                    {
                        if (files[j].Name == parts[i])
                        {
                            path += "/" + files[j].Name;
                            isFile = true;
                            break;
                        }
                    }
                }
            }

            // The rebuilt path equals the input only if every segment matched: "pub/x.txt" with
            // folder pub and file x.txt returns "pub/x.txt", while "pub/missing" rebuilds only
            // "pub" and returns null, as does "pub/x.txt/more", since x.txt is not a directory.
            path = path.Trim('/');
            if (path != file)
            {
                return null;
            }
            // Directories get a trailing "/", so callers can append a name directly.
            return path + (isFile?"":"/");
        }

        /// <summary>
        /// Comparer for Array.Sort in LIST, ordering by name with string.CompareTo, which is
        /// culture-sensitive.
        /// </summary>
        public static int compareDI(System.IO.DirectoryInfo di1, System.IO.DirectoryInfo di2)
        {
            return di1.Name.CompareTo(di2.Name);
        }

        public static int compareFI(System.IO.FileInfo fi1, System.IO.FileInfo fi2)
        {
            return fi1.Name.CompareTo(fi2.Name);
        }

        /// <summary>
        /// Routes FTP events into the HTTP server's log, tagged "FTP" with the client address.
        /// </summary>
        private void writeLog(string s)
        {
            httpServer.WriteLog(-1, "FTP", s, "", clientIP);
        }

        /// <summary>
        /// Main loop of a FTP client (FileZilla)
        /// </summary>
		public void run() 
		{
            // The address is found first so the ban check and every log line can use it.
            clientIP = ClientIP.getClientIP(tcpClient);

            // Check for IP ban
            if (!httpServer.isAuthorizedIp(clientIP))
            {
                // Refused clients are dropped without any greeting.
                tcpClient.Close();
                return;
            }

			// Declared outside the try so the cleanup after the catch can close them.
			NetworkStream ns = null;
            PasvWorker pasvWorker = null;
			try 
			{
				ns = tcpClient.GetStream();
				writeLog("Client connected");
                // The 220 greeting must come before the client sends commands.
                sendResponse(ns,220,"WIFI Remote Access FTP Server 1.7r2");

				// Only a successful PASS sets this; a later failed PASS leaves it as it was.
				bool loggedIn = false;	
				// bRunning is checked only between requests, while readRequest blocks, so a stop
				// takes effect once the next request arrives or the socket fails.
				while (ftpServerWorker.bRunning)
				{
                    // Static and shared by all connections; it marks any client activity.
                    FtpServer.lastAccess = DateTime.Now;
					string request = readRequest(ns);
					
					// The command ends at the first space; anything after it is the argument.
					int i = request.IndexOf(' ');
					string cmd = null;
					string arg = null;
					Session session = null;

					if(i != -1)
					{
						cmd = request.Substring(0,i);
						// The argument skips the space and the trailing CRLF: for "CWD pub\r\n"
						// (length 9, space at 3) it is Substring(4, 3) = "pub". Without a space
						// arg stays null.
						arg = request.Substring(i+1,request.Length - i - 3);
					} 
					else
						cmd = request.Substring(0,request.Length - 2);

					// Only the command is uppercased; arguments keep their case.
					cmd = cmd.ToUpper();

					// *****************************
					// Implementation of FTP commands
					// *****************************
					if (cmd == "USER")
					{
						// Any name is accepted here; the check happens at PASS.
						username = arg;
						sendResponse(ns,331,"Password required.");
					}
					else if(cmd == "PASS")
					{
						password = arg;
                        // USER must come first, since a null username throws here and the outer
                        // catch ends the connection. The name "session", in any case, makes the
                        // password a session id bound to this client IP; otherwise a normal login
                        // is tried, then a hash login.
                        if (username.ToLower() == "session")
                        {
                            session = httpServer.sessions.getSessionFromSID(password, clientIP);
                        }
                        else
                        {
                            session = httpServer.sessions.login(username, password, clientIP);
                            if (session == null)
                            {
                                session = httpServer.sessions.loginHash(username, password, clientIP);
                            }
                        }
						// Only admin users may log in over FTP.
						if(session != null && session.user.IsAdmin)
						{
							loggedIn = true;
                            
                            // Two continuation lines, then the final 230 line that completes the
                            // multi-line reply.
                            sendResponse(ns,-230, "WIFI Remote Access FTP server. Warning: some FTP clients cache folders listings : don't forget to click on refresh to see the lastest folder content.");
                            sendResponse(ns,-230, "This page has been loaded on " + DateTime.Now.ToLongDateString() + " at " + DateTime.Now.ToLongTimeString() + " (device local time).");
							sendResponse(ns,230, "User logged in.");
                            writeLog("User logged in as \"" + session.user.Username + "\"");
						}	
						else
						{
							sendResponse(ns,530 , "Invalid user name or password.");
							writeLog("Authentication failed");
						}
					}
					else if (loggedIn)
					{
						if (cmd == "NOOP")
						{
							sendResponse(ns,200,"noop command successful.");
						}
						else if (cmd == "QUIT")
						{
							sendResponse(ns,221,"Closing connection");
							// The exception leaves the loop; the outer catch logs and closes the
							// socket.
							throw new Exception("QUIT");
						}
						else if (cmd == "CWD")
						{
							// Absolute arguments resolve from the root and relative ones are
							// appended to currentDirectory; a path that does not exist throws and
							// gives 550.
							try
							{
								string newDir=null;
								if (arg.StartsWith("/"))
								{
									newDir = getPhysicalDirectory(arg);
								}
								else
								{	
									newDir = getPhysicalDirectory(currentDirectory + arg);
								}
								
								// getPhysicalDirectory also resolves files, so this rejects CWD to
								// a file.
								if (Directory.Exists(newDir))
								{
									currentDirectory = newDir;
									sendResponse(ns,200,"CWD command successful.");
								}
								else
								{
									sendResponse(ns,550,"Directory not found.");
								}
							}
							catch (Exception)
							{
								sendResponse(ns,550,"Directory not found.");
							}
						}
						else if (cmd == "CDUP")
						{
							// "/pub/docs/" trims to "/pub/docs", cuts at index 4 and gives
							// "/pub/"; "/pub/" gives "/"; at the root "/" trims to "", finds no
							// slash and replies 550.
							string dir = currentDirectory.TrimEnd('/');
							int index = dir.LastIndexOf('/');
							if (index != -1)
							{
								currentDirectory = dir.Substring(0, index) + "/";
								sendResponse(ns,200, "CDUP command successful : " + currentDirectory);
							}
							else
								sendResponse(ns,550,"Requested action not taken");
						}
						else if (cmd == "TYPE")
						{
							// Only exact "I" or "A" is accepted; a form such as "A N" gets 504.
							if ( arg=="I")
							{
								sendResponse(ns, 200, "TYPE set to I.");
								currentType = arg;
							}
							else if ( arg=="A")
							{
								sendResponse(ns, 200, "TYPE set to A.");
								currentType = arg;
							}
							else
							{
								sendResponse(ns, 504, "Not implemented");
							}
						}	
						else if (cmd == "PASV") // Passive server socket connection
						{
							// Only one passive listener per connection; a repeated PASV closes the
							// old one.
							if (pasvWorker != null) pasvWorker.end();
							// Binds a port on the same interface this control listener serves.
							pasvWorker = new ftpserv.PasvWorker(ftpServerWorker.serverIP);
							int portNb = pasvWorker.Port;
							string ip = ftpServerWorker.serverIP;
							// The address has its dots turned into commas and the port split into
							// high and low bytes: 15001 becomes 58,153, since 58 * 256 + 153 =
							// 15001.
							string portString = ip.Replace('.',',') + "," + (portNb / 256) + "," + (portNb % 256);
							// Accepting runs on a background thread so the 227 reply can go out at
							// once; the thread is stored so transfers can Join it.
							Thread t = new Thread (new ThreadStart (pasvWorker.run));
							t.IsBackground = true;
							pasvWorker.t = t;
							t.Start();
							sendResponse(ns,227, "Entering Passive Mode (" + portString + ").");
							writeLog("Listening for PASV connection on port " + portNb);
						}	
						else if (cmd == "PORT") // Active connection is not supported
						{
							sendResponse(ns,202, "Command not implemented");
							// Besides the 202 reply, throwing here ends the whole control
							// connection through the outer catch.
							throw new Exception();
						}	
						else if (cmd == "LIST")
						{
                            try
                            {
                                // Waits up to 4 seconds for the client to connect to the passive
                                // port; without a prior PASV, pasvWorker is null, the access
                                // throws and the reply is 550.
                                if (!pasvWorker.t.Join(4000))
                                    throw new Exception();

                                if (!pasvWorker.tcpClient.Client.Connected)
                                    throw new Exception();
                                
                                writeLog("LIST directory " + currentDirectory);
                                // List folders
                                DirectoryInfo dirs = new DirectoryInfo(getPhysicalDirectory(currentDirectory));
                                DirectoryInfo[] infos = dirs.GetDirectories();
                                Array.Sort(infos, compareDI);
                                // 150 goes out only after the folders were read, so a failure
                                // before this gives 550 without a 150.
                                sendResponse(ns, 150, "Opening data connection");
                                for (int j = 0; j < infos.Length; j++)
                                {
                                    string datum = getDate(infos[j].LastWriteTime) + " <DIR> " + infos[j].Name + "\r\n";
                                    byte[] datumByte = Encoding.UTF8.GetBytes(datum);
                                    pasvWorker.ns.Write(datumByte, 0, datumByte.Length);
                                }
                                infos = null;

                                // List files
                                FileInfo[] infosf = dirs.GetFiles();
                                Array.Sort(infosf, compareFI);
                                for (int j = 0; j < infosf.Length; j++)
                                {
                                    string datum = getDate(infosf[j].LastWriteTime) + " " + infosf[j].Length + " " + infosf[j].Name + "\r\n";
                                    byte[] datumByte = Encoding.UTF8.GetBytes(datum);
                                    pasvWorker.ns.Write(datumByte, 0, datumByte.Length);
                                }
                                infosf = null;

                                // 226 is sent while the data socket is still open; it is closed
                                // just after by end().
                                sendResponse(ns, 226, "Transfer complete");
                            }
                            catch (Exception)
                            {
                                sendResponse(ns, 550, "Access is denied");
                            }

                            // Data connections are used once, so every transfer needs a new PASV.
                            if (pasvWorker != null) pasvWorker.end();
                            pasvWorker = null;
						}
						else if (cmd == "RETR") // Retrieve a file through data connection
						{
                            Stream fs = null;
                            try
                            {
                                // The join result is ignored; if the client never connected, ns is
                                // null, the write throws after the 150 and the reply is 550.
                                pasvWorker.t.Join(4000);
							
                                // check if REST was called
                                int newpos = 0;
                                // The REST offset counts only if REST was the command right
                                // before; int.Parse limits it to the int range.
                                if (lastCmd == "REST")
                                {
                                    newpos = int.Parse(lastParameters);
                                }

                                string finalfile = null;
                                if (arg.StartsWith("/"))
                                {
                                    finalfile = getPhysicalDirectory(arg);
                                }
                                else
                                {
                                    finalfile = getPhysicalDirectory(currentDirectory + arg);
                                }

                                writeLog("RETRIEVE " + finalfile);

                                FileInfo fi = new FileInfo(finalfile);
                                fs = fi.OpenRead();
                                // Reading starts at the restart offset, so the client receives
                                // only the rest of the file.
                                fs.Position = newpos;

                                sendResponse(ns, 150, "Opening data connection");
                                int it = 0;
                                byte[] buffer = new byte[32768];
                                // The file is copied in 32 KiB chunks until its end.
                                while (fs.Position < fs.Length)
                                {
                                    int nbRead = fs.Read(buffer, 0, buffer.Length);
                                    pasvWorker.ns.Write(buffer, 0, nbRead);
                                    it++;
                                    // Every 10 chunks (about 320 KiB) the activity time is
                                    // refreshed, so long downloads count as activity.
                                    if (it % 10 == 0)
                                        FtpServer.lastAccess=DateTime.Now;
                                }
                                fs.Close();

                                sendResponse(ns, 226, "Transfer complete");
                            }
                            catch (Exception)
                            {
                                if (fs != null) fs.Close();
                                sendResponse(ns, 550, "Access is denied");
                            }
							
							if (pasvWorker != null) pasvWorker.end();
							pasvWorker = null;
						}
						else if (cmd == "STOR") // Send a file through data connection
						{
                            Stream fs = null;
                            try
                            {
                            pasvWorker.t.Join(4000);

							// 150 is sent before the name is checked, so a bad name gets 150 then
							// 550.
							sendResponse(ns,150, "Opening data connection");

                            string finalfile = null;

                            if (arg.StartsWith("/"))
                            {
                                // The target need not exist: the parent (root or current
                                // directory) is resolved through getPhysicalDirectory and the name
                                // only syntax-checked, e.g. "/up/a.bin" becomes baseDir +
                                // "up/a.bin".
                                finalfile = getPhysicalDirectory("") + validatePathSyntax(arg.TrimStart('/'));
                            }
                            else
                            {
                                finalfile = getPhysicalDirectory(currentDirectory) + validatePathSyntax(arg);
                            }

                            writeLog("STORE " + finalfile);

                            // After REST the existing file is opened, cut to the offset and
                            // written from there, so REST 1000 keeps the first 1000 bytes; without
                            // REST, File.Create replaces any existing file. A missing file in the
                            // REST case throws and gives 550.
                            if (lastCmd == "REST")
                            {
                                fs = File.Open(finalfile, System.IO.FileMode.Open, FileAccess.ReadWrite);
                                int newpos = int.Parse(lastParameters);
                                fs.Position = newpos;
                                fs.SetLength(newpos);
                            }
                            else
                            {
                                fs = File.Create(finalfile);
                            }

                            int it = 0;
                            byte[] buffer = new byte[32768];
								while(true)
								{
									// Read returns 0 once the client closes the data connection,
									// which marks the end of the upload.
									int nbRead = pasvWorker.ns.Read(buffer,0,buffer.Length);
									if(nbRead == 0)
										break;
									fs.Write(buffer,0,nbRead);
									it++;
                                    if (it % 10 == 0)
                                        FtpServer.lastAccess=DateTime.Now;
								}
								fs.Close();
							
							sendResponse(ns,226,"Transfer complete");
                            }
                            catch (Exception)
                            {
                                if (fs != null) fs.Close();
                                sendResponse(ns, 550, "Access is denied");
                            }
							if (pasvWorker != null) pasvWorker.end();
							pasvWorker = null;
						}
						else if (cmd == "SIZE")
						{
							try 
							{								
								string finalfile = null;

								if (arg.StartsWith("/"))
								{
									finalfile = getPhysicalDirectory(arg);
								}
								else
								{	
									finalfile = getPhysicalDirectory(currentDirectory + arg);
								}

                                // FileInfo.Length throws for a directory or a missing file, which
                                // gives 550.
                                FileInfo fi = new FileInfo(finalfile);
								sendResponse(ns,213, fi.Length + "");
							} 
							catch (Exception)
							{
                                sendResponse(ns, 550, "File unavailable");
							}
						}
						else if (cmd == "MDTM")
						{
							try 
							{								
								string finalfile = null;

								if (arg.StartsWith("/"))
								{
									finalfile = getPhysicalDirectory(arg);
								}
								else
								{	
									finalfile = getPhysicalDirectory(currentDirectory + arg);
								}

								DateTime? dt=null;
								string response = null;
								// Local time minus this offset gives UTC, the time base of MDTM
								// replies.
								TimeSpan offset = DateTime.Now - DateTime.UtcNow;
                                if (File.Exists(finalfile))
								{
									dt = File.GetLastWriteTime(finalfile) - offset;
								}
                                else if (Directory.Exists(finalfile))
								{
									dt = Directory.GetLastWriteTime(finalfile) - offset;
								}
								// With baseDir "/", the root resolves to "/" and is refused with
								// 550.
								if (dt != null && finalfile != "/")
								{
									// Builds the 14-digit YYYYMMDDHHMMSS form, zero-padded field
									// by field.
									response = ((System.DateTime)dt).Year.ToString("0000")
										+ ((System.DateTime)dt).Month.ToString("00")
										+ ((System.DateTime)dt).Day.ToString("00")
										+ ((System.DateTime)dt).Hour.ToString("00") 
										+ ((System.DateTime)dt).Minute.ToString("00") 
										+ ((System.DateTime)dt).Second.ToString("00");
									sendResponse(ns,213, response);
								}
								else
									throw new Exception();
							} 
							catch (Exception)
							{
                                sendResponse(ns, 550, "Unable to get file modification date.");
							}
						}
						else if (cmd == "PWD")
						{
							// Slashes are normalized around the stored path, so "/pub/" is shown
							// as "/pub".
							sendResponse(ns,257,"\"/" + currentDirectory.Trim('/') + "\" is current directory.");
						}	
						else if (cmd == "MKD")
						{
							string p = null;
							try
							{
                                if (arg.StartsWith("/"))
                                {
                                    p = getPhysicalDirectory("") + validatePathSyntax(arg.TrimStart('/'));
                                }
                                else
                                {
                                    p = getPhysicalDirectory(currentDirectory) + validatePathSyntax(arg);
                                }
								// CreateDirectory also creates missing parents and succeeds if the
								// folder already exists; the reply shows the physical path.
								Directory.CreateDirectory(p);
								writeLog("MAKE DIRECTORY " + p);
								sendResponse(ns,257, "\"" + p + "\" created");
							}
							catch (Exception)
							{
								sendResponse(ns,550, "Access is denied");
							}
						}
                        else if (cmd == "REST")
                        {
                            // Only checks the offset; it is kept through lastParameters at the end
                            // of the loop. A non-numeric argument throws out of the loop and
                            // closes the connection.
                            int nextpos = int.Parse(arg);
                            sendResponse(ns, 350, "Restarting at " + nextpos);
                        }
                        else if (cmd == "DELE")
                        {
                            try
                            {
                                string finalfile = null;

                                if (arg.StartsWith("/"))
                                {
                                    finalfile = getPhysicalDirectory(arg);
                                }
                                else
                                {
                                    finalfile = getPhysicalDirectory(currentDirectory + arg);
                                }

                                writeLog("DELETE " + finalfile);

                                // Only files are deleted here; a directory or missing path gives
                                // 550.
                                if (File.Exists(finalfile))
                                {
                                    File.Delete(finalfile);
                                }
                                else
                                {
                                    throw new Exception();
                                }

                                sendResponse(ns, 250, "Requested action taken");
                            }
                            catch (Exception)
                            {
                                sendResponse(ns, 550, "Requested action not taken");
                            }
                        }
                        else if (cmd == "RMD")
                        {
                            try
                            {
                                string finalfile = null;

                                if (arg.StartsWith("/"))
                                {
                                    finalfile = getPhysicalDirectory(arg);
                                }
                                else
                                {
                                    finalfile = getPhysicalDirectory(currentDirectory + arg);
                                }

                                writeLog("REMOVE DIR " + finalfile);

                                // Directory.Delete without recursion fails on a non-empty folder,
                                // which gives 550.
                                if (Directory.Exists(finalfile))
                                {
                                    Directory.Delete(finalfile);
                                }
                                else
                                {
                                    throw new Exception();
                                }

                                sendResponse(ns, 250, "Requested action taken");

                            }
                            catch (Exception)
                            {
                                sendResponse(ns, 550, "Requested action not taken");
                            }
                        }
                        else if (cmd == "RNFR")
                        {
                            try
                            {
                                string finalfile = null;

                                if (arg.StartsWith("/"))
                                {
                                    finalfile = getPhysicalDirectory(arg);
                                }
                                else
                                {
                                    finalfile = getPhysicalDirectory(currentDirectory + arg);
                                }

                                // Only checks that the source exists; RNTO reads the source again
                                // from lastParameters.
                                if (File.Exists(finalfile) || Directory.Exists(finalfile))
                                {
                                    sendResponse(ns, 350, "Requested file action pending further information");
                                }
                                else
                                {
                                    sendResponse(ns, 550, "Requested file action not taken. File not found.");
                                }
                            }
                            catch (Exception)
                            {
                                sendResponse(ns, 550, "Requested file action not taken. File not found.");
                            }
                        }
                        else if (cmd == "RNTO")
                        {
                            // RNTO must directly follow RNFR; the source is resolved again,
                            // against the current directory at this point.
                            if (lastCmd == "RNFR")
                            {
                                try
                                {
                                    string rnfrFinalfile = null;
                                    string rntoFinalfile = null;

                                    if (lastParameters.StartsWith("/"))
                                    {
                                        rnfrFinalfile = getPhysicalDirectory(lastParameters);
                                    }
                                    else
                                    {
                                        rnfrFinalfile = getPhysicalDirectory(currentDirectory + lastParameters);
                                    }

                                    FileInfo fi = new FileInfo(rnfrFinalfile);

                                    if (arg.StartsWith("/"))
                                    {
                                        rntoFinalfile = getPhysicalDirectory("") + validatePathSyntax(arg.TrimStart('/'));
                                    }
                                    else
                                    {
                                        rntoFinalfile = getPhysicalDirectory(currentDirectory) + validatePathSyntax(arg);
                                    }
                                    
                                    writeLog("RENAME " + rnfrFinalfile + " TO " + rntoFinalfile);

                                    // Directories move with Directory.Move and files with
                                    // FileInfo.MoveTo; an existing target or a failed move gives
                                    // 550.
                                    if (Directory.Exists(rnfrFinalfile))
                                        Directory.Move(rnfrFinalfile, rntoFinalfile);
                                    else
                                        fi.MoveTo(rntoFinalfile);
                                    sendResponse(ns, 250, "Requested file action okay");
                                }
                                catch (Exception)
                                {
                                    sendResponse(ns, 550, "Requested file action not taken");
                                }
                            }
                            else
                            {
                                sendResponse(ns, 503, "Bad sequence of commands");
                            }
                            
                        }
                        else if (cmd == "OPTS")
                        {
                            // Only "utf8 on" is accepted, in any case.
                            if(arg.ToLower() == "utf8 on")
                            {
                                sendResponse(ns,200,"OPTS UTF8 command successful - UTF8 encoding now ON.");
                                writeLog("UTF8 supported");
                                utf8on = true;
                            }
                            else
                                sendResponse(ns,202,"Command not implemented");
                        }	
						else if (cmd == "FEAT")
						{
							// One continuation reply whose text holds the feature lines, each
							// after CRLF and a leading space, closed by the final 211 line.
							sendResponse(ns,-211,"Extended features supported:\r\n UTF8\r\n SIZE\r\n MDTM\r\n REST STREAM");
							sendResponse(ns,211,"END");
						}	
						else if (cmd == "SYST")
						{
							sendResponse(ns,215,"Windows_NT");
						}	
						else
						{
							sendResponse(ns, 202,"Command not implemented");
						}		
					}
					else
					{
						// Before login every other command is refused.
						sendResponse(ns, 503, "Bad sequence of commands.");
					}
					// Recorded after every request, so REST and RNFR state lasts exactly one
					// command.
					lastCmd = cmd;
					lastParameters = arg;
				}
			}
			catch (Exception)
			{
				// QUIT, PORT, a closed stream and any other uncaught failure all end up here with
				// the same log line.
				writeLog("Control connection closed by client");
			}
			// Both the control stream and any open passive listener are released on every exit
			// path.
			if (ns != null)
                ns.Close();
            if (pasvWorker != null)
                pasvWorker.end();
		}
	
		
        /// <summary>
        /// Format a DateTime to FTP style format
        /// </summary>
		public static string getDate (DateTime dt)
		{	
			// Invariant culture with a 12-hour clock, a two-digit year and an AM/PM suffix, so
			// 14:07 shows as "02:07PM".
			return dt.ToString("MM-dd-yy hh:mmtt",System.Globalization.CultureInfo.InvariantCulture);
		}
		
    }
}
