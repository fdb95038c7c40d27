using System;
using AlvaNex.Common.Attributes;
using AlvaNex.Common.Enum.External;
using AlvaNex.Common.Enum.Pumps;
using Prism.Mvvm;

namespace AlvaNex.Common.PageModels.Configuration.Pump.VariaE
{
    /// <summary>
    /// The VariA / VariA-E settings edited by the pump configuration wizard. Tagged values are read
    /// from the pump; those marked writable are sent back one parameter id at a time.
    /// </summary>
    public class PumpConfigurationVariAWizardModel : BindableBase
    {
        private string _systemName;
        private string _groupName;
        private string _systemAddress;
        private string _contactName;
        private string _phone;
        private string _emailAddress;
        private string _remarks;

        public Guid SelectedDeviceUuid { get; set; }

        /// <summary>
        /// Set when a value was changed on the page and still has to reach the pump.
        /// </summary>
        public bool IsParameterChanged { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.ControlType, typeof(PumpControlTypeValue), true)]
        public PumpControlTypeValue ControlType { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.TypeOfOperation, typeof(PumpTypeOfOperationValue), true)]
        public PumpTypeOfOperationValue TypeOfOperation { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.SignalOrigin, typeof(PumpSignalOriginValue))]
        public PumpSignalOriginValue SignalOrigin { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.NominalValue, typeof(double), true)]
        public double NominalValue { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.KeyLock, typeof(PumpKeyLockValue), true)]
        public PumpKeyLockValue KeyLock { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.Time, typeof(long), true)]
        public long Time { get; set; }

        [PumpVariAParam(ExternalPumpVariAParameterIdValue.PumpNumber, typeof(long), true)]
        public long PumpNumber { get; set; }

        // System description (form 2): e-mailed with the report, not written to the pump.
        public string SystemName { get => _systemName; set => SetProperty(ref _systemName, value); }
        public string GroupName { get => _groupName; set => SetProperty(ref _groupName, value); }
        public string SystemAddress { get => _systemAddress; set => SetProperty(ref _systemAddress, value); }
        public string ContactName { get => _contactName; set => SetProperty(ref _contactName, value); }
        public string Phone { get => _phone; set => SetProperty(ref _phone, value); }
        public string EmailAddress { get => _emailAddress; set => SetProperty(ref _emailAddress, value); }
        public string Remarks { get => _remarks; set => SetProperty(ref _remarks, value); }
    }
}
