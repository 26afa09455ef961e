using System.Windows.Controls;

namespace File_Query_Unix_Launcher.Views {
    /// <summary>
    /// Interaction logic for ServerNavigationView.xaml
    /// </summary>
    public partial class ServerNavigationView : UserControl {
        public ServerNavigationView() {
            InitializeComponent();
        }
    }
}
