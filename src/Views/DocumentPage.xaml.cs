/*
 * Page whose constructor loads its XAML, then binds a fresh DocumentViewModel.
 */
namespace LORRIFEN.Views;

using LORRIFEN.ViewModels;

public partial class DocumentPage : ContentPage
{
    public DocumentPage ()
    {
        InitializeComponent ();
        BindingContext = new DocumentViewModel ();
    }
}
