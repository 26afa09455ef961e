using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel;
using System.Net;
using System.IO.Packaging;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;

namespace File_Query_Unix_Launcher.ViewModel
{
    /// <summary>
    /// This class handles the complete process of updating the program from the web, if necessary.
    /// </summary>
    public class UpdateProgramViewModel : ViewModelBase 
    {

        /// <summary>
        /// Variables that cannot be done without.
        /// </summary>
        string updatePackageURL;
        bool foundNewVersion = false;
        bool errorOccurred = false;

        /// <summary>
        /// The webservice that checks for updates.
        /// </summary>
        com.meltavan.www.ProgUpdateValidation puv = new com.meltavan.www.ProgUpdateValidation();

        /// <summary>
        /// The background worker that will run this process.
        /// </summary>
        BackgroundWorker bgw = new BackgroundWorker();

        /// <summary>
        /// A webclient that will be able to download a file from the internet.
        /// </summary>
        WebClient wc = new WebClient();

        #region BINDED_PROPERTIES
        
        /// <summary>
        /// The property name for the current status of the update.  This is also the binding variable for this property.
        /// </summary>
        public const string CurrentStatusPropertyName = "CurrentStatus";
        private string currentStatus = "Checking For Updates...";
        public string CurrentStatus
        {
            get { return this.currentStatus; }

            set
            {
                if (currentStatus == value)
                {
                    return;
                }

                var oldValue = currentStatus;
                currentStatus = value;


                RaisePropertyChanged(CurrentStatusPropertyName, oldValue, value, true);
            }
        }

        /// <summary>
        /// The property name for the binding that shows if form is visible to be shown.
        /// </summary>
        public const string IsVisiblePropertyName = "IsVisible";
        private bool isVisible = false;
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }

