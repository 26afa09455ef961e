/*
 * Drives a reusable text-entry dialog through the messenger. A TextEntryInfo sent with the
 * "ENTERTEXT" token fills the caption and default text, remembers the reply token and makes the
 * dialog visible; OK hides it and sends the entered text back as a string under that token, while
 * Cancel hides it and sends nothing. Only the latest request's token is kept.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using File_Query_Unix_Launcher.Model;

namespace File_Query_Unix_Launcher.ViewModel {
    public class TextEntryViewModel : ViewModelBase {
        public TextEntryViewModel() {
            if (IsInDesignMode) {
                this.entryText = "/bin";
            }
            else {
                // Registered once per instance; the registration lasts until this view model is
                // cleaned up.
                Messenger.Default.Register<TextEntryInfo>(this, "ENTERTEXT", (i) => GetTextFromUser(i));
            }
        }

        public const string CaptionTextPropertyName = "CaptionText";
        private string captionText = "";
        public string CaptionText {
            get {
                return this.captionText;
            }

            set {
                if (this.captionText == value) {
                    return;
                }

                var oldValue = this.captionText;
                this.captionText = value;
                this.RaisePropertyChanged(CaptionTextPropertyName, oldValue, value, true);
            }
        }

        public const string EntryTextPropertyName = "EntryText";
        private string entryText = "";
        public string EntryText {
            get {
                return this.entryText;
            }

            set {
                if (this.entryText == value) {
                    return;
                }

                var oldValue = this.entryText;
                this.entryText = value;
                this.RaisePropertyChanged(EntryTextPropertyName, oldValue, value, true);
            }
        }

        public const string IsVisiblePropertyName = "IsVisible";
        private bool isVisible = false;
        public bool IsVisible {
            get {
                return this.isVisible;
            }

            set {
                if (this.isVisible == value) {
                    return;
                }

                var oldValue = this.isVisible;
                this.isVisible = value;
                this.RaisePropertyChanged(IsVisiblePropertyName, oldValue, value, true);
            }
        }

        public void GetTextFromUser(TextEntryInfo info) {
            EntryText = info.DefaultText;
            CaptionText = info.CaptionText;
            // A new request replaces the token of any earlier one still open, so only the latest
            // requester gets an answer.
            returnToken = info.ReturnToken;
            IsVisible = true;
        }

        private string returnToken = "";

        public RelayCommand OkButtonCommand {
            get {
                return new RelayCommand(() => {
                    IsVisible = false;
                    // Visibility is cleared first, and the text is then sent to whoever registered
                    // for string messages under the stored token.
                    Messenger.Default.Send<string>(EntryText, returnToken);
                });
            }
        }

        public RelayCommand CancelButtonCommand {
            get {
                return new RelayCommand(() => {
                    // Cancel sends no message, so a requester waiting on its token hears nothing.
                    IsVisible = false;
                });
            }
        }
    }
}
