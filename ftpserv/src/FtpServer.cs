/*
 * Starts one FtpServerWorker per local IPv4 address, all sharing the HTTP server given to the
 * constructor, and stops them together. Start, refreshListeningIP and Stop each lock this
 * instance. refreshListeningIP can run again later to add workers for addresses with no running
 * worker, and does nothing while the server is stopped. Stop tells each worker to stop and drops
 * the list, so a later Start builds a fresh one.
 */
using System;
using System.Net;
using System.Collections.Generic;
using httpserv;

namespace ftpserv
{
    /// <summary>
    /// Ftp server that supports passive server mode
    /// </summary>
    public class FtpServer
    {
        private bool bRunning;                              // server is running
        /// <summary>
        /// May still hold workers that stopped on their own; a refresh adds a new worker for such
        /// an address instead of replacing the old one.
        /// </summary>
        private List<FtpServerWorker> ftpServerWorkers; // ftp server for each network adapter
        /// <summary>
        /// Static, so shared by all servers; control connections update it on each request and
        /// during transfers.
        /// </summary>
        public static DateTime lastAccess = DateTime.Now;   // time of the last client activity
        public HttpServer httpServer;

        /// <summary>
        /// Create a FTP server that uses the sessions of the HTTP server
        /// </summary>
        public FtpServer(httpserv.HttpServer httpServer)
        {
            // Nothing listens until Start is called.
            this.httpServer = httpServer;
        }

        public void Start()
        {
            lock (this)
            {
                if (bRunning)
                    return;

                bRunning = true;

                ftpServerWorkers = new List<FtpServerWorker>();
                // Called while the lock is held; C# locks are reentrant, so its own lock does not
                // block.
                refreshListeningIP();
            }
        }

        public void refreshListeningIP()
        {
            lock (this)
            {
                if (!bRunning)
                    return;

                // Addresses come from resolving the local host name; only IPv4 entries get a
                // worker.
                string hostName = System.Net.Dns.GetHostName();
                IPHostEntry ipHostEntry = System.Net.Dns.GetHostEntry(hostName);
                for (int i=0; i<ipHostEntry.AddressList.Length; i++)
                {
                    if (ipHostEntry.AddressList[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        bool mustCreateFtpServerWorker = true;
                        for (int j = 0; j < ftpServerWorkers.Count; j++)
                        {
                            // An address counts as served only if a worker with the same string
                            // form is still running.
                            if (ftpServerWorkers[j].serverIP == ipHostEntry.AddressList[i].ToString() && ftpServerWorkers[j].bRunning)
                            {
                                mustCreateFtpServerWorker = false;
                                break;
                            }
                        }

                        if (mustCreateFtpServerWorker)
                        {
                            FtpServerWorker ftpServerWorker = new FtpServerWorker(ipHostEntry.AddressList[i].ToString(), this);
                            ftpServerWorkers.Add(ftpServerWorker);
                            ftpServerWorker.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stop the FTP server
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                if (!bRunning)
                    return;

                for (int i = 0; i < ftpServerWorkers.Count; i++)
                {
                    ftpServerWorkers[i].Stop();
                }
                ftpServerWorkers.Clear();
                // With the list gone and bRunning false, refreshListeningIP returns early until
                // the next Start.
                ftpServerWorkers = null;
                bRunning = false;
            }
        }

    }
}
