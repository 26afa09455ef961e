using System.Windows;
using System.Windows.Controls;
using File_Query_Unix_Launcher.ViewModel;

namespace File_Query_Unix_Launcher.Views {
    public partial class LoginView : UserControl {
        public LoginView() {
            InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox cannot be bound, so its text is handed to the view model on each change.
        /// </summary>
        private void pwdPassword_PasswordChanged(object sender, RoutedEventArgs e) {
            ((LoginViewModel)DataContext).Password = pwdPassword.Password;
        }
    }
}
