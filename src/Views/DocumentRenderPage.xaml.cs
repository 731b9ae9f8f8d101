/*
 * Builds the page's XAML view, then binds it to a new DocumentRenderViewModel.
 */
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class DocumentRenderPage : ContentPage
{
	public DocumentRenderPage()
	{
		InitializeComponent();
        BindingContext = new DocumentRenderViewModel();
    }
}
