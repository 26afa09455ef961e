/*
 * Drives a browser for a remote Unix host over an ISshClient: it lists the server's current
 * directory, keeps a clickable path breadcrumb and a 100-line preview of the selected file, and
 * runs shell, awk and perl commands against that file. Buttons bind to RelayCommands that either
 * act directly or send a Messenger request for user input; the answers come back on the string
 * tokens registered in the constructor and land in the Exec Commands methods. Those methods
 * validate input, build a command line, run it through the client, write the output into a local
 * temp folder and hand that file to an external viewer executable. selectedListing is the shared
 * state most of them read, and most commands pass bare file names, so they depend on the client's
 * current directory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using File_Query_Unix_Launcher.Model;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using File_Query_Unix_Launcher.Interfaces;


namespace File_Query_Unix_Launcher.ViewModel
{
    public class ServerNavigationViewModel : ViewModelBase
    {
        /// <summary>
        /// Connection shared by every command; the current directory lives in it rather than in
        /// this class, so CurrentDirectory reads and writes go through it.
        /// </summary>
        ISshClient client;
        /// <summary>
        /// tempFolder is fixed by the constructor to the system temp path plus FQUL and receives
        /// the result files; awkCommand is the program name put at the front of each awk command
        /// line.
        /// </summary>
        string tempFolder = "", awkCommand = "awk";
        /// <summary>
        /// First 100 lines of the selected file, filled by the SelectedListing setter; FindDupes
        /// and FreqField search it to guess the delimiter, and GetPreviewLineCount averages its
        /// line lengths.
        /// </summary>
        string filePreview = "";
        /// <summary>
        /// Byte size of the selected file as reported by the client; the directory branch of the
        /// SelectedListing setter resets it to -1.
        /// </summary>
        long fileSize = -1;

        ObservableCollection<DirectoryPart> currentDirectoryParts;
        ObservableCollection<FolderListingItem> folderListing;

        bool isFileSelected;
        /// <summary>
        /// Estimated, not counted: GetPreviewLineCount derives it from the preview and FileSize.
        /// </summary>
        long lineCount;
        FolderListingItem selectedListing;

        #region Commands
        /// <summary>
        /// Each command property builds a new RelayCommand on every read; the CanExecute lambdas
        /// read selectedListing at the moment they are asked.
        /// </summary>
        public RelayCommand CloseCommand
        {
            get
            {
                return new RelayCommand(() => client.Close());
            }
        }

        /// <summary>
        /// Sends the full remote path, current directory plus '/' plus the selected name, on the
        /// DOWNLOADFILE token; like most commands here it is enabled only while a selection exists
        /// and is not a directory.
        /// </summary>
        public RelayCommand DownloadCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send(string.Format("{0}/{1}", CurrentDirectory, selectedListing.Name), "DOWNLOADFILE");
                }, () => selectedListing != null && !selectedListing.IsDirectory);
            }            
        }

        /// <summary>
        /// Asks for a line count through the ENTERTEXT dialog message; the reply token
        /// DOWNLOADPREVIEW is the one the constructor routes to DownloadPreview, with 1000 offered
        /// as the default.
        /// </summary>
        public RelayCommand DownloadPreviewCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TextEntryInfo("# of Lines to Download", "1000", "DOWNLOADPREVIEW"), "ENTERTEXT");
                }, () => selectedListing != null && !selectedListing.IsDirectory);
            }
        }

        /// <summary>
        /// Field spec default 0; FindDupes accepts a comma list such as 1,3 or start:length pairs
        /// such as 0:10.
        /// </summary>
        public RelayCommand FindDupesCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TextEntryInfo("Field #", "0", "FINDDUPES"), "ENTERTEXT");
                }, () => selectedListing != null && !selectedListing.IsDirectory);
            }
        }

        /// <summary>
        /// The reply to this dialog arrives as a FindWhereInfo on the FINDWHERE token, which the
        /// constructor routes to FindWherePerl.
        /// </summary>
        public RelayCommand FindWhereCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send("FINDWHERE", "FINDWHEREDLG");                    
                }, () => selectedListing != null && !selectedListing.IsDirectory);
            }
        }

        public RelayCommand FreqFieldCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TextEntryInfo("Field #", "0", "FREQFIELD"), "ENTERTEXT");
                }, () => selectedListing != null && !selectedListing.IsDirectory);
            }
        }

        /// <summary>
        /// Runs straight away without a prompt, unlike the text-entry commands.
        /// </summary>
        public RelayCommand LineCountCommand
        {
            get
            {
                return new RelayCommand(() => GetLineCount(), () => selectedListing != null && !selectedListing.IsDirectory);
            }
        }

        /// <summary>
        /// Passes '..' straight to the client's SetCurrentDirectory, so resolving the parent is
        /// left to the client.
        /// </summary>
        public RelayCommand MoveUpDirCommand
        {
            get
            {                
                return new RelayCommand(() =>
                {
                    ChangeDirectory("..");
                });
            }            
        }

        public RelayCommand OpenTempFolderCommand
        {
            get
            {
                return new RelayCommand(() => OpenTempFolder());
            }
        }

        public RelayCommand ReconnectCommand
        {
            get
            {
                return new RelayCommand(() => client.Reconnect());
            }
        }

        public RelayCommand RefreshCommand
        {
            get
            {
                return new RelayCommand(() => Refresh());
            }            
        }

        /// <summary>
        /// Not gated on a selection; the entered text is run verbatim by the RUNCOMMAND handler in
        /// the constructor and its output is discarded.
        /// </summary>
        public RelayCommand RunCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TextEntryInfo("Command to run", "", "RUNCOMMAND"), "ENTERTEXT");
                });
            }
        }

        public RelayCommand SetDirectoryCommand
        {
            get
            {                
                return new RelayCommand(() => {
                    Messenger.Default.Send(new TextEntryInfo("New Directory Path", "/", "SETCURDIR"), "ENTERTEXT");
                });
            }
        }

        public RelayCommand SortFileCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send("SORTFILE", "SORTFILEDLG");
                }, () => selectedListing != null && !selectedListing.IsDirectory);
            }
        }

        /// <summary>
        /// Sends only the current remote directory, on the UPLOADFILE token.
        /// </summary>
        public RelayCommand UploadCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send(CurrentDirectory, "UPLOADFILE");
                });
            }
        }

        public RelayCommand ViewEndOfFileCommand
        {
            get
            {
                return new RelayCommand(() => ViewEndOfFile(), () => selectedListing != null && !selectedListing.IsDirectory);            
            }
        }

        public RelayCommand ViewPreviewCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TextEntryInfo("# of Lines to Preview", "1000", "VIEWPREVIEW"), "ENTERTEXT");
                }, () => selectedListing != null && !selectedListing.IsDirectory);
            }
        }

        /// <summary>
        /// The default 1 shows the first 100 lines; ViewSection prints 100 lines starting at the
        /// entered line.
        /// </summary>
        public RelayCommand ViewSectionCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TextEntryInfo("Goto Line # (view 100)", "1", "VIEWSECTION"), "ENTERTEXT");
                }, () => selectedListing != null && !selectedListing.IsDirectory);
            }
        }
        #endregion 
                
        /// <summary>
        /// Prepares the local temp folder, then connects the client if needed before registering
        /// message handlers; property getters such as CurrentDirectory and FolderListing call the
        /// client directly.
        /// </summary>
        public ServerNavigationViewModel(ISshClient client)
        {
            // Path.GetTempPath ends with a separator, so this yields a folder named FQUL directly
            // inside the user's temp directory.
            tempFolder = Path.GetTempPath() + "FQUL";
            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }
            // Removes result files left from an earlier run but keeps .log files.
            ClearTempDir(true);

            this.client = client;
            if (!this.client.Connected)
            {
                this.client.Connect();
            }

            // Each token here pairs with the third argument of a TextEntryInfo or a dialog message
            // sent by the commands above; REFRESHCURDIR accepts any payload and only reloads the
            // listing.
            Messenger.Default.Register<string>(this, "SETCURDIR", p => CurrentDirectory = p);
            Messenger.Default.Register<string>(this, "VIEWPREVIEW", p => ViewPreview(p));
            Messenger.Default.Register<string>(this, "FINDDUPES", p => FindDupes(p));
            Messenger.Default.Register<FindWhereInfo>(this, "FINDWHERE", p => FindWherePerl(p));
            Messenger.Default.Register<string>(this, "FREQFIELD", p => FreqField(p));
            Messenger.Default.Register<string>(this, "VIEWSECTION", p => ViewSection(p));
            Messenger.Default.Register<string>(this, "OPENINFILEQUERY", p => OpenInFileQuery(p));
            Messenger.Default.Register<object>(this, "REFRESHCURDIR", p => Refresh());
            Messenger.Default.Register<string>(this, "RUNCOMMAND", p => this.client.RunCommand(p));
            Messenger.Default.Register<string>(this, "DOWNLOADPREVIEW", p => DownloadPreview(p));
            Messenger.Default.Register<SortFileInfo>(this, "SORTFILE", p => SortFile(p));
        }

        /// <summary>
        /// Deletes every file in the temp folder, logs included, before the base cleanup runs.
        /// </summary>
        public override void Cleanup()
        {
            ClearTempDir(false);            
            base.Cleanup();
        }

        /// <summary>
        /// Deletes top-level files only; subfolders of the temp folder are left alone. With
        /// keepLogFile true, files whose path ends in .log survive, so ClearTempDir(true) keeps
        /// logs and ClearTempDir(false) removes everything.
        /// </summary>
        void ClearTempDir(bool keepLogFile = false)
        {
            foreach (var f in Directory.GetFiles(tempFolder))
            {
                if (!keepLogFile || !f.EndsWith(".log"))
                {
                    File.Delete(f);
                }                
            }
        }

        /// <summary>
        /// Estimates total lines as FileSize divided by the average preview line length, counting
        /// one byte per newline. Example: preview "ab\ncd\n" splits into "ab", "cd" and "", giving
        /// 3+3+1 = 7, average 7/3 = 2 by integer division, so a 600-byte file reports 300 lines.
        /// Split returns at least one piece and every piece adds at least 1, so the average is
        /// never zero.
        /// </summary>
        int GetPreviewLineCount()
        {
            string[] lines = FilePreview.Split('\n');
            int sizeSum = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                sizeSum += lines[i].Length + 1;
            }

            int avgSize = sizeSum / lines.Length;

            return (int)(FileSize / avgSize);
        }

        /// <summary>
        /// Wraps a value in single quotes for a POSIX shell, closing and reopening the quote around
        /// each embedded quote: a'b becomes 'a'\''b'. Null is treated as an empty value and yields
        /// a bare pair of quotes.
        /// </summary>
        static string QuoteForShell(string value)
        {
            return "'" + (value ?? "").Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// Rebuilds the breadcrumb from CurrentDirectory: a root entry, then one entry per path
        /// segment carrying its cumulative path and depth. For /home/user/data the entries are /,
        /// home (/home, 1), user (/home/user, 2) and data (/home/user/data, 3). The last entry, the
        /// current directory itself, is made unselectable.
        /// </summary>
        void SetCurrentDirectoryParts()
        {
            // Trimming both ends collapses leading and trailing slashes, so / and // both reach
            // the root case below.
            string trimmedPath = CurrentDirectory.Trim('/');
            
            currentDirectoryParts.Clear();
            currentDirectoryParts.Add(new DirectoryPart("/", "/", 0, true));

            // At the root the single / entry is the current directory and so cannot be selected.
            if (trimmedPath == "")
            {
                currentDirectoryParts[0].CanSelect = false;
                return;
            }

            string[] dirParts = trimmedPath.Split('/');

            string path = "";
            for (int i = 0; i < dirParts.Length; i++)
            {
                path += "/" + dirParts[i];
                currentDirectoryParts.Add(new DirectoryPart(dirParts[i], path, i + 1, true));
            }

            currentDirectoryParts[currentDirectoryParts.Count - 1].CanSelect = false;            
        }

        #region Exec Commands
        /// <summary>
        /// Goes through the CurrentDirectory setter, so the breadcrumb, listing and selection all
        /// update.
        /// </summary>
        public void ChangeDirectory(string path)
        {
            CurrentDirectory = path;
        }

        /// <summary>
        /// Makes a head -n copy of the selected file on the server beside it, downloads that copy
        /// into the temp folder and deletes the server copy in the download callback. Example:
        /// data.txt with 500 gives data.txt_500.
        /// </summary>
        public void DownloadPreview(string lineCount)
        {
            // Only validates; the original string, not a parsed number, is inserted into the head
            // command.
            try { Convert.ToInt32(lineCount); }
            catch (Exception) { MessageBox.Show("Invalid number of lines: " + lineCount); return; }

            string newFileName = string.Format("{0}_{1}", selectedListing.Name, lineCount);

            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to preview is selected.", selectedListing.Name));
                return;
            }

            // Refuses rather than overwrite an existing server file, since the callback below
            // would also delete it.
            if (client.FileExists(newFileName))
            {
                MessageBox.Show(string.Format("The file '{0}' already exists.", newFileName));
                return;
            }

            client.RunCommand(string.Format("head -n{0} {1}>{2}", lineCount, QuoteForShell(SelectedListing.Name), QuoteForShell(newFileName)));


            string newFilePath = string.Format("{0}/{1}", CurrentDirectory, newFileName);
            string downloadFolder = Path.GetTempPath() + "\\FQUL";
            // The text after the last '/' is newFileName again, used as the local file name.
            string dlFileName = newFilePath.Substring(newFilePath.LastIndexOf('/') + 1);
            string downloadPath = string.Format("{0}\\{1}", downloadFolder, dlFileName);

            // The removal of the server copy lives in the callback passed to Download, so it
            // happens only when the transfer invokes it.
            ViewModelLocator.TransferFileStatic.Download(newFilePath, downloadPath, () =>
            {                
                client.RunCommand("rm " + QuoteForShell(newFileName));                
            });
        }

        /// <summary>
        /// Counts repeated values of one or more fields in a single perl pass and opens the values
        /// seen more than once. The delimiter is guessed from the preview, checked in the order Ç,
        /// pipe, tab, falling back to comma.
        /// </summary>
        public void FindDupes(string fieldNum)
        {
            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to preview is selected.", selectedListing.Name));
                return;
            }

            string delimiter = ",";
            if (filePreview.IndexOf('Ç') >= 0)
            {
                delimiter = "Ç";
            }
            else if (filePreview.IndexOf('|') >= 0)
            {
                // The pipe is escaped because it goes into a perl split regex, where a bare |
                // means alternation.
                delimiter = @"\|";
            }
            else if (filePreview.IndexOf('\t') >= 0)
            {
                delimiter = @"\t";
            }

            // Entries without a colon are zero-based perl array indexes; entries written
            // start:length feed substr, which is also zero-based. Once any entry has a colon,
            // useFixed switches every entry to substr.
            string[] fieldNumbers = fieldNum.Split(',');
            int[] delimiterFields = new int[fieldNumbers.Length];
            int[] fieldStart = new int[fieldNumbers.Length];
            int[] fieldLength = new int[fieldNumbers.Length];
            // Largest delimited index, used to bound the split below.
            int highNum = 0;
            bool useFixed = false;
            try
            {                                
                for (int i = 0; i < fieldNumbers.Length; i++)
                {
                    if (fieldNumbers[i].Contains(":"))
                    {
                        string[] fixnum = fieldNumbers[i].Split(':');
                        fieldStart[i] = Convert.ToInt32(fixnum[0]);
                        fieldLength[i] = Convert.ToInt32(fixnum[1]);
                        useFixed = true;
                    }
                    else
                    {
                        delimiterFields[i] = Convert.ToInt32(fieldNumbers[i]);
                        if (delimiterFields[i] > highNum)
                        {
                            highNum = delimiterFields[i];
                        }
                    }                    
                }
            }
            catch (Exception) { MessageBox.Show("Invalid field number: " + fieldNum); return; }            
                        
            StringBuilder sb = new StringBuilder(512);

            // The END block is emitted first but perl runs it after the last line: for each entry
            // it prints a FIELD_<spec>|COUNT header, then each sorted key whose count exceeds 1 as
            // key|count, then two blank lines.
            sb.Append("perl -ne '");
            sb.Append("END {");
            for (int i = 0; i < delimiterFields.Length; i++)
            {
                sb.Append(string.Format("print \"FIELD_{0}\\|COUNT\\n\";", fieldNumbers[i]));
                sb.Append(string.Format("foreach $key (sort keys %values{0}) {{", i));                
                sb.Append(string.Format("print $key.\"\\|\".$values{0}{{$key}}.\"\\n\" if $values{0}{{$key}} > 1;", i));
                sb.Append("}");
                sb.Append("print \"\\n\"; print \"\\n\";");                
            }
            sb.Append("} ");
            sb.Append("chomp;");

            if (!useFixed)
            {
                // Limit highNum + 2 splits off only the fields needed; fields 1,3 give limit 5, so
                // $fields[0] to $fields[3] are separate and the rest of the line stays in
                // $fields[4].
                sb.Append(string.Format("@fields = split(/{0}/, $_, {1});", delimiter, highNum + 2));
            }

            for (int i = 0; i < delimiterFields.Length; i++)
            {
                if (!useFixed)
                {                    
                    // One hash per requested entry, %values0, %values1 and so on, keyed by the
                    // field's text.
                    sb.Append(string.Format("$values{0}{{$fields[{1}]}} += 1;", i, delimiterFields[i]));
                }
                else
                {
                    sb.Append(string.Format("$values{0}{{substr($_,{1},{2})}} += 1;", i, fieldStart[i], fieldLength[i]));
                }
            }            

            sb.Append(string.Format("' {0}", QuoteForShell(selectedListing.Name)));

            string fileHead = "";

            // The work action stores the command output in fileHead and the completion action
            // reads it, so the completion relies on RunQuery calling them in that order.
            ViewModelLocator.QueryStatusStatic.RunQuery("Finding Duplicate Values...", () =>
            {
                fileHead = client.RunCommand(sb.ToString());
            }, () =>
            {
                // Picks a free name: data.txt.rslt, else data.txt.rslt1, data.txt.rslt2 and so on,
                // so earlier results are not overwritten.
                string fileName = tempFolder + '\\' + selectedListing.Name + ".rslt";
                if (File.Exists(fileName))
                {
                    int i = 1;
                    while (File.Exists(fileName + i.ToString()))
                    {
                        i++;
                    }
                    fileName = fileName + i.ToString();
                }

                File.WriteAllText(fileName, fileHead, Encoding.Default);

                // Quoted so a temp path with spaces reaches the viewer as one argument.
                OpenInFileQuery('"' + fileName + '"');
            });
        }

        /// <summary>
        /// Find the lines in a file that meet the conditions specified in the whereClause. This uses awk.
        /// </summary>
        /// <param name="whereClause">The where clause with what to search for</param>
        public void FindWhere(FindWhereInfo whereClause)
        {
            // Delimited searches are handed to the perl version, so everything below runs for
            // fixed-width searches.
            if (whereClause.IsDelimited)
            {
                FindWherePerl(whereClause);
                return;
            }

            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to preview is selected.", selectedListing.Name));
                return;
            }

            // A delimiter typed as T means tab; the escaped form is what awk -F expects.
            string delimiter = whereClause.Delimiter.Replace("T", "\\t");

            int startFixed = 0, fieldLen = 0, maxLines = 0, fieldNum = 0;

            int startFixed2 = -1, fieldLen2 = -1;
            int startFixed3 = -1, fieldLen3 = -1;

            int fieldNum2 = -1, fieldNum3 = -1;

            try
            {
                startFixed = Convert.ToInt32(whereClause.FieldStart);
                fieldLen = Convert.ToInt32(whereClause.FieldLength);

                // awk numbers fields from $1, so the zero-based entry is shifted by one; fixed
                // start positions stay as entered because awk substr counts from 1.
                fieldNum = Convert.ToInt32(whereClause.FieldIndex) + 1;

                maxLines = Convert.ToInt32(whereClause.MaxResults);

                // An empty optional entry keeps -1, which the includeP2 and includeP3 tests read
                // as not requested.
                if (whereClause.FieldStart2 != "")
                {
                    startFixed2 = Convert.ToInt32(whereClause.FieldStart2);
                }

                if (whereClause.FieldLength2 != "")
                {
                    fieldLen2 = Convert.ToInt32(whereClause.FieldLength2);
                }

                if (whereClause.FieldIndex2 != "")
                {
                    fieldNum2 = Convert.ToInt32(whereClause.FieldIndex2) + 1;
                }

                if (whereClause.FieldStart3 != "")
                {
                    startFixed3 = Convert.ToInt32(whereClause.FieldStart3);
                }

                if (whereClause.FieldLength3 != "")
                {
                    fieldLen3 = Convert.ToInt32(whereClause.FieldLength3);
                }

                if (whereClause.FieldIndex3 != "")
                {
                    fieldNum3 = Convert.ToInt32(whereClause.FieldIndex3) + 1;
                }
            }
            catch (Exception)
            {                
                MessageBox.Show("Invalid field number: " + fieldNum);
                return;
            }

            string awkQueryFields = "";
            bool includeP2 = ((!whereClause.IsDelimited && startFixed2 >= 0) || (whereClause.IsDelimited && fieldNum2 >= 0));
            bool includeP3 = ((!whereClause.IsDelimited && startFixed3 >= 0) || (whereClause.IsDelimited && fieldNum3 >= 0));
            // With one condition, each comma-separated value becomes its own awk rule; all rules
            // share counter c, so output stops after maxLines printed lines in total. Example for
            // start 5, length 3, value ABC, max 100: substr($0,5,3)~/^ABC[ ]*$/ {c++;print; if
            // (c==100) exit;};
            if (!includeP2 && !includeP3)
            {                
                // Backslashes are doubled so they survive as literals inside the awk regex; the
                // values are otherwise regex text, and [ ]*$ lets trailing padding spaces match.
                string[] matchOptions = whereClause.MatchTo.Replace(@"\", @"\\").Split(',');

                foreach (string matchT in matchOptions)
                {
                    if (!whereClause.IsDelimited)
                    {
                        awkQueryFields += string.Format("substr($0,{0},{1})~/^{2}[ ]*$/ {{c++;print; if (c=={3}) exit;}}; ", startFixed, fieldLen, matchT, maxLines); //outfile lines
                    }
                    else
                    {
                        awkQueryFields += string.Format("${0}~/^{1}[ ]*$/ {{c++;print; if (c=={2}) exit;}}; ", fieldNum, matchT, maxLines); //outfile lines
                    }
                }
            }
            else
            {
                // With two or three conditions the whole MatchTo texts are used without splitting
                // on commas, ANDed in one awk pattern that carries a single print action.
                if (!whereClause.IsDelimited)
                {                    
                    awkQueryFields += string.Format("substr($0,{0},{1})~/^{2}[ ]*$/ && substr($0,{3},{4})~/^{5}[ ]*$/", startFixed, fieldLen, whereClause.MatchTo.Replace(@"\", @"\\"), startFixed2, fieldLen2, whereClause.MatchTo2.Replace(@"\", @"\\"));
                    if (includeP3)
                    {                        
                        awkQueryFields += string.Format(" && substr($0,{0},{1})~/^{2}[ ]*$/", startFixed3, fieldLen3, whereClause.MatchTo3.Replace(@"\", @"\\"));
                    }
                }
                else
                {
                    awkQueryFields += string.Format("${0}~/^{1}[ ]*$/ && ${2}~/^{3}[ ]*$/", fieldNum, whereClause.MatchTo.Replace(@"\", @"\\"), fieldNum2, whereClause.MatchTo2.Replace(@"\", @"\\"));
                    if (includeP3)
                    {                        
                        awkQueryFields += string.Format(" && ${0}~/^{1}[ ]*$/", fieldNum3, whereClause.MatchTo3.Replace(@"\", @"\\"));
                    }
                }                
                awkQueryFields += string.Format(" {{c++;print; if (c=={0}) exit;}}; ", maxLines); //outfile lines  
            }

            string command = "";
            if (!whereClause.IsDelimited)
            {
                // The awk program sits inside single quotes, so only the file name goes through
                // QuoteForShell.
                command = string.Format("{0} '{1}' {2}", awkCommand, awkQueryFields, QuoteForShell(selectedListing.Name));
            }
            else
            {
                command = string.Format("{0} -F\"{1}\" '{2}' {3}", awkCommand, delimiter, awkQueryFields, QuoteForShell(selectedListing.Name));
            }

            string header = "";
            // The file's first line is prepended so the result keeps its header row.
            if (whereClause.HasHeader)
            {
                header = client.GetFilePreview(selectedListing.Name, 1) + "\n";
            }
            string fileHead = "";
            
            ViewModelLocator.QueryStatusStatic.RunQuery("Finding Matching Lines...", () =>
            {
                fileHead = client.RunCommand(command);
            }, () =>
            {
                // Unlike the other searches this always uses name.rslt, and File.WriteAllText
                // replaces an earlier result of that name.
                string fileName = tempFolder + '\\' + selectedListing.Name + ".rslt";
                File.WriteAllText(fileName, header + fileHead, Encoding.Default);

                OpenInFileQuery('"' + fileName + '"');
            });
        }

        /// <summary>
        /// Find the lines in a file that meet the conditions specified in the whereClause. This uses perl.
        /// </summary>
        /// <param name="whereClause">The where clause with what to search for</param>
        public void FindWherePerl(FindWhereInfo whereClause)
        {
            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to preview is selected.", selectedListing.Name));
                return;
            }
            
            // T becomes a tab escape and the pipe is escaped, because the delimiter goes into a
            // perl split regex.
            string delimiter = whereClause.Delimiter.Replace("T", "\\t").Replace("|", "\\|");            
            
            int startFixed = 0, fieldLen = 0, maxLines = 0, fieldNum = 0;            

            int startFixed2 = -1, fieldLen2 = -1;
            int startFixed3 = -1, fieldLen3 = -1;

            int fieldNum2 = -1, fieldNum3 = -1;

            try
            {
                // Start positions are converted from one-based input to perl's
                // zero-based substr. Delimited field indexes are used as entered, since perl
                // arrays are zero-based.
                startFixed = Convert.ToInt32(whereClause.FieldStart) - 1; //Lets not make them start with 0
                fieldLen = Convert.ToInt32(whereClause.FieldLength);

                fieldNum = Convert.ToInt32(whereClause.FieldIndex);

                maxLines = Convert.ToInt32(whereClause.MaxResults);

                if (whereClause.FieldStart2 != "")
                {
                    startFixed2 = Convert.ToInt32(whereClause.FieldStart2) - 1;
                }

                if (whereClause.FieldLength2 != "")
                {
                    fieldLen2 = Convert.ToInt32(whereClause.FieldLength2);
                }

                if (whereClause.FieldIndex2 != "")
                {
                    fieldNum2 = Convert.ToInt32(whereClause.FieldIndex2);
                }

                if (whereClause.FieldStart3 != "")
                {
                    startFixed3 = Convert.ToInt32(whereClause.FieldStart3) - 1;
                }

                if (whereClause.FieldLength3 != "")
                {
                    fieldLen3 = Convert.ToInt32(whereClause.FieldLength3);
                }

                if (whereClause.FieldIndex3 != "")
                {
                    fieldNum3 = Convert.ToInt32(whereClause.FieldIndex3);
                }
            }
            catch (Exception)
            {                
                MessageBox.Show("Invalid field number: " + fieldNum);
                return;
            }
            
            // An optional condition joins only when its kind matches the search: start positions
            // for fixed width, field indexes for delimited.
            bool includeP2 = ((!whereClause.IsDelimited && startFixed2 >= 0) || (whereClause.IsDelimited && fieldNum2 >= 0));
            bool includeP3 = ((!whereClause.IsDelimited && startFixed3 >= 0) || (whereClause.IsDelimited && fieldNum3 >= 0));
                        
            // Every value list has "/" escaped, because the values go into /.../ regexes, the
            // first list also into the pre-filter regex below.
            string[] matchOptions = whereClause.MatchTo.Replace(@"\", @"\\").Replace("/", "\\/").Split(',');
            string[] matchOptions2 = whereClause.MatchTo2.Replace(@"\", @"\\").Replace("/", "\\/").Split(',');
            string[] matchOptions3 = whereClause.MatchTo3.Replace(@"\", @"\\").Replace("/", "\\/").Split(',');
            string perlWhereClause = "";

            // Values pair up by position across the three lists: entry i of each list is ANDed,
            // and the resulting groups are ORed. Example: MatchTo A,B and MatchTo2 X,Y on fields 0
            // and 2 give (($fields[0] eq "A") && ($fields[2] eq "X")) or (($fields[0] eq "B") &&
            // ($fields[2] eq "Y")).
            if (whereClause.IsDelimited)
            {
                for (int i = 0; i < matchOptions.Length; i++)
                {
                    // Delimited fields compare whole strings with eq, so padding spaces count; the
                    // fixed-width branch below uses a regex that ignores trailing spaces.
                    string line = string.Format("($fields[{0}] eq \"{1}\")", fieldNum, matchOptions[i]);                    
                    if (includeP2)
                    {
                        line += string.Format(" && ($fields[{0}] eq \"{1}\")", fieldNum2, matchOptions2[i]);
                    }
                    if (includeP3)
                    {
                        line += string.Format(" && ($fields[{0}] eq \"{1}\")", fieldNum3, matchOptions3[i]);
                    }

                    if (i == 0)
                    {
                        perlWhereClause = string.Format("({0})", line);
                    }
                    else
                    {
                        perlWhereClause += string.Format(" or ({0})", line);
                    }
                }
            }
            else
            {
                for (int i = 0; i < matchOptions.Length; i++)
                {
                    string line = string.Format("(substr($_,{0},{1}) =~ /^{2}[ ]*$/)", startFixed, fieldLen, matchOptions[i]);
                    if (includeP2)
                    {
                        line += string.Format(" && (substr($_,{0},{1}) =~ /^{2}[ ]*$/)", startFixed2, fieldLen2, matchOptions2[i]);
                    }
                    if (includeP3)
                    {
                        line += string.Format(" && (substr($_,{0},{1}) =~ /^{2}[ ]*$/)", startFixed3, fieldLen3, matchOptions3[i]);
                    }

                    if (i == 0)
                    {
                        perlWhereClause = string.Format("({0})", line);
                    }
                    else
                    {
                        perlWhereClause += string.Format(" or ({0})", line);
                    }
                }                
            }

            StringBuilder sb = new StringBuilder(512);

            //outputs type is matching lines
            sb.Append("perl -ne '");            
            // The alternation is unanchored, so any line containing a first-list value anywhere
            // passes on to the exact checks.
            sb.Append(string.Format("next if !/(?:{0})/;", string.Join("|", matchOptions))); //for speed we do grep against the file first
            sb.Append("chomp;");
            if (whereClause.IsDelimited)
            {
                // split without a limit drops trailing empty fields.
                sb.Append(string.Format("@fields = split(/{0}/, $_);", delimiter));
            }
            sb.Append(string.Format("if ({0}) {{", perlWhereClause));                        
            sb.Append("print \"$_\\n\";"); //outfile lines
            // Uses the MaxResults text directly, which has already been checked as a number above;
            // exit stops reading the file at the limit.
            sb.Append(string.Format("if (++$count >= {0}) {{exit;}}", whereClause.MaxResults)); //count the matches            
            sb.Append(string.Format("}}' {0}", QuoteForShell(selectedListing.Name)));

            string header = "";
            if (whereClause.HasHeader)
            {
                header = client.GetFilePreview(selectedListing.Name, 1) + "\n";
            }
            string fileHead = "";
            
            ViewModelLocator.QueryStatusStatic.RunQuery("Finding Matching Lines...", () =>
            {
                fileHead = client.RunCommand(sb.ToString());
            }, () =>
            {
                // Same free-name search as in FindDupes.
                string fileName = tempFolder + '\\' + selectedListing.Name + ".rslt";
                if (File.Exists(fileName))
                {
                    int i = 1;
                    while (File.Exists(fileName + i.ToString()))
                    {
                        i++;
                    }
                    fileName = fileName + i.ToString();
                }                
                File.WriteAllText(fileName, header + fileHead, Encoding.Default);

                OpenInFileQuery('"' + fileName + '"');
            });
        }

        /// <summary>
        /// Counts how often each value of one field occurs using awk, sorts the value|count lines
        /// and opens them under a VALUE|COUNT header. The delimiter guess matches FindDupes except
        /// that the pipe stays unescaped, since a single-character awk -F is taken literally.
        /// </summary>
        public void FreqField(string fieldNum)
        {
            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to preview is selected.", selectedListing.Name));
                return;
            }

            string delimiter = ",";
            if (filePreview.IndexOf('Ç') >= 0)
            {
                delimiter = "Ç";
            }
            else if (filePreview.IndexOf('|') >= 0)
            {
                delimiter = "|";
            }
            else if (filePreview.IndexOf('\t') >= 0)
            {
                delimiter = @"\t";
            }

            int delimiterField = 0, fieldStart = 0, fieldLength = 0;
            bool isFixed = false;
            try
            {
                // A start:length entry is passed to awk substr as typed, which counts from 1.
                if (fieldNum.Contains(":"))
                {
                    string[] fixnum = fieldNum.Split(':');
                    fieldStart = Convert.ToInt32(fixnum[0]);
                    fieldLength = Convert.ToInt32(fixnum[1]);
                    isFixed = true;
                }
                else
                {
                    // Shifted by one because awk's first field is $1; entry 0 selects $1.
                    delimiterField = Convert.ToInt32(fieldNum) + 1;
                }                
            }
            catch (Exception) { MessageBox.Show("Invalid field number: " + fieldNum); return; }

            string command = "";
            if (isFixed)
            {
                // Lines of length 0 or 1 are skipped, and for (b in a) yields keys in no fixed
                // order, hence the pipe through sort.
                command = string.Format("{0} -v P=\"|\" '{{if (length($0) > 1) a[substr($0,{1},{2})]++}} END {{for (b in a) {{printf(\"%s%s%s\\n\",b,P,a[b])}}}}' {3} | sort", awkCommand, fieldStart, fieldLength, QuoteForShell(selectedListing.Name));
            }
            else
            {
                // Argument {3} is the delimiter and {2} the quoted file name, placed out of
                // numeric order in the format string.
                command = string.Format("{0} -F\"{3}\" -v P=\"|\" '{{if (length($0) > 1) a[${1}]++}} END {{for (b in a) {{printf(\"%s%s%s\\n\",b,P,a[b])}}}}' {2} | sort", awkCommand, delimiterField, QuoteForShell(selectedListing.Name), delimiter);
            }

            string fileHead = "";
            string header = "VALUE|COUNT" + "\n";

            ViewModelLocator.QueryStatusStatic.RunQuery("Getting the Frequency of a field...", () =>
            {
                fileHead = client.RunCommand(command);                
            }, () =>
            {
                string fileName = tempFolder + '\\' + selectedListing.Name + ".rslt";
                if (File.Exists(fileName))
                {
                    int i = 1;
                    while (File.Exists(fileName + i.ToString()))
                    {
                        i++;
                    }
                    fileName = fileName + i.ToString();
                }

                File.WriteAllText(fileName, header + fileHead, Encoding.Default);

                OpenInFileQuery('"' + fileName + '"');
            });
        }

        /// <summary>
        /// awk's NR at END is the number of input lines read; that count with its note is shown in
        /// a message box once the query finishes.
        /// </summary>
        public void GetLineCount()
        {
            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to preview is selected.", selectedListing.Name));
                return;
            }
            
            string command = string.Format("{0} 'END {{print NR}}' {1}", awkCommand, QuoteForShell(selectedListing.Name));

            string result = "";

            ViewModelLocator.QueryStatusStatic.RunQuery("Running Line Count...", () =>
            {
                result = client.RunCommand(command) + " (Includes headers and footers.)";
            }, () =>
            {
                MessageBox.Show(result);
            });
        }

        /// <summary>
        /// Looks for the viewer executable at two fixed install paths, in that order, and starts it
        /// with path as its raw argument string; if neither exists it only shows a message. Callers
        /// add the surrounding quotes themselves.
        /// </summary>
        public void OpenInFileQuery(string path)
        {
            string exeLoc;
            if (File.Exists(@"C:\Program Files (x86)\AgileData Software\File Query\File Query.exe"))
            {
                exeLoc = @"C:\Program Files (x86)\AgileData Software\File Query\File Query.exe";
            }
            else if (File.Exists(@"C:\Program Files\BriveNia Software\File Query\File Query.exe"))
            {
                exeLoc = @"C:\Program Files\BriveNia Software\File Query\File Query.exe";
            }
            else
            {
                MessageBox.Show("Could not find File Query.exe");
                return;
            }

            Process pc = new Process();
            pc.StartInfo.FileName = exeLoc;
            pc.StartInfo.Arguments = path;
            pc.Start();
        }

        public void OpenTempFolder()
        {
            // Opens the temp folder in Windows Explorer; the quotes keep a path with spaces whole.
            System.Diagnostics.Process.Start("explorer", string.Format(@"""{0}""", tempFolder));
        }

        /// <summary>
        /// Rebuilds the listing in place, directories first and then files, each group in the order
        /// the client returns; the first argument to FolderListingItem marks directories.
        /// </summary>
        public void Refresh()
        {
            folderListing.Clear();
            
            List<string> dirs, files;            
            client.GetCurrentDirectoryListing(out dirs, out files);

            foreach (string dir in dirs)
            {
                folderListing.Add(new FolderListingItem(true, dir));
            }

            foreach (string file in files)
            {                
                folderListing.Add(new FolderListingItem(false, file));
            }
        }

        /// <summary>
        /// Sorts the selected pipe-delimited file on one field into name_sorted beside it, then
        /// reloads the listing so the new file appears. FieldIndex is zero-based input and sort -k
        /// counts from 1: entry 0 gives -k1,1, and repeating the number keeps the key to that
        /// single field.
        /// </summary>
        public void SortFile(SortFileInfo sfInfo)
        {            
            int fieldNum = 0;
            try { fieldNum = Convert.ToInt32(sfInfo.FieldIndex); fieldNum++; }
            catch (Exception) { MessageBox.Show("Invalid field number: " + sfInfo.FieldIndex); return; }
            
            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to sort is selected.", selectedListing.Name));
                return;
            }

            string outputFile = selectedListing.Name + "_sorted";

            if (client.FileExists(outputFile))
            {
                MessageBox.Show(string.Format("The file '{0}' already exists.", outputFile));
                return;
            }
            
            // The output redirection happens on the server, so the output RunCommand returns is
            // not used.
            string command = string.Format("sort -t '|' -k{1},{1} {0}>{2}", QuoteForShell(selectedListing.Name), fieldNum, QuoteForShell(outputFile));
            client.RunCommand(command);

            Refresh();

            MessageBox.Show(string.Format("The file {0} has been created.", outputFile));
        }

        /// <summary>
        /// Writes the file's first line followed by tail's output, the last ten lines by default,
        /// into name.rslt and opens it.
        /// </summary>
        public void ViewEndOfFile()
        {
            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to preview is selected.", selectedListing.Name));
                return;
            }

            string endOfFilecommand = string.Format("tail {0}", QuoteForShell(selectedListing.Name));
            // The header comes from a separate one-line preview, so it sits above the tail lines
            // even though they are far apart in the file.
            string fileHead = client.GetFilePreview(selectedListing.Name, 1) + "\n";

            string fileHead2 = client.RunCommand(endOfFilecommand);
            string fileName = tempFolder + '\\' + selectedListing.Name + ".rslt";
            File.WriteAllText(fileName, fileHead + fileHead2, Encoding.Default);

            OpenInFileQuery('"' + fileName + '"');
        }

        /// <summary>
        /// Caps the request at 10,000 lines before touching the server, then writes the preview
        /// into a temp file named exactly like the remote file, without .rslt, replacing any
        /// earlier preview of it.
        /// </summary>
        public void ViewPreview(string lineCount)
        {
            int numLines = 0;
            try { numLines = Convert.ToInt32(lineCount); }
            catch (Exception) { MessageBox.Show("Invalid number of lines: " + lineCount); return; }

            if (numLines > 10000)
            {
                MessageBox.Show("The maximum number of lines in a preview is 10,000.  Click the download button to view the entire file.");
                return;
            }
            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to preview is selected.", selectedListing.Name));
                return;
            }

            string preview = client.GetFilePreview(selectedListing.Name, numLines); 

            string fileName = tempFolder + '\\' + selectedListing.Name;
            File.WriteAllText(fileName, preview, Encoding.Default);

            OpenInFileQuery('"' + fileName + '"');
        }

        /// <summary>
        /// Shows 100 lines starting at the entered line number, preceded by the file's first line.
        /// </summary>
        public void ViewSection(string lineNum)
        {
            if (!client.FileExists(selectedListing.Name))
            {
                MessageBox.Show(string.Format("The file '{0}' does not exist.  Make sure the file you want to preview is selected.", selectedListing.Name));
                return;
            }

            int sectNum = 0;
            try { sectNum = Convert.ToInt32(lineNum); }
            catch (Exception) { MessageBox.Show("Invalid line number: " + lineNum); return; }

            string sectionCommand = string.Format("{0} '{{if (++c >= {1}) print; if (c=={2}) exit;}}' {3}", awkCommand, sectNum, sectNum + 99, QuoteForShell(selectedListing.Name)); //outfile 100 lines from linenum
            string fileHead = client.GetFilePreview(selectedListing.Name, 1) + "\n";

            string fileHead2 = client.RunCommand(sectionCommand);
            string fileName = tempFolder + '\\' + selectedListing.Name + ".rslt";
            File.WriteAllText(fileName, fileHead + fileHead2, Encoding.Default);

            OpenInFileQuery('"' + fileName + '"');
        }
        #endregion

        #region Properties
        public const string CurrentDirectoryPropertyName = "CurrentDirectory";        
        public string CurrentDirectory
        {
            get
            {
                // Not cached: every read asks the client, so the value reflects whatever directory
                // the client is in.
                return client.GetCurrentDirectory();
            }

            set
            {
                // On a change the client moves first; if it throws, the message is shown and
                // nothing else updates. Only after success does the breadcrumb rebuild, the
                // listing reload and the selection clear.
                string oldValue = client.GetCurrentDirectory();
                if (oldValue == value)
                {
                    return;
                }

                try
                {
                    client.SetCurrentDirectory(value);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }

                SetCurrentDirectoryParts();                

                Refresh();

                // Clearing the selection empties the preview and disables the file commands, since
                // entries of the old directory no longer apply.
                SelectedListing = null;

                // The true argument makes MvvmLight also broadcast a PropertyChangedMessage
                // through the Messenger.
                RaisePropertyChanged(CurrentDirectoryPropertyName, oldValue, value, true);
            }
        }

        
        public const string CurrentDirectoryPartsPropertyName = "CurrentDirectoryParts";        
        public ObservableCollection<DirectoryPart> CurrentDirectoryParts
        {
            get
            {
                // Created on first read and filled at once, so bindings see the breadcrumb of the
                // directory current at that moment.
                if (currentDirectoryParts == null)
                {
                    currentDirectoryParts = new ObservableCollection<DirectoryPart>();
                    SetCurrentDirectoryParts();                    
                }

                return currentDirectoryParts;
            }            
        }

        public const string FilePreviewPropertyName = "FilePreview";
        public string FilePreview
        {
            get
            {
                return filePreview;
            }

            set
            {
                if (filePreview == value)
                {
                    return;
                }

                string oldValue = filePreview;
                filePreview = value;

                RaisePropertyChanged(FilePreviewPropertyName, oldValue, value, true);
                
            }
        }

        
        public const string FileSizePropertyName = "FileSize";
        public long FileSize
        {
            get
            {
                return fileSize;
            }

            set
            {
                if (fileSize == value)
                {
                    return;
                }

                long oldValue = fileSize;
                fileSize = value;

                RaisePropertyChanged(FileSizePropertyName, oldValue, value, true);
            }
        }

        public const string FolderListingPropertyName = "FolderListing";
        public ObservableCollection<FolderListingItem> FolderListing
        {
            get
            {
                // Created on first read and filled by Refresh, which needs the collection to exist
                // before it clears and adds.
                if (folderListing == null)
                {
                    folderListing = new ObservableCollection<FolderListingItem>();
                    Refresh();
                }

                return folderListing;
            }
        }      
        
        /// <summary>
        /// Read straight from the client, like User and IsConnected; none of them raise change
        /// notifications.
        /// </summary>
        public string Host
        {
            get
            {
                return client.Host;
            }
        }

        public bool IsConnected
        {
            get
            {
                return client.Connected;
            }
        }

        public const string IsFileSelectedPropertyName = "IsFileSelected";
        public bool IsFileSelected
        {
            get
            {
                return isFileSelected;
            }

            // Set by the SelectedListing setter: true only when a file rather than a directory is
            // selected.
            set
            {
                if (isFileSelected == value)
                {
                    return;
                }

                bool oldValue = isFileSelected;
                isFileSelected = value;

                RaisePropertyChanged(IsFileSelectedPropertyName, oldValue, value, true);
            }
        }

        public const string LineCountPropertyName = "LineCount";        
        public long LineCount
        {
            get
            {
                return lineCount;
            }

            set
            {
                if (lineCount == value)
                {
                    return;
                }

                long oldValue = lineCount;
                lineCount = value;

                RaisePropertyChanged(LineCountPropertyName, oldValue, value, true);
            }
        }

        public const string SelectedListingPropertyName = "SelectedListing";
        public FolderListingItem SelectedListing
        {
            get
            {                
                return selectedListing;
            }

            // Choosing a file loads a 100-line preview and the size, then estimates the line
            // count; choosing a directory navigates into it; null clears the preview.
            set
            {
                if (selectedListing == value)
                {
                    return;
                }

                FolderListingItem oldValue = selectedListing;
                selectedListing = value;
                
                if (selectedListing == null)
                {
                    // FileSize keeps its last value here; only the directory branch resets it to
                    // -1.
                    FilePreview = "";
                    IsFileSelected = false;                    
                }
                else if (!selectedListing.IsDirectory)
                {
                    // FilePreview and FileSize must be set before GetPreviewLineCount, which reads
                    // both.
                    FilePreview = client.GetFilePreview(selectedListing.Name, 100);

                    FileSize = client.FileSize(selectedListing.Name);

                    LineCount = GetPreviewLineCount();

                    IsFileSelected = true;                    
                }
                else
                {
                    FilePreview = "";
                    FileSize = -1;
                    
                    // The name is relative, so this enters a subdirectory of the current
                    // directory. When the move succeeds, the CurrentDirectory setter assigns
                    // SelectedListing = null before this setter finishes, so selectedListing is
                    // null afterwards and the directory entry does not stay selected.
                    CurrentDirectory = selectedListing.Name;
                    IsFileSelected = false;                    
                }

                RaisePropertyChanged(SelectedListingPropertyName, oldValue, value, true);
            }
        }

        public string User
        {
            get
            {
                return client.User;
            }
        }
        #endregion
    }
}
