/*
 * Builds the page from its XAML markup, then binds it to a new ContactLinksViewModel.
 */
using Microsoft.Maui.Controls;
using LORRIFEN.ViewModels;


namespace LORRIFEN.Views;

public partial class ContactLinksPage : ContentPage
{
	public ContactLinksPage()
	{
		InitializeComponent();
        BindingContext = new ContactLinksViewModel();
    }
}
