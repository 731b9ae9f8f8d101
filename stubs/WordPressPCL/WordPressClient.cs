// Stand-in for the WordPressPCL package (the registry does not serve it): only the members that the
// app calls, doing the real HTTP calls of a WordPress site's REST API and JWT plug-in.
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using WordPressPCL.Models;

namespace WordPressPCL
{
    public class WordPressClient
    {
        internal readonly HttpClient Http = new HttpClient();
        internal readonly string Root;
        internal readonly string DefaultPath;

        /// <summary>uri is the REST root (".../wp-json/"), defaultPath the route prefix ("wp/v2/").</summary>
        public WordPressClient(string uri, string defaultPath)
        {
            Root = uri.EndsWith("/") ? uri : uri + "/";
            DefaultPath = defaultPath;
            Auth = new Auth(this);
            Posts = new Posts(this);
            Tags = new Terms<Tag>(this, "tags");
            Categories = new Terms<Category>(this, "categories");
        }

        public Auth Auth { get; }
        public Posts Posts { get; }
        public Terms<Tag> Tags { get; }
        public Terms<Category> Categories { get; }

        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };

        internal async Task<List<T>> GetAllPagesAsync<T>(string route, bool useAuth)
        {
            var all = new List<T>();
            for (int page = 1; ; page++)
            {
                var separator = route.Contains('?') ? "&" : "?";
                using var response = await SendAsync(HttpMethod.Get, $"{DefaultPath}{route}{separator}per_page=100&page={page}", useAuth);
                all.AddRange(await response.Content.ReadFromJsonAsync<List<T>>(Json));
                if (!response.Headers.TryGetValues("X-WP-TotalPages", out var pages) || page >= int.Parse(pages.First()))
                    return all;
            }
        }

        internal async Task<HttpResponseMessage> SendAsync(HttpMethod method, string path, bool useAuth, HttpContent content = null)
        {
            var request = new HttpRequestMessage(method, Root + path) { Content = content };
            if (useAuth && Auth.Token != null)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Auth.Token);
            var response = await Http.SendAsync(request);
            // A failed status throws HttpRequestException here, where the package throws its
            // WPException.
            response.EnsureSuccessStatusCode();
            return response;
        }
    }

    public class Auth
    {
        readonly WordPressClient _client;
        internal string Token;

        internal Auth(WordPressClient client) => _client = client;

        public async Task RequestJWTokenAsync(string username, string password)
        {
            using var response = await _client.SendAsync(HttpMethod.Post, "jwt-auth/v1/token", false,
                JsonContent.Create(new { username, password }));
            Token = (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("token").GetString();
        }

        public async Task<bool> IsValidJWTokenAsync()
        {
            if (Token == null)
                return false;
            try
            {
                using var response = await _client.SendAsync(HttpMethod.Post, "jwt-auth/v1/token/validate", true);
                return true;
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }
    }

    public class Posts
    {
        readonly WordPressClient _client;

        internal Posts(WordPressClient client) => _client = client;

        public Task<List<Post>> GetAllAsync(bool embed = false, bool useAuth = false) =>
            _client.GetAllPagesAsync<Post>(embed ? "posts?_embed" : "posts", useAuth);

        public async Task<Post> GetByIDAsync(object id, bool embed = false, bool useAuth = false)
        {
            using var response = await _client.SendAsync(HttpMethod.Get, $"{_client.DefaultPath}posts/{id}{(embed ? "?_embed" : "")}", useAuth);
            return await response.Content.ReadFromJsonAsync<Post>(WordPressClient.Json);
        }
    }

    public class Terms<T>
    {
        readonly WordPressClient _client;
        readonly string _route;

        internal Terms(WordPressClient client, string route)
        {
            _client = client;
            _route = route;
        }

        /// <summary>
        /// embed is ignored here, whereas the package adds _embed to the request.
        /// </summary>
        public Task<List<T>> GetAllAsync(bool embed = false, bool useAuth = false) =>
            _client.GetAllPagesAsync<T>(_route, useAuth);
    }
}
