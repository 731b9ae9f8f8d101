/*
 * Builds one folder entry for each distinct fileType in the document store, and opens that
 * folder's document list when it is tapped. The constructor starts a cached load without awaiting
 * it, and the refresh command forces one. IsFilling drops any request that arrives while a load is
 * running. A tapped folder passes its name to DocumentPage as the FolderName query parameter.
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
    class DocumentFolderViewModel : BaseViewModel
    {
        bool IsFilling;

        public ObservableCollection<DocumentFolder> DocumentFolderItems { get; }
        public Command LoadDocumentCommand { get; }
        public Command ItemTapped { get; }

        public DocumentFolderViewModel()
        {
            Title = "Documents";
            DocumentFolderItems = new ObservableCollection<DocumentFolder>();
            LoadDocumentCommand = new Command(async () => await ExecuteFillDocument());

            ItemTapped = new Command<DocumentFolder>(OnFolderSelected);

            // Not awaited, so the constructor returns before the folders arrive.
            FillDocumentFolders(false);
        }

        private async Task ExecuteFillDocument()
        {
            await FillDocumentFolders(true);
        }

        public async Task FillDocumentFolders(bool forceRefresh)
        {
            try
            {
                if (!IsFilling)
                {
                    IsFilling = true;
                    IsBusy = true;

                    DocumentFolderItems.Clear();

                    // Names starting with a letter come first, those starting with a digit after,
                    // each group alphabetical; an empty fileType counts as a letter. A null fileType
                    // throws here, and the catch logs it.
                    var docs = (await DocumentDataStore.GetItemsAsync(forceRefresh)).OrderBy(x => x.fileType.Length > 0 && char.IsDigit(x.fileType[0])).ThenBy(x => x.fileType);
                    foreach (var item in docs)
                    {
                        // Folders are deduplicated ignoring case. For example, "HR" and "hr" share
                        // one folder, named after whichever comes first in the sorted order. Each
                        // check scans the folders built so far.
                        if (!DocumentFolderItems.Any(x => x.displayName.Equals(item.fileType, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            DocumentFolder df = new DocumentFolder();
                            df.displayName = item.fileType;

                            DocumentFolderItems.Add(df);
                        }
                    }

                    IsBusy = false;
                    IsFilling = false;
                }
            }
            catch (Exception ex)
            {
                // The flags are reset here as well, because the normal reset inside the try is
                // skipped on an exception. Folders added before the failure stay in the list.
                IsBusy = false;
                IsFilling = false;
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);
            }

        }

        async void OnFolderSelected(DocumentFolder item)
        {
            if (item == null)
                return;

            // The name is escaped so that spaces or ampersands in it stay inside one query value.
            await Shell.Current.GoToAsync($"{"DocumentPage"}?{nameof(DocumentViewModel.FolderName)}={Uri.EscapeDataString(item.displayName)}");
        }
    }
}
