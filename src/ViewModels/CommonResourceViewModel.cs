/*
 * Lists the resources assigned to one page and opens them when tapped. Shell query parameters set
 * DisplayPage and PageTitle. A new DisplayPage starts a cached load, and the refresh command
 * forces a reload. A load fetches every resource from the common-resource store, sorts by
 * displayOrder, and keeps those whose displayPage matches DisplayPage ignoring case.
 */
using LORRIFEN.Models;
using LORRIFEN.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace LORRIFEN.ViewModels
{
    [QueryProperty(nameof(DisplayPage), nameof(DisplayPage))]
    [QueryProperty(nameof(PageTitle), nameof(PageTitle))]
    public class CommonResourceViewModel : BaseViewModel
    {
        private string displayPage;
        /// <summary>
        /// Guards against overlapping loads: a load requested while one is running is dropped, not
        /// queued.
        /// </summary>
        private bool IsFilling;

        public string DisplayPage
        {
            get => displayPage;
            set
            {
                // Null and the current value are ignored, so repeating the same query value does
                // not reload. The comparison here is case-sensitive.
                if (value != null && !value.Equals(displayPage))
                {
                    SetProperty(ref displayPage, value);

                    // Not awaited, so the load runs on in the background using the cache. Its
                    // errors are logged inside FillDocument.
                    FillDocument(false);
                }
            }
        }

        /// <summary>
        /// Alias for Title, so the page title can arrive as a query parameter.
        /// </summary>
        public string PageTitle
        {
            get => Title;
            set => Title = value;
        }

        public ObservableCollection<CommonResourceInfo> DocumentItems { get; }
        public Command LoadDocumentCommand { get; }
        public Command OpenCommonResourceCommand { get; set; }

        public CommonResourceViewModel()
        {
            Title = "Resources";
            DocumentItems = new ObservableCollection<CommonResourceInfo>();

            LoadDocumentCommand = new Command(async () => await ExecuteFillDocument());
            OpenCommonResourceCommand = new Command<CommonResourceInfo>(OpenCommonResource);
        }

        /// <summary>
        /// Only the "File" and "Link" types do anything; other types and empty paths are ignored.
        /// A failure to fetch the file or to read the address is logged.
        /// </summary>
        private async void OpenCommonResource(CommonResourceInfo itemClicked)
        {
            try
            {
                if (itemClicked.resourceType == "File")
                {
                    if (string.IsNullOrEmpty(itemClicked.resourcePath))
                        return;

                    // For files, resourcePath is the key into the document store, and the returned
                    // item's filePath is what gets rendered.
                    var fileResult = await DocumentDataStore.GetItemAsync(itemClicked.resourcePath);

                    await DocumentRenderHelper.RenderDocument(fileResult.filePath);
                }
                else if (itemClicked.resourceType == "Link")
                {
                    if (string.IsNullOrEmpty(itemClicked.resourcePath))
                        return;

                    // new Uri throws on a relative or malformed address, and the catch below logs
                    // that exception.
                    await Launcher.OpenAsync(new Uri(itemClicked.resourcePath));
                }
            }
            catch (Exception ex)
            {
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);
            }
        }

        private async Task ExecuteFillDocument()
        {
            await FillDocument(true);
        }

        public async Task FillDocument(bool forceRefresh)
        {
            // With an empty DisplayPage there is nothing to match, so no load starts until the
            // query value has arrived.
            if (!IsFilling && !string.IsNullOrEmpty(DisplayPage))
            {
                IsFilling = true;               
                IsBusy = true;

                try
                {
                    // The list is cleared before the fetch, so it stays empty if the fetch throws.
                    DocumentItems.Clear();

                    // Sorted by ascending displayOrder. OrderBy is stable, so items with equal
                    // orders keep the store's sequence.
                    var docs = (await CommonResourceDataStore.GetItemsAsync(forceRefresh)).OrderBy(x => x.displayOrder);
                    foreach (var item in docs)
                    {
                        if (string.Equals(item.displayPage, DisplayPage, StringComparison.InvariantCultureIgnoreCase))
                            DocumentItems.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    var Log = new ErrorLoggingService();
                    await Log.LogError(ex.Message, ex.StackTrace);
                }
                // The flags are reset outside the try, so they clear after both success and a
                // logged failure.
                IsBusy = false;
                IsFilling = false;
            }
        }
    }
}
