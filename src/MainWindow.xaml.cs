/*
 * Shows the main window and, whenever it starts closing, executes the main view model's close
 * command with no parameter, then calls the view model locator's cleanup.
 */
using System.Windows;
using File_Query_Unix_Launcher.ViewModel;

namespace File_Query_Unix_Launcher
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Closing += (s, e) =>
            {
                ViewModelLocator.MainStatic.CloseCommand.Execute(null);
                ViewModelLocator.Cleanup();
            };
        }
    }
}