            set
            {
                if (isVisible == value)
                {
                    return;
                }

                var oldValue = isVisible;
                isVisible = value;

                RaisePropertyChanged(IsVisiblePropertyName, oldValue, value, true);
            }
        }

        /// <summary>
        /// The property name for the binding for whether the program appears to be checking a newer version.
        /// </summary>
        public const string CheckingVersionPropertyName = "CheckingVersion";
        private bool checkingVersion;
        public bool CheckingVersion
        {
            get
            {
                return checkingVersion;
            }

            set
            {
                if (checkingVersion == value)
                {
                    return;
                }

                var oldValue = checkingVersion;
                checkingVersion = value;

                RaisePropertyChanged(CheckingVersionPropertyName, oldValue, value, true);
            }
        }

        /// <summary>
        /// The property name for the binding for whether a new version is available.
        /// </summary>
        public const string NewVersionAvailablePropertyName = "NewVersionAvailable";
        private bool newVersionAvailable;
        public bool NewVersionAvailable
        {
            get
            {
                return newVersionAvailable;
            }

            set
            {
                if (newVersionAvailable == value)
                {
                    return;
                }

                var oldValue = newVersionAvailable;
                newVersionAvailable = value;
                RaisePropertyChanged(NewVersionAvailablePropertyName, oldValue, value, true);
            }
        }

        #endregion BINDED_PROPERTIES

        /// <summary>
        /// Initializes a new instance of the UpdateProgramViewModel class.
        /// </summary>
        public UpdateProgramViewModel()
        {

            //Make sure this isn't in the designer.
            if (IsInDesignMode)
            {
                return;
            }

            //When the message is launched to open the update window, launch it when this window appears.
            Messenger.Default.Register<string>(this, "UPDATEPROGRAM", (p) => { DisplayDialog(); });

            //Initialize the background worker.
            bgw.DoWork += new DoWorkEventHandler((object sender, DoWorkEventArgs e) =>
            {
                checkForNewerVersion();
                CheckingVersion = false;
                return;
            });

            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((object sender, RunWorkerCompletedEventArgs e) =>
            {
                CommandManager.InvalidateRequerySuggested();
            });
        }

        /// <summary>
        /// This sets the window to visible and launches the background worker.
        /// </summary>
        public void DisplayDialog()
        {
            
            this.IsVisible = true;
            this.CheckingVersion = true;
            bgw.RunWorkerAsync();
        }

        /// <summary>
        /// Checks if the internet is connected.
        /// </summary>
        /// <returns>True if connected, otherwise false.</returns>
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetGetConnectedState(out int flags, int reserved);

        /// <summary>
        /// Checks they're connection to the internet.
        /// </summary>
        /// <returns>ERROR_SUCCESS if connected.</returns>
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern int InternetAttemptConnect(uint res);

        private bool IsInternetConnected()
        {
            int flags;
            if (!InternetGetConnectedState(out flags, 0))
            {
                return false;
            }
            else
            {
                if (InternetAttemptConnect(0) != ERROR_SUCCESS)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Necessary WinHttp structures to find the proxy address.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public struct WINHTTP_AUTOPROXY_OPTIONS
        {
            [System.Runtime.InteropServices.MarshalAs(UnmanagedType.U4)]
            public int dwFlags;
            [System.Runtime.InteropServices.MarshalAs(UnmanagedType.U4)]
            public int dwAutoDetectFlags;
            public string lpszAutoConfigUrl;
            public IntPtr lpvReserved;
            [System.Runtime.InteropServices.MarshalAs(UnmanagedType.U4)]
            public int dwReserved;
            public bool fAutoLoginIfChallenged;
        }

        /// <summary>
        /// Necessary WinHttp structures to find the proxy address.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public struct WINHTTP_PROXY_INFO
        {
            [System.Runtime.InteropServices.MarshalAs(UnmanagedType.U4)]
            public int dwAccessType;
            public string lpszProxy;
            public string lpszProxyBypass;
        }

        /// <summary>
        /// Necessary WinHttp constants to find the proxy address.
        /// </summary>
        const int WINHTTP_ACCESS_TYPE_DEFAULT_PROXY = 0;
        const int WINHTTP_ACCESS_TYPE_NO_PROXY = 1;
        const int WINHTTP_ACCESS_TYPE_NAMED_PROXY = 3;
        const int WINHTTP_AUTOPROXY_AUTO_DETECT = 0x00000001;
        const int WINHTTP_AUTOPROXY_CONFIG_URL = 0x00000002;
        const int WINHTTP_AUTOPROXY_RUN_INPROCESS = 0x00010000;
        const int WINHTTP_AUTOPROXY_RUN_OUTPROCESS_ONLY = 0x00020000;
        const int WINHTTP_AUTO_DETECT_TYPE_DHCP = 0x00000001;
        const int WINHTTP_AUTO_DETECT_TYPE_DNS_A = 0x00000002;

        /// <summary>
        /// Necessary WinHttp functions to find the proxy address.
        /// </summary>
        [DllImport("winhttp.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern IntPtr WinHttpOpen(
            [MarshalAs(UnmanagedType.LPWStr)] string pwszUserAgent,
            int dwAccessType,
            IntPtr pwszProxyName,
            IntPtr pwszProxyBypass,
            int dwFlags);

        /// <summary>
        /// Necessary WinHttp functions to close the session.
        /// </summary>
        [DllImport("winhttp.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool WinHttpCloseHandle(IntPtr hInternet);

        /// <summary>
        /// Necessary WinHttp functions to retrieve the proxy address.
        /// </summary>
        [DllImport("winhttp.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool WinHttpGetProxyForUrl(
            IntPtr hSession, //The return value from WinHttpOpen.
            [MarshalAs(UnmanagedType.LPWStr)] string lpcwszUrl, //The URL To Be Used
            ref WINHTTP_AUTOPROXY_OPTIONS pAutoProxyOptions,
            ref WINHTTP_PROXY_INFO pProxyInfo);

        IntPtr WINHTTP_NO_PROXY_NAME = IntPtr.Zero;
        IntPtr WINHTTP_NO_PROXY_BYPASS = IntPtr.Zero;

        static int ERROR_SUCCESS = 0;

        /// <summary>
        /// The designated proxy address, either prewritten, or user defined.
        /// </summary>
        static string proxyAddress = "127.0.0.1:8080";

        /// <summary>
        /// Sets the proxy address using the WinHttp Getproxy using a proxy config url, or nothing at all.
        /// </summary>
        /// <param name="proxyConfig">The url where the proxy config might be.</param>
        private void setProxyAddress(String proxyConfig)
        {
            //This uses interop with WinHttp to open a session and retrieve the proxy for a url.
            IntPtr hwhttp = WinHttpOpen("File Query",
                                         WINHTTP_ACCESS_TYPE_DEFAULT_PROXY,
                                         WINHTTP_NO_PROXY_NAME,
                                         WINHTTP_NO_PROXY_BYPASS,
                                         0);
            string url = "http://www.google.com";

            WINHTTP_AUTOPROXY_OPTIONS autoProxyOptions = new WINHTTP_AUTOPROXY_OPTIONS();
            WINHTTP_PROXY_INFO proxyInfo = new WINHTTP_PROXY_INFO();


            autoProxyOptions.dwAutoDetectFlags = WINHTTP_AUTO_DETECT_TYPE_DHCP | WINHTTP_AUTO_DETECT_TYPE_DNS_A;


            if (proxyConfig == "")
            {
                autoProxyOptions.dwFlags = WINHTTP_AUTOPROXY_AUTO_DETECT;
            }

            else
            {
                autoProxyOptions.dwFlags = WINHTTP_AUTOPROXY_CONFIG_URL;
                autoProxyOptions.lpszAutoConfigUrl = proxyConfig;
                autoProxyOptions.fAutoLoginIfChallenged = true;
            }

            bool result = WinHttpGetProxyForUrl(hwhttp, url, ref autoProxyOptions, ref proxyInfo);
            WinHttpCloseHandle(hwhttp);

            if (result == false)
            {
                throw new Exception("There was an error trying to retrieve the location of the proxy.  Please try again, or contact your system administrator.");
            }
            else
            {
                //If the proxy list holds several entries separated by ';', only the first one is used.
                if (proxyInfo.lpszProxy.IndexOf(';') > 0)
                {
                    proxyAddress = proxyInfo.lpszProxy.Substring(0, proxyInfo.lpszProxy.IndexOf(';'));
                }
                else
                {
                    proxyAddress = proxyInfo.lpszProxy;
                }
            }

            

        }

        /// <summary>
        /// Checks to make sure they are connected to the internet and any other variables.
        /// </summary>
        /// <returns>True if it will pass, otherwise false.</returns>
        private bool checkPreRequisits()
        {
            if (!IsInternetConnected())
            {
                CurrentStatus = "Update could not complete.";
                errorOccurred = true;
                MessageBox.Show("The computer does not appear to be connected to the internet.  Please check your connection and try again.");
                return false;
            }

            Process[] previousProcesses = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);

            if (previousProcesses.Length > 1)
            {
                CurrentStatus = "Update could not complete.";
                errorOccurred = true;
                MessageBox.Show("There are other instances of this program running.  Please close them and try again.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method checks for a newer version online.  If it finds a newer version, NewVersionAvailable becomes true.
        /// </summary>
        private void checkForNewerVersion()
        {
            try
            {
                if (checkPreRequisits() == false)
                {
                    return;
                }

                Version v = Assembly.GetExecutingAssembly().GetName().Version;
                var comparerVersion = string.Format("{0}.{1}.{2}", v.Major, v.Minor, v.Build);

                var loginID = 10;
                try
                {
                    updatePackageURL = puv.GetUpdatePackageNoKey(loginID, comparerVersion, out foundNewVersion);
                }
                catch (WebException)
                {
                    //It either couldn't find a proxy, or there is an incorrect cert..
                    try
                    {
                        setProxyAddress("");

                        WebProxy proxy = new WebProxy(proxyAddress);

                        proxy.UseDefaultCredentials = true;

                        puv.Proxy = proxy;
                        wc.Proxy = proxy;
                        
                        updatePackageURL = puv.GetUpdatePackageNoKey(loginID, comparerVersion, out foundNewVersion);

                    }
                    catch (Exception)
                    {
                        throw new Exception("A proxy could not be found.  Please press the 'Set Proxy' button to configure it.");
                    }
                    

                }
            }
            catch (Exception e)
            {
                CurrentStatus = "Update could not complete.";
                errorOccurred = true;
                MessageBox.Show(e.Message);
                return;
            }

            NewVersionAvailable = foundNewVersion;

            if (foundNewVersion)
            {
                CurrentStatus = "A new version was found.";
            }
            else
            {
                CurrentStatus = "File Query is up to date.";
            }

            CommandManager.InvalidateRequerySuggested();
        
        }

        /// <summary>
        /// A helper method to copy the unzipped package of updated but unpackaged files.
        /// </summary>
        /// <param name="source">The stream of the unzipped file, if any.</param>
        /// <param name="target">The place on the target computer where the files will go.</param>
        private static void CopyStream(Stream source, Stream target)
        {
            const int size = 4096;
            byte[] bytes = new byte[size];
            int numBytes;
            while ((numBytes = source.Read(bytes, 0, size)) > 0)
                target.Write(bytes, 0, numBytes);
        }

        /// <summary>
        /// This method creates directories from the URI of the packaged zip file.
        /// </summary>
        /// <param name="packagePart">A portion of the package being unzipped.</param>
        /// <param name="targetDirectory">The directory that the temporary directory will be assigned to.</param>
        private static void ExtractPart(PackagePart packagePart, string targetDirectory)
        {
            string path = packagePart.Uri.ToString().TrimStart('/');
            string targetFile = string.Format(@"{0}\{1}", targetDirectory, path.Replace("%20", " "));
            if (!IsInsideDirectory(targetDirectory, targetFile))
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(targetFile));
            using (FileStream targetStream = new FileStream(targetFile, FileMode.Create))
                CopyStream(packagePart.GetStream(), targetStream);
        }

        /// <summary>
        /// Determines whether a path lies within the given base directory.
        /// </summary>
        /// <param name="baseDirectory">The base directory.</param>
        /// <param name="path">The path to check.</param>
        /// <returns>True if the path resolves to a location inside the base directory.</returns>
        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            string basePath = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs the update.
        /// </summary>
        /// <param name="tempDir">The temporary directory where the update was exctracted.</param>
        /// <param name="targetDir">The directory of the program.</param>
        /// <param name="programFileName">The file name of the program.</param>
        private void runUpdateFromTempDir(string tempDir, string targetDir, string programFileName)
        {
            try
            {

                //Check for a file log that has a list of files to delete.
                string deleteList = String.Format(@"{0}\Deletion_List.txt", tempDir);

                if (File.Exists(deleteList))
                {
                    //Read the lines from the deletion list and delete those files.
                    String[] deleteLines = File.ReadAllLines(deleteList);
                    foreach(String deleteLine in deleteLines)
                    {
                        string deleteTarget = String.Format(@"{0}\{1}", targetDir, deleteLine);
                        if (!IsInsideDirectory(targetDir, deleteTarget))
                        {
                            continue;
                        }
                        if (File.Exists(deleteTarget))
                        {
                            File.Delete(deleteTarget);
                        }
                    }

                    //Delete the file list
                    File.Delete(deleteList);

                }

                //Go through each file in the directory, adding it to the list.  Any subdirectories should also be included.
                string[] fileList = Directory.GetFiles(tempDir, "*", SearchOption.AllDirectories);

                foreach (var file in fileList)
                {
                    //The target directory for the file is computed when going through each file..
                    string targetFile = targetDir + file.Replace(tempDir, "");

                    if (Path.GetFileName(targetFile) == programFileName)
                    {
                        targetFile = targetFile.Insert(targetFile.LastIndexOf('.'), "_Upd");
                    }
                    //If the target directory doesn't exist, it will be created.  This should only happen with new directories.
                    if (!Directory.Exists(Path.GetDirectoryName(targetFile)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(targetFile));
                    }

                    //Copy the file from the temp directory to the target directory, overwriting any files that are there so we don't have an error.
                    File.Copy(file, targetFile, true);
                }


                string targetProgramFile = String.Format(@"{0}\{1}", targetDir, programFileName);

                string updateProcessFile = targetProgramFile.Insert(targetProgramFile.LastIndexOf('.'), "_Upd");
                string previousVersionFile = targetProgramFile.Insert(targetProgramFile.LastIndexOf('.'), "_Prev");


                if (!File.Exists(updateProcessFile))
                {
                    throw new Exception("The new version was not copied over");
                }

                File.Copy(targetProgramFile, previousVersionFile, true);

                ProcessStartInfo Info = new ProcessStartInfo();
                Info.Arguments = "/C ping 127.0.0.1 -n 4 > Nul & move /Y \"" + updateProcessFile + "\" \"" + targetProgramFile + "\" & start \"\" \"" + targetProgramFile + "\"";
                Info.WindowStyle = ProcessWindowStyle.Hidden;
                
                Info.CreateNoWindow = true;
                Info.FileName = "cmd.exe";
                Process.Start(Info);

            }
            catch (Exception ex)
            {
                errorOccurred = true;
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// This method downloads a zip file from a webserver, copies its contents into a temporary directory, and then triggers a second program to update the program afterwards
        /// </summary>
        private void updateToNewerVersion()
        {
            try
            {

                //Get the executing program name and directory
                string programLocation = Assembly.GetExecutingAssembly().Location;
                string programFileName = Path.GetFileName(programLocation);
                string targetDir = Path.GetDirectoryName(programLocation);

                //Create a temporary directory.  This will allow the program to update the files without any problems.
                string tempDir = Path.GetTempPath() + "tmp_Upd";
                string tempFile = tempDir + "\\FQUL_Update.zip";


                if (System.IO.Directory.Exists(tempDir))
                {
                    System.IO.Directory.Delete(tempDir, true);
                }

                System.IO.Directory.CreateDirectory(tempDir);

                try
                {
                    wc.DownloadFile(updatePackageURL, tempFile);
                }
                catch (WebException we)
                {
                    throw new Exception("There was an error downloading the update.  Please check your internet connection and try again later." + Environment.NewLine + we.Message);
                }

                Tamir.SharpSsh.java.lang.Thread.Sleep(1000);



                //Open a test version of the zip file, just to make sure there are no errors
                try
                {
                    using (Package.Open(tempFile, FileMode.Open, FileAccess.Read))
                    { }
                }
                catch (Exception)
                {
                    Tamir.SharpSsh.java.lang.Thread.Sleep(1000);

                }
                //open the zip file
                using (Package pkg = Package.Open(tempFile, FileMode.Open, FileAccess.Read))
                //Go through each part of the zip files, passing the path to the temp directory
                foreach (PackagePart packagePart in pkg.GetParts())
                    ExtractPart(packagePart, tempDir);

                //Delete the original zip file.
                File.Delete(tempFile);
                

                //Execute the upgrade now that the files are in a temporary directory.
                string executingFile = Assembly.GetExecutingAssembly().Location.Replace(".EXE", ".exe");
                
                runUpdateFromTempDir(tempDir, targetDir, System.IO.Path.GetFileName(executingFile));


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                errorOccurred = true;
            }
        }

        /// <summary>
        /// This command allows the program to cancel the update from happening
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
               {
                   IsVisible = false;
               });
            }
        }

        /// <summary>
        /// This command allows the program to update the program when it is available.
        /// </summary>
        public RelayCommand UpdateProgramCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    CheckingVersion = true;
                    errorOccurred = false;

                    updateToNewerVersion();

                    IsVisible = false;
                    CheckingVersion = false;

                    if (errorOccurred)
                    {
                        CurrentStatus = "Error Updating";
                    }
                    else
                    {
                        //Done, close the current instance of the program.
                        Environment.Exit(0);
                    }
                },
                    () => { return NewVersionAvailable; }
                );
            }
        }
    }
}
