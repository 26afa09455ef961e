/*
 * Drives one interactive SSH shell through SharpSsh and turns it into request and response calls.
 * Connect waits for the login prompt, then sets the remote PS1 to a fixed marker so later commands
 * can be read up to that marker; RunCommand writes a line, reads to the marker through
 * WriteAndExpect, and strips the echoed command and marker from the reply. The file-system queries
 * build test, ls, head and cd command lines on top of RunCommand, quoting paths with
 * EscapeForDoubleQuotes. File copies open separate SCP sessions with the shell's credentials. When
 * DisplayCommands is set, exchanges are appended to a commands log in the temp folder, with the
 * writer opened and closed around each call.
 */
using File_Query_Unix_Launcher.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tamir.SharpSsh;

namespace File_Query_Unix_Launcher.Model {
    public class SshClient : IDisposable, ISshClient {
        /// <summary>
        /// EXPECT_PATTERN is what Expect waits for once PS1 is set, and PROMPT_PATTERN is the text
        /// sent as PS1 and later stripped from replies, so the two must stay in step.
        /// </summary>
        private static string EXPECT_PATTERN = "F1leQueryPr0mpt$";
        private static string PROMPT_PATTERN = "F1leQueryPr0mpt";

        private SshShell shell;
        private int port;

        private string initialPrompt = "";
        private bool displayCommands = false;
        private string loggingPath;
        /// <summary>
        /// Opened with File.AppendText for each logged exchange and closed at its end, so the log
        /// file is not held open between calls; it is only assigned while DisplayCommands is on.
        /// </summary>
        private StreamWriter logWriter;

        public bool Connected {
            get {
                return this.shell.Connected;
            }
        }

        public bool DisplayCommands {
            get {
                return this.displayCommands;
            }
            set {
                this.displayCommands = value;
            }
        }

        public string Host {
            get {
                return this.shell.Host;
            }
        }

        public string InitialPrompt {
            get {
                return initialPrompt;
            }
            set {
                initialPrompt = value;
            }
        }

        public string User {
            get {
                return this.shell.Username;
            }
        }

        public SshClient(string host, string user, string password)
            : this(host, user, password, 22) {
        }

        public SshClient(string host, string user, string password, int port) {
            this.shell = new SshShell(host, user, password);
            this.port = port;
            // The log lives at <temp>\FQUL\commands.log; the folder is created up front so later
            // appends do not fail on a missing directory.
            this.loggingPath = Path.GetTempPath() + "\\FQUL\\commands.log";
            if (!Directory.Exists(Path.GetDirectoryName(this.loggingPath))) {
                Directory.CreateDirectory(Path.GetDirectoryName(this.loggingPath));
            }
        }

        /// <summary>
        /// The finalizer closes the shell as well, so a client dropped without Dispose still ends
        /// its session when it is collected.
        /// </summary>
        ~SshClient() {
            this.Close();
        }

        public void Close() {
            this.shell.Close();
        }

        public void Connect() {
            this.shell.Connect(this.port);
            this.shell.RemoveTerminalEmulationCharacters = true;
            // Before PS1 is changed the shell's prompt is unknown, so the caller's InitialPrompt
            // is waited for; an empty one falls back to the pattern '.', which lets any output end
            // the wait.
            this.shell.ExpectPattern = this.initialPrompt == "" ? "." : this.initialPrompt;
            var result = this.shell.Expect();
            if (this.displayCommands) {
                this.logWriter = File.AppendText(this.loggingPath);
                this.logWriter.WriteLine("Initial Response: " + result);
            }
            this.shell.ExpectPattern = EXPECT_PATTERN;
            // Setting PS1 to the marker makes every later prompt end with it, which is what
            // RunCommand reads up to.
            result = this.WriteAndExpect("PS1=" + PROMPT_PATTERN);
            if (this.displayCommands) {
                this.logWriter.WriteLine("Send: PS1=" + PROMPT_PATTERN);
                this.logWriter.WriteLine("Receive: " + result);
                this.logWriter.WriteLine();
                this.logWriter.Close();
            }
            // The echoed "PS1=..." line itself contains the marker, so the first Expect may stop
            // at the echo; in that case a second Expect reads on to the real new prompt.
            if (result.Trim().EndsWith("PS1=" + PROMPT_PATTERN)) {
                result = this.shell.Expect();
                // This line writes to the log whether or not DisplayCommands is set.
                File.AppendAllText(this.loggingPath, "Second Expect: " + result);
            }
            // Two pwd round trips run through RunCommand with the new prompt in place, and their
            // results are discarded.
            this.RunCommand("pwd");
            this.RunCommand("pwd");
        }

        /// <summary>
        /// Closes the current shell and repeats the whole Connect sequence, including the PS1
        /// change, on the same SshShell object.
        /// </summary>
        public void Reconnect() {
            this.shell.Close();
            this.Connect();
        }

        public void CopyFromServer(string serverPath, string localPath) {
            Scp scp = null;
            try {
                // Each copy opens its own SCP session with the shell's host, user and password;
                // the finally closes it even when Connect or the transfer throws.
                scp = new Scp(this.shell.Host, this.shell.Username, this.shell.Password);
                scp.Connect();
                scp.From(serverPath, localPath);
            }
            finally {
                if (scp != null) {
                    scp.Close();
                }
            }
        }

        public void CopyToServer(string localPath, string serverPath) {
            Scp scp = null;
            try {
                scp = new Scp(this.shell.Host, this.shell.Username, this.shell.Password);
                scp.Connect();
                scp.To(localPath, serverPath);
            }
            finally {
                if (scp != null) {
                    scp.Close();
                }
            }
        }

