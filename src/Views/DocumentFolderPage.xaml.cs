/*
 * Builds the page's controls, then binds them to a new view model.
 */
using LORRIFEN.ViewModels;

namespace LORRIFEN.Views;

public partial class DocumentFolderPage : ContentPage
{
	public DocumentFolderPage()
	{
		InitializeComponent();
		// Each page instance creates its own view model.
		BindingContext = new DocumentFolderViewModel();
	}

}
