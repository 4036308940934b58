// Stand-in for the leaderboard server that PolygonMatcher talks to, not the real server: it
// serves the test list from tests.json and appends each uploaded result to results.jsonl beside
// it. The auth parameter is taken as given.
using System.Text.Json;

var app = WebApplication.Create(args);
var testsFile = Path.Combine(app.Environment.ContentRootPath, "tests.json");
var resultsFile = Path.Combine(app.Environment.ContentRootPath, "results.jsonl");

app.MapGet("/admin/list_tests", () => Results.Text(File.ReadAllText(testsFile), "application/json"));

app.MapPost("/addresult", async (HttpRequest request) =>
{
    using var result = await JsonDocument.ParseAsync(request.Body);
    var line = JsonSerializer.Serialize(result.RootElement);
    await File.AppendAllTextAsync(resultsFile, line + Environment.NewLine);
    Console.WriteLine(line);
    return Results.Ok();
});

app.Run();
