/*
 * Shared base for the view models. It raises property-change notifications for data binding and
 * exposes the app's data stores. Each store is looked up from DependencyService every time its
 * property is read, not cached here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using LORRIFEN.Services;
using Microsoft.Maui.Controls;
using LORRIFEN.Models;

namespace LORRIFEN.ViewModels
{
	public class BaseViewModel : INotifyPropertyChanged
	{
		private bool isBusy;
		public bool IsBusy
        {
			get => isBusy;
			set => SetProperty(ref isBusy, value);
        }

		private string title = string.Empty;
		public string Title
		{
			get => title;
			set => SetProperty(ref title, value);
		}

		/// <summary>
		/// Stores the value and notifies only when it differs under the type's default equality.
		/// The optional callback runs before PropertyChanged fires, and the return value tells the
		/// caller whether anything changed. CallerMemberName supplies the calling property's name.
		/// </summary>
		protected bool SetProperty<T>(ref T backingStore, T value,
			[CallerMemberName] string propertyName = "", Action onChanged = null)
		{
			if (EqualityComparer<T>.Default.Equals(backingStore, value))
				return false;

			backingStore = value;
			onChanged?.Invoke();
			OnPropertyChanged(propertyName);
			return true;
		}

		public IDataStore<NewsPost> NewsDataStore => DependencyService.Get<IDataStore<NewsPost>>();
		public IDataStore<NewsCategory> NewsCategoryDataStore => DependencyService.Get<IDataStore<NewsCategory>>();
		public IDataStore<NewsTag> NewsTagDataStore => DependencyService.Get<IDataStore<NewsTag>>();
		public IDataStore<Document> DocumentDataStore => DependencyService.Get<IDataStore<Document>>();
		public IDataStore<CommonResourceInfo> CommonResourceDataStore => DependencyService.Get<IDataStore<CommonResourceInfo>>();

		#region INotifyPropertyChanged
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			// The delegate is copied to a local first. A handler removed between the null check
			// and the call then cannot turn the invocation into a null reference.
			var changed = PropertyChanged;
			if (changed == null)
				return;

			changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
