using System.Windows.Controls;

namespace File_Query_Unix_Launcher.Views {
    /// <summary>
    /// Interaction logic for FindWhereView.xaml
    /// </summary>
    public partial class FindWhereView : UserControl {
        public FindWhereView() {
            InitializeComponent();
        }
    }
}
