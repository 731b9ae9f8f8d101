using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using LORRIFEN.Models;

namespace LORRIFEN.Services
{
    class NewsCategoryDataStore : IDataStore<NewsCategory>
    {
        /// <summary>
        /// The WordPress client is the one the tag store builds and keeps.
        /// </summary>
        NewsTagsDataStore TagStore => (NewsTagsDataStore)DependencyService.Get<IDataStore<NewsTag>>();
        List<NewsCategory> cachedCategories;

        public Task<bool> AddItemAsync(NewsCategory item)
        {
            throw new NotImplementedException();
        }

        public Task<bool> DeleteItemAsync(string id)
        {
            throw new NotImplementedException();
        }

        public Task<NewsCategory> GetItemAsync(string id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Categories are fetched once and reused until forceRefresh is passed; they are cached
        /// only once all of them are fetched.
        /// </summary>
        public async Task<IEnumerable<NewsCategory>> GetItemsAsync(bool forceRefresh = false)
        {
            if (cachedCategories == null || forceRefresh)
            {
                var categories = new List<NewsCategory>();
                var client = await TagStore.CreateWordPressClient();
                foreach (var category in await client.Categories.GetAllAsync(false, true))
                {
                    categories.Add(new NewsCategory { id = category.Id, name = category.Name, description = category.Description });
                }
                cachedCategories = categories;
            }
            return cachedCategories;
        }

        public Task<bool> UpdateItemAsync(NewsCategory item)
        {
            throw new NotImplementedException();
        }
    }
}
