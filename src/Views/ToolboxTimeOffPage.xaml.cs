/*
 * Page that loads its XAML layout and binds it to a time-off view model.
 */
using System.Diagnostics.CodeAnalysis;

namespace LORRIFEN.Views;

public partial class ToolboxTimeOffPage : ContentPage
{
    public ToolboxTimeOffPage()
    {
        InitializeComponent();

        // Each page instance creates its own new view model.
        BindingContext = new ViewModels.ToolboxTimeOffViewModel();
    }
}
