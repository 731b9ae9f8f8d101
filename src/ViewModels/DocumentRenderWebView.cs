/*
 * A WebView with a bindable Uri string property, so a page can bind a file path onto the control.
 */
using System;
using Microsoft.Maui.Controls;

namespace LORRIFEN.ViewModels
{
    public class DocumentRenderWebView : WebView
    {
        /// <summary>
        /// No change callback is registered, so nothing in this class reacts when Uri is set.
        /// </summary>
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(
                propertyName: "Uri",
                returnType: typeof(string),
                declaringType: typeof(DocumentRenderWebView),
                defaultValue: default(string),
                propertyChanged: null);

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }
    }
}
