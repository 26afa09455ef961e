/*
 * Code-behind for the update view; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace File_Query_Unix_Launcher.Views {
    public partial class UpdateProgramView : UserControl {
        public UpdateProgramView() {
            InitializeComponent();
        }
    }
}
