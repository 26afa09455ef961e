/*
 * Checks how LoginViewModel reads saved logins from Settings and when its login command is
 * allowed.
 */
using File_Query_Unix_Launcher.Properties;
using File_Query_Unix_Launcher.ViewModel;
using Xunit;

namespace File_Query_Unix_Launcher.Tests
{
    public class LoginViewModelTests
    {
        public LoginViewModelTests()
        {
            // Parallel comma lists: position 1 of each list (h2, u2, p2) is one saved login. They
            // change only in memory, since Save is not called.
            Settings.Default.Host = "h1,h2";
            Settings.Default.User = "u1,u2";
            Settings.Default.Prompt = "p1,p2";
        }

        [Fact]
        public void SavedLoginsFillTheFormAndAreChosenTogether()
        {
            var login = new LoginViewModel();
            Assert.Equal(new[] { "h1", "h2" }, login.HostList);
            Assert.Equal(("h1", "u1", "p1"), (login.Host, login.User, login.Prompt));

            login.SelectedHostInx = 1;
            Assert.Equal(("u2", "p2"), (login.User, login.Prompt));
        }

        [Fact]
        public void LoginNeedsHostUserAndPassword()
        {
            var login = new LoginViewModel();
            Assert.False(login.LoginCommand.CanExecute(null));

            // Host and user already come from the first saved login, so the password is the only
            // missing field.
            login.Password = "secret";
            Assert.True(login.LoginCommand.CanExecute(null));

            login.Connecting = true;
            Assert.False(login.LoginCommand.CanExecute(null));

            login.Connecting = false;
            login.User = "";
            Assert.False(login.LoginCommand.CanExecute(null));
        }
    }
}
