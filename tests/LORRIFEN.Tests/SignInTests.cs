namespace LORRIFEN.Tests;

public class SignInTests
{
    [Fact]
    public void SignIn_ShowsErrorsAndReachesNews()
    {
        // An empty password gets a prompt rather than the wrong-password message.
        App.SignIn("jane.driver", "");
        Assert.Contains("Please enter your username and password.", App.Phone.Screen());
        Assert.Contains("Incorrect username or password", App.SignIn("jane.driver", "Wrong2026"));
        Assert.Contains("=== News ===", App.SignIn("jane.driver", "Driver2026"));
        // A successful sign-in stores the user's roles in Preferences, where the toolbox pages
        // read them.
        Assert.Equal("COMPANYDRIVER", App.Phone.Get(() => Preferences.Get("Roles", "")));
    }

    [Fact]
    public void Relaunch_StaysSignedIn()
    {
        App.SignIn("jane.driver", "Driver2026");
        // WaitFor covers the news list loading after the relaunch.
        Assert.Contains("=== News ===", App.WaitFor(App.Relaunch(), "=== News ==="));
    }

    [Fact]
    public void LogOut_ReturnsToSignIn()
    {
        App.SignIn("jane.driver", "Driver2026");
        App.Do("tab More");
        App.Tap("Settings");
        Assert.Contains("<Sign In>", App.Tap("Log Out"));
        // Log out must also clear whatever lets a relaunch skip sign-in.
        Assert.Contains("<Sign In>", App.Relaunch());
    }

    [Fact]
    public void PasswordReset_KnownAndUnknownUser()
    {
        // Clearing preferences makes the app start signed out, whatever an earlier test left.
        App.Phone.Run(() => Preferences.Default.Clear());
        App.Relaunch();
        App.Tap("Forgot Username Or Password");
        App.Type("Username or Email", "jane.driver@mail.example");
        Assert.Contains("A password reset link has been sent", App.Tap("Reset Password"));
        App.Type("Username or Email", "nobody");
        Assert.Contains("No account matches", App.Tap("Reset Password"));
    }

    [Fact]
    public void ChangePassword_ChecksMatchAndRule_ThenNewPasswordSignsIn()
    {
        App.SignIn("otto.other", "Other2026");
        App.Do("tab More");
        App.Tap("Settings");
        App.Tap("Change Password");
        App.Type("Current Password", "Other2026");
        App.Type("New Password", "Changed2027");
        App.Type("Reenter New Password", "Changed2028");
        // Mismatch is reported first. Matching passwords are then checked against the password
        // rule.
        Assert.Contains("do not match", App.Tap("Change Password"));
        App.Type("New Password", "short");
        App.Type("Reenter New Password", "short");
        Assert.Contains("does not meet requirements", App.Tap("Change Password"));
        App.Type("New Password", "Changed2027");
        App.Type("Reenter New Password", "Changed2027");
        Assert.Contains("<Log Out>", App.Tap("Change Password"));

        // Once the change succeeds, the old password no longer signs in.
        Assert.Contains("Incorrect username or password", App.SignIn("otto.other", "Other2026"));
        Assert.Contains("=== News ===", App.SignIn("otto.other", "Changed2027"));
    }
}
