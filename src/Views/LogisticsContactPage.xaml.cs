/*
 * Builds this page's XAML controls, then binds them to a new view model instance.
 */
namespace LORRIFEN.Views;

public partial class LogisitcsContactPage : ContentPage
    {
    public LogisitcsContactPage()
        {
        InitializeComponent();
        BindingContext = new ViewModels.LogisiticsContactViewModel();
        }
    }
