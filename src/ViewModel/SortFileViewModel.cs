/*
 * Waits, outside design mode, for string requests under "SORTFILEDLG", takes each string as the
 * reply token and shows the dialog. OK hides it and sends the one SortFileInfo object under that
 * token, while Cancel only hides it, so the requester gets no reply. Because the same object is
 * sent every time, a receiver holds a reference that later edits in the dialog also change.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using File_Query_Unix_Launcher.Model;

namespace File_Query_Unix_Launcher.ViewModel {
    /// <summary>
    /// Shows the Sort File dialog on request and sends the entered field back under the token the
    /// requester chose.
    /// </summary>
    public class SortFileViewModel : ViewModelBase {
        public SortFileViewModel() {
            if (!IsInDesignMode) {
                // Requests arrive as the reply token, sent with the "SORTFILEDLG" token.
                Messenger.Default.Register<string>(this, "SORTFILEDLG", (t) => ShowDialog(t));
            }
        }

        /// <summary>
        /// Edits through SortInfo change this object, so the field entered last shows again next
        /// time.
        /// </summary>
        private SortFileInfo sortInfo = new SortFileInfo() { FieldIndex = "0" };
        public SortFileInfo SortInfo {
            get {
                return this.sortInfo;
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

        /// <summary>
        /// Replaced by each ShowDialog, so if a second request comes before OK, the reply goes only
        /// to the newer token.
        /// </summary>
        private string returnToken = "";

        public void ShowDialog(string returnToken) {
            this.returnToken = returnToken;
            IsVisible = true;
        }

        public RelayCommand OkButtonCommand {
            get {
                return new RelayCommand(() => {
                    IsVisible = false;
                    Messenger.Default.Send<SortFileInfo>(this.sortInfo, this.returnToken);
                });
            }
        }

        public RelayCommand CancelButtonCommand {
            get {
                return new RelayCommand(() => {
                    IsVisible = false;
                });
            }
        }
    }
}
