/*
 * Backs a pump search page. On first navigation it merges the master pump list with old pumps,
 * sorts the result and builds a CoreSearch index of pump types. A throttled Rx pipeline turns each
 * SearchKey change into a filtered MatchList. The scan command passes a series of checks, takes a
 * photo and runs OCR on it and on a rotated copy, then reduces the recognised words to a phrase
 * through CoreSearch and FilterResults. It writes that phrase to SearchKey, so the same pipeline
 * runs the search. CancellationTokenSource, DialogLoading and IsOcrRunning tie the scan steps to
 * the cancellable loading popup, and Destroy disposes the subscriptions made in OnNavigatedTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AlvaNex.Common.Exceptions;
using AlvaNex.Common.Utilities;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Common.Utilities.Search;
using AlvaNex.CustomControls;
using AlvaNex.Entities.Ocr;
using AlvaNex.Entities.PumpReplacement;
using AlvaNex.Localization.Resources;
using AlvaNex.Managers;
using AlvaNex.Managers.Abstractions;
using AlvaNex.Providers;
using AlvaNex.Resources.HelpViews;
using AlvaNex.Services;
using AlvaNex.ViewModels;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.ViewModels.PumpReplacement
{
    public class SearchPumpPageViewModel : ViewModelBase
    {
        private readonly AlvaNex.Managers.Abstractions.IMasterPumpReplacementManager _masterPumpReplacementManager;

        private readonly AlvaNex.Common.Utilities.Abstractions.IKeyboardHelper _keyboardHelper;

        private readonly Plugin.Media.Abstractions.IMedia _mediaUtils;

        private readonly AlvaNex.Providers.IPermissionsService _permissionsService;

        private readonly AlvaNex.Managers.Abstractions.IOcrManager _ocrManager;

        private readonly AlvaNex.Managers.Abstractions.IPumpReplacementManager _pumpReplacementManager;

        /// <summary>
        /// Holds every search subscription created in OnNavigatedTo so that Destroy can dispose
        /// them together.
        /// </summary>
        private readonly System.Reactive.Disposables.CompositeDisposable _subscriptions;

        private readonly AlvaNex.Services.IImageService _imageService;

        /// <summary>
        /// A new source is created for each scan in CapturePhotoAndRunOcr and is cancelled from the
        /// loading popup's Cancel button built in RunOcr.
        /// </summary>
        private System.Threading.CancellationTokenSource _cancellationTokenSource;

        private bool _isOcrRunning;

        /// <summary>
        /// Full list of pumps, sorted by Type, rebuilt by SeedData and searched by
        /// GetMatchingValues.
        /// </summary>
        private System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> _pumps;

        /// <summary>
        /// Result of the latest search, assigned by the Rx subscription in OnNavigatedTo.
        /// </summary>
        private System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> _matchList;

        private string _searchKey;

        private bool _isSearching;

        private bool _isSearchFocus;

        private bool _isOcrEnabled;

        public SearchPumpPageViewModel(Prism.Navigation.INavigationService navigationService, AlvaNex.Common.Utilities.Abstractions.INavigationHelperService navigationHelperService, AlvaNex.Common.Utilities.Abstractions.IAppCenterCustomService appCenterService, Acr.UserDialogs.IUserDialogs userDialogs, Prism.Events.IEventAggregator eventAggregator, AlvaNex.Common.Utilities.Abstractions.IKeyboardHelper keyboardHelper, AlvaNex.Managers.Abstractions.IMasterPumpReplacementManager masterPumpReplacementManager, Plugin.Media.Abstractions.IMedia mediaUtils, AlvaNex.Providers.IPermissionsService permissionsService, AlvaNex.Managers.Abstractions.IPumpReplacementManager pumpReplacementManager, AlvaNex.Managers.Abstractions.IOcrManager ocrManager, AlvaNex.Common.Utilities.Abstractions.IAsyncDelayer asyncDelayer, AlvaNex.Managers.ISettingsManager settingsManager, AlvaNex.Services.IImageService imageService, Rg.Plugins.Popup.Contracts.IPopupNavigation popupNavigation)
            : base(navigationService, navigationHelperService, appCenterService, userDialogs, eventAggregator, settingsManager, popupNavigation, asyncDelayer)
        {
            _masterPumpReplacementManager = masterPumpReplacementManager;
            _keyboardHelper = keyboardHelper;
            _mediaUtils = mediaUtils;
            _permissionsService = permissionsService;
            _ocrManager = ocrManager;
            _pumpReplacementManager = pumpReplacementManager;
            _imageService = imageService;
            // The two trailing false arguments turn off continuing on the captured context and
            // turn off overlapping runs, so a second tap is ignored while a command is still
            // running.
            SelectPumpCommand = new AsyncCommand<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity>(new System.Func<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity, System.Threading.Tasks.Task>(OnSelectPump), default(System.Func<object, bool>), default(System.Action<System.Exception>), false, false);
            BackCommand = new AsyncCommand(new System.Func<System.Threading.Tasks.Task>(OnBack), default(System.Func<object, bool>), default(System.Action<System.Exception>), false, false);
            ScanCommand = new AsyncCommand(new System.Func<System.Threading.Tasks.Task>(OnScan), default(System.Func<object, bool>), default(System.Action<System.Exception>), false, false);
            // Empty lists give bindings non-null values before SeedData fills Pumps and the first
            // search fills MatchList.
            MatchList = new System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity>();
            Pumps = new System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity>();
            _subscriptions = new System.Reactive.Disposables.CompositeDisposable();
        }

        /// <summary>
        /// Raises PropertyChanged like the other properties, but the search pipeline only reacts to
        /// the SearchKey name, so setting this does not start a search.
        /// </summary>
        public System.Threading.CancellationTokenSource CancellationTokenSource
        {
            get
            {
                return _cancellationTokenSource;
            }
            private set
            {
                this.SetProperty(ref this._cancellationTokenSource, value, "CancellationTokenSource");
            }
        }

        /// <summary>
        /// Stays null until SeedData builds it, and FindSearchTerm calls it, so seeding has to
        /// happen before any OCR result is processed.
        /// </summary>
        public CoreSearch CoreSearch { get; set; }

        public bool IsOcrRunning
        {
            get
            {
                return _isOcrRunning;
            }
            private set
            {
                this.SetProperty(ref this._isOcrRunning, value, "IsOcrRunning");
            }
        }

        /// <summary>
        /// The cancellable popup pushed by RunOcr. RemoveDialogLoader pops it and sets it to null,
        /// so it is removed at most once.
        /// </summary>
        public DialogLoading DialogLoading { get; set; }

        public System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> Pumps
        {
            get
            {
                return _pumps;
            }
            set
            {
                this.SetProperty(ref this._pumps, value, "Pumps");
            }
        }

        public System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> MatchList
        {
            get
            {
                return _matchList;
            }
            set
            {
                this.SetProperty(ref this._matchList, value, "MatchList");
            }
        }

        /// <summary>
        /// Both typing and a successful OCR scan set this. Each change raises the "SearchKey"
        /// notification that the throttled pipeline in OnNavigatedTo listens for.
        /// </summary>
        public string SearchKey
        {
            get
            {
                return _searchKey;
            }
            set
            {
                this.SetProperty(ref this._searchKey, value, "SearchKey");
            }
        }

        public bool IsSearching
        {
            get
            {
                return _isSearching;
            }
            set
            {
                this.SetProperty(ref this._isSearching, value, "IsSearching");
            }
        }

        public bool IsSearchFocus
        {
            get
            {
                return _isSearchFocus;
            }
            set
            {
                this.SetProperty(ref this._isSearchFocus, value, "IsSearchFocus");
            }
        }

        public bool IsOcrEnabled
        {
            get
            {
                return _isOcrEnabled;
            }
            set
            {
                this.SetProperty(ref this._isOcrEnabled, value, "IsOcrEnabled");
            }
        }

        public AsyncCommand BackCommand { get; }

        public AsyncCommand<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> SelectPumpCommand { get; }

        public AsyncCommand ScanCommand { get; }

        /// <summary>
        /// Saves the IsEshopIntroduced flag before leaving, the same way OnSelectPump does, so the
        /// next page reads the current value.
        /// </summary>
        private async System.Threading.Tasks.Task OnBack()
        {
            SettingsManager.SetValue<bool>("IsEshopIntroduced", IsEshopIntroduced);
            _keyboardHelper.HideKeyboard();
            await AlvaNex.Common.Utilities.NavigationUtilities.GoBackAsync(NavigationService, default(Prism.Navigation.INavigationParameters), default(bool?), false);
        }

        /// <summary>
        /// Changes the selected entity in place, which is the same instance held in Pumps, then
        /// passes it to PumpFittingProductsPage under the "SelectedReplacementPump" key.
        /// </summary>
        private async System.Threading.Tasks.Task OnSelectPump(AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity pump)
        {
            _keyboardHelper.HideKeyboard();
            UserDialogs.ShowLoading(AlvaNex.Localization.Resources.AppResources.Alert_Message_Loading, default(System.Nullable<Acr.UserDialogs.MaskType>));
            // Looked up by Type. A null result means there is no old pump record, so the master
            // entity keeps its own diameter, pressure and length.
            AlvaNex.Entities.PumpReplacement.PumpReplacementEntity oldPumpDetails = _pumpReplacementManager.GetOldPumpDetails(pump.Type);
            if (oldPumpDetails != null)
            {
                pump.Diameter = oldPumpDetails.Diameter;
                pump.Pressure = oldPumpDetails.Pressure;
                pump.Length = oldPumpDetails.Length;
            }

            // Keeps the loading indicator visible for a fixed second before navigating.
            await AsyncDelayer.Delay(1000);
            UserDialogs.HideLoading();
            Prism.Navigation.INavigationParameters parameters = new Prism.Navigation.NavigationParameters();
            parameters.Add("SelectedReplacementPump", pump);
            SettingsManager.SetValue<bool>("IsEshopIntroduced", IsEshopIntroduced);
            await AlvaNex.Common.Utilities.NavigationUtilities.NavigateAsync(NavigationService, "PumpFittingProductsPage", parameters, default(bool?), false);
        }

        /// <summary>
        /// Runs through gates in a fixed order: capture availability, storage permission, camera
        /// permission, then the first-use hint. Any failing gate pushes a one-button alert and
        /// returns without opening the camera.
        /// </summary>
        private async System.Threading.Tasks.Task OnScan()
        {
            if (!_ocrManager.CanCaptureImage)
            {
                AlvaNex.CustomControls.DialogAlertSingle dialog = DisplaySingleAlert(AlvaNex.Localization.Resources.AppResources.Alert_Message_DataConnectionLost, AlvaNex.Localization.Resources.AppResources.Document_Search_NoInternetConnection, AlvaNex.Localization.Resources.AppResources.Alert_Message_OK, default(Xamarin.CommunityToolkit.ObjectModel.AsyncCommand));
                await PopupNavigation.PushAsync(dialog, false);
                return;
            }

            bool storagePermission = await _permissionsService.RequestDevicePermission(Plugin.Permissions.Abstractions.Permission.Storage);
            if (!storagePermission)
            {
                AlvaNex.CustomControls.DialogAlertSingle dialog2 = DisplaySingleAlert(AlvaNex.Localization.Resources.AppResources.Permissions_Required, AlvaNex.Localization.Resources.AppResources.Permissions_StorageNotGranted, AlvaNex.Localization.Resources.AppResources.Alert_Message_OK, default(Xamarin.CommunityToolkit.ObjectModel.AsyncCommand));
                await PopupNavigation.PushAsync(dialog2, false);
                return;
            }

            bool cameraPermission = await _permissionsService.RequestDevicePermission(Plugin.Permissions.Abstractions.Permission.Camera);
            if (!cameraPermission)
            {
                AlvaNex.CustomControls.DialogAlertSingle dialog3 = DisplaySingleAlert(AlvaNex.Localization.Resources.AppResources.Permissions_Required, AlvaNex.Localization.Resources.AppResources.Permissions_CameraNotGranted, AlvaNex.Localization.Resources.AppResources.Alert_Message_OK, default(Xamarin.CommunityToolkit.ObjectModel.AsyncCommand));
                await PopupNavigation.PushAsync(dialog3, false);
                return;
            }

            // On first use, capture is deferred to the hint's OK button, which records the use and
            // then captures. Later scans capture straight away.
            bool didOcrWasUsed = _ocrManager.DidOcrWasUsed();
            if (!didOcrWasUsed)
            {
                AlvaNex.CustomControls.DialogAlertSingle dialog4 = DisplaySingleAlert(AlvaNex.Localization.Resources.AppResources.Alert_Message_Hint, AlvaNex.Localization.Resources.AppResources.Alert_Message_OcrFirstUse, AlvaNex.Localization.Resources.AppResources.Alert_Message_OK, new Xamarin.CommunityToolkit.ObjectModel.AsyncCommand(async () => {
                        _ocrManager.ConfirmOcrUsed();
                        await CapturePhotoAndRunOcr();
                        return;
                    }
                , default(System.Func<object, bool>), default(System.Action<System.Exception>), false, true));
                await PopupNavigation.PushAsync(dialog4, false);
            }
            else
            {
                await CapturePhotoAndRunOcr();
            }
        }

        private async System.Threading.Tasks.Task CapturePhotoAndRunOcr()
        {
            // Photo settings: rear camera, a fixed file name in a Temp directory, medium size and
            // no rotation by the media plugin. RunOcr later reads a rotated copy from the
            // directory of this file.
            Plugin.Media.Abstractions.StoreCameraMediaOptions options = new Plugin.Media.Abstractions.StoreCameraMediaOptions
                                                                                {
                                                                                    DefaultCamera = CameraDevice.Rear, Directory = "Temp",
                                                                                    Name = "scanOcr.jpg", RotateImage = false,
                                                                                    PhotoSize = PhotoSize.Medium
                                                                                };
            MediaFile mediaFile = await _mediaUtils.TakePhotoAsync(options);
            // A null file means no photo was returned, for example when the camera is dismissed,
            // and then nothing else happens.
            if (mediaFile != null)
            {
                try
                {
                    // The source is assigned through the property so the popup's cancel command
                    // can reach it. The using block disposes it once RunOcr finishes, but the
                    // property still holds that disposed instance afterwards.
                    using (CancellationTokenSource = new System.Threading.CancellationTokenSource())
                    {
                        await RunOcr(mediaFile, CancellationTokenSource.Token);
                    }
                }
                catch (AlvaNex.Common.Exceptions.OcrProcessCancelledException)
                {
                }
                catch (System.OperationCanceledException)
                {
                }
                finally
                {
                    // Runs on success, on cancellation and on any other exception, so the popup is
                    // always removed and IsOcrRunning is reset.
                    await RemoveDialogLoader();
                    IsOcrRunning = false;
                }
            }
        }

        /// <summary>
        /// The null check plus the reset make a second call do nothing. RunOcr removes the loader
        /// itself and the finally block in CapturePhotoAndRunOcr calls this again.
        /// </summary>
        private async System.Threading.Tasks.Task RemoveDialogLoader()
        {
            if (DialogLoading != null)
            {
                await PopupNavigation.RemovePageAsync(DialogLoading, true);
                DialogLoading = null;
            }
        }

        /// <summary>
        /// Shows a plain loader while the rotated copy is produced, then switches to the
        /// cancellable DialogLoading for two OCR passes. It merges and cleans the words, picks a
        /// search term and either writes it to SearchKey or shows the no-text popup.
        /// </summary>
        private async System.Threading.Tasks.Task RunOcr(Plugin.Media.Abstractions.MediaFile mediaFile, System.Threading.CancellationToken cancellationToken)
        {
            IsOcrRunning = true;
            UserDialogs.ShowLoading(AlvaNex.Localization.Resources.AppResources.Loading_ProcessingTheImage, default(System.Nullable<Acr.UserDialogs.MaskType>));
            // A cancelled token makes Task.Delay throw TaskCanceledException, which
            // CapturePhotoAndRunOcr catches as an OperationCanceledException.
            await System.Threading.Tasks.Task.Delay(700, cancellationToken);
            var directoryName = System.IO.Path.GetDirectoryName(mediaFile.Path);
            // The second OCR pass reads scanOcrRotate90.jpg from this same directory. If this call
            // returns false, the scan ends quietly with the loader hidden and no search.
            bool imageProduced = _imageService.ProduceRotateImage(directoryName, mediaFile.Path);
            if (!imageProduced)
            {
                UserDialogs.HideLoading();
                return;
            }

            UserDialogs.HideLoading();
            // Cancel only signals the token, and RunOcr notices it at its next check. An exception
            // from Cancel, such as ObjectDisposedException for an already disposed source, is
            // shown in an alert instead of escaping the command.
            DialogLoading = new AlvaNex.CustomControls.DialogLoading
                                {
                                    ButtonText = AlvaNex.Localization.Resources.AppResources.Alert_Message_Cancel,
                                    ContentText = AlvaNex.Localization.Resources.AppResources.Loading_AnalyzingImage,
                                    ButtonCommand = new Xamarin.CommunityToolkit.ObjectModel.AsyncCommand(async () => {
                                            try
                                            {
                                                CancellationTokenSource.Cancel();
                                            }
                                            catch (Exception ex)
                                            {
                                                await UserDialogs.AlertAsync(ex.Message, default(string), AlvaNex.Localization.Resources.AppResources.Alert_Message_Control_Close, default(System.Nullable<System.Threading.CancellationToken>));
                                            }
                                            return;
                                        }
                                    , default(System.Func<object, bool>), default(System.Action<System.Exception>), false, true)
                                };
            await PopupNavigation.PushAsync(DialogLoading, false);
            try
            {
                System.Collections.Generic.List<string> words = new System.Collections.Generic.List<string>();
                // First pass on the original photo. Checking cancellation after each pass stops
                // the work between passes, and OcrProcessCancelledException is swallowed by
                // CapturePhotoAndRunOcr.
                System.Collections.Generic.List<string> list = await ReadTextOnImage(mediaFile.Path, cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new AlvaNex.Common.Exceptions.OcrProcessCancelledException();
                }

                string filePath = directoryName + "/scanOcrRotate90.jpg";
                System.Collections.Generic.List<string> list2 = await ReadTextOnImage(filePath, cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new AlvaNex.Common.Exceptions.OcrProcessCancelledException();
                }

                // Words from both orientations are pooled. CleanUpWords then strips symbols and
                // removes duplicates, which FindSearchTerm depends on because it adds each word to
                // a dictionary.
                words.AddRange(list);
                words.AddRange(list2);
                words = CleanUpWords(words);
                string text = FindSearchTerm(words);
                // The popup is removed before the final check, so a cancel tapped during
                // FindSearchTerm still discards the result.
                await RemoveDialogLoader();
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new AlvaNex.Common.Exceptions.OcrProcessCancelledException();
                }

                // Only terms longer than three characters are used. For example, "SQ 3-65" (7
                // characters) becomes the search key, while "SQ" or an empty result leads to the
                // no-text popup.
                if (!string.IsNullOrEmpty(text) && text.Length > 3)
                {
                    SearchKey = text;
                    return;
                }

                await ShowNoTextDetectedPopup();
            }
            catch (Common.Exceptions.NoInternetConnectivityException _)
            {
                await RemoveDialogLoader();
                AlvaNex.CustomControls.DialogAlertSingle dialog = DisplaySingleAlert(AlvaNex.Localization.Resources.AppResources.Permissions_Required, AlvaNex.Localization.Resources.AppResources.Document_Search_NoInternetConnection, AlvaNex.Localization.Resources.AppResources.Alert_Message_OK, default(Xamarin.CommunityToolkit.ObjectModel.AsyncCommand));
                await PopupNavigation.PushAsync(dialog, false);
            }
        }

        /// <summary>
        /// Two-button help popup. Contact opens ContactPage and passes the
        /// "ShowNoTextPumpReplacement" key, the same key OnNavigatedTo checks to show this popup
        /// again, and OK just closes it.
        /// </summary>
        public async System.Threading.Tasks.Task ShowNoTextDetectedPopup()
        {
            AlvaNex.CustomControls.DialogAlertContent dialog = new AlvaNex.CustomControls.DialogAlertContent
                ();
            dialog.LeftButtonText = AlvaNex.Localization.Resources.AppResources.Alert_Message_Contact;
            dialog.RightButtonText = AlvaNex.Localization.Resources.AppResources.Alert_Message_OK;
            dialog.Title = AlvaNex.Localization.Resources.AppResources.SearchPumpPage_Scan_NoTextDetectedTitle;
            dialog.LeftButtonCommand = new Xamarin.CommunityToolkit.ObjectModel.AsyncCommand(async () => {
            Prism.Navigation.NavigationParameters parameters = new Prism.Navigation.NavigationParameters
                ();
            parameters.Add("ShowNoTextPumpReplacement", "");
            await AlvaNex.Common.Utilities.NavigationUtilities.NavigateAsync(NavigationService, "ContactPage", parameters, default(bool?), false);
            return;
            }
            , default(System.Func<object, bool>), default(System.Action<System.Exception>), false, true);
            dialog.View = new AlvaNex.Resources.HelpViews.NoPumpReplacementHelpView();
            await PopupNavigation.PushAsync(dialog, false);
        }

        /// <summary>
        /// Collects CoreSearch candidates for every OCR word and sends the words to analytics. It
        /// takes the first phrase that FilterResults returns and keeps the phrase tokens that
        /// matched words start, as the longest consecutive run. For example, with phrase "SQ 3-65
        /// B" and matched words "3-6" and "sq", the tokens sit at indexes 1 and 0, which are
        /// consecutive, so the result is "SQ 3-65".
        /// </summary>
        public string FindSearchTerm(System.Collections.Generic.List<string> words)
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
            foreach (string arg in words)
            {
                // Dictionary.Add throws ArgumentException on a duplicate key, so the words must be
                // distinct. CleanUpWords guarantees this on the OCR path.
                dictionary.Add(arg, arg);
                list.AddRange(CoreSearch.Get(arg));
            }

            // No analytics event is sent when the OCR found no words.
            if (words.Any())
            {
                AppCenterService.TrackEvent("OCR", dictionary);
            }

            List<Tuple<string, List<string>>> results = _pumpReplacementManager.FilterResults(list, words);
            string final = string.Empty;
            if (results.Any())
            {
                Tuple<string, List<string>> tuple = results.FirstOrDefault();
                if (tuple != null)
                {
                    // The returned text is built from the phrase's own tokens, not from the OCR
                    // words, so casing and full tokens come from the phrase.
                    List<string> originalPhrase = tuple.Item1.Split(' ').ToList();
                    List<Tuple<string, int>> wordPositioning = new List<Tuple<string, int>>();
                    foreach (string str in tuple.Item2)
                    {
                        string word = str;
                        // Case-insensitive prefix match that takes the first phrase token the word
                        // starts. A word that starts no token is skipped.
                        int indexOf = originalPhrase.FindIndex(x => x.ToLower().StartsWith(word.ToLower
													()));
                        if (indexOf > -1)
                        {
                            wordPositioning = PositionWord(wordPositioning, originalPhrase, word, indexOf);
                        }
                    }

                    List<Tuple<string, int>> list2 = SetFinalWordPositioning(wordPositioning);
                    final = string.Join(" ", from x in list2
                        select x.Item1);
                }
            }

            // Returns an empty string when FilterResults gives nothing or no word matches a token.
            final = final.Trim();
            return final;
        }

        /// <summary>
        /// Keeps at most one entry per phrase index, and always stores the phrase token at that
        /// index. It changes and returns the same list it was given.
        /// </summary>
        private static List<Tuple<string, int>> PositionWord(List<Tuple<string, int>> wordPositioning, IReadOnlyList<string> originalPhrase, string word, int indexOf)
        {
            int idx = wordPositioning.FindIndex(y => y.Item2 == indexOf);
            if (idx > -1)
            {
                if (wordPositioning[idx].Item1.Length < word.Length)
                {
                    wordPositioning[idx] = new Tuple<string, int>(originalPhrase[indexOf], indexOf);
                }
            }
            else
            {
                wordPositioning.Add(new Tuple<string, int>(originalPhrase[indexOf], indexOf));
            }

            return wordPositioning;
        }

        /// <summary>
        /// Sorts entries by phrase index and keeps the first one and each entry that directly
        /// follows the previous index, stopping at the first gap. For example, indexes 0, 1 and 3
        /// keep 0 and 1. An empty input returns an empty list.
        /// </summary>
        private List<Tuple<string, int>> SetFinalWordPositioning(List<Tuple<string, int>> wordPositioning)
        {
            List<Tuple<string, int>> list = new List<Tuple<string, int>>();
            if (!wordPositioning.Any())
            {
                return list;
            }

            wordPositioning = wordPositioning.OrderBy(x => x.Item2).ToList();
            int previousPosition = wordPositioning.First().Item2;
            list.Add(wordPositioning[0]);
            for (int i = 1; i < wordPositioning.Count; i++)
            {
                bool flag = wordPositioning[i].Item2 - 1 != previousPosition;
                if (flag)
                {
                    break;
                }

                previousPosition = wordPositioning[i].Item2;
                list.Add(wordPositioning[i]);
            }

            return list;
        }

        /// <summary>
        /// Overwrites the given list in place, then returns a new list without empty entries and
        /// without exact, case-sensitive duplicates. For example, "(UP_15)" becomes "UP15" and "UP
        /// 15" becomes "UP_15".
        /// </summary>
        public List<string> CleanUpWords(List<string> words)
        {
            for (int i = 0; i < words.Count; i++)
            {
                string x = words[i];
                x = x.Replace("(", "");
                x = x.Replace(")", "");
                // Underscores are removed before spaces become underscores, so every underscore in
                // the output stands for a former space.
                x = x.Replace("_", "");
                x = x.Replace("\\", "");
                x = x.Replace("@", "");
                x = x.Replace("$", "");
                x = x.Replace("=", "");
                x = x.Replace(" ", "_");
                // Runs after spaces have become underscores, so it only trims other whitespace,
                // such as tabs or line breaks.
                x = x.Trim();
                words[i] = x;
            }

            words = words.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList
                ();
            return words;
        }

        /// <summary>
        /// Reads the image bytes, sends them to the OCR manager and flattens regions, then lines,
        /// then words into one list of word texts in reading order. A null result counts as an
        /// empty model.
        /// </summary>
        private async System.Threading.Tasks.Task<System.Collections.Generic.List<string>> ReadTextOnImage(string filePath, System.Threading.CancellationToken cancellationToken)
        {
            byte[] img = _imageService.ReadAllBytes(filePath);
            OcrObjectRootEntity ocrModel = await _ocrManager.ReadTextOnImage(img, cancellationToken);
            if (ocrModel == null)
            {
                ocrModel = new AlvaNex.Entities.Ocr.OcrObjectRootEntity();
            }

            List<string> words = new List<string>();
            foreach (OcrRegionEntity region in ocrModel.Regions)
            {
                foreach (OcrLineEntity line in region.Lines)
                {
                    words.AddRange(from x in line.Words
                        select x.Text);
                }
            }

            return words;
        }

        /// <summary>
        /// Only builds the alert. Every caller pushes it with PopupNavigation itself. A null
        /// command leaves the button without extra action.
        /// </summary>
        private DialogAlertSingle DisplaySingleAlert(string title, string content, string buttonText, AsyncCommand buttonCommand)
        {
            return new AlvaNex.CustomControls.DialogAlertSingle
                       {
                           Title = title, ContentText = content, ButtonText = buttonText, ButtonCommand = buttonCommand
                       };
        }

        /// <summary>
        /// Adds each old pump whose Type is not yet in the master list. Because the check runs
        /// against the growing list, each missing type is added at most once. The merged list is
        /// then sorted by Type into Pumps and indexed in CoreSearch.
        /// </summary>
        public void SeedData()
        {
            System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> masterPumps = _masterPumpReplacementManager.GetList();
            foreach
                (AlvaNex.Entities.PumpReplacement.PumpReplacementEntity oldPump in _pumpReplacementManager.GetOldPumps())
            {
                AlvaNex.Entities.PumpReplacement.PumpReplacementEntity entity = oldPump;
                bool flag = !masterPumps.Any(x => x.Type == entity.Type);
                if (flag)
                {
                    masterPumps.Add(new AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity
                        {
                            Type = entity.Type,
                            Diameter = entity.Diameter,
                            Length = entity.Length,
                            Pressure = entity.Pressure,
                            Engine = entity.Engine
                        });
                }
            }

            Pumps = masterPumps.OrderBy(x => x.Type).ToList();
            // The pattern matches any character other than ASCII letters, digits, space and
            // hyphen.
            CoreSearch = new AlvaNex.Common.Utilities.Search.CoreSearch(false, false, "[^a-zA-Z0-9 -]", 0);
            foreach (string text in from pump in Pumps
                select pump.Type)
            {
                string text2 = text;
                // Collapses runs of spaces so the indexed value has single spaces, for example "SQ
                // 3-65" becomes "SQ 3-65", and inserts it as both key and value.
                text2 = string.Join(" ", text2.Split(new[] { ' ' }, System.StringSplitOptions
                    .RemoveEmptyEntries));
                CoreSearch.InsertResource(text2, text2);
            }
        }

        /// <summary>
        /// Sets IsSearching from whether the key is non-empty, runs the match and drops the result
        /// if the token was cancelled. Observable.FromAsync cancels that token when Switch moves on
        /// to a newer search.
        /// </summary>
        private System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> ProcessMatchingValue(System.Threading.CancellationToken cts)
        {
            IsSearching = !string.IsNullOrEmpty(SearchKey);
            System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> matchingValues = GetMatchingValues(SearchKey);
            bool isCancellationRequested = cts.IsCancellationRequested;
            System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> result;
            if (isCancellationRequested)
            {
                result = new System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity>();
            }
            else
            {
                result = matchingValues;
            }

            return result;
        }

        /// <summary>
        /// Normalises the key and each type the same way. It keeps the first pump of each Type
        /// whose normalised type contains the key and orders them by where the key appears. For
        /// example, key "3/65" becomes "3 65", so "3-65 X" (position 0) comes before "SQ 3-65"
        /// (position 3). An empty key matches every type.
        /// </summary>
        public System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> GetMatchingValues(string searchKey)
        {
            string key = ValidatePumpType(searchKey);
            return (from item in Pumps.GroupBy(gr => gr.Type)
                    select item.First()
                into f
                    where ValidatePumpType(f.Type).Contains(key)
                    orderby ValidatePumpType(f.Type).IndexOf(key, System.StringComparison.Ordinal)
                    select f).ToList();
        }

        /// <summary>
        /// Splits on space, hyphen, slash and backslash, drops empty pieces, joins with single
        /// spaces and lowercases. For example, "SQ-3/65" becomes "sq 3 65".
        /// </summary>
        private string ValidatePumpType(string term)
        {
            return string.Join(" ", term.Split(new[] { ' ', '-', '/', '\\' }, System.StringSplitOptions
                .RemoveEmptyEntries)).ToLower();
        }

        /// <summary>
        /// Restores the stored IsEshopIntroduced flag and resets IsOcrEnabled. Only on new
        /// navigation does it load data behind a loader and focus the search field. It then
        /// subscribes the search pipeline.
        /// </summary>
        public override async void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            IsEshopIntroduced = SettingsManager.GetValue<bool>("IsEshopIntroduced");
            IsOcrEnabled = false;
            if (NavigationHelperService.GetNavigationMode(parameters) == Prism.Navigation.NavigationMode.New)
            {
                UserDialogs.ShowLoading(AlvaNex.Localization.Resources.AppResources.Alert_Message_Loading, default(System.Nullable<Acr.UserDialogs.MaskType>));
                // The short delay gives the loader time to appear before SeedData runs
                // synchronously.
                await AsyncDelayer.Delay(100);
                SeedData();
                UserDialogs.HideLoading();
                IsSearchFocus = true;
            }

            if (parameters.ContainsKey("ShowNoTextPumpReplacement"))
            {
                await ShowNoTextDetectedPopup();
            }

            // Filters PropertyChanged down to SearchKey and emits only after 250 ms without
            // another change. For example, typing "s" then "q" quickly produces one search for
            // "sq". Each emission becomes an async search after a further 50 ms.
            IObservable<IObservable<System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity>>> data = Observable.Select(Observable.Throttle(Observable.Where(Observable.FromEventPattern<System.ComponentModel.PropertyChangedEventArgs>(this, "PropertyChanged"), delegate(System.Reactive.EventPattern<System.ComponentModel.PropertyChangedEventArgs> x)
                {
                    bool result = x.EventArgs.PropertyName == "SearchKey";
                    return result;
                }), System.TimeSpan.FromMilliseconds(250.0)), delegate(System.Reactive.EventPattern<System.ComponentModel.PropertyChangedEventArgs> reactiveEvent)
                {
                    IObservable<System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity>> result = Observable.FromAsync<System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity>>(async delegate(CancellationToken cts)
                    {
                        await AsyncDelayer.Delay(50);
                        System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> result2 = ProcessMatchingValue(cts);
                        return result2;
                    });
                    return result;
                });
            // Switch forwards only the newest search and unsubscribes from older ones, which
            // cancels their tokens. Each result replaces MatchList.
            IDisposable disposeSubscription = Observable.Switch(data).Subscribe(delegate(System.Collections.Generic.List<AlvaNex.Entities.PumpReplacement.MasterPumpReplacementEntity> foundList)
            {
                MatchList = foundList;
            });
            // Every call to OnNavigatedTo adds its own subscription here. All of them are disposed
            // together in Destroy.
            _subscriptions.Add(disposeSubscription);
        }

        public override void Destroy()
        {
            base.Destroy();
            DialogLoading = null;
            // Disposing the CompositeDisposable ends every search subscription, and anything added
            // to it later is disposed immediately.
            _subscriptions.Dispose();
        }
    }
}
