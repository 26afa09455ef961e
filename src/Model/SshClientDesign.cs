/*
 * ISshClient implementation that contacts no server. Host, user, current directory, file size,
 * preview and listing are fixed literals, and every existence check returns true. Copy, reconnect
 * and set-directory calls do nothing, and RunCommand echoes its input. Only Connect, Close and
 * InitialPrompt keep state, and Dispose simply calls Close.
 */
using System.Collections.Generic;
using System.Linq;
using File_Query_Unix_Launcher.Interfaces;

namespace File_Query_Unix_Launcher.Model
{
  class SshClientDesign : System.IDisposable, ISshClient
  {
    private string initialPrompt = "";
    /// <summary>
    /// Changed only by Connect and Close; Reconnect leaves it untouched.
    /// </summary>
    private bool connected = false;

    public bool Connected
    {
      get { return connected; }
    }

    public void Reconnect()
    {
    }

    public string Host
    {
      get { return "testserver.example"; }
    }

    public string InitialPrompt
    {
      get
      {
        return initialPrompt;
      }

      set
      {
        initialPrompt = value;
      }
    }

    public string User
    {
      get { return "alice"; }
    }

    public SshClientDesign()
    {
    }

    public void Close()
    {
      connected = false;
    }

    public void Connect()
    {
      connected = true;
    }

    public void CopyFromServer(string serverPath, string localPath)
    {
    }

    public void CopyToServer(string localPath, string serverPath)
    {
    }

    public bool DirectoryExists(string path)
    {
      return true;
    }

    public void Dispose()
    {
      Close();
    }

    public bool FileExists(string path)
    {
      return true;
    }

    public long FileSize(string path)
    {
      return 8324;
    }

    public string GetCurrentDirectory()
    {
      return "/home/alice";
    }

    public void GetCurrentDirectoryListing(out List<string> directories, out List<string> files)
    {
      // A trailing '/' marks an entry as a directory for the filtering below.
      List<string> lines = new List<string>()
      {
        "Desktop/",
        "Documents/",
        "Download/",
        "Music/",
        "Pictures/",
        "Contact_List.txt",
        "test file.txt",
        "addresses",
      };

      // Directories lose their slash, and both lists sort by their upper-cased text, so files come
      // out as addresses, Contact_List.txt, test file.txt.
      directories = lines.Where(l => l.EndsWith("/"))
        .Select(l => l.TrimEnd('/'))
        .OrderBy(f => f.ToUpper()).ToList();

      files = lines.Where(l => !l.EndsWith("/")).OrderBy(f => f.ToUpper()).ToList();
    }

    public string GetFilePreview(string path, int numOfLines)
    {
      return "File Preview";
    }

    public bool PathExists(string path)
    {
      return true;
    }

    public string RunCommand(string command)
    {
      return command;
    }

    public void SetCurrentDirectory(string path)
    {
    }
  }
}
