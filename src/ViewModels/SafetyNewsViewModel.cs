/*
 * Lists the news posts tagged as safety news. FillNews fetches all posts from NewsDataStore and
 * keeps those that ContainsCategoryAndTag matches to SAFETY_NEWS_TAG_ID. It orders them sticky
 * first, then newest first, and moves the top one into HeaderItem. The constructor loads without
 * forcing a refresh, LoadNewsCommand forces one, and IsFilling keeps the two from running
 * together. Item taps open the shared detail page by post id.
 */
using LORRIFEN.Models;
using LORRIFEN.Services;
using LORRIFEN.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace LORRIFEN.ViewModels
{
    public class SafetyNewsViewModel : BaseViewModel
    {
        /// <summary>
        /// The only tag id passed to ContainsCategoryAndTag for matching.
        /// </summary>
        private const int SAFETY_NEWS_TAG_ID = 29;
        NewsTag AllNewsTag;

        public Command LoadNewsCommand { get; }
        public Command<int> FilterNewsCommand { get; }
        public Command<int> NewsTagChangedCommand { get; }

        bool IsFilling = false;

        NewsPost headerItem;

        public ObservableCollection<NewsPost> NewsItems { get; }
        public ObservableCollection<NewsTag> NewsTags { get; }
        public Command<NewsPost> ItemTapped { get; }

        public SafetyNewsViewModel()
        {
            Title = "Safety News";
            NewsItems = new ObservableCollection<NewsPost>();
            NewsTags = new ObservableCollection<NewsTag>();
            LoadNewsCommand = new Command(async () => await ExecuteSetNewsCommand());
            ItemTapped = new Command<NewsPost>(OnNewsItemSelected);
            // Not awaited, and forceRefresh is false, unlike LoadNewsCommand, which passes true.
            this.FillNews(false);
        }

        async Task ExecuteSetNewsCommand()
        {
            await FillNews(true);
        }

        /// <summary>
        /// A data store failure is logged, and IsFilling is reset either way, so later refreshes
        /// still run.
        /// </summary>
        async Task FillNews(bool forceRefresh)
        {
            if (!IsFilling)
            {
                IsFilling = true;
                IsBusy = true;
                try
                {
                    NewsItems.Clear();
                    var allNews = await NewsDataStore.GetItemsAsync(forceRefresh);

                    // No category is given, only the tag list. Posts for which
                    // ContainsCategoryAndTag returns false are dropped before sorting.
                    var filteredNews = allNews.Where(x => x.ContainsCategoryAndTag(null, new int[] { SAFETY_NEWS_TAG_ID }));
                    // Sticky posts come first, and within each group the newer date comes first;
                    // for example, of two non-sticky posts from consecutive days, the later one is
                    // listed first.
                    var sortedNews = filteredNews.OrderByDescending(x => x.sticky).ThenByDescending(x => x.date);

                    foreach (var newsItem in sortedNews)
                    {
                        NewsItems.Add(newsItem);
                    }

                    //Remove the first item and place it in a header:
                    if (NewsItems.Count > 0)
                    {
                        // The header takes the top sorted post. When nothing matches the filter,
                        // the header is an empty NewsPost instead of null.
                        HeaderItem = NewsItems[0];
                        NewsItems.RemoveAt(0);
                    } else
                        HeaderItem = new NewsPost();
                }
                catch (Exception ex)
                {
                    var Log = new ErrorLoggingService();
                    await Log.LogError(ex.Message, ex.StackTrace);
                }
                IsBusy = false;
                IsFilling = false;
            }

        }


        public NewsPost HeaderItem
        {
            get => headerItem;
            set
            {
                SetProperty(ref headerItem, value);
            }
        }

        /// <summary>
        /// Sends the id under the Id query key that NewsItemDetailViewModel maps, so its setter
        /// fetches the article.
        /// </summary>
        async void OnNewsItemSelected(NewsPost item)
        {
            if (item == null)
                return;

            // This will push the NewsDetailPage onto the navigation stack
            await Shell.Current.GoToAsync($"{nameof(NewsDetailPage)}?{nameof(NewsItemDetailViewModel.Id)}={item.id}");

        }
    }
}
