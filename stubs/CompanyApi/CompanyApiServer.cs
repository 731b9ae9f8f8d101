// Stand-in for the company's API hosts and WordPress site (see Program.cs).
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace CompanyApi;

public static class CompanyApiServer
{
    /// <summary>The error log that ErrorLog calls fill; kept for the run.</summary>
    public static readonly List<JsonObject> ErrorLog = new();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject();
        var users = seed["users"].AsArray().Select(x => x.AsObject()).ToList();
        var documents = seed["documents"].AsArray().Select(x => x.AsObject()).ToList();
        var resources = seed["commonResources"].AsArray();
        var advances = seed["advances"].AsArray().Select(x => x.AsObject()).ToList();
        var wordpress = seed["wordpress"].AsObject();
        var tokens = new Dictionary<string, JsonObject>();
        var wordpressTokens = new HashSet<string>();
        var resetTokens = new Dictionary<string, string>();
        object gate = new();

        string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
        JsonObject UserOf(HttpContext http)
        {
            var header = http.Request.Headers.Authorization.ToString();
            lock (gate)
                return header.StartsWith("Bearer ") && tokens.TryGetValue(header[7..], out var user) ? user : null;
        }
        string Str(JsonNode node, string name) => node?[name]?.GetValue<string>();
        bool Is(JsonNode node, string name, string value) => string.Equals(Str(node, name), value, StringComparison.OrdinalIgnoreCase);
        IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");
        JsonArray Copy(IEnumerable<JsonNode> nodes) => new JsonArray(nodes.Select(x => x.DeepClone()).ToArray());
        async Task<JsonObject> Body(HttpContext http) => (await JsonNode.ParseAsync(http.Request.Body)).AsObject();

