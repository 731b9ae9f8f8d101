/*
 * Builds the page's XAML view, then binds it to a new NewsViewModel.
 */
using LORRIFEN.Models;
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class NewsPage : ContentPage
{
    private NewsViewModel _model;

    public NewsPage()
    {
        InitializeComponent();
        _model = new NewsViewModel();
        // Set after InitializeComponent, so XAML bindings resolve against this page's own model.
        BindingContext = _model;
    }
}
