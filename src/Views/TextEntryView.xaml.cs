/*
 * Code-behind for the text-entry view: when the OK button becomes enabled, the entry box takes
 * focus with its text selected, so typing replaces the default.
 */
using System.Windows;
using System.Windows.Controls;

namespace File_Query_Unix_Launcher.Views {
    public partial class TextEntryView : UserControl {
        public TextEntryView() {
            InitializeComponent();
        }

        private void btnOK_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if ((bool)e.NewValue) {
                txtEntry.Focus();
                txtEntry.SelectAll();
            }
        }
    }
}
