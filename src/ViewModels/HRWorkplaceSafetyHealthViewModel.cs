/*
 * Fills a bindable list with the resource entries tagged for the workplace safety and health page,
 * in display order. It also opens a chosen entry, either as a stored document or as an external
 * link. The constructor starts a non-forced load without awaiting it, and LoadDocumentCommand runs
 * a forced reload. Both go through FillDocument, which a flag keeps from overlapping. Errors from
 * loading or opening are written to the error log instead of being raised.
 */
using LORRIFEN.Models;
using LORRIFEN.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace LORRIFEN.ViewModels
{
    public class HRWorkplaceSafetyHealthViewModel : BaseViewModel
    {
        /// <summary>
        /// Compared case-insensitively with each item's displayPage, so an entry tagged
        /// "hr_workplacesafetyhealth" is shown too.
        /// </summary>
        private const string DisplayPage = "HR_WorkplaceSafetyHealth";

        public ObservableCollection<CommonResourceInfo> DocumentItems { get; }
        /// <summary>
        /// True for the whole of a fill. A second call made while it is true returns at once
        /// without waiting or queuing another fill.
        /// </summary>
        private bool IsFilling = false;

        public Command LoadDocumentCommand { get; }
        
        public Command OpenCommonResourceCommand { get; set; }

        public HRWorkplaceSafetyHealthViewModel()
        {
            Title = "Workplace Safety & Health";
            DocumentItems = new ObservableCollection<CommonResourceInfo>();
            LoadDocumentCommand = new Command(async () => await ExecuteFillDocument());

            OpenCommonResourceCommand = new Command<CommonResourceInfo>(OpenCommonResource);

            // Not awaited, so the constructor returns before any items arrive. The list is cleared
            // and IsBusy is set before the first await inside FillDocument.
            FillDocument(false);
        }

        /// <summary>
        /// This is async void because it is a command handler, so any exception from the store, the
        /// renderer or the launcher is logged here rather than returned to the caller. Types other
        /// than "File" and "Link" do nothing.
        /// </summary>
        private async void OpenCommonResource(CommonResourceInfo itemClicked)
        {
            try
            {
                if (itemClicked.resourceType == "File")
                {
                    if (string.IsNullOrEmpty(itemClicked.resourcePath))
                    {
                        return;
                    }
                    // A file entry's resourcePath is the key into the document store, and the
                    // returned record supplies the path that is rendered.
                    var docResource = await DocumentDataStore.GetItemAsync(itemClicked.resourcePath);
                    await DocumentRenderHelper.RenderDocument(docResource.filePath);
                }
                else if (itemClicked.resourceType == "Link")
                {
                    if (string.IsNullOrEmpty(itemClicked.resourcePath))
                    {
                        return;
                    }
                    // A resourcePath that is not an absolute URI makes the Uri constructor throw,
                    // which the catch logs.
                    await Microsoft.Maui.ApplicationModel.Launcher.OpenAsync(new System.Uri(itemClicked.resourcePath));
                }
            }
            catch (Exception ex)
            {
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);
            }
        }

        async Task ExecuteFillDocument()
        {
            await FillDocument(true);
        }

        public async Task FillDocument(bool forceRefresh)
        {
            //added to prevent double click issue.
            if (!IsFilling)
            {
                this.IsFilling = true;
                IsBusy = true;
                try
                {
                    // Cleared before the fetch, so the list is empty while the store call is
                    // pending and stays empty if that call throws.
                    DocumentItems.Clear();

                    var items = await CommonResourceDataStore.GetItemsAsync(forceRefresh);

                    // Sorts by displayOrder before filtering. Entries with equal displayOrder keep
                    // the store's order, because LINQ orderby is a stable sort.
                    foreach (var item in from item in items orderby item.displayOrder select item)
                    {
                        if (string.Equals(item.displayPage, HRWorkplaceSafetyHealthViewModel.DisplayPage,
                                          StringComparison.InvariantCultureIgnoreCase))
                        {
                            DocumentItems.Add(item);
                        }
                    }
                }
                catch (Exception ex)
                {
                    var Log = new ErrorLoggingService();
                    await Log.LogError(ex.Message, ex.StackTrace);
                }
                // Reached after a successful fill or a logged failure, which lets a later call
                // fill the list again.
                IsBusy = false;
                IsFilling = false;
            }
        }
    }
}
