using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using File_Query_Unix_Launcher.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;

namespace File_Query_Unix_Launcher.ViewModel {
    /// <summary>
    /// Copies files to and from the server on a background worker with the login details of the
    /// last connection, while the view shows what is being copied.
    /// </summary>
    public class TransferFileViewModel : ViewModelBase {
        private ConnectionInfo connection;

        public TransferFileViewModel() {
            if (!IsInDesignMode) {
                Messenger.Default.Register<ConnectionInfo>(this, (c) => this.connection = c);
                Messenger.Default.Register<string>(this, "DOWNLOADFILE", (p) => AskAndDownload(p));
                Messenger.Default.Register<string>(this, "UPLOADFILE", (p) => AskAndUpload(p));
            }
        }

        public const string IsRunningPropertyName = "IsRunning";
        private bool isRunning = false;
        public bool IsRunning {
            get {
                return this.isRunning;
            }

            set {
                if (this.isRunning == value) {
                    return;
                }

                var oldValue = this.isRunning;
                this.isRunning = value;
                this.RaisePropertyChanged(IsRunningPropertyName, oldValue, value, true);
            }
        }

        public const string TransferMessagePropertyName = "TransferMessage";
        private string transferMessage = "";
        public string TransferMessage {
            get {
                return this.transferMessage;
            }

            set {
                if (this.transferMessage == value) {
                    return;
                }

                var oldValue = this.transferMessage;
                this.transferMessage = value;
                this.RaisePropertyChanged(TransferMessagePropertyName, oldValue, value, true);
            }
        }

        /// <summary>
        /// Copies the remote file to localPath, then runs the completion, when given, and opens
        /// the local file in the viewer.
        /// </summary>
        public void Download(string serverPath, string localPath, Action completion) {
            Transfer("Downloading " + serverPath + "...", () => NewClient().CopyFromServer(serverPath, localPath), () => {
                if (completion != null) {
                    completion();
                }
                Messenger.Default.Send<string>('"' + localPath + '"', "OPENINFILEQUERY");
            });
        }

        /// <summary>
        /// Copies the local file into the remote directory under its own name, then refreshes the
        /// listing so that it shows.
        /// </summary>
        public void Upload(string localPath, string serverDirectory) {
            string serverPath = serverDirectory.TrimEnd('/') + "/" + Path.GetFileName(localPath);
            Transfer("Uploading " + localPath + "...", () => NewClient().CopyToServer(localPath, serverPath), () => {
                Messenger.Default.Send<object>(null, "REFRESHCURDIR");
            });
        }

        private void AskAndDownload(string serverPath) {
            var dialog = new SaveFileDialog();
            dialog.FileName = serverPath.Substring(serverPath.LastIndexOf('/') + 1);
            if (dialog.ShowDialog() == true) {
                Download(serverPath, dialog.FileName, null);
            }
        }

        private void AskAndUpload(string serverDirectory) {
            var dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == true) {
                Upload(dialog.FileName, serverDirectory);
            }
        }

        /// <summary>
        /// Each copy opens its own SCP connection through a client made from the login details.
        /// </summary>
        private SshClient NewClient() {
            return new SshClient(this.connection.Host, this.connection.User, this.connection.Password);
        }

        /// <summary>
        /// Runs the copy on a worker; done runs back on the UI thread only when the copy worked.
        /// </summary>
        private void Transfer(string message, Action copy, Action done) {
            TransferMessage = message;
            IsRunning = true;
            var bgw = new BackgroundWorker();
            bgw.DoWork += (s, e) => copy();
            bgw.RunWorkerCompleted += (s, e) => {
                IsRunning = false;
                if (e.Error != null) {
                    ShowError(e.Error);
                }
                else {
                    done();
                }
            };
            bgw.RunWorkerAsync();
        }

        private static void ShowError(Exception error) {
            MessageBox.Show("Error copying the file: " + error.Message);
        }
    }
}
