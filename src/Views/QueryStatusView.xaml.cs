/*
 * Code-behind for the query status control. Its constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace File_Query_Unix_Launcher.Views
{
    /// <summary>
    /// Interaction logic for QueryStatusView.xaml
    /// </summary>
    public partial class QueryStatusView : UserControl
    {
        public QueryStatusView()
        {
            InitializeComponent();
        }
    }
}
