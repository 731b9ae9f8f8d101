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
        Assert.True(page.IndexOf("HR Benefits guide") < page.IndexOf("HR Benefits website"));
        Assert.Contains("Benefits_Guide.pdf (24 bytes)", App.Printed(() => App.Tap("HR Benefits guide")));
        Assert.Contains(">> Launcher opens https://resources.example/hr_benefits", App.Printed(() => App.Tap("HR Benefits website")));
    }

    [Fact]
    public void Documents_FoldersThenNewestFirst_OpensTheServedFile()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab More");
        var folders = App.Tap("Documents");
        Assert.True(folders.IndexOf("<Pay Stubs>") < folders.IndexOf("<reviews>"));
        Assert.True(folders.IndexOf("<reviews>") < folders.IndexOf("<2025 Tax>"));
        Assert.DoesNotContain("<Reviews>", folders);

        var stubs = App.Tap("Pay Stubs");
        Assert.True(stubs.IndexOf("Pay Stub November") < stubs.IndexOf("Pay Stub October"));
        Assert.DoesNotContain("Annual Review", stubs);
        var opened = App.Printed(() => App.TapItem("Pay Stub November"));
        var path = System.Text.RegularExpressions.Regex.Match(opened, @"opens file (\S+)").Groups[1].Value;
        Assert.EndsWith("Pay_Stub_November.pdf", path);
        Assert.Equal("%PDF-1.4 Pay Stub November\n", File.ReadAllText(path));
    }
}
