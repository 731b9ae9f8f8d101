/*
 * Fetches WordPress credentials from the app's API once and keeps them for later calls.
 * GetItemAsync reads a bearer token from MAUI Preferences, sends a GET to the WordPressCredentials
 * endpoint under the resolved base address, and caches the deserialized result.
 */
using RestSharp;
using LORRIFEN.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace LORRIFEN.Services
{
    class WordPressCredentialDataStore : IDataStore<WordPressCredentials>
    {
		/// <summary>
		/// Passed through ApiAddress.Resolve before use, so requests go to whatever address that
		/// call returns.
		/// </summary>
		string requestURL = "https://mobileapi.example/api/";
		
		WordPressCredentials cachedCredentials = null;

		public Task<bool> AddItemAsync(WordPressCredentials item)
		{
			throw new NotImplementedException();
		}

		public Task<bool> DeleteItemAsync(string id)
		{
			throw new NotImplementedException();
		}

		public async Task<WordPressCredentials> GetItemAsync(string id)
        {
			// The id is not used; once a result is cached, later calls return it without a
			// request, and nothing here clears the cache.
			if (cachedCredentials == null)
			{
				//Get user token
				string token = Microsoft.Maui.Storage.Preferences.Get("Token", string.Empty);

				var client = new RestClient(ApiAddress.Resolve(requestURL));

				var request = new RestRequest("WordPressCredentials", Method.Get);
				// The token read from Preferences is sent as a bearer Authorization header on this
				// request.
				request.AddHeader("Authorization", "Bearer " + token);
				var result = await client.GetAsync<WordPressCredentials>(request);
				// If the response deserializes to null, the cache stays null and the next call
				// sends the request again.
				cachedCredentials = result;
			}

			return cachedCredentials;
        }

		public Task<IEnumerable<WordPressCredentials>> GetItemsAsync(bool forceRefresh = false)
		{
			throw new NotImplementedException();
		}

		public Task<bool> UpdateItemAsync(WordPressCredentials item)
		{
			throw new NotImplementedException();
		}
	}
}
