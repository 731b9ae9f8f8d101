using System.Net;
using System.Net.Sockets;
using LORRIFEN.ViewModels;

namespace LORRIFEN.Tests;

public class ToolboxTests
{
    [Fact]
    public void Trackdown_ListsTheDriversTrailers()
    {
        App.SignIn("jane.driver", "Driver2026");
        var toolbox = App.Do("tab Toolbox");
        Assert.Contains("Trailer Locator", toolbox);
        Assert.Contains("TR-4401", toolbox);
        Assert.Contains("Regina, SK", toolbox);
        Assert.Contains("Loaded", toolbox);
    }

    [Fact]
    public void ToolsButtons_OpenTheirPages()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab Toolbox");
        var tools = App.Tap("Tools");
        // jane.driver is a company driver, so the owner-operator Request Advance button stays
        // hidden.
        Assert.DoesNotContain("<Request Advance>", tools);
        Assert.Contains("=== Miles To Date ===", App.Tap("Miles To Date"));
        App.Do("back");
        Assert.Contains("=== Time Off ===", App.Tap("Request Time Off"));
        App.Do("back");
        Assert.Contains("=== Wifi and Door Codes ===", App.Tap("Wifi and Door Codes"));
    }

    [Fact]
    public void MilesToDate_ForADriverAndPerTractor()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab Toolbox");
        App.Tap("Tools");
        var miles = App.Tap("Miles To Date");
        Assert.Contains("September 2026", miles);
        Assert.Contains("10600", miles);

        App.SignIn("omar.owner", "Owner2026");
        App.Do("tab Toolbox");
        App.Tap("Tools");
        var tractors = App.Tap("Tractor Miles");
        Assert.Contains("T200", tractors);
        Assert.Contains("T201", tractors);
        Assert.Contains("8000", tractors);
    }

    [Fact]
    public void TimeOff_ListAndRequestWithVacationPay()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab Toolbox");
        App.Tap("Tools");
        var list = App.Tap("Request Time Off");
        // Time off entries are listed newest first.
        Assert.True(list.IndexOf("Nov 20, 2026") < list.IndexOf("Oct 05, 2026"));

        var request = App.Tap("Request Time Off");
        Assert.Contains("[DriverID: D101]", request);
        App.Do("date 2 2027-01-04");
        App.Do("time 3 08:00");
        App.Do("date 4 2027-01-06");
        App.Do("time 5 17:00");
        // Jan 4 to Jan 6 is the same three-day span as Feb 1 to Feb 3 in the rule test, and it
        // gives the same 500.
        Assert.Contains("[: 500]", App.Type("Comment", "Winter break"));
        App.Tap("Submit");
        var refreshed = App.Do("refresh");
        Assert.Contains("Jan 04, 2027 - Jan 06, 2027", refreshed);
        Assert.Contains("Pending", refreshed);
    }

    [Fact]
    public void Advance_ListModifyAndClear()
    {
        App.SignIn("omar.owner", "Owner2026");
        App.Do("tab Toolbox");
        App.Tap("Tools");
        var list = App.Tap("Request Advance");
        Assert.Contains("<Modify Advance Tractor T200>", list);
        Assert.Contains("<Modify Advance Tractor T201>", list);

        var modify = App.Tap("Modify Advance Tractor T201");
        Assert.Contains("Tractor T201", modify);
        // A tractor with no advance opens the form with an amount of 0.
        Assert.Contains("[Amount: 0]", modify);
        App.Type("Amount", "1500");
        // Yes gives the recurring answer that an amount of 1500 would otherwise fail on.
        App.Do("pick 2 Yes");
        var saved = App.Tap("Submit");
        Assert.Contains("<Clear Advance Tractor T201>", saved);
        Assert.Contains("1500", saved);

        Assert.Contains("[Amount: 1500", App.Tap("Modify Advance Tractor T201"));
        App.Do("back");
        var cleared = App.Tap("Clear Advance Tractor T201");
        Assert.DoesNotContain("1500", cleared);

        // With a bad token the advance fetch fails, and the page must show a message instead of
        // throwing.
        App.Phone.Run(() => Preferences.Set("Token", "expired"));
        Assert.Contains("There was an error getting advances", App.Do("refresh"));
    }

    [Fact]
    public void AdvancePage_KeepsThePhoneResponsiveWhileTheAdvanceLoads()
    {
        // Port 0 takes any free port. The listener accepts connections but never answers, so every
        // API call made through it hangs.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        var server = Environment.GetEnvironmentVariable("LORRIFEN_API_SERVER");
        Environment.SetEnvironmentVariable("LORRIFEN_API_SERVER", "http://" + silent.LocalEndpoint);
        try
        {
            var opening = Task.Run(() => App.Phone.Get(() =>
                new ToolboxAdvanceModifyViewModel { PrimaryKeyQuery = Guid.NewGuid().ToString(), TractorNumbQuery = "T200" }));
            // Construction must return within 10 seconds even though the load never finishes. The
            // load must therefore not hold the phone's main thread.
            Assert.True(opening.Wait(TimeSpan.FromSeconds(10)), "the main thread waited for the server's answer");
        }
        finally
        {
            // Restore the address before stopping the listener so later tests reach the real
            // server.
            Environment.SetEnvironmentVariable("LORRIFEN_API_SERVER", server);
            silent.Stop();
        }
    }
}
