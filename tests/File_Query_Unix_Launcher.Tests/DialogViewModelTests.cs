/*
 * Drives the three prompt view models only through Messenger.Default. Each test makes the view
 * model first, since it registers in its constructor, then registers itself for the reply token
 * and sends a request. It checks that Cancel hides the prompt without a reply, while OK hides it
 * and replies with the entered values.
 */
using File_Query_Unix_Launcher.Model;
using File_Query_Unix_Launcher.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace File_Query_Unix_Launcher.Tests
{
    /// <summary>
    /// The prompts that ServerNavigationViewModel's commands open, driven by the messages those
    /// commands send.
    /// </summary>
    public class DialogViewModelTests
    {
        public DialogViewModelTests()
        {
            // xUnit makes a new instance for each test, so this runs before each one and drops
            // registrations left by earlier tests, whose view models would otherwise also answer
            // the same requests.
            Messenger.Reset();
        }

        [Fact]
        public void TextEntryRepliesOnItsTokenOnlyOnOk()
        {
            var textEntry = new TextEntryViewModel();
            string reply = null;
            Messenger.Default.Register<string>(this, "FREQFIELD", (s) => reply = s);

            // The third TextEntryInfo argument is the reply token: the entry text comes back under
            // "FREQFIELD", not under "ENTERTEXT".
            Messenger.Default.Send(new TextEntryInfo("Field #", "0", "FREQFIELD"), "ENTERTEXT");
            Assert.True(textEntry.IsVisible);
            Assert.Equal(("Field #", "0"), (textEntry.CaptionText, textEntry.EntryText));
            textEntry.CancelButtonCommand.Execute(null);
            Assert.False(textEntry.IsVisible);
            Assert.Null(reply);

            Messenger.Default.Send(new TextEntryInfo("Field #", "0", "FREQFIELD"), "ENTERTEXT");
            textEntry.EntryText = "3";
            textEntry.OkButtonCommand.Execute(null);
            Assert.False(textEntry.IsVisible);
            Assert.Equal("3", reply);
        }

        [Fact]
        public void FindWhereRepliesWithTheEnteredConditionsOnlyOnOk()
        {
            var findWhere = new FindWhereViewModel();
            FindWhereInfo reply = null;
            Messenger.Default.Register<FindWhereInfo>(this, "FINDWHERE", (i) => reply = i);

            // The sent string itself is the token the reply goes to.
            Messenger.Default.Send("FINDWHERE", "FINDWHEREDLG");
            Assert.True(findWhere.IsVisible);
            findWhere.CancelButtonCommand.Execute(null);
            Assert.False(findWhere.IsVisible);
            Assert.Null(reply);

            Messenger.Default.Send("FINDWHERE", "FINDWHEREDLG");
            findWhere.WhereInfo.FieldIndex = "2";
            findWhere.WhereInfo.MatchTo = "a,b";
            findWhere.OkButtonCommand.Execute(null);
            Assert.False(findWhere.IsVisible);
            // MatchTo2 was never set, so it keeps its default "" in the reply.
            Assert.Equal(("2", "a,b", ""), (reply.FieldIndex, reply.MatchTo, reply.MatchTo2));
        }

        [Fact]
        public void SortFileRepliesWithTheEnteredFieldOnlyOnOk()
        {
            var sortFile = new SortFileViewModel();
            SortFileInfo reply = null;
            Messenger.Default.Register<SortFileInfo>(this, "SORTFILE", (i) => reply = i);

            Messenger.Default.Send("SORTFILE", "SORTFILEDLG");
            Assert.True(sortFile.IsVisible);
            sortFile.CancelButtonCommand.Execute(null);
            Assert.False(sortFile.IsVisible);
            Assert.Null(reply);

            Messenger.Default.Send("SORTFILE", "SORTFILEDLG");
            sortFile.SortInfo.FieldIndex = "4";
            sortFile.OkButtonCommand.Execute(null);
            Assert.False(sortFile.IsVisible);
            Assert.Equal("4", reply.FieldIndex);
        }
    }
}
