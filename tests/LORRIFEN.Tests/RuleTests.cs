using CompanyApi;
using LORRIFEN.Models;
using LORRIFEN.Services;
using LORRIFEN.ViewModels;

namespace LORRIFEN.Tests;

public class RuleTests
{
    [Fact]
    public void Advance_ChecksAmountThenIncrementThenRecurring()
    {
        var model = App.Phone.Get(() => new ToolboxAdvanceModifyViewModel { TractorNumbQuery = "T201" });
        string SubmitWith(decimal amount)
        {
            App.Phone.Run(() => { model.Amount = amount; model.Submit.Execute(null); });
            return model.Error;
        }
        // Checks run in order and stop at the first failure. 0 fails the amount check, 1250 passes
        // it but is not a multiple of 500, and 1500 passes both but fails on the unset recurring
        // choice.
        Assert.Equal("Advance amount must be over 0.", SubmitWith(0));
        Assert.Equal("Advance amount must be an increment of 500.", SubmitWith(1250));
        Assert.Equal("Must select whether advance is recurring.", SubmitWith(1500));
    }

    [Fact]
    public void TimeOffRequest_VacationPayPerDayCapped_AndEndMustFollowStart()
    {
        App.SignIn("jane.driver", "Driver2026");
        ToolboxRequestTimeOffViewModel model = null;
        App.Phone.Run(() => model = new ToolboxRequestTimeOffViewModel());
        App.Phone.Run(() => { model.StartDate = new DateTime(2027, 2, 1); model.EndDate = new DateTime(2027, 2, 3); });
        // Feb 1 to Feb 3 gives 500, and Feb 1 to Feb 4 gives 600, so one more day adds 100.
        Assert.Equal(500m, model.VacPayRequest);
        App.Phone.Run(() => model.EndDate = new DateTime(2027, 2, 4));
        Assert.Equal(600m, model.VacPayRequest);

        App.Phone.Run(() => { model.EndDate = model.StartDate; model.Submit.Execute(null); });
        Assert.Equal("Request failed. Start Date must start before End Date", model.Error);
        // A rejected request also resets the vacation pay to 0.
        Assert.Equal(0m, model.VacPayRequest);
    }

    [Fact]
    public void Toolbox_RolesDecideSectionsAndTrackdownHeight()
    {
        App.SignIn("jane.driver", "Driver2026");
        ToolboxViewModel As(string roles) =>
            App.Phone.Get(() => { Preferences.Set("Roles", roles); return new ToolboxViewModel(); });
        var hopper = As("HOPPERDRIVER");
        var none = As("");
        var driver = As("COMPANYDRIVER");
        // The empty run lets work queued on the phone by the three constructors finish before the
        // properties are read.
        App.Phone.Run(() => { });
        Assert.True(hopper.DriverToolboxVisible);
        Assert.False(hopper.TrackdownVisible);
        // Trackdown height is 0 whenever it is hidden, 1200 for a company driver, and an empty
        // role string shows neither section.
        Assert.Equal(0, hopper.TrackdownSize);
        Assert.False(none.DriverToolboxVisible);
        Assert.Equal(0, none.TrackdownSize);
        Assert.True(driver.TrackdownVisible);
        Assert.Equal(1200, driver.TrackdownSize);
    }

    [Fact]
    public void ToolsButtons_ByRole()
    {
        ToolboxToolsViewModel As(string roles) =>
            App.Phone.Get(() => { Preferences.Set("Roles", roles); return new ToolboxToolsViewModel(); });
        var owner = As("OWNEROPERATOR");
        // Owner operators and company drivers each get their own buttons plus the driver buttons.
        // Other drivers get only the driver buttons, and hopper drivers get neither driver nor
        // owner buttons.
        Assert.True(owner.OwnerOpButtonsVisible && owner.DriverButtonsVisible && !owner.CompanyButtonsVisible);
        var company = As("COMPANYDRIVER");
        Assert.True(company.CompanyButtonsVisible && company.DriverButtonsVisible && !company.OwnerOpButtonsVisible);
        var other = As("OTHERDRIVER");
        Assert.True(other.DriverButtonsVisible && !other.CompanyButtonsVisible && !other.OwnerOpButtonsVisible);
        var hopper = As("HOPPERDRIVER");
        Assert.False(hopper.DriverButtonsVisible || hopper.OwnerOpButtonsVisible);
    }

    [Fact]
    public void Document_FileNameFromDescription()
    {
        // Spaces become underscores and .pdf is appended, so "Pay Stub" gives Pay_Stub.pdf.
        Assert.Equal("Pay_Stub.pdf", new Document { description = "Pay Stub" }.fileName);
    }

    [Fact]
    public void NewsPost_NullFilterMatchesAll_EmptyFilterMatchesNone()
    {
        var post = new NewsPost { categories = new[] { 3, 5 }, tags = new List<NewsTag> { new NewsTag { id = 16 } } };
        // A null filter matches everything and an empty filter matches nothing. Otherwise one
        // shared id is enough, such as 5 among the categories or 16 among the tags.
        Assert.True(post.ContainsCategoryAndTag(new[] { 5, 9 }, null));
        Assert.True(post.ContainsCategoryAndTag(null, new[] { 16 }));
        Assert.False(post.ContainsCategoryAndTag(new int[0], null));
        Assert.False(post.ContainsCategoryAndTag(null, new[] { 29 }));
    }

    [Fact]
    public void ApiAddress_SetPointsAtTheServer_UnsetKeepsTheAddress()
    {
        // The test expects LORRIFEN_API_SERVER to be set when it starts.
        var server = Environment.GetEnvironmentVariable("LORRIFEN_API_SERVER");
        try
        {
            // When the variable is set, scheme and host are replaced by it and path and query are
            // kept. A trailing slash on the setting is trimmed first.
            Assert.Equal(server.TrimEnd('/') + "/api/DashUp/getemployeecontacts?department=HR",
                ApiAddress.Resolve("https://intranet-api.example/api/DashUp/getemployeecontacts?department=HR"));
            Environment.SetEnvironmentVariable("LORRIFEN_API_SERVER", null);
            Assert.Equal("https://fleetapi.example/api/", ApiAddress.Resolve("https://fleetapi.example/api/"));
        }
        finally
        {
            // The variable is restored even on failure, because other tests resolve addresses
            // through it.
            Environment.SetEnvironmentVariable("LORRIFEN_API_SERVER", server);
        }
    }

    [Fact]
    public void FailedCall_IsLoggedForTheUser()
    {
        App.SignIn("olga.office", "Office2026");
        App.Phone.Run(() => new ToolboxTimeOffViewModel());
        // The logged error carries the id of the user signed in when the call failed.
        Assert.Contains(CompanyApiServer.ErrorLog, e => (string)e["userid"] == "00000000-0000-0000-0000-000000000069");
    }
}
