/*
 * Bundles the services a firmware update uses as one dependency: user dialogs, network
 * connectivity, settings, popup navigation and main-thread access.
 */
using Acr.UserDialogs;
using AlvaNex.Managers;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Essentials.Interfaces;

namespace AlvaNex.ViewModels.Abstractions
{
    public interface IFirmwareUpdateHandlerEssentials
    {
        IUserDialogs Dialogs { get; }

        IConnectivity Connectivity { get; }

        ISettingsManager SettingsManager { get; }

        IPopupNavigation PopupNavigation { get; }

        IMainThread MainThread { get; }
    }
}
