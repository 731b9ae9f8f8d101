/*
 * Backs the settings screen with navigation to the password change page and a logout command.
 */
using Newtonsoft.Json.Linq;
using LORRIFEN.Models;
using LORRIFEN.Services;
using LORRIFEN.Views;
using System;
using System.Threading.Tasks;

namespace LORRIFEN.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        public SettingsViewModel()
        {
            Title = "Settings";

            InitializePage();

            NavigateChangePassword = new Command(async () => await Shell.Current.GoToAsync(nameof(ChangePasswordPage)));
            ExecuteLogout = new Command(async () => await this.Logout());
        }

        public Command NavigateChangePassword  { get; set; }
        public Command ExecuteLogout { get; set; }

        private void InitializePage()
        {
            
            
        }

        private async Task Logout()
        { 
            // Clears every stored preference, including the Token that the contact view models
            // read, before leaving the page.
            Preferences.Default.Clear();
            // The // prefix makes this an absolute Shell route, so the login page replaces the
            // current navigation stack.
            await Microsoft.Maui.Controls.Shell.Current.GoToAsync("//login");
            
        }
                        
    }
}
