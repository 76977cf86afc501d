// Stands in for the app's web API and its sign-in (token) service, answering from the users and herds in data.json.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

string dataPath = app.Configuration["data"];
if (string.IsNullOrEmpty(dataPath))
{
	dataPath = Path.Combine(AppContext.BaseDirectory, "data.json");
}
ApiData data = JsonSerializer.Deserialize<ApiData>(File.ReadAllText(dataPath));
var tokens = new ConcurrentDictionary<string, ApiUser>();

// Password grant: the user's name and password from the form give a new random bearer token.
app.MapPost("/oauth/token", async (HttpRequest request) =>
{
	IFormCollection form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
	string username = form["username"];
	string password = form["password"];
	ApiUser user = data.Users.FirstOrDefault(u => u.Username == username && u.Password == password);
	if (user == null || string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
	{
		return Results.BadRequest(new { error = "invalid_grant" });
	}
	string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
	tokens[token] = user;
	return Results.Json(new { access_token = token, token_type = "bearer", user_id = user.UserID, display_name = user.DisplayName });
});

// The herds the signed-in user may see.
app.MapGet("/services/itoperations.mobile/v0/herds", (HttpRequest request) =>
{
	ApiUser user = FindUser(request);
	if (user == null)
	{
		return Results.Unauthorized();
	}
	var herds = data.Herds.Where(h => user.Herds.Contains(h.AnimalGroupBPNumber))
		.Select(h => new { h.Name, h.AnimalGroupBPNumber, h.CustomerName });
	return Results.Json(herds);
});

// One herd's animals, passed through as they stand in the data file.
app.MapGet("/services/itoperations.mobile/v0/herdanimals/{bp}", (HttpRequest request, string bp) =>
{
	ApiUser user = FindUser(request);
	if (user == null)
	{
		return Results.Unauthorized();
	}
	ApiHerd herd = data.Herds.FirstOrDefault(h => h.AnimalGroupBPNumber == bp);
	if (herd == null)
	{
		return Results.NotFound();
	}
	if (!user.Herds.Contains(bp))
	{
		return Results.StatusCode(StatusCodes.Status403Forbidden);
	}
	return Results.Json(new { herd.Animals });
});

app.Run();

// The user whose token the Authorization header carries, or null.
ApiUser FindUser(HttpRequest request)
{
	string header = request.Headers.Authorization;
	ApiUser user;
	if (header == null || !header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
		|| !tokens.TryGetValue(header.Substring(7).Trim(), out user))
	{
		return null;
	}
	return user;
}

class ApiData
{
	public List<ApiUser> Users { get; set; }
	public List<ApiHerd> Herds { get; set; }
}

class ApiUser
{
	public string Username { get; set; }
	public string Password { get; set; }
	public string UserID { get; set; }
	public string DisplayName { get; set; }
	public List<string> Herds { get; set; }
}

class ApiHerd
{
	public string Name { get; set; }
	public string AnimalGroupBPNumber { get; set; }
	public string CustomerName { get; set; }
	public JsonElement Animals { get; set; }
}
