/*
 * Builds the page from markup and binds it to a new SafetyTalkViewModel.
 */
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class SafetyTalkPage : ContentPage
{
	public SafetyTalkPage()
	{
		InitializeComponent();
		 BindingContext = new SafetyTalkViewModel();
    }
}
