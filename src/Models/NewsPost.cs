/*
 * Holds a news post's fields and decides whether it matches a category filter and a tag filter.
 * ContainsCategoryAndTag passes only when both private checks pass. Each check treats a null
 * filter as match-all, and otherwise needs just one filter id to be found on the post.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LORRIFEN.Models
{
    public class NewsPost
    {
        public int id { get; set; }
        public string title { get; set; }
        public string excerpt { get; set; }
        public string FeatureMediaLink { get; set; }
        public string content { get; set; }
        public int[] categories { get; set; }
        public List<NewsTag> tags { get; set; }
        public bool sticky { get; set; }
        public DateTime date { get; set; }
        public string Author { get; set; }
        public string css { get; set; }

        private bool ContainsCategory(int[] FilterCategories)
        {
            if (FilterCategories == null)
            {
                return true;
            }
            foreach (int filter in FilterCategories)
            {
                // Uses LINQ Contains on the array, so a null categories array throws here once a
                // non-null filter is given.
                if (this.categories.Contains(filter))
                {
                    return true;
                }
            }
            return false;
        }

        private bool ContainsTag(int[] FilterTags)
        {
            if (FilterTags == null)
            {
                return true;
            }
            foreach (int filter in FilterTags)
            {
                // Matches on NewsTag.id; an empty filter array matches nothing and returns false,
                // unlike null.
                if (this.tags.Exists(x => x.id == filter))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Example: a post with categories [2,5] and one tag with id 9 gives true for filters {5}
        /// and null, and false for {5} and {4}.
        /// </summary>
        public bool ContainsCategoryAndTag(int[] FilterCategories, int[] FilterTags)
        {
            return ContainsCategory(FilterCategories) && ContainsTag(FilterTags);
        }
    }
}
