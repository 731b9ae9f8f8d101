using System.Text.RegularExpressions;
using CompanyApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using PhoneHost;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LORRIFEN.Tests;

/// <summary>
/// One CompanyApi on a loopback port and one phone for the whole run: MAUI's state is global.
/// </summary>
static class App
{
    public static readonly StringWriter Output = new();
    public static readonly Phone Phone;

    static App()
    {
        var api = CompanyApiServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
        api.StartAsync().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("LORRIFEN_API_SERVER", api.Urls.First());
        var data = Path.Combine(Path.GetTempPath(), "lorrifen-tests-" + Guid.NewGuid());
        Phone = new Phone(data, DevicePlatform.Android, TextWriter.Synchronized(Output));
        Phone.Start();
    }

    /// <summary>Launches the app anew, as a phone does after it was closed.</summary>
    public static string Relaunch()
    {
        Phone.Start();
        return Phone.Screen();
    }

    /// <summary>Signs out, relaunches and signs in through the login page.</summary>
    public static string SignIn(string username, string password)
    {
        Phone.Run(() => Preferences.Default.Clear());
        Relaunch();
        Type("Username", username);
        Type("Password", password);
        return Tap("Sign In");
    }

    static int Number(string screen, string pattern)
    {
        var match = Regex.Match(screen, @"\[(\d+)\] " + pattern);
        Assert.True(match.Success, $"no {pattern} on:\n{screen}");
        return int.Parse(match.Groups[1].Value);
    }

    public static string Tap(string button)
    {
        Phone.Command(Number(Phone.Screen(), $"<{Regex.Escape(button)}>").ToString());
        return Phone.Screen();
    }

    /// <summary>Taps the tap target of the list item that shows this text.</summary>
    public static string TapItem(string text)
    {
        var lines = Phone.Screen().Split('\n');
        var at = Array.FindIndex(lines, l => l.Trim() == text);
        Assert.True(at > 0, $"no item {text}");
        var tap = lines.Take(at).Last(l => l.EndsWith("(tap)"));
        return Do(Regex.Match(tap, @"\[(\d+)\]").Groups[1].Value);
    }

    public static string Type(string placeholder, string text)
    {
        Phone.Command($"type {Number(Phone.Screen(), $@"\[{Regex.Escape(placeholder)}:")} {text}");
        return Phone.Screen();
    }

    public static string Do(string command)
    {
        Phone.Command(command);
        return Phone.Screen();
    }

    /// <summary>What the phone's launcher and mail app were handed while the action ran.</summary>
    public static string Printed(Action action)
    {
        var before = Output.ToString().Length;
        action();
        return Output.ToString()[before..];
    }
}
