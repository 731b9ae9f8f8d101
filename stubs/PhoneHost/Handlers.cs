// Stand-in for the platform's handlers of the Application and the Window: they carry a MauiContext
// of the app's services, through which Shell creates its pages.
using Microsoft.Maui.Handlers;

namespace PhoneHost;

class AppHandler() : ElementHandler<IApplication, object>(new PropertyMapper<IApplication, AppHandler>())
{
    protected override object CreatePlatformElement() => new object();
}

class WindowHandler() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, WindowHandler>())
{
    protected override object CreatePlatformElement() => new object();
}
