// Stand-in for SharpSSH's Scp (the library is not served by NuGet): only the members that
// File Query Unix Launcher calls, handing the work to SSH.NET's ScpClient on port 22.
using System.IO;
using Renci.SshNet;

namespace Tamir.SharpSsh
{
    public class Scp
    {
        private readonly ScpClient client;

        public Scp(string host, string username, string password)
        {
            client = new ScpClient(host, 22, username, password, RemotePathTransformation.ShellQuote);
        }

        public void Connect()
        {
            client.Connect();
        }

        /// <summary>Copies a remote file to a local path.</summary>
        public void From(string remotePath, string localPath)
        {
            client.Download(remotePath, new FileInfo(localPath));
        }

        /// <summary>Copies a local file to a remote path.</summary>
        public void To(string localPath, string remotePath)
        {
            client.Upload(new FileInfo(localPath), remotePath);
        }

        public void Close()
        {
            client.Dispose();
        }
    }
}
