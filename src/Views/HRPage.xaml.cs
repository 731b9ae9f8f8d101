/*
 * Loads the page's XAML layout, then binds it to a new HRViewModel for each page instance.
 */
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class HRPage : ContentPage
{
    public HRPage()
    {
        InitializeComponent();
        BindingContext = new HRViewModel();
    }
}
