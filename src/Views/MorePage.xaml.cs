/*
 * Loads the page's XAML, then binds it to a new MoreViewModel created with each page.
 */
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class MorePage : ContentPage
{
	public MorePage()
	{
		InitializeComponent();
		BindingContext = new MoreViewModel();
	}
}
