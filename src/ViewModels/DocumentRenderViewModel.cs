/*
 * Holds the file path that navigation passes in as the Uri query parameter. Its command hands that
 * same file to the platform's file opener.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;
using System.Runtime.CompilerServices;

namespace LORRIFEN.ViewModels
{
    [QueryProperty(nameof(Uri), nameof(Uri))]
    public class DocumentRenderViewModel : BaseViewModel
    {
        private string uri;

        public DocumentRenderViewModel()
        {
            DownloadFileCommand = new Command(OnDownloadFile);
        }

        public Command DownloadFileCommand { get; }

        public string Uri
        {
            get => uri;
            set => SetProperty(ref uri, value);
        }

        /// <summary>
        /// Uses the backing field, which holds the path received through navigation.
        /// </summary>
        private async void OnDownloadFile()
        {
            await Launcher.OpenAsync(new OpenFileRequest
            {
                File = new ReadOnlyFile(uri)
            });
        }
    }
}
