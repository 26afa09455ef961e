/*
 * Message payload for a text-entry request: caption and default text to show, the messenger token
 * for the reply, and an EnteredText property the constructor leaves unset.
 */
namespace File_Query_Unix_Launcher.Model {
    public class TextEntryInfo {
        public string DefaultText { get; set; }
        public string CaptionText { get; set; }
        public string EnteredText { get; set; }
        public string ReturnToken { get; set; }

        public TextEntryInfo(string captionText, string defaultText, string returnToken) {
            CaptionText = captionText;
            DefaultText = defaultText;
            ReturnToken = returnToken;
        }
    }
}
