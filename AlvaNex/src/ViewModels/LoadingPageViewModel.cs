/*
 * Runs the startup sequence while the loading page is shown. On arrival it applies the device
 * language, resets two settings flags and then seeds data. Seeding waits, then on the main thread
 * compares the bundled sortiment version with the stored one and rebuilds the pump replacement
 * data only when the bundled one is newer. It then checks for a remote update and navigates to the
 * home page, passing the result along.
 */
using System;
using System.Threading.Tasks;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Entities.PumpReplacement;
using Prism.Navigation;
using AlvaNex.Services;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using static AlvaNex.Common.Utilities.NavigationUtilities;
using AlvaNex.Views;
using System.Resources;
using AlvaNex.Localization;
using Plugin.Multilingual;
using AlvaNex.Providers;
using AlvaNex.Resources;

namespace AlvaNex.ViewModels
{
    public class LoadingPageViewModel : ViewModelBase
    {
        #region Private Members

        private readonly ISortimentManager _sortimentManager;
        private readonly IMasterPumpReplacementManager _masterPumpReplacementManager;
        private readonly ICultureInfoService _cultureInfoService;
        private readonly ICrossMultilingualService _crossMultilingualService;
        private readonly ISettingsManager _settingsManager;
        private readonly ITaskRunner _taskRunner;

        #endregion

        /// <summary>
        /// Only the navigation, helper and analytics services go to the base class; the other
        /// collaborators are kept in readonly fields here for use by OnNavigatedTo and SeedData.
        /// </summary>
        public LoadingPageViewModel(INavigationService navigationService, INavigationHelperService navigationHelperService, IAppCenterCustomService appCenterService, ISortimentManager sortimentManager, ICultureInfoService cultureInfoService, ICrossMultilingualService crossMultilingualService, IMasterPumpReplacementManager masterPumpReplacementManager, ISettingsManager settingsManager, ITaskRunner taskRunner)
            : base(navigationService, navigationHelperService, appCenterService)
        {
            _sortimentManager = sortimentManager;
            _masterPumpReplacementManager = masterPumpReplacementManager;
            _cultureInfoService = cultureInfoService;
            _crossMultilingualService = crossMultilingualService;
            _settingsManager = settingsManager;
            _taskRunner = taskRunner;
        }

        /// <summary>
        /// Language and settings flags are applied before SeedData is awaited, so they are already
        /// set when seeding and the later home page navigation run.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            AppCenterService.TrackEvent(nameof(LoadingPage) + " - " + nameof(OnNavigatedTo));

            // The language reported by the culture service becomes the multilingual service's
            // current language, so localized text follows the device setting.
            var browserLanguage = _cultureInfoService.GetCurrentLanguage();

            _crossMultilingualService.SetCurrentLanguage(browserLanguage);

            //Initilalize Setting managers value
            _settingsManager.SetValue("IsDemoMode", false);
            // Both flags are written as false on every arrival at this page, so demo or connection
            // state from an earlier session does not reach the home page.
            _settingsManager.SetValue("IsDismessaDeviceConnected", false);


            await SeedData();
        }

        public async Task SeedData()
        {
            // Pauses through the injected task runner before any seeding work starts, keeping the
            // loading page on screen during that wait.
            await _taskRunner.Delay(3000);
            await _taskRunner.Run(() =>
            {

                AppCenterService.TrackEvent(nameof(LoadingPage) + " - " + nameof(SeedData));

                // Version checks, database writes and navigation all go to the main thread; the
                // outer lambda only logs, hands this work over and returns a completed task.
                _taskRunner.RunOnMainThread(async () =>
                {
                    var sortimentVersionFromAssemblyResource = _sortimentManager.GetSortimentVersionFromAssemblyResource();
                    var sortimentVersionFromDb = _sortimentManager.GetSortimentVersionFromDB();

                    // Rebuilds only when the bundled version is strictly newer. Bundled 5 against
                    // stored 4 repopulates, while 5 against 5 or 4 against 5 keeps the stored
                    // data.
                    if (sortimentVersionFromAssemblyResource > sortimentVersionFromDb)
                    {
                        AppCenterService.TrackEvent("LoadingPage - Seed Data - PopulateSortiment");

                        SortimentEntity pumpReplacementData = _sortimentManager.GetSortimentFromAssemblyResource();

                        // Delete all PumpReplacement
                        _masterPumpReplacementManager.DeleteAllPumpReplacement();

                        // Replace with new PumpReplacement
                        foreach (var market in pumpReplacementData.Markets)
                        {
                            // The delete above runs first, so every market key in the bundled
                            // sortiment is repopulated starting from empty.
                            _masterPumpReplacementManager.PopulatePumpReplacementFile(market.Key);
                        }

                        _masterPumpReplacementManager.PopulatePumpAdditionalInformation();
                        _masterPumpReplacementManager.PopulateMasterPumpReplacementData();

                        // Saving comes after all population steps have run.
                        _sortimentManager.SaveSortimentsToDB();
                    }

                    var pumpReplacementLastModified = _sortimentManager.GetPumpReplacementLastModified();
                    bool hasUpdate = false;
                    try
                    {
                        // If the update check throws, its message goes to the console and
                        // hasUpdate stays false, so the app still navigates home as if no update
                        // existed.
                        hasUpdate = await _sortimentManager.HasUpdate(pumpReplacementLastModified);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.Message);
                    }

                    var parameters = new NavigationParameters();

                    parameters.Add("HasUpdate", hasUpdate);

                    // The leading ../ is Prism's relative navigation that removes the loading page
                    // before pushing the master-detail, navigation page and home page chain.
                    // HasUpdate travels as a navigation parameter.
                    await NavigateAsync(NavigationService, "../TalrovelMasterDetailPage/NavigationPage/HomePage", animated: false, parameters: parameters);
                });

                return Task.CompletedTask;
            });
        }
    }
}
