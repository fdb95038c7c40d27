using System;
using AlvaNex.Common.Enum;
using Prism.Navigation;
using Prism.Mvvm;

namespace AlvaNex.ItemModels
{
    /// <summary>
    /// One entry of the drawer menu: it runs Action when set, otherwise it navigates to
    /// NavigationPath. Title, IsSelected and IsVisible notify the menu list.
    /// </summary>
    public class MasterNavigationItemModel : BindableBase
    {
        private string _title;
        private bool _isSelected;
        private bool _isVisible;

        public HamburgerMenuValue MenuItemId { get; set; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public string NavigationPath { get; set; }

        public INavigationParameters Parameters { get; set; } = new NavigationParameters();

        public bool IsModalNavigation { get; set; }

        public Action Action { get; set; }
    }
}
