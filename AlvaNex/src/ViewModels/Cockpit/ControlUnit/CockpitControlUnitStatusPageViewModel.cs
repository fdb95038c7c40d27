/*
 * Backs the control-unit status page by mapping a CockpitControlUnitRootModel into a
 * CockpitControlUnitStatusModel for binding. The mapping runs when the page is navigated to with
 * the key "CockpitControlUnitRootModel", and also whenever SetStatusModel is called directly or
 * through the SetStatusModelEvent delegate.
 */
using Acr.UserDialogs;
using AlvaNex.Common.PageModels.Cockpit.ControlUnit;
using AlvaNex.Common.Utilities.Abstractions;
using AlvaNex.Managers.Abstractions;
using Prism.Events;
using Prism.Navigation;
using System;
using Xamarin.Forms;

namespace AlvaNex.ViewModels.Cockpit.ControlUnit
{
    public class CockpitControlUnitStatusPageViewModel : ViewModelBase
    {
        private readonly IServiceEntityMapper _serviceEntityMapper;
        private CockpitControlUnitStatusModel _controlUnitStatusModel;

        public CockpitControlUnitStatusPageViewModel(
            INavigationService navigationService,
            INavigationHelperService navigationHelperService,
            IAppCenterCustomService appCenterService,
            IUserDialogs userDialogs,
            IEventAggregator eventAggregator,
            IServiceEntityMapper serviceEntityMapper)
            : base(
                navigationService,
                navigationHelperService,
                appCenterService,
                userDialogs,
                eventAggregator)
        {
            _serviceEntityMapper = serviceEntityMapper;

            SetStatusModelEvent = (CockpitControlUnitRootModel model) =>
            {
                SetStatusModel(model);
            };
        }

        /// <summary>
        /// Assigned once in the constructor and privately settable. Invoking it has the same effect
        /// as calling SetStatusModel, so code holding only the delegate can refresh the status.
        /// </summary>
        public Action<CockpitControlUnitRootModel> SetStatusModelEvent { get; private set; }

        public CockpitControlUnitStatusModel ControlUnitStatusModel
        {
            get => _controlUnitStatusModel;
            set => _ = SetProperty(ref _controlUnitStatusModel, value);
        }

        /// <summary>
        /// Each call replaces ControlUnitStatusModel with a new mapping and raises PropertyChanged
        /// when the value differs.
        /// </summary>
        public void SetStatusModel(CockpitControlUnitRootModel model)
        {
            ControlUnitStatusModel = _serviceEntityMapper.Map<CockpitControlUnitStatusModel>(model);
        }

        #region -- Overrides --

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without the key, the status model stays as it was, which is null on a first visit.
            if (parameters.ContainsKey("CockpitControlUnitRootModel"))
            {
                var controuUnitRootModel = parameters.GetValue<CockpitControlUnitRootModel>("CockpitControlUnitRootModel");
                SetStatusModel(controuUnitRootModel);
            }
        }

        #endregion
    }
}
