/*
 * Bundles the dialog, connectivity, settings, popup-navigation and main-thread services, so
 * FirmwareUpdateHandler receives them as one constructor argument and copies each into its own
 * field. The properties are set once in the constructor and are virtual, so a subclass can return
 * different instances.
 */
using Xamarin.Essentials.Interfaces;
using AlvaNex.ViewModels.Abstractions;
using AlvaNex.Managers;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace AlvaNex.ViewModels.FirmwareUpdate
{
    public class FirmwareUpdateHandlerEssentials : IFirmwareUpdateHandlerEssentials
    {
        public FirmwareUpdateHandlerEssentials(IUserDialogs dialogs, IConnectivity connectivity, ISettingsManager settingsManager,
            IPopupNavigation popupNavigation, IMainThread mainThread)
        {
            Dialogs = dialogs;
            Connectivity = connectivity;
            SettingsManager = settingsManager;
            PopupNavigation = popupNavigation;
            MainThread = mainThread;
        }

        public virtual IUserDialogs Dialogs { get; }
        public virtual IConnectivity Connectivity { get; }
        public virtual ISettingsManager SettingsManager { get; }
        public virtual IPopupNavigation PopupNavigation { get; }
        public virtual IMainThread MainThread { get; }
    }
}
