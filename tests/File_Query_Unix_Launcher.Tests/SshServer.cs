using System;
using File_Query_Unix_Launcher.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace File_Query_Unix_Launcher.Tests
{
    /// <summary>
    /// The localhost SSH server that tests/prepare-ssh.sh starts, with its test user.
    /// </summary>
    static class SshServer
    {
        public const string Host = "localhost";
        public static readonly string User = Environment.GetEnvironmentVariable("FQUL_TEST_USER") ?? "fqultest";
        public static readonly string Password = Environment.GetEnvironmentVariable("FQUL_TEST_PASSWORD") ?? "fqul-Test-2026";

        /// <summary>
        /// A connected client, as LoginViewModel makes it, standing in a new empty folder.
        /// </summary>
        public static SshClient ConnectInNewFolder()
        {
            var client = new SshClient(Host, User, Password);
            client.Connect();
            client.SetCurrentDirectory(client.RunCommand("mktemp -d"));
            return client;
        }
    }
}
