/*
 * Feeds the main news list. Posts come from NewsDataStore and are sorted with sticky posts first,
 * then newest first. The top post is split off into HeaderItem and the rest fill NewsItems.
 * FillNews is the single load path, reached from the constructor, LoadNewsCommand and the
 * CurrentNewsTag setter, and IsFilling keeps overlapping calls from interleaving. Tapping an item
 * opens the detail page with the post id in the query.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using LORRIFEN.Models;
using LORRIFEN.Services;
using LORRIFEN.Views;
using static System.Runtime.InteropServices.JavaScript.JSType;
using Microsoft.Maui.Networking;
using System.Diagnostics.Contracts;
using static System.Net.Mime.MediaTypeNames;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace LORRIFEN.ViewModels
{
    public class NewsViewModel : BaseViewModel
    {

        /// <summary>
        /// A pseudo-tag labelled All News with id -1. It is created here but is not added to
        /// NewsTags.
        /// </summary>
        NewsTag AllNewsTag;
        System.Net.Http.HttpClient client;
        bool IsFilling = false;

        public Command LoadNewsCommand { get; }
        public Command<int> FilterNewsCommand { get; }
        public Command<int> NewsTagChangedCommand { get; }

        NewsTag currentNewsTag;
        NewsPost headerItem;

        public ObservableCollection<NewsPost> NewsItems { get; }
        public ObservableCollection<NewsTag> NewsTags { get; }
        public Command<NewsPost> ItemTapped { get; }
        public NewsViewModel()
        {
            try
            {
               
                Title = "News";
                AllNewsTag = new NewsTag() { name = "All News", id = -1 };
                NewsItems = new ObservableCollection<NewsPost>();
                NewsTags = new ObservableCollection<NewsTag>();
                LoadNewsCommand = new Command(async () => await ExecuteSetNewsCommand());
                ItemTapped = new Command<NewsPost>(OnNewsItemSelected);
                // Started without awaiting, so the constructor returns before the posts arrive.
                this.FillNews(true);

            }
            catch (Exception ex)
            {
                string message = ex.Message;        
            }
        }

        async Task ExecuteSetNewsCommand()
        {           
                await FillNews(true);
        }

        /// <summary>
        /// An exception from the data store is logged, and IsFilling is reset either way, so a
        /// failed load does not block later refreshes.
        /// </summary>
        async Task FillNews(bool forceRefresh)
        {
            // A call that arrives while a fill is running is dropped, not queued.
            if(!IsFilling)
            {
                IsFilling = true;
                IsBusy = true;
                try
                {
                    NewsItems.Clear();
                    var allNews = await NewsDataStore.GetItemsAsync(forceRefresh);
                    // OrderByDescending on the bool sticky puts true before false. For example, if
                    // A is sticky and oldest, B is newest and C is older than B, the order is A,
                    // B, C.
                    var SortedNews = allNews.OrderByDescending(x => x.sticky).ThenByDescending(x => x.date);

                    foreach (var newsItem in SortedNews)
                    {
                        NewsItems.Add(newsItem);
                    }

                    //Remove the first item and place it in a header:
                    if (NewsItems.Count > 0)
                    {
                        // Continuing the example, the header becomes A and the list keeps B and C.
                        // With no posts, the header becomes an empty NewsPost rather than staying
                        // null.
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

        public NewsTag CurrentNewsTag
        {
            get => currentNewsTag;

            set
            {
                // The new tag is stored first, and then FillNews(false) reloads the whole list
                // without forcing a refresh.
                SetProperty(ref currentNewsTag, value);               
                this.FillNews(false);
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
        /// The query key is the Id property name, which matches the QueryProperty on
        /// NewsItemDetailViewModel, whose setter then loads the article.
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
