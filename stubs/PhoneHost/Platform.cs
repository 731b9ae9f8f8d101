// Stand-in for the phone's platform services (MAUI Essentials): on plain net10.0 they throw, so the
// phone host installs these through the library's own SetDefault/SetCurrent hooks.
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls.Internals;

namespace PhoneHost;

static class Platform
{
    public static void Install(string dataFolder, DevicePlatform platform, TextWriter output)
    {
        Directory.CreateDirectory(Path.Combine(dataFolder, "cache"));
        Hook(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(dataFolder, "preferences.json")));
        Hook(typeof(FileSystem), "SetCurrent", new PhoneFileSystem(dataFolder));
        Hook(typeof(Launcher), "SetDefault", new PrintingLauncher(output));
        Hook(typeof(Email), "SetDefault", new PrintingEmail(output));
        Hook(typeof(DeviceInfo), "SetCurrent", new PhoneDeviceInfo(platform));
        DependencyService.Register<IFontNamedSizeService, FontNamedSizes>();
    }

    static void Hook(Type type, string name, object implementation) =>
        type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { implementation });
}

/// <summary>Preferences kept in a JSON file, so that they survive a relaunch.</summary>
class FilePreferences : IPreferences
{
    readonly string _file;
    readonly Dictionary<string, string> _values;

    public FilePreferences(string file)
    {
        _file = file;
        _values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new();
    }

    void Save() => File.WriteAllText(_file, JsonSerializer.Serialize(_values));
    /// <summary>
    /// sharedName is ignored, so every shared name reads and writes one store. MAUI keeps a
    /// separate store for each.
    /// </summary>
    public bool ContainsKey(string key, string sharedName = null) => _values.ContainsKey(key);
    public void Remove(string key, string sharedName = null) { _values.Remove(key); Save(); }
    public void Clear(string sharedName = null) { _values.Clear(); Save(); }
    public void Set<T>(string key, T value, string sharedName = null) { _values[key] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture); Save(); }

    public T Get<T>(string key, T defaultValue, string sharedName = null) =>
        _values.TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
}

class PhoneFileSystem(string dataFolder) : IFileSystem
{
    public string CacheDirectory => Path.Combine(dataFolder, "cache");
    public string AppDataDirectory => dataFolder;
    /// <summary>
    /// Reads the path from the working directory, not from an app package.
    /// </summary>
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(filename));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(filename));
}

/// <summary>Prints what the app opens: an address, or a file with its path and size.</summary>
class PrintingLauncher(TextWriter output) : ILauncher
{
    /// <summary>
    /// Always true, and nothing is opened. The address is only printed.
    /// </summary>
    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);
    public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);

    public Task<bool> OpenAsync(Uri uri)
    {
        output.WriteLine($">> Launcher opens {uri}");
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        output.WriteLine($">> Launcher opens file {request.File.FullPath} ({new FileInfo(request.File.FullPath).Length} bytes)");
        return Task.FromResult(true);
    }
}

class PrintingEmail(TextWriter output) : IEmail
{
    public bool IsComposeSupported => true;
    public Task ComposeAsync() => ComposeAsync(new EmailMessage());
    public Task ComposeAsync(string subject, string body, params string[] to) => ComposeAsync(new EmailMessage(subject, body, to));

    public Task ComposeAsync(EmailMessage message)
    {
        output.WriteLine($">> Email to {string.Join(", ", message.To ?? new List<string>())}");
        return Task.CompletedTask;
    }
}

class PhoneDeviceInfo(DevicePlatform platform) : IDeviceInfo
{
    public string Model => "PhoneHost";
    public string Manufacturer => "PhoneHost";
    public string Name => "PhoneHost";
    public string VersionString => "1.0";
    public Version Version => new(1, 0);
    public DevicePlatform Platform { get; set; } = platform;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

class FontNamedSizes : IFontNamedSizeService
{
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20,
        NamedSize.Title => 24, NamedSize.Subtitle => 18, NamedSize.Header => 14, NamedSize.Caption => 12, _ => 14
    };
}
