/*
 * Runs ServerNavigationViewModel against a live server connection. Each test gets a client in a
 * new folder holding two folders, an empty file and a 200-line file. The tests check the listing,
 * the path breadcrumb, the file details and the "RUNCOMMAND" message.
 */
using System;
using System.Linq;
using File_Query_Unix_Launcher.Model;
using File_Query_Unix_Launcher.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace File_Query_Unix_Launcher.Tests
{
    public class ServerNavigationViewModelTests : IDisposable
    {
        private readonly SshClient client;
        private readonly ServerNavigationViewModel navigation;

        public ServerNavigationViewModelTests()
        {
            Messenger.Reset();
            client = SshServer.ConnectInNewFolder();
            // seq writes rows like "row 0001|x", 11 bytes each with the newline, so data.txt is
            // 200 × 11 = 2200 bytes.
            client.RunCommand("mkdir zeta Beta && touch a.txt && seq -f 'row %04g|x' 1 200 > data.txt");
            navigation = new ServerNavigationViewModel(client);
        }

        public void Dispose()
        {
            // Cleanup unregisters the view model from the messenger before the connection closes.
            navigation.Cleanup();
            client.Close();
        }

        [Fact]
        public void ListingShowsFoldersFirstThenFiles()
        {
            // Folders come before files and each group sorts without case, so "Beta" precedes
            // "zeta".
            Assert.Equal(new[] { "Beta", "zeta", "a.txt", "data.txt" }, navigation.FolderListing.Select(i => i.Name));
            Assert.Equal(new[] { true, true, false, false }, navigation.FolderListing.Select(i => i.IsDirectory));
        }

        [Fact]
        public void BreadcrumbHasRootAndOnePartForEachSegment()
        {
            var path = client.GetCurrentDirectory();
            var segments = path.Trim('/').Split('/');

            var parts = navigation.CurrentDirectoryParts;
            Assert.Equal(new[] { "/" }.Concat(segments), parts.Select(p => p.Name));
            Assert.Equal("/", parts[0].FullPath);
            Assert.Equal(path, parts.Last().FullPath);
            Assert.Equal("/" + segments[0], parts[1].FullPath);
            // Every part except the last, the current folder, can be selected.
            Assert.Equal(parts.Count - 1, parts.Count(p => p.CanSelect));
            Assert.False(parts.Last().CanSelect);
        }

        [Fact]
        public void SelectingAFileLoadsItsPreviewSizeAndLineEstimate()
        {
            Assert.False(navigation.LineCountCommand.CanExecute(null));

            navigation.SelectedListing = navigation.FolderListing.Single(i => i.Name == "data.txt");

            var lines = navigation.FilePreview.Split('\n');
            Assert.Equal(100, lines.Length);
            Assert.Equal(("row 0001|x", "row 0100|x"), (lines[0], lines[99]));
            Assert.Equal(2200, navigation.FileSize);
            Assert.Equal(200, navigation.LineCount);
            Assert.True(navigation.LineCountCommand.CanExecute(null));
        }

        [Fact]
        public void CommandSentOnRunCommandRunsOnTheServer()
        {
            // Forcing a collection first shows that the view model's registration survives it,
            // since MVVM Light's messenger holds recipients by weak reference.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Messenger.Default.Send("touch made.txt", "RUNCOMMAND");
            Assert.True(client.FileExists("made.txt"));
        }
    }
}