        // Every call under /api but sign-in and password reset needs a token this server issued.
        app.Use(async (http, next) =>
        {
            var path = http.Request.Path.Value ?? "";
            if (path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase)
                && !path.StartsWith("/api/Authenticate/login", StringComparison.OrdinalIgnoreCase)
                && !path.StartsWith("/api/Authenticate/passwordresettoken", StringComparison.OrdinalIgnoreCase))
            {
                var user = UserOf(http);
                if (user == null)
                {
                    http.Response.StatusCode = 401;
                    return;
                }
                http.Items["user"] = user;
            }
            await next();
        });
        JsonObject Me(HttpContext http) => (JsonObject)http.Items["user"];

        app.MapPost("/api/Authenticate/login", async (HttpContext http) =>
        {
            var login = await Body(http);
            var user = users.FirstOrDefault(u => Is(u, "username", Str(login, "Username")) && Str(u, "password") == Str(login, "Password"));
            if (user == null)
                return Results.Unauthorized();
            var token = NewToken();
            lock (gate)
                tokens[token] = user;
            return Json(new JsonObject
            {
                ["userID"] = Str(user, "userID"), ["username"] = Str(user, "username"), ["authenticationHeader"] = token,
                ["empID"] = Str(user, "empID"), ["driverID"] = Str(user, "driverID"), ["company"] = Str(user, "company"),
                ["roles"] = user["roles"].DeepClone()
            });
        });

        app.MapPost("/api/Authenticate/changepassword", async (HttpContext http) =>
        {
            var change = await Body(http);
            var user = users.FirstOrDefault(u => Str(u, "userID") == Str(change, "UserID"));
            var newPassword = Str(change, "NewPassword") ?? "";
            if (user == null || Str(user, "password") != Str(change, "OldPassword") || !MeetsPasswordRule(newPassword))
                return Results.BadRequest();
            lock (gate)
                user["password"] = newPassword;
            return Results.Ok();
        });

        app.MapGet("/api/Authenticate/passwordresettoken", (string userIdentification) =>
        {
            var user = users.FirstOrDefault(u => Is(u, "username", userIdentification) || Is(u, "email", userIdentification));
            if (user == null)
                return Results.Json(new { Status = "Error", Message = "No account matches that username or email address." }, statusCode: 404);
            lock (gate)
                resetTokens[Str(user, "username")] = NewToken();
            return Results.Json(new { Status = "Success", Message = "A password reset link has been sent to the email address on file." });
        });

        app.MapGet("/api/DashUp/getemployeecontacts", (string department) =>
            Json(new JsonObject { ["Contacts"] = Copy(seed["contacts"].AsArray().Where(c => Is(c, "contactDepartment", department))) }));

        app.MapGet("/api/WordPressCredentials", (HttpContext http) => Json(new JsonObject
        {
            ["server"] = $"{http.Request.Scheme}://{http.Request.Host}",
            ["clientPath"] = $"{http.Request.Scheme}://{http.Request.Host}/wp-json/",
            ["user"] = Str(wordpress, "user"), ["password"] = Str(wordpress, "password")
        }));

        app.MapGet("/api/DashUp/gettrackdowndata", (HttpContext http) =>
            Json(new JsonObject { ["trailerList"] = (Me(http)["trailers"] ?? new JsonArray()).DeepClone() }));

        // Miles, vacation pay and time off are a driver's: a user with no driver record has none.
        IResult Driver(HttpContext http, Func<JsonObject, IResult> answer) =>
            string.IsNullOrEmpty(Str(Me(http), "driverID")) ? Results.NotFound(new { message = "No driver record for this user." }) : answer(Me(http));

        app.MapGet("/api/DashUp/getmilestodate", (HttpContext http) => Driver(http, user => Json((user["miles"] ?? new JsonArray()).DeepClone())));

        app.MapGet("/api/DashUp/getmilestodateOO", (HttpContext http) => Json((Me(http)["tractorMiles"] ?? new JsonArray()).DeepClone()));

        app.MapGet("/api/DashUp/getVacationPay", (HttpContext http) => Driver(http, user => Json((user["vacationPay"] ?? new JsonObject()).DeepClone())));

        app.MapGet("/api/DashUp/gettimeoffdata", (HttpContext http) => Driver(http, user =>
        {
            lock (gate)
            {
                var list = (user["timeOff"] ?? new JsonArray()).AsArray()
                    .OrderByDescending(t => t["startDate"].GetValue<DateTime>()).Select(t => t.DeepClone()).ToList();
                foreach (var t in list)
                    t["dateRange"] = $"{t["startDate"].GetValue<DateTime>():MMM dd, yyyy} - {t["endDate"].GetValue<DateTime>():MMM dd, yyyy}";
                return Json(new JsonArray(list.ToArray()));
            }
        }));

        app.MapPost("/api/DashUp/submittimeoff", async (HttpContext http) =>
        {
            var request = await Body(http);
            if (request["endDate"].GetValue<DateTime>() <= request["startDate"].GetValue<DateTime>())
                return Results.BadRequest();
            var user = Me(http);
            request["status"] = "Pending";
            request["description"] ??= "Time Off";
            if (request["vacationPay"] is JsonObject pay)
                pay["visible"] = pay["vacationPayRequest"]?.GetValue<decimal>() > 0;
            lock (gate)
            {
                if (user["timeOff"] == null)
                    user["timeOff"] = new JsonArray();
                user["timeOff"].AsArray().Add(request);
            }
            return Results.Ok();
        });

        bool OwnsTractor(JsonObject user, string tractor) =>
            (user["tractors"]?.AsArray() ?? new JsonArray()).Any(t => t.GetValue<string>() == tractor);
        JsonObject AdvanceOf(HttpContext http, JsonObject request) => advances.FirstOrDefault(a =>
            Str(a, "primaryKey") == Str(request, "primaryKey") && OwnsTractor(Me(http), Str(a, "tractorNumb")));

        app.MapGet("/api/DashUp/getadvances", (HttpContext http) =>
        {
            lock (gate)
                return Json(new JsonArray((Me(http)["tractors"]?.AsArray() ?? new JsonArray()).Select(t =>
                    advances.FirstOrDefault(a => Str(a, "tractorNumb") == t.GetValue<string>())?.DeepClone()
                    ?? new JsonObject
                    {
                        ["primaryKey"] = Guid.Empty.ToString(), ["tractor"] = $"Tractor {t}", ["tractorNumb"] = t.GetValue<string>(),
                        ["amount"] = 0, ["recurring"] = null
                    }).ToArray()));
        });

        app.MapPost("/api/DashUp/getadvance", async (HttpContext http) =>
        {
            var request = await Body(http);
            lock (gate)
                return AdvanceOf(http, request) is { } advance ? Json(advance.DeepClone()) : Results.NotFound();
        });

        app.MapPost("/api/DashUp/submitadvance", async (HttpContext http) =>
        {
            var request = await Body(http);
            lock (gate)
            {
                var advance = AdvanceOf(http, request);
                if (advance == null)
                {
                    var tractor = Str(request, "tractorNumb");
                    if (!OwnsTractor(Me(http), tractor))
                        return Results.NotFound();
                    advance = new JsonObject { ["primaryKey"] = Guid.NewGuid().ToString(), ["tractor"] = $"Tractor {tractor}", ["tractorNumb"] = tractor };
                    advances.Add(advance);
                }
                advance["amount"] = request["amount"].GetValue<decimal>();
                advance["recurring"] = Str(request, "recurring");
                advance["status"] = "Active";
                advance["latestUpdate"] = DateTime.Now;
                return Results.Ok();
            }
        });

        app.MapPost("/api/DashUp/clearadvance", async (HttpContext http) =>
        {
            var request = await Body(http);
            lock (gate)
                return AdvanceOf(http, request) is { } advance && advances.Remove(advance) ? Results.Ok() : Results.NotFound();
        });

        app.MapPost("/api/ErrorLog", async (HttpContext http) =>
        {
            var error = await Body(http);
            lock (gate)
                ErrorLog.Add(error);
            Console.WriteLine($"ErrorLog: user {Str(error, "userid")}: {Str(error, "message")}");
            return Results.Ok();
        });

        // A document is the user's own, or a shared one that a common resource names.
        JsonObject DocumentOf(HttpContext http, string id)
        {
            var owner = Str(Me(http), "username");
            return documents.FirstOrDefault(d => Is(d, "fileId", id) && (Is(d, "owner", owner)
                || resources.Any(r => Is(r, "resourceType", "File") && Is(r, "resourcePath", id))));
        }
        JsonNode Listed(JsonObject document)
        {
            var copy = document.DeepClone().AsObject();
            copy.Remove("owner");
            copy.Remove("content");
            return copy;
        }

        app.MapGet("/api/Documents", (HttpContext http) =>
            Json(new JsonArray(documents.Where(d => Is(d, "owner", Str(Me(http), "username"))).Select(Listed).ToArray())));

        app.MapGet("/api/Documents/{id}", (HttpContext http, string id) =>
            DocumentOf(http, id) is { } document ? Json(Listed(document)) : Results.NotFound());

        app.MapGet("/api/Documents/{id}/file", (HttpContext http, string id) =>
            DocumentOf(http, id) is { } document
                ? Results.Bytes(System.Text.Encoding.UTF8.GetBytes(Str(document, "content")), "application/pdf")
                : Results.NotFound());

        app.MapGet("/api/CommonResources", () => Json(resources.DeepClone()));

        // The WordPress site: JWT plug-in and REST routes, under /wp-json/.
        app.MapPost("/wp-json/jwt-auth/v1/token", async (HttpContext http) =>
        {
            var login = await Body(http);
            if (Str(login, "username") != Str(wordpress, "user") || Str(login, "password") != Str(wordpress, "password"))
                return Results.StatusCode(403);
            var token = NewToken();
            lock (gate)
                wordpressTokens.Add(token);
            return Json(new JsonObject { ["token"] = token });
        });

        app.MapPost("/wp-json/jwt-auth/v1/token/validate", (HttpContext http) =>
        {
            var header = http.Request.Headers.Authorization.ToString();
            lock (gate)
                return header.StartsWith("Bearer ") && wordpressTokens.Contains(header[7..]) ? Results.Ok() : Results.StatusCode(403);
        });

        JsonNode Post(JsonNode post, bool embed, HttpContext http)
        {
            var copy = post.DeepClone().AsObject();
            foreach (var field in new[] { "title", "excerpt", "content" })
                copy[field] = new JsonObject { ["rendered"] = Str(post, field) };
            var image = $"{http.Request.Scheme}://{http.Request.Host}/wp-content/uploads/{Str(post, "image")}";
            copy.Remove("image");
            if (embed)
                copy["_embedded"] = new JsonObject
                {
                    ["author"] = new JsonArray(seed["authors"].AsArray().Where(a => a["id"].GetValue<int>() == post["author"].GetValue<int>()).Select(a => a.DeepClone()).ToArray()),
                    ["wp:featuredmedia"] = new JsonArray(new JsonObject { ["source_url"] = image })
                };
            return copy;
        }
        bool Embed(HttpContext http) => http.Request.Query.ContainsKey("_embed");
        IResult Page(HttpContext http, IEnumerable<JsonNode> items)
        {
            var all = items.ToList();
            int perPage = int.TryParse(http.Request.Query["per_page"], out var p) ? p : 10;
            int page = int.TryParse(http.Request.Query["page"], out var n) ? n : 1;
            http.Response.Headers["X-WP-Total"] = all.Count.ToString();
            http.Response.Headers["X-WP-TotalPages"] = Math.Max(1, (all.Count + perPage - 1) / perPage).ToString();
            return Json(new JsonArray(all.Skip((page - 1) * perPage).Take(perPage).ToArray()));
        }

        app.MapGet("/wp-json/wp/v2/posts", (HttpContext http) =>
            Page(http, seed["posts"].AsArray().OrderByDescending(x => x["date"].GetValue<DateTime>()).Select(x => Post(x, Embed(http), http))));

        app.MapGet("/wp-json/wp/v2/posts/{id:int}", (HttpContext http, int id) =>
            seed["posts"].AsArray().FirstOrDefault(x => x["id"].GetValue<int>() == id) is { } post ? Json(Post(post, Embed(http), http)) : Results.NotFound());

        app.MapGet("/wp-json/wp/v2/tags", (HttpContext http) => Page(http, seed["tags"].AsArray().Select(x => x.DeepClone())));

        app.MapGet("/wp-json/wp/v2/categories", (HttpContext http) => Page(http, seed["categories"].AsArray().Select(x => x.DeepClone())));

        return app;
    }

    /// <summary>
    /// The rule that ChangePasswordPage states: at least 8 characters, with an uppercase letter,
    /// a lowercase letter and a number.
    /// </summary>
    public static bool MeetsPasswordRule(string password) =>
        password.Length >= 8 && Regex.IsMatch(password, "[A-Z]") && Regex.IsMatch(password, "[a-z]") && Regex.IsMatch(password, "[0-9]");
}
