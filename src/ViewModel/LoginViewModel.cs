/*
 * Backs the login screen: it loads recently used hosts, users and prompts from comma-separated
 * settings into three lists kept in the same order, connects an SshClient on a BackgroundWorker,
 * and on success hands the client to the locator's server navigation view model. doWork runs first
 * on the worker; CompleteLogin then runs when the worker finishes, announces the login over the
 * messenger, moves the used entry to the front of the lists and saves them back to settings.
 * Connecting blocks a second login while the worker runs.
 */
using File_Query_Unix_Launcher.Model;
using File_Query_Unix_Launcher.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;

namespace File_Query_Unix_Launcher.ViewModel {
    public class LoginViewModel : ViewModelBase {
        private SshClient client;
        private bool displayCommands = false;

        public LoginViewModel() {
            // Design-time sample values only; no settings are read and the worker is not wired.
            if (IsInDesignMode) {
                this.host = "192.168.1.3";
                this.user = "demouser";
            }
            else {
                // The three settings are parallel, so position i in each belongs to the same saved
                // login. An empty setting splits into one empty string, so index 0 below always
                // exists.
                foreach (var h in Settings.Default.Host.Split(',')) {
                    this.HostList.Add(h);
                }
                Host = HostList[0];

                foreach (var u in Settings.Default.User.Split(',')) {
                    this.userList.Add(u);
                }
                User = userList[0];

                foreach (var p in Settings.Default.Prompt.Split(',')) {
                    this.promptList.Add(p);
                }
                Prompt = promptList[0];

                // Wired once here, and every login reuses the same worker; RunWorkerAsync throws
                // if the worker is still busy, which the Connecting check in LoginCommand
                // prevents.
                bgw.RunWorkerCompleted += (s, e) => CompleteLogin();
                bgw.DoWork += doWork;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the worker and these lists
        /// already exist when the constructor above uses them, even though they are declared later.
        /// </summary>
        private BackgroundWorker bgw = new BackgroundWorker();
        private List<string> userList = new List<string>();
        private List<string> promptList = new List<string>();

        public const string ConnectingPropertyName = "Connecting";
        private bool connecting = false;
        public bool Connecting {
            get {
                return this.connecting;
            }

            set {
                if (this.connecting == value) {
                    return;
                }

                var oldValue = this.connecting;
                this.connecting = value;
                this.RaisePropertyChanged(ConnectingPropertyName, oldValue, value, true);
            }
        }

        public const string HostPropertyName = "Host";
        private string host = "";
        public string Host {
            get {
                return this.host;
            }

            set {
                if (this.host == value) {
                    return;
                }

                var oldValue = this.host;
                this.host = value;
                this.RaisePropertyChanged(HostPropertyName, oldValue, value, true);
            }
        }

        public const string HostListPropertyName = "HostList";
        private List<string> hostList = new List<string>();
        public List<string> HostList {
            get {
                return this.hostList;
            }
        }

        public const string IsVisiblePropertyName = "IsVisible";
        private bool isVisible = true;
        public bool IsVisible {
            get {
                return this.isVisible;
            }

            set {
                if (this.isVisible == value) {
                    return;
                }

                var oldValue = this.isVisible;
                this.isVisible = value;
                this.RaisePropertyChanged(IsVisiblePropertyName, oldValue, value, true);
            }
        }

        public const string PasswordPropertyName = "Password";
        private string password = "";
        public string Password {
            get {
                return this.password;
            }

            set {
                if (this.password == value) {
                    return;
                }

                var oldValue = this.password;
                this.password = value;
                this.RaisePropertyChanged(PasswordPropertyName, oldValue, value, true);
            }
        }

        public const string PromptPropertyName = "Prompt";
        private string prompt = "";
        public string Prompt {
            get {
                return this.prompt;
            }

            set {
                if (this.prompt == value) {
                    return;
                }

                var oldValue = this.prompt;
                this.prompt = value;
                this.RaisePropertyChanged(PromptPropertyName, oldValue, value, true);
            }
        }

        public const string SelectedHostInxPropertyName = "SelectedHostInx";
        private int selectedHostInx = 0;
        public int SelectedHostInx {
            get {
                return this.selectedHostInx;
            }

            set {
                if (this.selectedHostInx == value) {
                    return;
                }

                var oldValue = this.selectedHostInx;
                this.selectedHostInx = value;
                this.RaisePropertyChanged(SelectedHostInxPropertyName, oldValue, value, true);
                // Choosing a host fills User and Prompt from the same position in the parallel
                // lists, so all three lists must keep the same length and order.
                this.User = this.userList[this.selectedHostInx];
                this.Prompt = this.promptList[this.selectedHostInx];
            }
        }

        public const string UserPropertyName = "User";
        private string user = "";
        public string User {
            get {
                return this.user;
            }

            set {
                if (this.user == value) {
                    return;
                }

                var oldValue = this.user;
                this.user = value;
                this.RaisePropertyChanged(UserPropertyName, oldValue, value, true);
            }
        }

        public RelayCommand CheckUpdatesCommand {
            get {
                return new RelayCommand(() => {
                    // Only sends an empty string under the "UPDATEPROGRAM" token; no state in this
                    // view model changes.
                    Messenger.Default.Send<string>("", "UPDATEPROGRAM");
                });
            }
        }

        /// <summary>
        /// Connecting is set after the worker starts; the command can run only when no connection
        /// is in progress and host, user and password are all non-empty.
        /// </summary>
        public RelayCommand LoginCommand {
            get {
                return new RelayCommand(() => {
                    this.bgw.RunWorkerAsync();
                    Connecting = true;
                }
                , () => {
                    return !connecting && host != "" && user != "" && password != "";
                });
            }
        }

        public RelayCommand SetDisplayCommandsCommand {
            get {
                return new RelayCommand(() => {
                    // Nothing in this class sets the flag back to false, so once it is on, later
                    // logins through this view model keep logging.
                    this.displayCommands = true;
                }
                , () => {
                    return true;
                });
            }
        }

        /// <summary>
        /// Runs on the worker thread. The client's prompt is set before Connect because Connect
        /// waits for that prompt.
        /// </summary>
        public void doWork(object sender, DoWorkEventArgs e) {
            try {
                this.client = new SshClient(this.host, this.user, this.password);
                this.client.InitialPrompt = this.Prompt;
                this.client.DisplayCommands = this.displayCommands;
                if (this.displayCommands) {
                    // PadLeft widens "*" to the password's length: five characters give "*****",
                    // while an empty password still shows one "*" because PadLeft never shortens.
                    MessageBox.Show(string.Join(Environment.NewLine, new string[] {
                        "Host: " + this.host,
                        "User: " + this.user,
                        "Password: " + "*".PadLeft(this.password.Length, '*')
                    }));
                }
                this.client.Connect();
            }
            catch (Exception x) {
                MessageBox.Show(string.Format("Error connecting: {0}", x.Message));
            }
        }

        private void CompleteLogin() {
            if (this.client.Connected) {
                // Creates the navigation view model only if none exists yet, so it keeps whichever
                // client it was first given.
                ViewModelLocator.CreateServerNavigation(this.client);
                Messenger.Default.Send<object>(null, "LOGIN");
                Messenger.Default.Send<ConnectionInfo>(new ConnectionInfo(this.Host, this.User, this.Password));
                // Moves this login to the front. With hosts [a, b, c] and a login to b, index 1 is
                // removed from all three lists and b goes back in at 0, giving [b, a, c]; a host
                // not yet in the list is just added at the front.
                int inx = this.HostList.IndexOf(this.Host.Trim());
                if (inx >= 0) {
                    this.HostList.RemoveAt(inx);
                    this.userList.RemoveAt(inx);
                    this.promptList.RemoveAt(inx);
                }
                this.HostList.Insert(0, this.Host.Trim());
                this.userList.Insert(0, this.User.Trim());
                this.promptList.Insert(0, this.Prompt.Trim());
                // Written back in the same comma-separated form that the constructor splits.
                Settings.Default.Host = string.Join(",", this.HostList.ToArray());
                Settings.Default.User = string.Join(",", this.userList.ToArray());
                Settings.Default.Prompt = string.Join(",", this.promptList.ToArray());
                Settings.Default.Save();
                this.IsVisible = false;
                // The reference is dropped here; the server navigation view model keeps the
                // connected client.
                this.client = null;
            }
            // Reset on success and on failure alike, which lets LoginCommand run again after a
            // failed attempt.
            this.Connecting = false;
        }
    }
}
