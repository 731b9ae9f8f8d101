/*
 * Builds a page that shows each item of a list as a two-column card, with a bold column of five
 * fixed captions on the left and a column of values bound to five item properties on the right.
 * The constructor loads the XAML, makes the view model the binding context and installs a data
 * template built in code. Any exception during that setup goes to debug output instead of being
 * thrown. Colors come from page resources first, then application resources, and value cells
 * follow the light or dark theme.
 */
namespace LORRIFEN.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using LORRIFEN.Models;
using LORRIFEN.ViewModels;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ToolboxPage : ContentPage
{
    private readonly ToolboxViewModel ViewModel;

    /// <summary>
    /// Chains to the main constructor with a new view model.
    /// </summary>
    public ToolboxPage() : this(new ToolboxViewModel())
    {
    }

    public ToolboxPage(ToolboxViewModel viewModel)
    {
        try
        {
            InitializeComponent();

            this.ViewModel = viewModel;
            BindingContext = viewModel;
            // Must follow InitializeComponent, because TrailerListView exists only once the XAML
            // is loaded; the template's factory runs for each displayed item, so every item gets
            // its own grid.
            TrailerListView.ItemTemplate = CreateTrackdownTemplate();
        }
        catch (Exception ex)
        {
            // The exception is swallowed, so the page still gets built, possibly without a binding
            // context or template.
            LogError(ex);
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    private DataTemplate CreateTrackdownTemplate()
    {
        return new DataTemplate(CreateTrackdownItem);
    }

    private Grid CreateTrackdownItem()
    {
        // Rows are 1:1:1:1:2, so in 120 units of height they are 20, 20, 20, 20 and 40. Columns
        // are 1:3.2, so 420 units of width split into 100 and 320.
        var grid = new Grid
        {
            RowSpacing = 0,
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(new GridLength(2, GridUnitType.Star))
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(3.2, GridUnitType.Star))
            }
        };

        grid.Children.Add(CreateHeaderLabel("Order", 0));
        grid.Children.Add(CreateHeaderLabel("Trailer", 1));
        grid.Children.Add(CreateHeaderLabel("ETA", 2));
        grid.Children.Add(CreateHeaderLabel("Location", 3));
        var statusHeader = CreateHeaderLabel("Status", 4);
        // The status header and status value both get a bottom margin of 5, so their row stays
        // aligned and leaves a gap under each card.
        statusHeader.Margin = new Thickness(0, 0, 0, 5);
        grid.Children.Add(statusHeader);

        // Paths resolve against each list item; a missing property leaves the label empty.
        grid.Children.Add(CreateValueLabel("ord_hdrnumber", 0));
        grid.Children.Add(CreateValueLabel("lgh_primary_trailer", 1));
        grid.Children.Add(CreateValueLabel("estimatedTimeOfArrival", 2));
        grid.Children.Add(CreateValueLabel("currentLocation", 3));
        var statusValue = CreateValueLabel("status", 4);
        statusValue.Margin = new Thickness(0, 0, 0, 5);
        grid.Children.Add(statusValue);

        return grid;
    }

    private Label CreateHeaderLabel(string text, int row)
    {
        var label = new Label
        {
            Padding = new Thickness(5, 5, 5, 5),
            BackgroundColor = (Color)LookupResource("Primary"),
            FontAttributes = FontAttributes.Bold,
            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
            Text = text,
            TextColor = Colors.White
        };
        Grid.SetRow(label, row);
        Grid.SetColumn(label, 0);
        return label;
    }

    private Label CreateValueLabel(string path, int row)
    {
        var label = new Label
        {
            Padding = new Thickness(10, 0, 0, 0),
            FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
            VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetRow(label, row);
        Grid.SetColumn(label, 1);
        // The cast throws if the resource is not a Color.
        label.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)LookupResource("LightSecondaryColor"), (Color)LookupResource("DarkSecondaryColor"));
        label.SetBinding(Label.TextProperty, path);
        label.SetAppThemeColor(Label.TextColorProperty, (Color)LookupResource("LightPrimaryColor"), (Color)LookupResource("DarkPrimaryColor"));
        return label;
    }

    private object LookupResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        // The indexer throws if the key is in neither dictionary.
        return Application.Current.Resources[key];
    }

    private static void LogError(Exception ex)
    {
        var errorMessage = $"Error: {ex.Message}\nStackTrace: {ex.StackTrace}";
        System.Diagnostics.Debug.WriteLine(errorMessage);
    }
}
