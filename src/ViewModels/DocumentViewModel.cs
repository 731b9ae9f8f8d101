/*
 * Shows the documents in one folder, newest first, and renders a document when it is tapped. When
 * Shell sets FolderName from the query, the title updates and a forced reload starts without being
 * awaited. The refresh command also forces a reload. A load keeps the documents whose fileType
 * matches the folder name ignoring case. A tapped document is looked up by its fileId, and the
 * resulting filePath is passed to the platform renderer.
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
  
    [QueryProperty(nameof(FolderName), nameof(FolderName))]
    public class DocumentViewModel : BaseViewModel
    {
        bool IsFilling;

        public string folderName { get; set; }
        public string FolderName
        {
            get
            {
                return this.folderName;
            }
            set
            {
                // Every assignment reloads, even with an unchanged value, and that load always
                // bypasses the cache.
                folderName = value;    
                Title = folderName;
                ExecuteFillDocument();
            }
        }

        public ObservableCollection<Document> DocumentItems { get; }
        public Command LoadDocumentCommand { get; }
        public Command ItemTapped { get; }

        public DocumentViewModel()
        {
            Title = "Documents";
            DocumentItems = new ObservableCollection<Document>();
            LoadDocumentCommand = new Command(async () => await ExecuteFillDocument());

            ItemTapped = new Command<Document>(OnDocumentSelected);
        }

        private async Task ExecuteFillDocument()
        {
            await FillDocument(true);
        }

        public async Task FillDocument(bool forceRefresh)
        {
            if (!IsFilling)
            {
                IsFilling = true;
                IsBusy = true;

                try
                {
                    DocumentItems.Clear();

                    // Sorted by documentDate, newest first.
                    var docs = (await DocumentDataStore.GetItemsAsync(forceRefresh)).OrderByDescending(x => x.documentDate);
                    foreach (var item in docs)
                    {
                        // This if governs the Add below it, despite the blank line. A null
                        // fileType throws here, and the catch logs it while keeping the items
                        // already added.
                        if (item.fileType.Equals(folderName, StringComparison.InvariantCultureIgnoreCase))                        

                        DocumentItems.Add(item);
                    }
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

        async void OnDocumentSelected(Document item)
        {
            if (item == null)
                return;

            try
            {
                // The store lookup by fileId returns the item whose filePath gets rendered.
                var fileResult = await DocumentDataStore.GetItemAsync(item.fileId.ToString());
            
                await DocumentRenderHelper.RenderDocument(fileResult.filePath);                        
            }
            catch (Exception ex)
            {
                var Log = new ErrorLoggingService();
                await Log.LogError(ex.Message, ex.StackTrace);
            }
        }
    }
}
