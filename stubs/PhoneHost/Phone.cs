// Stand-in for the phone: starts the app as a phone's MAUI host does, sends Appearing as the
// platform does, and shows the current page as text with its usable elements numbered.
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;

namespace PhoneHost;

public class Phone
{
    readonly MainThread _main = new();
    readonly TextWriter _output;
    readonly List<object> _elements = new();
    Page _shown;

    public Phone(string dataFolder, DevicePlatform platform, TextWriter output)
    {
        _output = output;
        DispatcherProvider.SetCurrent(_main);
        PhoneHost.Platform.Install(dataFolder, platform, output);
    }

    /// <summary>The platform the phone plays, as --platform sets it.</summary>
    public DevicePlatform Platform
    {
        get => DeviceInfo.Current.Platform;
        set => ((PhoneDeviceInfo)DeviceInfo.Current).Platform = value;
    }

    /// <summary>CreateMauiApp, the IApplication from its services, CreateWindow.</summary>
    public void Start()
    {
        _main.Run(() =>
        {
            var mauiApp = LORRIFEN.MauiProgram.CreateMauiApp();
            var context = new MauiContext(mauiApp.Services);
            var app = mauiApp.Services.GetRequiredService<IApplication>();
            var appHandler = new AppHandler();
            appHandler.SetMauiContext(context);
            app.Handler = appHandler;
            var window = app.CreateWindow(new ActivationState(context));
            var windowHandler = new WindowHandler();
            windowHandler.SetMauiContext(context);
            window.Handler = windowHandler;
        });
        Settle();
    }

    /// <summary>Runs an action on the phone's main thread, then waits until the app is idle.</summary>
    public void Run(Action action)
    {
        _main.Run(action);
        Settle();
    }

    public T Get<T>(Func<T> read)
    {
        T value = default;
        _main.Invoke(() => value = read());
        return value;
    }

    /// <summary>The page in view; Shell creates a tab's page only when the platform asks for it.</summary>
    public Page CurrentPage => Get(PresentedPage);

    static Page PresentedPage()
    {
        var content = Shell.Current?.CurrentItem?.CurrentItem?.CurrentItem;
        if (content != null && ((IShellContentController)content).Page == null)
            ((IShellContentController)content).GetOrCreateContent();
        return Shell.Current?.CurrentPage;
    }

    /// <summary>A page that comes into view, or back into view, gets its Appearing.</summary>
    void Settle()
    {
        for (var page = CurrentPage; page != _shown; page = CurrentPage)
        {
            var previous = _shown;
            _shown = page;
            _main.Run(() =>
            {
                ((IPageController)previous)?.SendDisappearing();
                ((IPageController)page)?.SendAppearing();
            });
        }
    }

    /// <summary>The current page as text: title, tab bar, and its visible elements in order.</summary>
    public string Screen()
    {
        Settle();
        return Get(() => Describe(PresentedPage()));
    }

    string Describe(Page page)
    {
        _elements.Clear();
        var text = new StringBuilder();
        text.AppendLine($"=== {page.Title} ===");
        var section = Shell.Current.CurrentItem.CurrentItem;
        if (Shell.Current.CurrentItem.Items.Count > 1 && section.Stack.Count <= 1)
            text.AppendLine("Tabs: " + string.Join(" | ", Shell.Current.CurrentItem.Items.Select(s => s == section ? $"[{s.Title}]" : s.Title)));
        // A title bar that holds more than the page's title label is shown too.
        if (Shell.GetTitleView(page) is View titleView and not Label)
            Describe(titleView, text, "");
        if (page is ContentPage contentPage)
            Describe(contentPage.Content, text, "");
        return text.ToString();
    }

