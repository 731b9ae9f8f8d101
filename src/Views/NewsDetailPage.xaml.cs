/*
 * Loads the page's XAML, then binds it to a new NewsItemDetailViewModel created with each page.
 */
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class NewsDetailPage : ContentPage
{
	public NewsDetailPage()
	{
		InitializeComponent();
		BindingContext = new NewsItemDetailViewModel();
	}
}
