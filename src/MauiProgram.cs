namespace LORRIFEN;

public static class MauiProgram
{
    /// <summary>
    /// Called by the platform's MAUI host to build the app.
    /// </summary>
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        return builder.Build();
    }
}
