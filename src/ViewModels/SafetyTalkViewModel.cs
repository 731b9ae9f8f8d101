/*
 * Shows the safety talk posts using the same fetch, filter and sort steps as the safety news list,
 * but matched against SAFETY_TALK_TAG_ID. FillNews clears NewsItems, pulls every post from
 * NewsDataStore and keeps the matching ones. It sorts sticky before non-sticky and newer before
 * older, then splits the first post into HeaderItem. The constructor starts an unforced load,
 * LoadNewsCommand starts a forced one, and IsFilling stops the two from overlapping.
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
    public class SafetyTalkViewModel : BaseViewModel
    {
        /// <summary>
        /// The one tag id a post must carry, as judged by ContainsCategoryAndTag, to appear in this
        /// list.
        /// </summary>
        private const int SAFETY_TALK_TAG_ID = 16;
        NewsTag AllNewsTag;

        public Command LoadNewsCommand { get; }
        public Command<int> FilterNewsCommand { get; }
        public Command<int> NewsTagChangedCommand { get; }

        bool IsFilling = false;


        NewsPost headerItem;

        public ObservableCollection<NewsPost> NewsItems { get; }
        public ObservableCollection<NewsTag> NewsTags { get; }
        public Command<NewsPost> ItemTapped { get; }

        public SafetyTalkViewModel()
        {
            Title = "Safety Talk";
            NewsItems = new ObservableCollection<NewsPost>();
            NewsTags = new ObservableCollection<NewsTag>();
            LoadNewsCommand = new Command(async () => await ExecuteSetNewsCommand());
            ItemTapped = new Command<NewsPost>(OnNewsItemSelected);
            // Starts the first fill with forceRefresh false and does not wait for it to finish.
            this.FillNews(false);
        }

        async Task ExecuteSetNewsCommand()
        {
            await FillNews(true);
        }

        /// <summary>
        /// An exception from the data store is logged, and the flags are reset either way, so
        /// later loads still run.
        /// </summary>
        async Task FillNews(bool forceRefresh)
        {
            // If a fill is already running, this call does nothing and the running fill's results
            // stand.
            if (!IsFilling)
            {
                IsFilling = true;
                IsBusy = true;
                try
                {
                    NewsItems.Clear();
                    var allNews = await NewsDataStore.GetItemsAsync(forceRefresh);

                    // Passes null for the category and a one-element tag array, and keeps only the
                    // posts that the check accepts.
                    var filteredNews = allNews.Where(x => x.ContainsCategoryAndTag(null, new int[] { SAFETY_TALK_TAG_ID }));
                    var sortedNews = filteredNews.OrderByDescending(x => x.sticky).ThenByDescending(x => x.date);

                    foreach (var newsItem in sortedNews)
                    {
                        NewsItems.Add(newsItem);
                    }

                    //Remove the first item and place it in a header:
                    if (NewsItems.Count > 0)
                    {
                        // For example, if three posts match and the sticky one sorts first, it
                        // becomes the header and the other two stay in the list.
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
        /// Ignores a null item, then navigates to the detail page with the post id as the Id query
        /// value.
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
