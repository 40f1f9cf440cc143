// Stand-in for the ElroZa REST API server (not part of this library): keeps the JSON documents it is sent in
// memory, per collection name, and answers as the library's HttpService expects: status 610 with
// [{"text": "..."}] for an id it does not hold. Start it with
// dotnet run --project stubs/ElroZa.Api --urls http://127.0.0.1:5080
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var store = new ConcurrentDictionary<string, ConcurrentDictionary<Guid, JsonObject>>(StringComparer.OrdinalIgnoreCase);

ConcurrentDictionary<Guid, JsonObject> Collection(string name) => store.GetOrAdd(name, _ => new());
string Name(JsonObject document) => document["name"]?.ToString() ?? string.Empty;
IResult NotHeld(Guid id) => Results.Json(new[] { new { text = $"Il documento {id} non esiste" } }, statusCode: 610);

app.MapPost("/api/{collection}", (string collection, JsonObject document) =>
{
    var id = Guid.NewGuid();
    document["id"] = id;
    Collection(collection)[id] = document;
    return Results.Ok(id);
});

app.MapPut("/api/{collection}", (string collection, JsonObject document) =>
{
    var id = Guid.TryParse(document["id"]?.ToString(), out var parsed) ? parsed : Guid.Empty;
    if (!Collection(collection).ContainsKey(id))
        return NotHeld(id);
    Collection(collection)[id] = document;
    return Results.Ok();
});

app.MapDelete("/api/{collection}/{id:guid}", (string collection, Guid id) =>
    Collection(collection).TryRemove(id, out _) ? Results.Ok() : NotHeld(id));

app.MapGet("/api/{collection}/{id:guid}", (string collection, Guid id) =>
    Collection(collection).TryGetValue(id, out var document) ? Results.Ok(document) : Results.NotFound());

app.MapPost("/api/{collection}/query", (string collection, Query query) =>
{
    var found = Collection(collection).Values
        .Where(document => Name(document).Contains(query.Search ?? string.Empty, StringComparison.OrdinalIgnoreCase))
        .OrderBy(Name)
        .ToList();
    return Results.Ok(new { items = found.Skip((query.Page - 1) * query.PageSize).Take(query.PageSize), totalCount = found.Count });
});

app.MapGet("/api/{collection}/dropdown", (string collection) =>
    Results.Ok(Collection(collection).OrderBy(pair => Name(pair.Value)).ToDictionary(pair => pair.Key, pair => Name(pair.Value))));

app.Run();

record Query(int Page, int PageSize, string? Search);
