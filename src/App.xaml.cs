/*
 * Sets up the app at startup: it registers the data stores with DependencyService, gives each
 * missing login and profile preference a default value, and then shows AppShell as the main page.
 */
using Microsoft.Maui.Controls;
using LORRIFEN.Services;

namespace LORRIFEN
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // These registrations happen before MainPage is created, so anything AppShell builds
            // can get these stores from DependencyService.
            DependencyService.Register<NewsDataStore>();
            DependencyService.Register<NewsCategoryDataStore>();
            DependencyService.Register<NewsTagsDataStore>();
            DependencyService.Register<DocumentDataStore>();
            DependencyService.Register<CommonResourceDataStore>();
            DependencyService.Register<WordPressCredentialDataStore>();


            // Each key is written only when it is absent, so values saved on an earlier run are
            // kept. A fresh install gets IsLoggedIn as the string "False" and empty strings for
            // the other keys.
            if (!Preferences.ContainsKey("IsLoggedIn"))
            {
                Preferences.Set("IsLoggedIn", false.ToString());
            }

            if (!Preferences.ContainsKey("Token"))
            {
                Preferences.Set("Token", "");
            }

            if (!Preferences.ContainsKey("UserID"))
            {
                Preferences.Set("UserID", "");
            }
            if (!Preferences.ContainsKey("Username"))
            {
                Preferences.Set("Username", "");
            }
            if (!Preferences.ContainsKey("EmpID"))
            {
                Preferences.Set("EmpID", "");
            }
            if (!Preferences.ContainsKey("DriverID"))
            {
                Preferences.Set("DriverID", "");
            }
            if (!Preferences.ContainsKey("Company"))
            {
                Preferences.Set("Company", "");
            }
            if (!Preferences.ContainsKey("Roles"))
            {
                Preferences.Set("Roles", "");
            }

            // The shell is created last, so every preference key above already exists when its
            // pages read them.
            MainPage = new AppShell();
        }
    }
}
