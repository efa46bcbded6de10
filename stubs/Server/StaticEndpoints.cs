// Stand-in for the game server's static data API: versions, collections, and the ships list.
using Microsoft.AspNetCore.Builder;

public static class StaticEndpoints
{
    public static void Map(WebApplication app, StaticCollections collections)
    {
        app.MapGet("/api/versions", () => Reply.Json(collections.Versions()));

        app.MapGet("/api/v1/static/ships", () => Reply.Json(collections.Ships));

        app.MapGet("/api/{collection}", (string collection) =>
        {
            var data = collections.Get(collection);
            return data == null ? Reply.Fail(404, "No collection " + collection) : Reply.Json(data);
        });
    }
}
