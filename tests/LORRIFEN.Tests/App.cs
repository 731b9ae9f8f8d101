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
    static volatile bool _offline;

    static App()
    {
        var api = CompanyApiServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
        api.Use(async (http, next) => { if (_offline) http.Abort(); else await next(); });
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
        return Settled();
    }

    /// <summary>Signs out, relaunches and signs in through the login page.</summary>
    public static string SignIn(string username, string password)
    {
        Phone.Run(() => Preferences.Default.Clear());
        WaitFor(Relaunch(), "<Sign In>");
        return SignInHere(username, password);
    }

    /// <summary>Signs in on the login page in view.</summary>
    public static string SignInHere(string username, string password)
    {
        Type("Username", username);
        Type("Password", password);
        Tap("Sign In");
        return WaitFor(Settled(), "=== News ===", "Incorrect", "Please enter", "Error signing in");
    }

    /// <summary>Runs an action while every call to the server loses its connection, as with no network.</summary>
    public static void Offline(Action action)
    {
        _offline = true;
        try { action(); }
        finally { _offline = false; }
    }

    /// <summary>Pulls to refresh while the server can't be reached, then again once it can.</summary>
    public static string RefreshAfterAnOutage()
    {
        Offline(() => Do("refresh"));
        return Do("refresh");
    }

    /// <summary>What escaped to the phone's main thread while the action ran: on a phone, a crash.</summary>
    public static string Escaped(Action action)
    {
        var errors = new StringWriter();
        var before = Console.Error;
        Console.SetError(errors);
        try { action(); }
        finally { Console.SetError(before); }
        return errors.ToString();
    }

    /// <summary>Reads the screen until it shows one of these texts, for what ends after a slow call.</summary>
    public static string WaitFor(string screen, params string[] texts)
    {
        for (var tries = 0; tries < 50 && !texts.Any(screen.Contains); tries++)
            screen = Settled();
        return screen;
    }

    static int Number(string screen, string pattern)
    {
        var match = Regex.Match(screen, @"\[(\d+)\] " + pattern);
        Assert.True(match.Success, $"no {pattern} on:\n{screen}");
        return int.Parse(match.Groups[1].Value);
    }

    /// <summary>The screen once two reads in a row agree, for a machine slower than the host's idle wait.</summary>
    static string Settled()
    {
        var screen = Phone.Screen();
        for (var tries = 0; tries < 20; tries++)
        {
            Thread.Sleep(150);
            Phone.Run(() => { });
            var again = Phone.Screen();
            if (again == screen)
                break;
            screen = again;
        }
        return screen;
    }

    public static string Tap(string button)
    {
        Phone.Command(Number(Phone.Screen(), $"<{Regex.Escape(button)}>").ToString());
        return Settled();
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
        return Settled();
    }

    public static string Do(string command)
    {
        Phone.Command(command);
        return Settled();
    }

    /// <summary>What the phone's launcher and mail app were handed while the action ran.</summary>
    public static string Printed(Action action)
    {
        var before = Output.ToString().Length;
        action();
        return Output.ToString()[before..];
    }
}
