/*
 * Lets a page edit four developer settings kept by the settings manager. The constructor builds
 * the branch list. Navigating to the page loads each setting into a property. The back command
 * writes all four back and then returns to the previous page, so edits persist only when leaving
 * through that command.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AlvaNex.Common.Utilities;
using AlvaNex.Managers;
using Prism.Navigation;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels
{
    public class DeveloperOptionPageViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;
        private readonly ISettingsManager _settingsManager;

        private IList<string> _cloudBranches;

        public DeveloperOptionPageViewModel(INavigationService navigationService, ISettingsManager settingsManager)
        {
            _navigationService = navigationService;
            _settingsManager = settingsManager;

            BackCommand = new AsyncCommand(Back);

            CreateCloudBranchesList();
        }

        public AsyncCommand BackCommand { get; }

        /// <summary>
        /// Saves the same four keys that OnNavigatedTo reads, then navigates back.
        /// </summary>
        private async Task Back()
        {
            _settingsManager.SetValue("IsDismessaScanEnabled", IsDismessaScanEnabled);
            _settingsManager.SetValue("CloudBranch", SelectedCloudBranch);
            _settingsManager.SetValue("IsDeveloperOptionsEnabled", IsDeveloperOptionsEnabled);
            _settingsManager.SetValue("IsDfuActivated", IsDfuActivated);

            await NavigationUtilities.GoBackAsync(_navigationService, null, null, false);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            IsDismessaScanEnabled = _settingsManager.GetValue<bool>("IsDismessaScanEnabled");
            SelectedCloudBranch = _settingsManager.GetValue<string>("CloudBranch");
            IsDeveloperOptionsEnabled = _settingsManager.GetValue<bool>("IsDeveloperOptionsEnabled");
            IsDfuActivated = _settingsManager.GetValue<bool>("IsDfuActivated");

            // An empty or unset branch falls back to the third entry, "Production". This relies on
            // the constructor having filled the list first.
            if (string.IsNullOrEmpty(SelectedCloudBranch))
                SelectedCloudBranch = CloudBranches[2];
        }

        public IList<string> CloudBranches
        {
            get => _cloudBranches;
            set => SetProperty(ref _cloudBranches, value);
        }

        /// <summary>
        /// The default branch in OnNavigatedTo is picked by index 2, so it depends on this order.
        /// </summary>
        private void CreateCloudBranchesList()
        {
            CloudBranches = new List<string> {"Dev", "Staging", "Production"};
        }
    }
}
