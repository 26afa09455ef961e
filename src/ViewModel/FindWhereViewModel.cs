using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using File_Query_Unix_Launcher.Model;

namespace File_Query_Unix_Launcher.ViewModel {
    /// <summary>
    /// Shows the Find Where dialog on request and sends the entered conditions back under the
    /// token the requester chose. The entered values stay for the next use.
    /// </summary>
    public class FindWhereViewModel : ViewModelBase {
        public FindWhereViewModel() {
            if (!IsInDesignMode) {
                // Requests arrive as the reply token, sent with the "FINDWHEREDLG" token.
                Messenger.Default.Register<string>(this, "FINDWHEREDLG", (t) => ShowDialog(t));
            }
        }

        private FindWhereInfo whereInfo = new FindWhereInfo() {
            Delimiter = "|",
            IsDelimited = true,
            FieldIndex = "0",
            FieldStart = "1",
            FieldLength = "1",
            MaxResults = "1000"
        };
        public FindWhereInfo WhereInfo {
            get {
                return this.whereInfo;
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

        private string returnToken = "";

        public void ShowDialog(string returnToken) {
            this.returnToken = returnToken;
            IsVisible = true;
        }

        public RelayCommand OkButtonCommand {
            get {
                return new RelayCommand(() => {
                    IsVisible = false;
                    Messenger.Default.Send<FindWhereInfo>(this.whereInfo, this.returnToken);
                });
            }
        }

        public RelayCommand CancelButtonCommand {
            get {
                // Cancel only hides the dialog; the requester gets no reply.
                return new RelayCommand(() => {
                    IsVisible = false;
                });
            }
        }
    }
}
