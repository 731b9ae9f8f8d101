/*
 * Shows a local file in a way that depends on the platform. Android hands it to the system file
 * opener, iOS navigates to an in-app page, and every other platform does nothing.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using LORRIFEN.ViewModels;
using System;
using System.Threading.Tasks;

namespace LORRIFEN
{
    class DocumentRenderHelper
    {
        public static async Task RenderDocument(String filePath)
        {
            if (DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                await Launcher.OpenAsync(new OpenFileRequest
                {
                    File = new ReadOnlyFile(filePath)
                });
            }
            else if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                // The path is escaped so that slashes and spaces stay inside one query value. That
                // value is then bound into DocumentRenderViewModel.Uri through its QueryProperty.
                await Shell.Current.GoToAsync($"{"DocumentRenderPage"}?{nameof(DocumentRenderViewModel.Uri)}={Uri.EscapeDataString(filePath)}");
            }
        }
    }
}
