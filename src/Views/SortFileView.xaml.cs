using System.Windows;
using System.Windows.Controls;

namespace File_Query_Unix_Launcher.Views
{
    /// <summary>
    /// Interaction logic for SortFileView.xaml
    /// </summary>
    public partial class SortFileView : UserControl
    {
        public SortFileView()
        {
            InitializeComponent();
        }
    }
}