        public bool DirectoryExists(string path) {
            // "&& echo $?" prints 0 only when the test succeeds; on failure nothing is printed,
            // RunCommand returns "" and the method returns false.
            var result = this.RunCommand("[ -d \"" + EscapeForDoubleQuotes(path) + "\" ] && echo $?");
            return result == "0";
        }

        public void Dispose() {
            this.Close();
        }

        public bool FileExists(string path) {
            // Same pattern as DirectoryExists, but -f is true only for regular files.
            var result = this.RunCommand("[ -f \"" + EscapeForDoubleQuotes(path) + "\" ] && echo $?");
            return result == "0";
        }

        public long FileSize(string path) {
            if (!this.FileExists(path)) {
                throw new System.IO.FileNotFoundException("The file '" + path + "' was not found.");
            }
            // Column 5 of ls -la output is the size in bytes: for "-rw-r--r-- 1 u g 1234 ..." awk
            // prints 1234. A non-numeric reply makes Convert.ToInt64 throw FormatException.
            var result = this.RunCommand("ls -la \"" + EscapeForDoubleQuotes(path) + "\" | awk '{ print $5 }'");
            return Convert.ToInt64(result);
        }

        public string GetCurrentDirectory() {
            return this.RunCommand("pwd");
        }

        public void GetCurrentDirectoryListing(out List<string> directories, out List<string> files) {
            // -p adds "/" to folder names and -1 puts one entry on each line; piped to cat, ls
            // writes no terminal, so names come as they are, unquoted. Both lists are sorted
            // without regard to case.
            var result = this.RunCommand("ls -p1 | cat");
            // An empty reply would split into one empty name; this branch returns two empty lists
            // instead.
            if (result != "") {
                var lines = result.Split('\n');
                directories = lines
                    .Where(l => l.EndsWith("/"))
                    .Select(l => l.TrimEnd('/'))
                    .OrderBy(f => f.ToUpper())
                    .ToList();
                files = lines
                    .Where(l => !l.EndsWith("/"))
                    .OrderBy(f => f.ToUpper())
                    .ToList();
            }
            else {
                directories = new List<string>();
                files = new List<string>();
            }
        }

        public string GetFilePreview(string path, int numOfLines) {
            if (!this.FileExists(path)) {
                throw new System.IO.FileNotFoundException("The file '" + path + "' was not found.");
            }
            // For numOfLines 20 and the path /tmp/a b the command becomes head -n20 "/tmp/a b".
            var command = String.Format("head -n{0} \"{1}\"", numOfLines, EscapeForDoubleQuotes(path));
            return this.RunCommand(command);
        }

        public bool PathExists(string path) {
            // test -e is true for any existing path, whether file, directory or anything else.
            var result = this.RunCommand("test -e \"" + EscapeForDoubleQuotes(path) + "\" && echo $?");
            return result == "0";
        }

        public string RunCommand(string command) {
            // Checked before logging, so a dead connection never opens the log writer.
            if (!this.shell.Connected) {
                throw new NotConnectedException("Not connected in RunCommand: " + command);
            }
            if (this.displayCommands) {
                this.logWriter = File.AppendText(this.loggingPath);
                this.logWriter.WriteLine("Send: " + command);
            }
            var result = this.WriteAndExpect(command);
            if (this.displayCommands) {
                this.logWriter.WriteLine("Receive: " + result);
            }
            // The reply starts with the shell's echo of the command line, so everything up to and
            // including the first newline is dropped. Example: "pwd\n/home/u\n" plus the marker
            // becomes "/home/u\n" plus the marker, and the next step removes the marker and the
            // trailing newline to give "/home/u".
            result = result.Substring(result.IndexOf('\n') + 1);
            if (result.Contains('\n')) {
                result = result.Replace(PROMPT_PATTERN, "").TrimEnd(new char[] { '\n' });
            }
            else {
                // With no newline left, only the prompt remained, so the command printed nothing
                // and the result is empty.
                result = "";
            }
            if (this.displayCommands) {
                this.logWriter.WriteLine("Result: " + result);
                this.logWriter.WriteLine();
                this.logWriter.Close();
            }
            return result;
        }

        public void SetCurrentDirectory(string path) {
            if (!this.DirectoryExists(path)) {
                throw new DirectoryNotFoundException(String.Format("The path '{0}' was not found.", path));
            }
            var result = this.RunCommand(String.Format("cd \"{0}\"", EscapeForDoubleQuotes(path)));
            // cd prints nothing when it succeeds, so any output is taken as the shell's error
            // message and thrown.
            if (result != "") {
                throw new Exception(result);
            }
        }

        /// <summary>
        /// Writes a line to the shell and reads up to the expected pattern, with Unix line ends.
        /// A failed write or read still releases the log file.
        /// </summary>
        private string WriteAndExpect(string line) {
            try {
                this.shell.WriteLine(line);
                return this.shell.Expect().Replace("\r\n", "\n");
            }
            catch {
                if (this.displayCommands) {
                    this.logWriter.Close();
                }
                throw;
            }
        }

        private static string EscapeForDoubleQuotes(string value) {
            if (value == null) {
                return value;
            }
            // Escapes the characters that stay special inside a double-quoted shell string;
            // backslash goes first so the backslashes added for the others are not doubled.
            // Example: a"b$c becomes a\"b\$c. Null is returned unchanged.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("$", "\\$").Replace("`", "\\`");
        }
    }
}
