// Stand-in for the dictionary server: holds the collections named at its start in memory, with
// JSON entries under their identifiers, behind basic authentication.
// Usage: DictionaryServer <port> <userName> <password> <collectionname>...
using System.Collections.Concurrent;
using System.Text;

String auth = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(args[1] + ":" + args[2]));
Dictionary<String, ConcurrentDictionary<String, String>> collections = new();
foreach (String name in args[3..]) collections[name] = new();

WebApplication app = WebApplication.Create();
app.Urls.Add("http://localhost:" + args[0]);
app.Use(async (context, next) => {
	if (context.Request.Headers.Authorization != auth) {
		context.Response.StatusCode = 401;
	} else {
		await next();
	}
});
app.MapGet("/{c}", (String c) => collections.ContainsKey(c) ? Results.Ok() : Results.NotFound());
app.MapGet("/{c}/{id}", (String c, String id) =>
	collections.TryGetValue(c, out var entries) && entries.TryGetValue(id, out var json)
		? Results.Text(json, "application/json") : Results.NotFound());
app.MapPut("/{c}/{id}", async (String c, String id, HttpRequest request) => {
	if (!collections.TryGetValue(c, out var entries)) return Results.NotFound();
	entries[id] = await new StreamReader(request.Body).ReadToEndAsync();
	return Results.Ok();
});
app.Run();
