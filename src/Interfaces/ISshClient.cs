/*
 * Declares what a client for a remote host offers: connecting and closing, copying files in both
 * directions, checks on paths and sizes, a working directory, file previews and running commands.
 */
using System.Collections.Generic;

namespace File_Query_Unix_Launcher.Interfaces
{
    public interface ISshClient
    {
        bool Connected { get; }
        void Close();
        void Connect();
        void Reconnect();
        void CopyFromServer(string serverPath, string localPath);
        void CopyToServer(string localPath, string serverPath);
        bool DirectoryExists(string path);
        void Dispose();
        bool FileExists(string path);
        long FileSize(string path);
        string GetCurrentDirectory();
        /// <summary>
        /// Both lists come back through out parameters, so one call gives directories and files
        /// separately.
        /// </summary>
        void GetCurrentDirectoryListing(out List<string> directories, out List<string> files);
        string GetFilePreview(string path, int numOfLines);
        string Host { get; }
        string InitialPrompt { get; set; }
        bool PathExists(string path);
        string RunCommand(string command);
        void SetCurrentDirectory(string path);
        string User { get; }
    }
}
