/*
 * Builds the HTML for one news article's detail view. Shell navigation sets Id through the query
 * property, and the Id setter calls LoadItemId. LoadItemId fetches the post from NewsDataStore and
 * sets Title. It then joins a head section, an author, date and tag block, a fixed bottom div and
 * the post's own content into HtmlFullArticle for binding.
 */
using LORRIFEN.Models;
using System;

namespace LORRIFEN.ViewModels
{
    /// <summary>
    /// Maps the Id query parameter, which the news list view models send on item taps, onto the Id
    /// property.
    /// </summary>
    [QueryProperty(nameof(Id), nameof(Id))]
    internal class NewsItemDetailViewModel : BaseViewModel
    {
        string htmlFullArticle;
        public string HtmlFullArticle
        {
            get => htmlFullArticle;
            set => SetProperty(ref htmlFullArticle, value);
        }

        string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public string id { get; set; }

        public string Id
        {
            get => id;
            set
            {

                // Each assignment starts a new load, even when the same id arrives again.
                id = value;
                LoadItemId(id);
            }
        }

        public NewsItemDetailViewModel()
        {
        }

        /// <summary>
        /// Returns the same empty bottom meta div whatever post is passed.
        /// </summary>
        public string BuildTagList(NewsPost newsPost)
        {
            string returnValue =
            $@"
<div class=""post-meta-wrapper post-meta-single post-meta-single-bottom"">
	
</div>                    
";
            return returnValue;
        }

        public string BuildArticleInfo(NewsPost newsPost)
        {
            string returnValue =
    $@"
<div class=""post-meta-wrapper post-meta-single post-meta-single-top"">
    <ul class=""post-meta"">
        <li class=""post-author meta-wrapper"">
			<span class=""meta-text"">
				By {newsPost.Author}
            </span>
					</li>
        <li class=""post-date meta-wrapper"">
			<span class=""meta-text"">{newsPost.date.ToString("MMMMM dd, yyyy")}
			</span>
		</li>
	</ul><!-- .post-meta -->";
            returnValue += $"<ul class=\"post-meta\">";
            // Adds one list item per tag, each prefixed with #. A post with no tags yields an
            // empty ul.
            foreach (var tag in newsPost.tags)
            {
                returnValue +=
    $@"
        <li class=""post-tags meta-wrapper"">
			<span class=""meta-text"">#{tag.name}</span>
		</li>";
            }
            returnValue +=
$@"
	</ul><!-- .post-meta -->
</div>
";
            return returnValue;
        }

        public string BuildHeader(NewsPost newsPost)
        {
            string returnValue =
$@"<head>
    <script async defer crossorigin=""anonymous"" src=""https://connect.facebook.net/en_US/sdk.js#xfbml=1&version=v9.0"" nonce=""p5xxPel9""></script>
";

            // Only iOS gets a viewport that fixes the width to the device and caps zoom at 1.
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                returnValue += $@"<meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>";
            }

            // The post's css string goes directly inside the head, just before it closes.
            returnValue += newsPost.css +
               
$@"</head>
<div id=""fb-root""></div>";            
            return returnValue;
        }

        /// <summary>
        /// Because this is async void, the Id setter cannot await it. An exception ends the load
        /// through the empty catch, and properties already set keep their values.
        /// </summary>
        public async void LoadItemId(string itemId)
        {
            try
            {
                var item = await NewsDataStore.GetItemAsync(itemId);
                Title = item.title;

                // Reset to empty first so that a second load does not append onto the previous
                // article.
                HtmlFullArticle = "";
                HtmlFullArticle += this.BuildHeader(item);
                HtmlFullArticle += this.BuildArticleInfo(item);
                HtmlFullArticle += this.BuildTagList(item);

                HtmlFullArticle += item.content;
            }
            catch (Exception)
            {
            }
        }
    }
}
