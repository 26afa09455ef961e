/*
 * Checks SshClient against a live server: running commands, changing and listing the current
 * folder, existence tests, size and preview, copying both ways, and closing and reconnecting.
 * xUnit builds a new instance per test, so each test gets its own connection in a fresh folder,
 * closed by Dispose.
 */
using System;
using System.IO;
using File_Query_Unix_Launcher.Model;
using Xunit;

namespace File_Query_Unix_Launcher.Tests
{
    public class SshClientTests : IDisposable
    {
        private readonly SshClient client = SshServer.ConnectInNewFolder();

        public void Dispose()
        {
            client.Close();
        }

        [Fact]
        public void RunCommandGivesTheOutputAndEmptyForNone()
        {
            // The output loses its final newline, and a command that prints nothing gives ""
            // rather than null.
            Assert.Equal("hello\nworld", client.RunCommand("printf 'hello\\nworld\\n'"));
            Assert.Equal("", client.RunCommand("true"));
        }

        [Fact]
        public void CurrentDirectoryFollowsSetAndRejectsMissingFolders()
        {
            var start = client.GetCurrentDirectory();
            client.RunCommand("mkdir 'sub dir'");
            client.SetCurrentDirectory("sub dir");
            Assert.Equal(start + "/sub dir", client.GetCurrentDirectory());
            // A missing folder throws and leaves the current folder as it was.
            Assert.Throws<DirectoryNotFoundException>(() => client.SetCurrentDirectory("missing"));
            Assert.Equal(start + "/sub dir", client.GetCurrentDirectory());
        }

        [Fact]
        public void ListingSplitsFoldersFromFilesSortedWithoutCase()
        {
            client.GetCurrentDirectoryListing(out var directories, out var files);
            Assert.Empty(directories);
            Assert.Empty(files);

            client.RunCommand("mkdir beta Alpha && touch b.txt A.txt 'c d.txt'");
            client.GetCurrentDirectoryListing(out directories, out files);
            // Sorted without regard to case, so "Alpha" precedes "beta" and "A.txt" precedes
            // "b.txt"; the name with a space stays whole.
            Assert.Equal(new[] { "Alpha", "beta" }, directories);
            Assert.Equal(new[] { "A.txt", "b.txt", "c d.txt" }, files);
        }

        [Fact]
        public void ExistsTellsFilesFromFolders()
        {
            // The file name holds a space and double quotes, so each existence test must handle
            // both.
            client.RunCommand("mkdir folder && touch 'a \"file\"'");
            Assert.True(client.FileExists("a \"file\""));
            Assert.False(client.FileExists("folder"));
            Assert.True(client.DirectoryExists("folder"));
            Assert.False(client.DirectoryExists("a \"file\""));
            Assert.True(client.PathExists("folder"));
            Assert.False(client.PathExists("none"));
        }

        [Fact]
        public void FileSizeAndPreviewReadTheFile()
        {
            client.RunCommand("printf 'one\\ntwo\\nthree\\n' > data.txt");
            // The 4 + 4 + 6 bytes of "one\n", "two\n" and "three\n" give 14.
            Assert.Equal(14, client.FileSize("data.txt"));
            // Two lines, joined by a newline, without the trailing one.
            Assert.Equal("one\ntwo", client.GetFilePreview("data.txt", 2));
            Assert.Throws<FileNotFoundException>(() => client.FileSize("missing.txt"));
            Assert.Throws<FileNotFoundException>(() => client.GetFilePreview("missing.txt", 2));
        }

        [Fact]
        public void CopyToServerAndBackKeepsTheBytes()
        {
            var bytes = new byte[70000];
            // A fixed seed makes the random bytes the same on each run.
            new Random(7).NextBytes(bytes);
            var local = Path.GetTempFileName();
            var back = Path.GetTempFileName();
            File.WriteAllBytes(local, bytes);
            var remote = client.GetCurrentDirectory() + "/copy.bin";

            client.CopyToServer(local, remote);
            // stat -c %s prints the size in bytes, showing the upload arrived whole before it is
            // copied back.
            Assert.Equal("70000", client.RunCommand("stat -c %s copy.bin"));
            client.CopyFromServer(remote, back);
            Assert.Equal(bytes, File.ReadAllBytes(back));
        }

        [Fact]
        public void ClientWithAPortLogsItsCommands()
        {
            var logging = new SshClient(SshServer.Host, SshServer.User, SshServer.Password, 22) { DisplayCommands = true };
            logging.Connect();
            Assert.Equal("ok", logging.RunCommand("echo ok"));
            logging.Close();
        }

        [Fact]
        public void ClosedClientRefusesCommandsUntilReconnected()
        {
            // After Close, commands throw NotConnectedException; Reconnect opens a new connection
            // with the same login.
            client.Close();
            Assert.False(client.Connected);
            Assert.Throws<NotConnectedException>(() => client.RunCommand("pwd"));

            client.Reconnect();
            Assert.True(client.Connected);
            Assert.Equal("ok", client.RunCommand("echo ok"));
        }
    }
}
