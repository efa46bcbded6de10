// Starts the game server stand-in (stubs/Server) in-process on a free 127.0.0.1 port (an xunit class fixture).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;

public sealed class ServerFixture : IDisposable
{
    public ServerFixture()
    {
        App = ServerApp.Build(new[] { "--urls", "http://127.0.0.1:0" });
        App.StartAsync().GetAwaiter().GetResult();
        var addresses = App.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses;
        Url = addresses.First().TrimEnd('/') + "/";
    }

    public WebApplication App { get; }

    /// <summary>The server's base URL, ending in "/", as the game's controllers take it.</summary>
    public string Url { get; }

    public PlayerStore Store => App.Services.GetRequiredService<PlayerStore>();

    public void Dispose()
    {
        App.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)App).Dispose();
    }
}
