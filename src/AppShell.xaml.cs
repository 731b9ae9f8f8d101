/*
 * Sets up the app's Shell navigation: the constructor maps each page name under Views to its page
 * type so Shell can create that page on navigation, then makes the shell its own binding context.
 * This lets the shell's XAML bind to the logout command, which sends the user to the login route.
 */
using LORRIFEN.Views;
using System.Windows.Input;

namespace LORRIFEN;

public partial class AppShell : Shell
{
    public AppShell()
    {
        // Builds the XAML-declared shell content first, so the routes and binding below apply to
        // an initialized shell.
        InitializeComponent();
        // Each call ties a route string, the page class name, to its type, so
        // GoToAsync(nameof(SomePage)) builds a new instance of that page and pushes it.
        Routing.RegisterRoute(nameof(LoginPage), typeof(LoginPage));
        Routing.RegisterRoute(nameof(PasswordResetPage), typeof(PasswordResetPage));
        Routing.RegisterRoute(nameof(NewsPage), typeof(NewsPage));
        Routing.RegisterRoute(nameof(NewsDetailPage), typeof(NewsDetailPage));
        Routing.RegisterRoute(nameof(SafetyPage), typeof(SafetyPage));
        Routing.RegisterRoute(nameof(SafetyTalkPage), typeof(SafetyTalkPage));
        Routing.RegisterRoute(nameof(SafetyNewsPage), typeof(SafetyNewsPage));
        Routing.RegisterRoute(nameof(SafetyContactsPage), typeof(SafetyContactsPage));
        Routing.RegisterRoute(nameof(ToolboxPage), typeof(ToolboxPage));
        Routing.RegisterRoute(nameof(ToolboxToolsPage), typeof(ToolboxToolsPage));
        Routing.RegisterRoute(nameof(ToolboxMilesToDatePage), typeof(ToolboxMilesToDatePage));
        Routing.RegisterRoute(nameof(ToolboxMilesToDateTractorPage), typeof(ToolboxMilesToDateTractorPage));
        Routing.RegisterRoute(nameof(ToolboxTimeOffPage), typeof(ToolboxTimeOffPage));
        Routing.RegisterRoute(nameof(ToolboxRequestTimeOffPage), typeof(ToolboxRequestTimeOffPage));
        Routing.RegisterRoute(nameof(ToolboxAdvancePage), typeof(ToolboxAdvancePage));
        Routing.RegisterRoute(nameof(ToolboxAdvanceModifyPage), typeof(ToolboxAdvanceModifyPage));
        Routing.RegisterRoute(nameof(HRPage), typeof(HRPage));
        Routing.RegisterRoute(nameof(HRContactsPage), typeof(HRContactsPage));
        Routing.RegisterRoute(nameof(CommonResourcePage), typeof(CommonResourcePage));
        Routing.RegisterRoute(nameof(SettingsPage), typeof(SettingsPage));
        Routing.RegisterRoute(nameof(DocumentFolderPage), typeof(DocumentFolderPage));
        Routing.RegisterRoute(nameof(DocumentPage), typeof(DocumentPage));
        Routing.RegisterRoute(nameof(DocumentRenderPage), typeof(DocumentRenderPage));
        Routing.RegisterRoute(nameof(LinksPage), typeof(LinksPage));
        Routing.RegisterRoute(nameof(CompanyNumbersPage), typeof(CompanyNumbersPage));
        Routing.RegisterRoute(nameof(ChangePasswordPage), typeof(ChangePasswordPage));
        Routing.RegisterRoute(nameof(WifiDoorCodesPage), typeof(WifiDoorCodesPage));
        Routing.RegisterRoute(nameof(ContactLinksPage), typeof(ContactLinksPage));
        Routing.RegisterRoute(nameof(ExecContactPage), typeof(ExecContactPage));
        Routing.RegisterRoute(nameof(LogisitcsContactPage), typeof(LogisitcsContactPage));
        // Binding to itself lets XAML elements find ExecuteLogout without a separate view model.
        BindingContext = this;

    }

    /// <summary>
    /// Being expression-bodied, every read of this property builds a new Command instance.
    /// </summary>
    public ICommand ExecuteLogout => new Command(async () =>
    {
        // Navigates by the route path "main/login" rather than by one of the page names registered
        // above.
        await GoToAsync("main/login");
    });
}
