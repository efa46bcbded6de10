// Stand-in server's helper: JSON bodies in and out.
using System.Text;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class Reply
{
    public static IResult Json(JToken body, int status = 200)
    {
        return Results.Content(body.ToString(Formatting.None), "application/json", Encoding.UTF8, status);
    }

    /// <summary>
    /// A failed transaction result {success:false, message}.
    /// </summary>
    public static IResult Fail(int status, string message)
    {
        return Json(new JObject { ["success"] = false, ["message"] = message }, status);
    }

    public static IResult Unauthorized()
    {
        return Fail(401, "Wrong or expired token");
    }

    /// <summary>
    /// A successful transaction result {success:true, result:{path: newValue}}.
    /// </summary>
    public static IResult Success(JObject result)
    {
        return Json(new JObject { ["success"] = true, ["result"] = result, ["message"] = "" });
    }

    /// <summary>
    /// The request body as a JSON object; an empty body gives an empty object.
    /// </summary>
    public static async Task<JObject> Body(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body, Encoding.UTF8);
        var text = await reader.ReadToEndAsync();
        return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
    }
}
