using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using LORRIFEN.Models;

namespace LORRIFEN.Services
{
    class CommonResourceDataStore : IDataStore<CommonResourceInfo>
    {
        List<CommonResourceInfo> cachedResources;

        public Task<bool> AddItemAsync(CommonResourceInfo item)
        {
            throw new NotImplementedException();
        }

        public Task<bool> DeleteItemAsync(string id)
        {
            throw new NotImplementedException();
        }

        public Task<CommonResourceInfo> GetItemAsync(string id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Resources are fetched once and reused until forceRefresh is passed; a failed fetch
        /// keeps the last list.
        /// </summary>
        public async Task<IEnumerable<CommonResourceInfo>> GetItemsAsync(bool forceRefresh = false)
        {
            if (cachedResources == null || forceRefresh)
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Preferences.Get("Token", string.Empty));
                var response = await client.GetAsync(new Uri(ApiAddress.Resolve("https://mobileapi.example/api/CommonResources")));
                response.EnsureSuccessStatusCode();
                cachedResources = JsonConvert.DeserializeObject<List<CommonResourceInfo>>(await response.Content.ReadAsStringAsync());
            }
            return cachedResources;
        }

        public Task<bool> UpdateItemAsync(CommonResourceInfo item)
        {
            throw new NotImplementedException();
        }
    }
}
