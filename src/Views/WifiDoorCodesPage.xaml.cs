/*
 * Builds the page's XAML layout, then binds it to a new WifiDoorCodesViewModel instance for each
 * page.
 */
namespace LORRIFEN.Views;

using LORRIFEN.ViewModels;

public partial class WifiDoorCodesPage : ContentPage
{
	public WifiDoorCodesPage()
	{
		InitializeComponent();

		BindingContext = new WifiDoorCodesViewModel();
	}
}
