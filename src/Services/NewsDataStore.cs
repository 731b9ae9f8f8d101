using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WordPressPCL;
using WordPressPCL.Models;
using Microsoft.Maui.Controls;
using LORRIFEN.Models;

namespace LORRIFEN.Services
{
    class NewsDataStore : IDataStore<NewsPost>
    {
        public IDataStore<NewsTag> NewsTagDataStore => DependencyService.Get<IDataStore<NewsTag>>();

        /// <summary>
        /// The WordPress client is the one the tag store builds and keeps.
        /// </summary>
        Task<WordPressClient> CreateWordPressClient() => ((NewsTagsDataStore)NewsTagDataStore).CreateWordPressClient();
        List<NewsPost> cachedPosts;

        public Task<bool> AddItemAsync(NewsPost item)
        {
            throw new NotImplementedException();
        }

        public Task<bool> DeleteItemAsync(string id)
        {
            throw new NotImplementedException();
        }

        public async Task<NewsPost> GetItemAsync(string id)
        {
            var client = await CreateWordPressClient();
            return await ToNewsPost(await client.Posts.GetByIDAsync(id, true, true));
        }

        /// <summary>
        /// Posts are fetched once and reused until forceRefresh is passed; they are cached only
        /// once all of them are fetched.
        /// </summary>
        public async Task<IEnumerable<NewsPost>> GetItemsAsync(bool forceRefresh = false)
        {
            if (cachedPosts == null || forceRefresh)
            {
                var posts = new List<NewsPost>();
                var client = await CreateWordPressClient();
                foreach (var post in await client.Posts.GetAllAsync(true, true))
                {
                    posts.Add(await ToNewsPost(post));
                }
                cachedPosts = posts;
            }
            return cachedPosts;
        }

        /// <summary>
        /// Title and excerpt become plain text for Labels; content stays HTML for the WebView.
        /// </summary>
        async Task<NewsPost> ToNewsPost(Post post)
        {
            var tags = await NewsTagDataStore.GetItemsAsync();
            return new NewsPost
            {
                id = post.Id,
                title = PlainText(post.Title?.Rendered),
                excerpt = PlainText(post.Excerpt?.Rendered),
                content = post.Content?.Rendered,
                categories = (post.Categories ?? new List<int>()).ToArray(),
                tags = tags.Where(x => post.Tags != null && post.Tags.Contains(x.id)).ToList(),
                sticky = post.Sticky,
                date = post.Date,
                Author = post.Embedded?.Author?.FirstOrDefault()?.Name,
                FeatureMediaLink = post.Embedded?.WpFeaturedmedia?.FirstOrDefault()?.SourceUrl,
                css = ""
            };
        }

        static string PlainText(string html)
        {
            return WebUtility.HtmlDecode(Regex.Replace(html ?? "", "<[^>]*>", "")).Trim();
        }

        public Task<bool> UpdateItemAsync(NewsPost item)
        {
            throw new NotImplementedException();
        }
    }
}
