/*
 * Bindable model for one segment of a directory path: its display name, the full path up to it,
 * its position, and whether it can be chosen. Each setter ignores equal values and otherwise
 * raises a change notification that is also broadcast through the messenger. SetDirectoryCommand
 * sends the full path under the SETCURDIR token, so any recipient registered for that token can
 * switch directories; the command is enabled only while CanSelect is true.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

namespace File_Query_Unix_Launcher.Model
{
  public class DirectoryPart : ViewModelBase
  {
    public const string CanSelectPropertyName = "CanSelect";
    public const string FullPathPropertyName = "FullPath";
    public const string IndexPropertyName = "Index";
    public const string NamePropertyName = "Name";

    private bool canSelect = false;
    public bool CanSelect
    {
      get
      {
        return canSelect;
      }

      set
      {
        if (canSelect == value)
        {
          return;
        }

        var oldValue = canSelect;
        canSelect = value;
        RaisePropertyChanged(CanSelectPropertyName, oldValue, value, true);
      }
    }

    private string fullPath = "";
    public string FullPath
    {
      get
      {
        return fullPath;
      }

      set
      {
        if (fullPath == value)
        {
          return;
        }

        var oldValue = fullPath;
        fullPath = value;
        RaisePropertyChanged(FullPathPropertyName, oldValue, value, true);
      }
    }

    /// <summary>
    /// Stays -1 until the constructor assigns a position.
    /// </summary>
    private int index = -1;
    public int Index
    {
      get
      {
        return index;
      }

      set
      {
        if (index == value)
        {
          return;
        }

        var oldValue = index;
        index = value;
        RaisePropertyChanged(IndexPropertyName, oldValue, value, true);
      }
    }

    private string name = "";
    public string Name
    {
      get
      {
        return name;
      }

      set
      {
        if (name == value)
        {
          return;
        }

        var oldValue = name;
        name = value;
        RaisePropertyChanged(NamePropertyName, oldValue, value, true);
      }
    }
    
    /// <summary>
    /// Values go through the properties, so only those differing from the field defaults raise
    /// notifications; a false canSelect, for example, raises nothing.
    /// </summary>
    public DirectoryPart(string name, string fullPath, int index, bool canSelect)
    {
      Name = name;
      FullPath = fullPath;
      Index = index;
      CanSelect = canSelect;
    }

    public override string ToString()
    {
      return Name;
    }

    /// <summary>
    /// A new command is built on every get, and its CanExecute reads CanSelect each time it is
    /// queried. The action sends the backing field, which matches FullPath.
    /// </summary>
    public RelayCommand SetDirectoryCommand
    {
      get
      {
        return new RelayCommand(() => { Messenger.Default.Send(fullPath, "SETCURDIR"); },
            () => CanSelect);
      }
    }
  }
}
