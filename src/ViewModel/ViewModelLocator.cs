/*
 * Keeps one shared instance of each view model in static fields and hands them out to bindings.
 * Most follow the same trio: a static getter that creates on first use, a Create method that does
 * nothing when an instance already exists, and a Clear method that calls Cleanup and nulls the
 * field so the next access builds a fresh one. The instance properties only forward to the
 * statics, so XAML can bind through a locator object. ServerNavigation is different: it needs an
 * ISshClient, so it is never created lazily and must be made through CreateServerNavigation, which
 * LoginViewModel calls after a successful login.
 */
using File_Query_Unix_Launcher.Interfaces;
using File_Query_Unix_Launcher.Model;
using GalaSoft.MvvmLight;

namespace File_Query_Unix_Launcher.ViewModel {
    public class ViewModelLocator {
        /// <summary>
        /// All locator instances share the same static view models, so constructing a second
        /// locator creates nothing new once they exist.
        /// </summary>
        public ViewModelLocator() {
            if (ViewModelBase.IsInDesignModeStatic) {
                // In the designer, ServerNavigation gets an SshClientDesign so bindings to it do
                // not throw.
                CreateServerNavigation(new SshClientDesign());
            }
            // Main is created eagerly, at design time and at run time alike.
            CreateMain();
        }

        private static FindWhereViewModel findWhere;
        public static FindWhereViewModel FindWhereStatic {
            get {
                if (ViewModelLocator.findWhere == null) {
                    CreateFindWhere();
                }
                return ViewModelLocator.findWhere;
            }
        }
        /// <summary>
        /// Instance wrapper over FindWhereStatic; the same wrapper pattern repeats for each view
        /// model below.
        /// </summary>
        public FindWhereViewModel FindWhere {
            get {
                return ViewModelLocator.FindWhereStatic;
            }
        }
        /// <summary>
        /// Cleanup runs before the field is cleared so the old instance can release its own
        /// registrations; a later FindWhereStatic read builds a new one.
        /// </summary>
        public static void ClearFindWhere() {
            if (ViewModelLocator.findWhere != null) {
                ViewModelLocator.findWhere.Cleanup();
                ViewModelLocator.findWhere = null;
            }
        }
        /// <summary>
        /// Does nothing when an instance already exists, so repeated calls never replace it.
        /// </summary>
        public static void CreateFindWhere() {
            if (ViewModelLocator.findWhere == null) {
                ViewModelLocator.findWhere = new FindWhereViewModel();
            }
        }

        /// <summary>
        /// Main follows the same lazy pattern but is also created by the constructor.
        /// </summary>
        private static MainViewModel _main;
        public static MainViewModel MainStatic {
            get {
                if (ViewModelLocator._main == null) {
                    CreateMain();
                }
                return ViewModelLocator._main;
            }
        }
        public MainViewModel Main {
            get {
                return ViewModelLocator.MainStatic;
            }
        }
        public static void ClearMain() {
            if (ViewModelLocator._main != null) {
                ViewModelLocator._main.Cleanup();
                ViewModelLocator._main = null;
            }
        }
        public static void CreateMain() {
            if (ViewModelLocator._main == null) {
                ViewModelLocator._main = new MainViewModel();
            }
        }

        private static QueryStatusViewModel queryStatus;
        public static QueryStatusViewModel QueryStatusStatic {
            get {
                if (ViewModelLocator.queryStatus == null) {
                    CreateQueryStatus();
                }
                return ViewModelLocator.queryStatus;
            }
        }
        public QueryStatusViewModel QueryStatus {
            get {
                return ViewModelLocator.QueryStatusStatic;
            }
        }
        public static void ClearQueryStatus() {
            if (ViewModelLocator.queryStatus != null) {
                ViewModelLocator.queryStatus.Cleanup();
                ViewModelLocator.queryStatus = null;
            }
        }
        public static void CreateQueryStatus() {
            if (ViewModelLocator.queryStatus == null) {
                ViewModelLocator.queryStatus = new QueryStatusViewModel();
            }
        }

        /// <summary>
        /// Has no lazy creation, because the view model needs a client passed in.
        /// </summary>
        private static ServerNavigationViewModel serverNavigation;
        public static ServerNavigationViewModel ServerNavigationStatic {
            get {
                if (ViewModelLocator.serverNavigation == null) {
                    // Reading ServerNavigation before CreateServerNavigation throws
                    // ArgumentNullException, including through the instance property.
                    throw new System.ArgumentNullException("ServerNavigation was never created.");
                }
                return ViewModelLocator.serverNavigation;
            }
        }
        public ServerNavigationViewModel ServerNavigation {
            get {
                return ViewModelLocator.ServerNavigationStatic;
            }
        }
        public static void ClearServerNavigation() {
            if (ViewModelLocator.serverNavigation != null) {
                ViewModelLocator.serverNavigation.Cleanup();
                ViewModelLocator.serverNavigation = null;
            }
        }
        /// <summary>
        /// Ignores the client when a view model already exists, so a later login reuses the earlier
        /// client until ClearServerNavigation runs.
        /// </summary>
        public static void CreateServerNavigation(ISshClient client) {
            if (ViewModelLocator.serverNavigation == null) {
                ViewModelLocator.serverNavigation = new ServerNavigationViewModel(client);
            }
        }

