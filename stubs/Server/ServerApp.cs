// Stand-in for the game's REST server: builds the ASP.NET Core app with every endpoint the game calls.
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

public static class ServerApp
{
    /// <summary>
    /// Listens on --urls (default http://127.0.0.1:5080); data files come from the data folder beside the binary.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ContentRootPath = AppContext.BaseDirectory
        });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            builder.WebHost.UseUrls("http://127.0.0.1:5080");
        var dataDir = Path.Combine(AppContext.BaseDirectory, "data");

        var store = new PlayerStore(dataDir);
        var collections = new StaticCollections(dataDir);
        builder.Services.AddSingleton(store);

        var app = builder.Build();
        AuthEndpoints.Map(app, store);
        PlayerEndpoints.Map(app, store, collections);
        StaticEndpoints.Map(app, collections);
        ShipyardEndpoints.Map(app, store);
        return app;
    }
}
