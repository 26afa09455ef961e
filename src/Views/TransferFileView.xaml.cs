using System.Windows.Controls;

namespace File_Query_Unix_Launcher.Views {
    /// <summary>
    /// Shows what is being copied while a file transfer runs.
    /// </summary>
    public partial class TransferFileView : UserControl {
        public TransferFileView() {
            InitializeComponent();
        }
    }
}
