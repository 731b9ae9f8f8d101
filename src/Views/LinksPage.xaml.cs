/*
 * Builds the page's XAML view and binds it to a new LinksViewModel.
 */
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class LinksPage : ContentPage
{
    public LinksPage()
    {
        InitializeComponent();
        // Each page instance creates its own view model.
        BindingContext = new LinksViewModel();
    }
}
