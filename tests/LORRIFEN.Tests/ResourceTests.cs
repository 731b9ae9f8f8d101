using LORRIFEN.Models;
using LORRIFEN.ViewModels;

namespace LORRIFEN.Tests;

public class ResourceTests
{
    [Fact]
    public void CommonResourcePage_ListsInDisplayOrder_OpensFileAndLink()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab HR");
        var page = App.Tap("Benefits Info");
        Assert.Contains("=== Benefits Info ===", page);
        // Items follow their display order, which puts the guide before the website.
        Assert.True(page.IndexOf("HR Benefits guide") < page.IndexOf("HR Benefits website"));
        // A File resource prints its name and size, while a Link resource goes to the launcher.
        Assert.Contains("Benefits_Guide.pdf (24 bytes)", App.Printed(() => App.Tap("HR Benefits guide")));
        Assert.Contains(">> Launcher opens https://resources.example/hr_benefits", App.Printed(() => App.Tap("HR Benefits website")));

        // A failed refresh here must not affect the next page, so back and Resources still have to
        // work.
        App.Offline(() => App.Do("refresh"));
        App.Do("back");
        var resources = App.Tap("Resources");
        Assert.Contains("HR Resources guide", resources);
        Assert.Equal(resources, App.RefreshAfterAnOutage());
    }

    [Fact]
    public void WorkplaceSafetyHealth_LoadsAfterAFailedLoad_AndBadRecordsDoNotCrash()
    {
        App.SignIn("jane.driver", "Driver2026");
        var model = App.Phone.Get(() => new HRWorkplaceSafetyHealthViewModel());
        // The first load fails offline. The command must stay usable so the second, online load
        // can fill DocumentItems.
        App.Offline(() => App.Phone.Run(() => model.LoadDocumentCommand.Execute(null)));
        App.Phone.Run(() => model.LoadDocumentCommand.Execute(null));
        Assert.Contains(model.DocumentItems, x => x.resourceTitle == "HR WorkplaceSafetyHealth guide");

        // A link with no scheme and a file path that matches no resource must not throw out of
        // either open command. Escaped must therefore come back empty.
        var badLink = new CommonResourceInfo { resourceType = "Link", resourcePath = "hr/safety" };
        var missingFile = new CommonResourceInfo { resourceType = "File", resourcePath = Guid.NewGuid().ToString() };
        var resources = App.Phone.Get(() => new CommonResourceViewModel());
        Assert.Equal("", App.Escaped(() =>
        {
            foreach (var open in new[] { model.OpenCommonResourceCommand, resources.OpenCommonResourceCommand })
                App.Phone.Run(() => { open.Execute(badLink); open.Execute(missingFile); });
        }));
    }

    [Fact]
    public void Documents_FoldersThenNewestFirst_OpensTheServedFile()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab More");
        var folders = App.Tap("Documents");
        // Folders keep the server's order, and no separate <Reviews> folder may appear beside
        // <reviews>.
        Assert.True(folders.IndexOf("<Pay Stubs>") < folders.IndexOf("<reviews>"));
        Assert.True(folders.IndexOf("<reviews>") < folders.IndexOf("<2025 Tax>"));
        Assert.DoesNotContain("<Reviews>", folders);
        App.Offline(() => App.Do("refresh"));
        App.Do("back");
        // Reopening the page after an offline refresh must show the same folders.
        Assert.Equal(folders, App.Tap("Documents"));
        Assert.Equal(folders, App.RefreshAfterAnOutage());

        var stubs = App.Tap("Pay Stubs");
        // Inside a folder the newest document comes first, and documents from other folders stay
        // out.
        Assert.True(stubs.IndexOf("Pay Stub November") < stubs.IndexOf("Pay Stub October"));
        Assert.DoesNotContain("Annual Review", stubs);
        Assert.Equal(stubs, App.RefreshAfterAnOutage());
        // Opening a document offline must not throw.
        Assert.Equal("", App.Escaped(() => App.Offline(() => App.TapItem("Pay Stub November"))));
        var opened = App.Printed(() => App.TapItem("Pay Stub November"));
        // The printed path is the local copy. Its content must match the served bytes exactly.
        var path = System.Text.RegularExpressions.Regex.Match(opened, @"opens file (\S+)").Groups[1].Value;
        Assert.EndsWith("Pay_Stub_November.pdf", path);
        Assert.Equal("%PDF-1.4 Pay Stub November\n", File.ReadAllText(path));
    }

    [Fact]
    public void Documents_AfterALogOut_AreTheNextUsersOwn()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab More");
        Assert.Contains("<Pay Stubs>", App.Tap("Documents"));
        App.Do("back");
        App.Tap("Settings");
        // The next user signs in only after the Sign In button is showing again.
        App.WaitFor(App.Tap("Log Out"), "<Sign In>");
        App.SignInHere("omar.owner", "Owner2026");
        App.Do("tab More");
        App.Do("back");
        // The folders must belong to the new user, not be left over from the previous one.
        var folders = App.Tap("Documents");
        Assert.Contains("<Settlements>", folders);
        Assert.DoesNotContain("<Pay Stubs>", folders);
    }

    [Fact]
    public void Documents_OnAnIPhone_ShowInTheAppAndDownload()
    {
        // Platform is shared phone state, so the finally block resets it to Android even when an
        // assertion fails.
        App.Phone.Platform = DevicePlatform.iOS;
        try
        {
            App.SignIn("jane.driver", "Driver2026");
            App.Do("tab More");
            App.Tap("Documents");
            App.Tap("Pay Stubs");
            Assert.Matches(@"WebView: \S+Pay_Stub_November\.pdf", App.TapItem("Pay Stub November"));
            // 27 bytes is the length of "%PDF-1.4 Pay Stub November\n": 26 characters plus the
            // newline.
            Assert.Matches(@">> Launcher opens file \S+Pay_Stub_November\.pdf \(27 bytes\)", App.Printed(() => App.Tap("Download")));
        }
        finally
        {
            App.Phone.Platform = DevicePlatform.Android;
        }
    }

    [Fact]
    public void HRPage_JobPostingsAndReferral_OpenTheirAddresses()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab HR");
        Assert.Contains(">> Launcher opens https://online.adp.com/signin/v1/?APPID=WFNPortal", App.Printed(() => App.Tap("Job Postings")));
        Assert.Contains(">> Launcher opens https://forms.office.com/Pages/ResponsePage.aspx?id=FORM_ID_PLACEHOLDER", App.Printed(() => App.Tap("Refer a Driver")));
    }
}