        private static SortFileViewModel sortFile;
        public static SortFileViewModel SortFileStatic {
            get {
                if (ViewModelLocator.sortFile == null) {
                    CreateSortFile();
                }
                return ViewModelLocator.sortFile;
            }
        }
        public SortFileViewModel SortFile {
            get {
                return ViewModelLocator.SortFileStatic;
            }
        }
        public static void ClearSortFile() {
            if (ViewModelLocator.sortFile != null) {
                ViewModelLocator.sortFile.Cleanup();
                ViewModelLocator.sortFile = null;
            }
        }
        public static void CreateSortFile() {
            if (ViewModelLocator.sortFile == null) {
                ViewModelLocator.sortFile = new SortFileViewModel();
            }
        }

        /// <summary>
        /// TextEntryViewModel registers for "ENTERTEXT" messages in its constructor, so text-entry
        /// requests are only handled once this instance has been created through one of these
        /// members.
        /// </summary>
        private static TextEntryViewModel textEntry;
        public static TextEntryViewModel TextEntryStatic {
            get {
                if (ViewModelLocator.textEntry == null) {
                    CreateTextEntry();
                }
                return ViewModelLocator.textEntry;
            }
        }
        public TextEntryViewModel TextEntry {
            get {
                return ViewModelLocator.TextEntryStatic;
            }
        }
        public static void ClearTextEntry() {
            if (ViewModelLocator.textEntry != null) {
                ViewModelLocator.textEntry.Cleanup();
                ViewModelLocator.textEntry = null;
            }
        }
        public static void CreateTextEntry() {
            if (ViewModelLocator.textEntry == null) {
                ViewModelLocator.textEntry = new TextEntryViewModel();
            }
        }

        private static TransferFileViewModel transferFile;
        public static TransferFileViewModel TransferFileStatic {
            get {
                if (ViewModelLocator.transferFile == null) {
                    CreateTransferFile();
                }
                return ViewModelLocator.transferFile;
            }
        }
        public TransferFileViewModel TransferFile {
            get {
                return ViewModelLocator.TransferFileStatic;
            }
        }
        public static void ClearTransferFile() {
            if (ViewModelLocator.transferFile != null) {
                ViewModelLocator.transferFile.Cleanup();
                ViewModelLocator.transferFile = null;
            }
        }
        public static void CreateTransferFile() {
            if (ViewModelLocator.transferFile == null) {
                ViewModelLocator.transferFile = new TransferFileViewModel();
            }
        }

        private static UpdateProgramViewModel updateProgram;
        public static UpdateProgramViewModel UpdateProgramStatic {
            get {
                if (ViewModelLocator.updateProgram == null) {
                    CreateUpdateProgram();
                }
                return ViewModelLocator.updateProgram;
            }
        }
        public UpdateProgramViewModel UpdateProgram {
            get {
                return ViewModelLocator.UpdateProgramStatic;
            }
        }
        public static void ClearUpdateProgram() {
            if (ViewModelLocator.updateProgram != null) {
                ViewModelLocator.updateProgram.Cleanup();
                ViewModelLocator.updateProgram = null;
            }
        }
        public static void CreateUpdateProgram() {
            if (ViewModelLocator.updateProgram == null) {
                ViewModelLocator.updateProgram = new UpdateProgramViewModel();
            }
        }

        /// <summary>
        /// LoginViewModel reads the saved hosts, users and prompts from settings when it is
        /// constructed, so after ClearLogin the next access reloads them.
        /// </summary>
        private static LoginViewModel loginViewModel;
        public static LoginViewModel LoginStatic {
            get {
                if (ViewModelLocator.loginViewModel == null) {
                    CreateLogin();
                }
                return ViewModelLocator.loginViewModel;
            }
        }
        public LoginViewModel Login {
            get {
                return ViewModelLocator.LoginStatic;
            }
        }
        public static void ClearLogin() {
            if (ViewModelLocator.loginViewModel != null) {
                ViewModelLocator.loginViewModel.Cleanup();
                ViewModelLocator.loginViewModel = null;
            }
        }
        public static void CreateLogin() {
            if (ViewModelLocator.loginViewModel == null) {
                ViewModelLocator.loginViewModel = new LoginViewModel();
            }
        }

        /// <summary>
        /// Clears the listed view models through their Clear methods in this order, ending with
        /// ServerNavigation and Main; each Clear does nothing for a field that is already null.
        /// </summary>
        public static void Cleanup() {
            ClearUpdateProgram();
            ClearTransferFile();
            ClearQueryStatus();
            ClearTextEntry();
            ClearSortFile();
            ClearLogin();
            ClearServerNavigation();
            ClearMain();
        }
    }
}
