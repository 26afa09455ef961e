// Stand-in for SharpSSH's SshShell (the library is not served by NuGet): only the members that
// File Query Unix Launcher calls, handing the work to SSH.NET.
using System.Text.RegularExpressions;
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    /// <summary>
    /// An interactive shell over SSH whose output is read with Expect.
    /// </summary>
    public class SshShell
    {
        private static readonly Regex TerminalEscapes = new Regex(@"\x1B(\[[0-?]*[ -/]*[@-~]|\][^\x07]*\x07|[@-Z\\-_])");

        private SshClient client;
        private ShellStream stream;

        public SshShell(string host, string username, string password)
        {
            Host = host;
            Username = username;
            Password = password;
        }

        public string Host { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }

        /// <summary>The regular expression that Expect waits for.</summary>
        public string ExpectPattern { get; set; }

        /// <summary>When true, terminal escape sequences are taken out of what Expect returns.</summary>
        public bool RemoveTerminalEmulationCharacters { get; set; }

        public bool Connected
        {
            get { return client != null && client.IsConnected && stream != null && stream.CanRead; }
        }

        /// <summary>Opens the session and an interactive shell with terminal type "dumb".</summary>
        public void Connect(int port)
        {
            Close();
            client = new SshClient(Host, port, Username, Password);
            client.Connect();
            stream = client.CreateShellStream("dumb", 200, 50, 0, 0, 65536);
        }

        public void WriteLine(string data)
        {
            stream.WriteLine(data);
        }

        /// <summary>
        /// Blocks until the text printed since the last call matches ExpectPattern, and returns it
        /// through the end of the match; the rest is kept for the next call.
        /// </summary>
        public string Expect()
        {
            var text = stream.Expect(new Regex(ExpectPattern));
            return RemoveTerminalEmulationCharacters ? TerminalEscapes.Replace(text, "") : text;
        }

        /// <summary>Safe to call when never connected or already closed.</summary>
        public void Close()
        {
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
            if (client != null)
            {
                client.Dispose();
                client = null;
            }
        }
    }
}
