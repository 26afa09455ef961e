/*
 * Tests TransferFileViewModel against a live SSH server. Each test instance gets a fresh connected
 * client in a new temporary remote folder, resets the MvvmLight messenger, and broadcasts the
 * login details. Results arrive as messenger messages, so each test registers for a token and
 * blocks on an event before asserting.
 */
using System;
using System.IO;
using System.Threading;
using File_Query_Unix_Launcher.Model;
using File_Query_Unix_Launcher.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace File_Query_Unix_Launcher.Tests
{
    public class TransferFileViewModelTests : IDisposable
    {
        private readonly SshClient client = SshServer.ConnectInNewFolder();
        private readonly TransferFileViewModel transfer;

        public TransferFileViewModelTests()
        {
            // Drops registrations left by earlier tests on the shared default messenger; test
            // parallelization is disabled for the assembly.
            Messenger.Reset();
            // Created before the send, because the messenger does not replay messages sent
            // earlier.
            transfer = new TransferFileViewModel();
            // LoginViewModel sends the login details after each login.
            Messenger.Default.Send(new ConnectionInfo(SshServer.Host, SshServer.User, SshServer.Password));
        }

        public void Dispose()
        {
            client.Close();
        }

        [Fact]
        public void DownloadCopiesRunsTheCompletionAndOpensTheFile()
        {
            // The shell passes \n to printf, which writes real newlines.
            client.RunCommand("printf 'a|b\\n1|2\\n' > t.txt");
            var local = Path.GetTempFileName();
            var completed = false;
            string opened = null;
            var done = new ManualResetEventSlim();
            Messenger.Default.Register<string>(this, "OPENINFILEQUERY", (p) => { opened = p; done.Set(); });

            transfer.Download(client.GetCurrentDirectory() + "/t.txt", local, () => completed = true);

            // Wait returns false after 30 seconds, failing instead of hanging.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.True(completed);
            Assert.Equal("\"" + local + "\"", opened);
            Assert.Equal("a|b\n1|2\n", File.ReadAllText(local));
            Assert.False(transfer.IsRunning);
        }

        [Fact]
        public void UploadCopiesIntoTheFolderUnderItsNameAndAsksForARefresh()
        {
            // The space checks that the name survives quoting.
            var local = Path.Combine(Path.GetTempPath(), "fqul upload.txt");
            File.WriteAllText(local, "uploaded\n");
            var refreshed = new ManualResetEventSlim();
            Messenger.Default.Register<object>(this, "REFRESHCURDIR", (o) => refreshed.Set());

            transfer.Upload(local, client.GetCurrentDirectory());

            Assert.True(refreshed.Wait(TimeSpan.FromSeconds(30)));
            Assert.Equal("uploaded", client.RunCommand("cat 'fqul upload.txt'"));
        }
    }
}
