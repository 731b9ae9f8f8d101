/*
 * Reads the WordPress tag list and keeps it in memory as NewsTag objects. GetItemsAsync gets a
 * client from CreateWordPressClient, which fetches credentials through the credential store
 * registered with DependencyService and logs in for a JWT. The client is reused as long as its
 * token still validates, so a login happens only for the first call or after the token lapses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WordPressPCL;
using Microsoft.Maui.Controls;
using LORRIFEN.Models;

namespace LORRIFEN.Services
{
	class NewsTagsDataStore : IDataStore<NewsTag>
	{
        /// <summary>
        /// Resolved from DependencyService on every access rather than stored; an
        /// IDataStore&lt;WordPressCredentials&gt; must be registered first, or the credential read
        /// fails on a null store.
        /// </summary>
        public IDataStore<WordPressCredentials> WordPressCredentialsDataStore => DependencyService.Get<IDataStore<WordPressCredentials>>();
        WordPressClient _client;
        internal async Task<WordPressClient> CreateWordPressClient()
        {
            // A new client and token are made only when there is no client yet or the stored token
            // fails validation; otherwise the same client is returned.
            if (_client == null || (!await _client.Auth.IsValidJWTokenAsync()))
            {
                // The shown credential store ignores the id and returns its single cached record,
                // so an empty string is passed.
                var credentials = await WordPressCredentialsDataStore.GetItemAsync("");
                // The base address is clientPath, with the WordPress REST route wp/v2/ as the path
                // under it.
                _client = new WordPressClient(credentials.clientPath, "wp/v2/");
                // Logs in with the stored user and password; the token is kept on the client for
                // the Tags request that follows.
                await _client.Auth.RequestJWTokenAsync(credentials.user, credentials.password);
            }
            return _client;
        }
        /// <summary>
        /// Shared by every caller of this instance; null means no fetch has yet completed.
        /// </summary>
        List<NewsTag> cachedTags;

        public Task<bool> AddItemAsync(NewsTag item)
        {
            throw new System.NotImplementedException();
        }

        public Task<bool> DeleteItemAsync(string id)
        {
            throw new System.NotImplementedException();
        }

        public Task<NewsTag> GetItemAsync(string id)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// With forceRefresh true the list is always fetched again; with false it is fetched only
        /// when nothing is cached. Errors from login or the request reach the caller.
        /// </summary>
        public async Task<IEnumerable<NewsTag>> GetItemsAsync(bool forceRefresh = false)
        {
            if (cachedTags == null || forceRefresh)
            {
                // The tags are cached only once the whole list is fetched, so a failed fetch
                // keeps the last list (or none, and the next call fetches again), and a call
                // made meanwhile never gets a part of the list.
                var fetchedTags = new List<NewsTag>();
                var client = await CreateWordPressClient();
                // Returns every tag, and each one is copied below into a NewsTag that keeps only
                // id, name and description.
                var tags = await client.Tags.GetAllAsync(false, true);
                foreach (var tag in tags)
                {
                    var item = new NewsTag();
                    item.id = tag.Id;
                    item.name = tag.Name;
                    item.description = tag.Description;
                    fetchedTags.Add(item);
                }
                cachedTags = fetchedTags;
            }
            // The same list instance is handed to every caller, so a caller that changes it
            // changes the cache.
            return cachedTags;
        }

        public Task<bool> UpdateItemAsync(NewsTag item)
        {
            throw new System.NotImplementedException();
        }
	}
}
