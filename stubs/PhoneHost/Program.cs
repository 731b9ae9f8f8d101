// Stand-in for the phone: a console program that plays the MAUI platform's part for the app and
// shows its pages as text. Usage: dotnet run --project stubs/PhoneHost [-- --platform iOS]
namespace PhoneHost;

public static class Program
{
    public static void Main(string[] args)
    {
        var platform = args.Contains("iOS", StringComparer.OrdinalIgnoreCase) ? DevicePlatform.iOS : DevicePlatform.Android;
        var dataFolder = Environment.GetEnvironmentVariable("PHONEHOST_DATA") ?? Path.Combine(AppContext.BaseDirectory, "phone-data");
        var phone = new Phone(dataFolder, platform, Console.Out);
        phone.Start();
        Console.Write(phone.Screen());
        for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
        {
            try
            {
                phone.Command(line);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"!! {ex.Message}");
            }
            Console.Write(phone.Screen());
        }
    }
}
