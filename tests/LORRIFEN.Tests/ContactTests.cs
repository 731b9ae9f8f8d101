namespace LORRIFEN.Tests;

public class ContactTests
{
    [Fact]
    public void Contacts_OfEachDepartment_CallAndEmail()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab HR");
        Assert.Contains("Hannah Reyes", App.Tap("HR Contacts"));
        // A formatted number dials as digits only, so "(204) 555-0120" must open tel:2045550120.
        Assert.Contains(">> Launcher opens tel:2045550120", App.Printed(() => App.Tap("(204) 555-0120")));
        Assert.Contains(">> Email to ian.chu@company.example", App.Printed(() => App.Tap("ian.chu@company.example")));

        App.Do("tab Safety First");
        Assert.Contains("Sam Ortiz", App.Tap("Safety & Compliance Contacts"));

        App.Do("tab More");
        App.Tap("Contact Info");
        var exec = App.Tap("Executive Team Contact Information");
        Assert.Contains("Grace Holm", exec);
        // Each department page lists only its own contacts, so the Logistics contact must not
        // appear on the executive page.
        Assert.DoesNotContain("Leo Park", exec);
        App.Do("back");
        Assert.Contains("Leo Park", App.Tap("Logistics Contact Information"));
    }

    [Fact]
    public void CompanyNumbers_PlaceACall()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab More");
        App.Tap("Contact Info");
        App.Tap("Company Phone Numbers");
        Assert.Contains(">> Launcher opens tel:2045550102", App.Printed(() => App.Tap("Phone: 204-555-0102")));
    }
}
