/*
 * Shows news posts tagged as job postings, with sticky posts first and then the newest, and pulls
 * the top one out as a separate header item. The constructor starts a cached load without awaiting
 * it, and the refresh command forces one. IsFilling drops overlapping requests. Tapping a post
 * navigates to the news detail page with that post's id.
 */
using LORRIFEN.Models;
using LORRIFEN.Services;
using Microsoft.Maui.Controls;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace LORRIFEN.ViewModels
{
    public class HRJobPostingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Tag id passed to ContainsCategoryAndTag to select the posts.
        /// </summary>
        const int JOB_POSTING_TAG_ID = 28;

        bool IsFilling;

        private NewsPost headerItem;

        NewsTag AllNewsTag;

        public Command LoadNewsCommand { get; }
        public Command<int> FilterNewsCommand { get; }
        public Command<int> NewsTagChangedCommand { get; }

        public ObservableCollection<NewsPost> NewsItems { get; }
        public ObservableCollection<NewsTag> NewsTags { get; }
        public Command<NewsPost> ItemTapped { get; }

        public HRJobPostingsViewModel()
        {
            Title = "Job Postings";
            NewsItems = new ObservableCollection<NewsPost>();
            NewsTags = new ObservableCollection<NewsTag>();
            LoadNewsCommand = new Command(async () => await ExecuteSetNewsCommand());

            ItemTapped = new Command<NewsPost>(OnNewsItemSelected);

            FillNews(false);
        }

        private async Task ExecuteSetNewsCommand()
        {
            await FillNews(true);
        }

        private async Task FillNews(bool forceRefresh)
        {
            if (!IsFilling)
            {
                IsFilling = true;
                IsBusy = true;

                try
                {
                    NewsItems.Clear();                

                    // Keeps the posts that ContainsCategoryAndTag accepts for a null category and
                    // this one tag. Sticky posts sort first, because true comes before false in
                    // descending order, and each group is then ordered newest date first.
                    var tempNews = (await NewsDataStore.GetItemsAsync(forceRefresh))
                        .Where(x => x.ContainsCategoryAndTag(null, new int[] { JOB_POSTING_TAG_ID }))
                        .OrderByDescending(x => x.sticky)
                        .ThenByDescending(x => x.date);

                    foreach (var item in tempNews)
                    {
                        NewsItems.Add(item);
                    }

                    // The top post becomes HeaderItem and is removed so it is not shown twice. For
                    // example, three postings give one header and two list rows. With none,
                    // HeaderItem becomes a new, empty NewsPost rather than null.
                    if (NewsItems.Count > 0)
                    {
                        HeaderItem = NewsItems[0];
                        NewsItems.RemoveAt(0);
                    }
                    else
                    {
                        HeaderItem = new NewsPost();
                    }
                }
                catch (Exception ex)
                {
                    var Log = new ErrorLoggingService();
                    await Log.LogError(ex.Message, ex.StackTrace);
                }
                // Reset after the try, so a logged failure still clears the flags. On failure,
                // HeaderItem keeps its previous value.
                IsBusy = false;
                IsFilling = false;
            }            
        }       

        public NewsPost HeaderItem
        {
            get => headerItem;
            set => SetProperty(ref headerItem, value);
        }

        async void OnNewsItemSelected(NewsPost item)
        {
            if (item == null)
                return;

            // Passes the post's id as the Id query parameter of NewsItemDetailViewModel.
            await Shell.Current.GoToAsync($"{"NewsDetailPage"}?{nameof(NewsItemDetailViewModel.Id)}={item.id}");
        }
    }
}
