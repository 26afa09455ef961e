/*
 * Main window view model that shows a logo until a LOGIN message arrives. Then it creates the
 * server navigation view and hides the logo. The two reactions are registered separately on the
 * same object-typed LOGIN token, so one message triggers both. Closing is delegated to the
 * navigation view's own view model, which happens only after a login has created it.
 */
using File_Query_Unix_Launcher.Views;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Reflection;

namespace File_Query_Unix_Launcher.ViewModel
{
  public class MainViewModel : ViewModelBase
  {
    public const string IsLogoVisiblePropertyName = "IsLogoVisible";
    public const string ServerNavigationPropertyName = "ServerNavigation";
    public const string TitlePropertyName = "Title";

    private bool isLogoVisible = true;
    private ServerNavigationView serverNavigation;

    public bool IsLogoVisible
    {
      get
      {
        return isLogoVisible;
      }

      set
      {
        if (isLogoVisible == value)
        {
          return;
        }

        var oldValue = isLogoVisible;
        isLogoVisible = value;
        RaisePropertyChanged(IsLogoVisiblePropertyName, oldValue, value, true);
      }
    }

    public ServerNavigationView ServerNavigation
    {
      get
      {
        return serverNavigation;
      }

      set
      {
        if (serverNavigation == value)
        {
          return;
        }

        var oldValue = serverNavigation;
        serverNavigation = value;
        RaisePropertyChanged(ServerNavigationPropertyName, oldValue, value, true);
      }
    }

    public string Title
    {
      get
      {
        string version =
          Assembly.GetExecutingAssembly().GetName().Version.ToString();

        version = version.Remove(version.LastIndexOf('.'));

        return $"File Query Unix Launcher ({version})";
      }
    }

    public MainViewModel()
    {
      // Each LOGIN message builds a fresh navigation view and replaces any earlier one.
      Messenger.Default.Register<object>(this, "LOGIN", (c) =>
      {
        ServerNavigation = new ServerNavigationView();
      });

      Messenger.Default.Register<object>(this, "LOGIN", (c) =>
      {
        IsLogoVisible = false;
      });
    }

    public RelayCommand CloseCommand
    {
      get
      {
        return new RelayCommand(() =>
        {
          // Before any login there is no navigation view, so the close command does nothing.
          if (serverNavigation != null)
          {
            (serverNavigation.DataContext as ServerNavigationViewModel).CloseCommand.Execute(null);
          }
        });
      }
    }
  }
}
