using System;
using System.Collections.Generic;

namespace httpserv
{
    public class Session
    {
        public String SID = Guid.NewGuid().ToString("N");
        public User user;
        // the session is only valid from this address
        public String ip;
    }

    /// <summary>
    /// Logged-in sessions of the web server, shared with the FTP server
    /// </summary>
    public class Sessions
    {
        private List<Session> sessions = new List<Session>();

        /// <summary>
        /// A new session for the user if the password is right, else null
        /// </summary>
        public Session login(String username, String password, String ip)
        {
            return loginHash(username, Users.hash(password), ip);
        }

        /// <summary>
        /// A new session for the user if the hash is the stored one, else null
        /// </summary>
        public Session loginHash(String username, String hash, String ip)
        {
            User user = Users.getUser(username);
            if (user == null || user.PasswordHash == "" || user.PasswordHash != hash)
                return null;

            Session session = new Session();
            session.user = user;
            session.ip = ip;
            lock (sessions)
            {
                sessions.Add(session);
            }
            return session;
        }

        /// <summary>
        /// The session with that SID if it belongs to that ip, else null
        /// </summary>
        public Session getSessionFromSID(String sid, String ip)
        {
            lock (sessions)
            {
                return sessions.Find(s => s.SID == sid && s.ip == ip);
            }
        }
    }
}
