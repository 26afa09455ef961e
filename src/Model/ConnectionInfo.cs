namespace File_Query_Unix_Launcher.Model {
    /// <summary>
    /// The login details of a successful connection, sent so that file transfers can open their
    /// own connections.
    /// </summary>
    public class ConnectionInfo {
        public string Host { get; set; }
        public string User { get; set; }
        public string Password { get; set; }

        public ConnectionInfo(string host, string user, string password) {
            Host = host;
            User = user;
            Password = password;
        }
    }
}