    void Describe(object node, StringBuilder text, string indent)
    {
        if (node is not View view || !view.IsVisible)
            return;
        string Number(object element)
        {
            _elements.Add(element);
            return $"[{_elements.Count}]";
        }
        if (view.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
            text.AppendLine($"{indent}{Number(view)} (tap)");
        switch (view)
        {
            case Label label:
                var words = label.FormattedText?.ToString() ?? label.Text;
                if (!string.IsNullOrWhiteSpace(words))
                    text.AppendLine($"{indent}{words}");
                break;
            case Button button:
                text.AppendLine($"{indent}{Number(button)} <{button.Text}>");
                break;
            case Entry entry:
                var shown = entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text;
                text.AppendLine($"{indent}{Number(entry)} [{entry.Placeholder}: {shown}]");
                break;
            case Picker picker:
                var items = (picker.ItemsSource?.Cast<object>() ?? picker.Items).Select(x => x?.ToString());
                text.AppendLine($"{indent}{Number(picker)} {picker.Title} ({string.Join("/", items)}): {picker.SelectedItem}");
                break;
            case DatePicker date:
                text.AppendLine($"{indent}{Number(date)} date: {date.Date:yyyy-MM-dd}");
                break;
            case TimePicker time:
                text.AppendLine($"{indent}{Number(time)} time: {time.Time:hh\\:mm}");
                break;
            case WebView web:
                var source = web.Source switch { HtmlWebViewSource html => html.Html, UrlWebViewSource url => url.Url, _ => null };
                text.AppendLine($"{indent}WebView: {source}");
                break;
            case RefreshView refresh:
                text.AppendLine($"{indent}(refresh)");
                Describe(refresh.Content, text, indent);
                break;
            case ItemsView list:
                DescribeItems(list, text, indent);
                break;
            default:
                foreach (var child in view.Contents())
                    Describe(child, text, indent);
                break;
        }
    }

    void DescribeItems(ItemsView list, StringBuilder text, string indent)
    {
        if (list is StructuredItemsView structured && structured.Header != null)
            DescribeItem(structured, structured.Header, structured.HeaderTemplate, text, indent);
        // Every item is described, and an empty list shows nothing, whereas CollectionView shows
        // its EmptyView.
        foreach (var item in list.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
        {
            text.AppendLine($"{indent}-");
            DescribeItem(list, item, list.ItemTemplate, text, indent + "  ");
        }
    }

    void DescribeItem(ItemsView list, object item, DataTemplate template, StringBuilder text, string indent)
    {
        if (template == null)
        {
            text.AppendLine($"{indent}{item}");
            return;
        }
        var view = (View)(template is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : template).CreateContent();
        view.BindingContext = item;
        view.Parent = list;
        Describe(view, text, indent);
    }

    /// <summary>
    /// N, type N text, pick N item, date N yyyy-MM-dd, time N hh:mm, refresh, back, tab Name.
    /// </summary>
    public void Command(string line)
    {
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        object Element() => _elements[int.Parse(words[words.Length == 1 ? 0 : 1]) - 1];
        var rest = words.Length > 2 ? words[2] : "";
        switch (words[0])
        {
            case "type": Run(() => ((InputView)Element()).Text = rest); break;
            case "pick":
                Run(() =>
                {
                    var picker = (Picker)Element();
                    picker.SelectedItem = (picker.ItemsSource?.Cast<object>() ?? picker.Items).First(x => x?.ToString() == rest);
                });
                break;
            case "date": Run(() => ((DatePicker)Element()).Date = DateTime.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "time": Run(() => ((TimePicker)Element()).Time = TimeSpan.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
            // Runs the Command without setting IsRefreshing, whereas a pull on a phone sets
            // IsRefreshing, which then runs the Command.
            case "refresh": Run(() => FindRefresh(Shell.Current.CurrentPage)?.Command?.Execute(null)); break;
            case "back": Run(async () => await Shell.Current.GoToAsync("..")); break;
            case "tab":
                Run(() => ((IShellItemController)Shell.Current.CurrentItem).ProposeSection(
                    Shell.Current.CurrentItem.Items.First(s => string.Equals(s.Title, line.Trim()[4..], StringComparison.OrdinalIgnoreCase))));
                break;
            default:
                Run(() => Tap(Element()));
                break;
        }
    }

    static void Tap(object element)
    {
        if (element is Button button)
            ((IButtonController)button).SendClicked();
        else if (element is View view)
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.Command?.Execute(tap.CommandParameter);
    }

    static RefreshView FindRefresh(Element element) =>
        element as RefreshView ?? element?.Contents().Select(FindRefresh).FirstOrDefault(x => x != null);
}

static class ElementExtensions
{
    public static IEnumerable<Element> Contents(this Element element) => element switch
    {
        ContentPage page => new[] { page.Content },
        ScrollView scroll => new[] { scroll.Content },
        ContentView content => new[] { content.Content },
        Border border => new[] { border.Content },
        Layout layout => layout.Children.OfType<Element>(),
        _ => Array.Empty<Element>()
    };
}
