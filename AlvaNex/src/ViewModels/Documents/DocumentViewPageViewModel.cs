/*
 * Holds the title, file path, page number and highlight text for a document viewer, filled from
 * navigation parameters sent by both search view models. Each value is set only when its key is
 * present, so a navigation without a key keeps the earlier value, and PageNumber stays 0 until one
 * arrives.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.Documents
{
    public class DocumentViewPageViewModel : ViewModelBase
    {
        private string _title;
        private string _filePath;
        private long _pageNumber;
        private string _highlightedText;

        public DocumentViewPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs)
            : base(navigationService, navigationHelperService, appCenterService, userDialogs)
        {
            BackCommand = new AsyncCommand(OnBack);
        }

        public string Title
        {
            set => SetProperty(ref _title, value);
            get => _title;
        }

        public string FilePath
        {
            set => SetProperty(ref _filePath, value);
            get => _filePath;
        }
        
        public long PageNumber
        {
            set => SetProperty(ref _pageNumber, value);
            get => _pageNumber;
        }

        public string HighlightedText
        {
            set => SetProperty(ref _highlightedText, value);
            get => _highlightedText;
        }

        public AsyncCommand BackCommand { get; }

        private async Task OnBack()
        {
            // Goes back without hiding the keyboard, unlike the two search pages.
            await NavigationUtilities.GoBackAsync(NavigationService);
        }
        
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("DocumentTitle"))
            {
                Title = parameters.GetValue<string>("DocumentTitle");
            }

            if (parameters.ContainsKey("DocumentPageNumber"))
            {
                PageNumber = parameters.GetValue<long>("DocumentPageNumber");
            }
            
            if (parameters.ContainsKey("DocumentHighlightedText"))
            {
                HighlightedText = parameters.GetValue<string>("DocumentHighlightedText");
            }

            if (parameters.ContainsKey("DocumentFilePath"))
            {
                // FilePath is assigned last, so when its change notification fires, the title,
                // page number and highlight are already in place.
                FilePath = parameters.GetValue<string>("DocumentFilePath");
            }
        }
    }
}
