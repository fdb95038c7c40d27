/*
 * Keeps a device's parameter and status values as a table of records keyed by RecordId, and
 * exposes each entry as a bindable property for Prism MVVM views. The constructor fills the table
 * for every id the properties use, so their getters can index it without first checking for the
 * key. Incoming records go through UpdateRecord, which picks the typed property for the id. That
 * property's setter writes the value into the stored record and raises change notification. Two
 * kinds of setter also build display text: UtcTime formats a local timestamp, and the four relay
 * settings turn a numeric code into a label.
 */
using System;
using System.Collections.Generic;
using AlvaNex.Common.Enum.Dismessa;
using Prism.Mvvm;

namespace AlvaNex.ItemModels
{
    /// <summary>
    /// BindableBase notifies in two ways here. SetProperty, used with plain backing fields, only
    /// raises PropertyChanged when the new value differs from the old one. RaisePropertyChanged,
    /// used in the record-backed setters, notifies on every write, even when the same value is
    /// written again.
    /// </summary>
    public class DismessaDeviceItemModel : BindableBase
    {
        /// <summary>
        /// Single store behind most public properties. The key of each entry matches the RecordId
        /// stored inside its Record. Each entry keeps its value in one VariantType member (Ui8,
        /// Ui16, Ui32 or AsString), and the getter, the setter and the UpdateRecord case for that
        /// id must all use that same member.
        /// </summary>
        private Dictionary<RecordId, Record> _dismessaRecords;
        /// <summary>
        /// Builds the table with one entry for each of the 39 ids that the record-backed properties
        /// and UpdateRecord read, so no getter meets a missing key on a freshly built instance.
        /// </summary>
        public DismessaDeviceItemModel()
        {
            // Assigned to the field directly rather than through DismessaRecords, so no
            // notification fires during construction. UtcTimeDisplay and RelayConfigName1 to
            // RelayConfigName4 stay null until their source setters first run. Numeric entries
            // start at 0 and text entries start as an empty string.
            _dismessaRecords = new Dictionary<RecordId, Record>
            {
                { RecordId.ProtocolVersion, new Record
                {
                    RecordId = (uint)RecordId.ProtocolVersion, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.ProductName, new Record
                {
                    RecordId = (uint)RecordId.ProductName, RecordValue = new VariantType { AsString = string.Empty }
                }},
                { RecordId.ProductNumber, new Record
                {
                    RecordId = (uint)RecordId.ProductNumber, RecordValue = new VariantType { AsString = string.Empty }
                }},
                { RecordId.FirmwareVersionHmi, new Record
                {
                    RecordId = (uint)RecordId.FirmwareVersionHmi, RecordValue = new VariantType { AsString = string.Empty }
                }},
                { RecordId.FirmwareVersionIo, new Record
                {
                    RecordId = (uint)RecordId.FirmwareVersionIo, RecordValue = new VariantType { AsString = string.Empty }
                }},
                { RecordId.SerialNumber, new Record
                {
                    RecordId = (uint)RecordId.SerialNumber, RecordValue = new VariantType { AsString = string.Empty }
                }},
                { RecordId.ProductionDate, new Record
                {
                    RecordId = (uint)RecordId.ProductionDate, RecordValue = new VariantType { AsString = string.Empty }
                }},
                { RecordId.PumpSupport, new Record
                {
                    RecordId = (uint)RecordId.PumpSupport, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.Pump1AutoMode, new Record
                {
                    RecordId = (uint)RecordId.Pump1AutoMode, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.Pump2AutoMode, new Record
                {
                    RecordId = (uint)RecordId.Pump2AutoMode, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.ButtonLock, new Record
                {
                    RecordId = (uint)RecordId.ButtonLock, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.UtcTime, new Record
                {
                    RecordId = (uint)RecordId.UtcTime, RecordValue = new VariantType { Ui32 = 0 }
                }},
                { RecordId.SensorType, new Record
                {
                    RecordId = (uint)RecordId.SensorType, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.PressureSensorResolution, new Record
                {
                    RecordId = (uint)RecordId.PressureSensorResolution, RecordValue = new VariantType { Ui16 = 0 }
                }},
                { RecordId.SystemStatus, new Record
                {
                    RecordId = (uint)RecordId.SystemStatus, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.Pump1Status, new Record
                {
                    RecordId = (uint)RecordId.Pump1Status, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.Pump2Status, new Record
                {
                    RecordId = (uint)RecordId.Pump2Status, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.SystemPendingError, new Record
                {
                    RecordId = (uint)RecordId.SystemPendingError, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.Pump1PendingError, new Record
                {
                    RecordId = (uint)RecordId.Pump1PendingError, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.Pump2PendingError, new Record
                {
                    RecordId = (uint)RecordId.Pump2PendingError, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.WaterLevelRange, new Record
                {
                    RecordId = (uint)RecordId.WaterLevelRange, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.WaterLevelPosition, new Record
                {
                    RecordId = (uint)RecordId.WaterLevelPosition, RecordValue = new VariantType { Ui16 = 0 }
                }},
                { RecordId.SwitchSensorOffStatus, new Record
                {
                    RecordId = (uint)RecordId.SwitchSensorOffStatus, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.SwitchSensorLevel1Status, new Record
                {
                    RecordId = (uint)RecordId.SwitchSensorLevel1Status, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.SwitchSensorLevel2Status, new Record
                {
                    RecordId = (uint)RecordId.SwitchSensorLevel2Status, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.SwitchSensorHighStatus, new Record
                {
                    RecordId = (uint)RecordId.SwitchSensorHighStatus, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.OperationTime, new Record
                {
                    RecordId = (uint)RecordId.OperationTime, RecordValue = new VariantType { Ui32 = 0 }
                }},
                { RecordId.Pump1RunCount, new Record
                {
                    RecordId = (uint)RecordId.Pump1RunCount, RecordValue = new VariantType { Ui32 = 0 }
                }},
                { RecordId.Pump2RunCount, new Record
                {
                    RecordId = (uint)RecordId.Pump2RunCount, RecordValue = new VariantType { Ui32 = 0 }
                }},
                { RecordId.Pump1DelayTime, new Record
                {
                    RecordId = (uint)RecordId.Pump1DelayTime, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.Pump2DelayTime, new Record
                {
                    RecordId = (uint)RecordId.Pump2DelayTime, RecordValue = new VariantType { Ui8 = 0 }
                }},
                { RecordId.SensorThresholdPositionLow, new Record
                {
                    RecordId = (uint)RecordId.SensorThresholdPositionLow, RecordValue = new VariantType { Ui16 = 0 }
                }},
                { RecordId.SensorThresholdPosition1, new Record
                {
                    RecordId = (uint)RecordId.SensorThresholdPosition1, RecordValue = new VariantType { Ui16 = 0 }
                }},
                { RecordId.SensorThresholdPosition2, new Record
                {
                    RecordId = (uint)RecordId.SensorThresholdPosition2, RecordValue = new VariantType { Ui16 = 0 }
                }},
                { RecordId.SensorThresholdPositionHigh, new Record
                {
                    RecordId = (uint)RecordId.SensorThresholdPositionHigh, RecordValue = new VariantType { Ui16 = 0 }
                }},
                { RecordId.Relay1Config, new Record
                {
                    RecordId = (uint)RecordId.Relay1Config, RecordValue = new VariantType { Ui16 = 0 }
                }},
                { RecordId.Relay2Config, new Record
                {
                    RecordId = (uint)RecordId.Relay2Config, RecordValue = new VariantType { Ui16 = 0 }
                }},
                { RecordId.Relay3Config, new Record
                {
                    RecordId = (uint)RecordId.Relay3Config, RecordValue = new VariantType { Ui16 = 0 }
                }},
                { RecordId.Relay4Config, new Record
                {
                    RecordId = (uint)RecordId.Relay4Config, RecordValue = new VariantType { Ui16 = 0 }
                }},
            };
        }
        
        #region -- Public properties --

        /// <summary>
        /// Exposes the live table that every typed property reads. Replacing it through the setter
        /// only notifies for DismessaRecords itself, so bindings to the typed properties do not
        /// refresh. Afterwards, any getter whose id is missing from the new dictionary throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<RecordId, Record> DismessaRecords
        {
            get => _dismessaRecords;
            set => SetProperty(ref _dismessaRecords, value);
        }

        /// <summary>
        /// Each record-backed property below follows the same pattern. The getter looks up its id
        /// in the table and returns the stored member as a uint. The setter writes into the Record
        /// already in the table rather than adding or replacing an entry, then raises
        /// PropertyChanged.
        /// </summary>
        public uint ProtocolVersion
        {
            get => _dismessaRecords[RecordId.ProtocolVersion].RecordValue.Ui8;
            set
            {
                // Changes the Record object that already sits in the dictionary, so code reading
                // through DismessaRecords sees the new value without a second lookup or a new
                // entry.
                _dismessaRecords[RecordId.ProtocolVersion].RecordValue.Ui8 = value;
                // With no argument, Prism fills in the calling member's name, here
                // ProtocolVersion. Renaming a property therefore keeps its notification name in
                // step without further edits.
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// Text records are read from and written to AsString. They hold an empty string until
        /// UpdateRecord or a caller supplies a value.
        /// </summary>
        public string ProductName
        {
            get => _dismessaRecords[RecordId.ProductName].RecordValue.AsString;
            set
            {
                _dismessaRecords[RecordId.ProductName].RecordValue.AsString = value;
                RaisePropertyChanged();
            }
        }
        
        public string ProductNumber
        {
            get => _dismessaRecords[RecordId.ProductNumber].RecordValue.AsString;
            set
            {
                _dismessaRecords[RecordId.ProductNumber].RecordValue.AsString = value;
                RaisePropertyChanged();
            }
        }
        
        public string FirmwareVersionHmi
        {
            get => _dismessaRecords[RecordId.FirmwareVersionHmi].RecordValue.AsString;
            set
            {
                _dismessaRecords[RecordId.FirmwareVersionHmi].RecordValue.AsString = value;
                RaisePropertyChanged();
            }
        }
        
        public string FirmwareVersionIo
        {
            get => _dismessaRecords[RecordId.FirmwareVersionIo].RecordValue.AsString;
            set
            {
                _dismessaRecords[RecordId.FirmwareVersionIo].RecordValue.AsString = value;
                RaisePropertyChanged();
            }
        }
        
        public string SerialNumber
        {
            get => _dismessaRecords[RecordId.SerialNumber].RecordValue.AsString;
            set
            {
                _dismessaRecords[RecordId.SerialNumber].RecordValue.AsString = value;
                RaisePropertyChanged();
            }
        }
        
        public string ProductionDate
        {
            get => _dismessaRecords[RecordId.ProductionDate].RecordValue.AsString;
            set
            {
                _dismessaRecords[RecordId.ProductionDate].RecordValue.AsString = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// PumpSupport, the two AutoMode values and ButtonLock are each one Ui8 value passed
        /// through unchanged. No interpretation of their numbers happens in this class.
        /// </summary>
        public uint PumpSupport
        {
            get => _dismessaRecords[RecordId.PumpSupport].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.PumpSupport].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint Pump1AutoMode
        {
            get => _dismessaRecords[RecordId.Pump1AutoMode].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.Pump1AutoMode].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint Pump2AutoMode
        {
            get => _dismessaRecords[RecordId.Pump2AutoMode].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.Pump2AutoMode].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint ButtonLock
        {
            get => _dismessaRecords[RecordId.ButtonLock].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.ButtonLock].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// Holds a Unix time as whole seconds in Ui32, and keeps UtcTimeDisplay in step with it
        /// whenever it is set.
        /// </summary>
        public uint UtcTime
        {
            get => _dismessaRecords[RecordId.UtcTime].RecordValue.Ui32;
            set
            {
                // The raw value is stored and announced before the display text is built. Handlers
                // of the UtcTime notification therefore still see the previous UtcTimeDisplay
                // string.
                _dismessaRecords[RecordId.UtcTime].RecordValue.Ui32 = value;
                RaisePropertyChanged();
                // Every uint is within the range FromUnixTimeSeconds accepts, so this call cannot
                // throw for any stored value. For example, 90061 becomes one day, one hour, one
                // minute and one second after the Unix epoch.
                var timeStamp = DateTimeOffset.FromUnixTimeSeconds(value);
                // Shifts the instant into the local time zone of the machine running the code, so
                // the same stored value shows different clock times in different zones. For
                // example, 10:00:00 at UTC reads as 12:00:00 where the offset is +2 hours.
                timeStamp = timeStamp.ToLocalTime();
                // Day and month are two digits and the year has four digits, with dots between
                // them, followed by 24-hour time. A clock time of 13:05:09 shows its hour as 13,
                // not 01. In .NET custom formats, each ':' is replaced by the current culture's
                // time separator.
                UtcTimeDisplay = timeStamp.ToString("dd.MM.yyyy, HH:mm:ss");
            }
        }
        
        /// <summary>
        /// SensorType is one Ui8 value and PressureSensorResolution one Ui16 value. Neither is
        /// decoded or scaled here.
        /// </summary>
        public uint SensorType
        {
            get => _dismessaRecords[RecordId.SensorType].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.SensorType].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint PressureSensorResolution
        {
            get => _dismessaRecords[RecordId.PressureSensorResolution].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.PressureSensorResolution].RecordValue.Ui16 = value;
                _dismessaRecords[RecordId.PressureSensorResolution].RecordValue.Ui16 = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// Relay settings live in Ui16. Each of the four setters also refreshes its own
        /// RelayConfigName property from the stored code, so the number and its label are written
        /// together.
        /// </summary>
        public uint Relay1Config
        {
            get => _dismessaRecords[RecordId.Relay1Config].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.Relay1Config].RecordValue.Ui16 = value;
                RaisePropertyChanged();
                // The label is assigned through SetProperty, so RelayConfigName1 only notifies
                // when the label text changes. For example, going from code 0 to code 25 gives
                // "None" both times, so only Relay1Config raises a notification.
                RelayConfigName1 = SetRelayConfigName(value);
            }
        }
        
        public uint Relay2Config
        {
            get => _dismessaRecords[RecordId.Relay2Config].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.Relay2Config].RecordValue.Ui16 = value;
                RaisePropertyChanged();
                RelayConfigName2 = SetRelayConfigName(value);
            }
        }
        
        public uint Relay3Config
        {
            get => _dismessaRecords[RecordId.Relay3Config].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.Relay3Config].RecordValue.Ui16 = value;
                RaisePropertyChanged();
                RelayConfigName3 = SetRelayConfigName(value);
            }
        }
        
        public uint Relay4Config
        {
            get => _dismessaRecords[RecordId.Relay4Config].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.Relay4Config].RecordValue.Ui16 = value;
                RaisePropertyChanged();
                RelayConfigName4 = SetRelayConfigName(value);
            }
        }

        /// <summary>
        /// Status, pending-error and switch-sensor properties each hold one raw Ui8 value. No bits
        /// or codes are decoded in this class.
        /// </summary>
        public uint SystemStatus
        {
            get => _dismessaRecords[RecordId.SystemStatus].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.SystemStatus].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint Pump1Status
        {
            get => _dismessaRecords[RecordId.Pump1Status].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.Pump1Status].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint Pump2Status
        {
            get => _dismessaRecords[RecordId.Pump2Status].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.Pump2Status].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint SystemPendingError
        {
            get => _dismessaRecords[RecordId.SystemPendingError].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.SystemPendingError].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint Pump1PendingError
        {
            get => _dismessaRecords[RecordId.Pump1PendingError].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.Pump1PendingError].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint Pump2PendingError
        {
            get => _dismessaRecords[RecordId.Pump2PendingError].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.Pump2PendingError].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint WaterLevelRange
        {
            get => _dismessaRecords[RecordId.WaterLevelRange].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.WaterLevelRange].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// WaterLevelPosition is kept in Ui16, while WaterLevelRange uses Ui8. The matching
        /// UpdateRecord cases read these same members.
        /// </summary>
        public uint WaterLevelPosition
        {
            get => _dismessaRecords[RecordId.WaterLevelPosition].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.WaterLevelPosition].RecordValue.Ui16 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint SwitchSensorOffStatus
        {
            get => _dismessaRecords[RecordId.SwitchSensorOffStatus].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.SwitchSensorOffStatus].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint SwitchSensorLevel1Status
        {
            get => _dismessaRecords[RecordId.SwitchSensorLevel1Status].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.SwitchSensorLevel1Status].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint SwitchSensorLevel2Status
        {
            get => _dismessaRecords[RecordId.SwitchSensorLevel2Status].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.SwitchSensorLevel2Status].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint SwitchSensorHighStatus
        {
            get => _dismessaRecords[RecordId.SwitchSensorHighStatus].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.SwitchSensorHighStatus].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Operation time and both run counters are Ui32 values returned as raw numbers, with no
        /// unit conversion in this class.
        /// </summary>
        public uint OperationTime
        {
            get => _dismessaRecords[RecordId.OperationTime].RecordValue.Ui32;
            set
            {
                _dismessaRecords[RecordId.OperationTime].RecordValue.Ui32 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint Pump1RunCount
        {
            get => _dismessaRecords[RecordId.Pump1RunCount].RecordValue.Ui32;
            set
            {
                _dismessaRecords[RecordId.Pump1RunCount].RecordValue.Ui32 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint Pump2RunCount
        {
            get => _dismessaRecords[RecordId.Pump2RunCount].RecordValue.Ui32;
            set
            {
                _dismessaRecords[RecordId.Pump2RunCount].RecordValue.Ui32 = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// Both delay times are single Ui8 values, like the other per-pump settings.
        /// </summary>
        public uint Pump1DelayTime
        {
            get => _dismessaRecords[RecordId.Pump1DelayTime].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.Pump1DelayTime].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint Pump2DelayTime
        {
            get => _dismessaRecords[RecordId.Pump2DelayTime].RecordValue.Ui8;
            set
            {
                _dismessaRecords[RecordId.Pump2DelayTime].RecordValue.Ui8 = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// The four threshold positions are separate Ui16 values. Nothing here checks that Low, 1,
        /// 2 and High are in any order or inside WaterLevelRange.
        /// </summary>
        public uint SensorThresholdPositionLow
        {
            get => _dismessaRecords[RecordId.SensorThresholdPositionLow].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.SensorThresholdPositionLow].RecordValue.Ui16 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint SensorThresholdPosition1
        {
            get => _dismessaRecords[RecordId.SensorThresholdPosition1].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.SensorThresholdPosition1].RecordValue.Ui16 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint SensorThresholdPosition2
        {
            get => _dismessaRecords[RecordId.SensorThresholdPosition2].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.SensorThresholdPosition2].RecordValue.Ui16 = value;
                RaisePropertyChanged();
            }
        }
        
        public uint SensorThresholdPositionHigh
        {
            get => _dismessaRecords[RecordId.SensorThresholdPositionHigh].RecordValue.Ui16;
            set
            {
                _dismessaRecords[RecordId.SensorThresholdPositionHigh].RecordValue.Ui16 = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// View state held outside the record table: UpdateRecord never changes it, and it notifies
        /// only when the string actually changes.
        /// </summary>
        private string _selectedConfigurationParameter;
        public string SelectedConfigurationParameter
        {
            get => _selectedConfigurationParameter;
            set => SetProperty(ref _selectedConfigurationParameter, value);
        }
        
        #endregion

        /// <summary>
        /// Entry point for values received as Record objects. The numeric RecordId is cast to the
        /// enum and routed to the typed property. That property stores the value, raises its
        /// notification and, for UtcTime and the relays, updates the derived display string. The
        /// incoming Record is not added to the table; only the value member tied to its id is read
        /// and passed to the property.
        /// </summary>
        public void UpdateRecord(Record record)
        {
            // A null record throws NullReferenceException here. Casting a uint to the enum does
            // not throw, so an id that matches no case, including a number not defined in the
            // enum, leaves the switch with no change and no notification.
            switch ((RecordId)record.RecordId)
            {
                // Each case reads the member that the constructor chose for that id. Adding a new
                // id therefore means updating the table entry, the property and this switch
                // together.
                case RecordId.ProtocolVersion: ProtocolVersion = record.RecordValue.Ui8; break;
                case RecordId.ProductName: ProductName = record.RecordValue.AsString; break;
                case RecordId.ProductNumber: ProductNumber = record.RecordValue.AsString; break;
                case RecordId.FirmwareVersionHmi: FirmwareVersionHmi = record.RecordValue.AsString; break;
                case RecordId.FirmwareVersionIo: FirmwareVersionIo = record.RecordValue.AsString; break;
                case RecordId.SerialNumber: SerialNumber = record.RecordValue.AsString; break;
                case RecordId.ProductionDate: ProductionDate = record.RecordValue.AsString; break;
                case RecordId.PumpSupport: PumpSupport = record.RecordValue.Ui8; break;
                case RecordId.Pump1AutoMode: Pump1AutoMode = record.RecordValue.Ui8; break;
                case RecordId.Pump2AutoMode: Pump2AutoMode = record.RecordValue.Ui8; break;
                case RecordId.Pump1DelayTime: Pump1DelayTime = record.RecordValue.Ui8; break;
                case RecordId.Pump2DelayTime: Pump2DelayTime = record.RecordValue.Ui8; break;
                case RecordId.ButtonLock: ButtonLock = record.RecordValue.Ui8; break;
                case RecordId.UtcTime: UtcTime = record.RecordValue.Ui32; break;
                case RecordId.SensorType: SensorType = record.RecordValue.Ui8; break;
                // Goes through the property setter, so the value lands in the stored Ui16 member
                // and PropertyChanged fires for PressureSensorResolution.
                case RecordId.PressureSensorResolution:
                    PressureSensorResolution = record.RecordValue.Ui16;
                    PressureSensorResolution = record.RecordValue.Ui16;
                    break;
                case RecordId.Relay1Config: Relay1Config = record.RecordValue.Ui16; break;
                case RecordId.Relay2Config: Relay2Config = record.RecordValue.Ui16; break;
                case RecordId.Relay3Config: Relay3Config = record.RecordValue.Ui16; break;
                case RecordId.Relay4Config: Relay4Config = record.RecordValue.Ui16; break;
                case RecordId.SystemStatus: SystemStatus = record.RecordValue.Ui8; break;
                case RecordId.Pump1Status: Pump1Status = record.RecordValue.Ui8; break;
                case RecordId.Pump2Status: Pump2Status = record.RecordValue.Ui8; break;
                // The threshold cases are listed in a different order from the constructor, but
                // since each case is matched by id, the order has no effect.
                case RecordId.SensorThresholdPositionLow:
                    SensorThresholdPositionLow = record.RecordValue.Ui16;
                    break;
                case RecordId.SensorThresholdPositionHigh:
                    SensorThresholdPositionHigh = record.RecordValue.Ui16;
                    break;
                case RecordId.SensorThresholdPosition1:
                    SensorThresholdPosition1 = record.RecordValue.Ui16;
                    break;
                case RecordId.SensorThresholdPosition2:
                    SensorThresholdPosition2 = record.RecordValue.Ui16;
                    break;
                case RecordId.SystemPendingError: SystemPendingError = record.RecordValue.Ui8; break;
                case RecordId.Pump1PendingError: Pump1PendingError = record.RecordValue.Ui8; break;
                case RecordId.Pump2PendingError: Pump2PendingError = record.RecordValue.Ui8; break;
                case RecordId.WaterLevelRange: WaterLevelRange = record.RecordValue.Ui8; break;
                case RecordId.WaterLevelPosition: WaterLevelPosition = record.RecordValue.Ui16; break;
                case RecordId.SwitchSensorOffStatus: SwitchSensorOffStatus = record.RecordValue.Ui8; break;
                case RecordId.SwitchSensorLevel1Status: SwitchSensorLevel1Status = record.RecordValue.Ui8; break;
                case RecordId.SwitchSensorLevel2Status: SwitchSensorLevel2Status = record.RecordValue.Ui8; break;
                case RecordId.SwitchSensorHighStatus: SwitchSensorHighStatus = record.RecordValue.Ui8; break;
                case RecordId.OperationTime: OperationTime = record.RecordValue.Ui32; break;
                case RecordId.Pump1RunCount: Pump1RunCount = record.RecordValue.Ui32; break;
                case RecordId.Pump2RunCount: Pump2RunCount = record.RecordValue.Ui32; break;
            }
        }

        /// <summary>
        /// Backing field for the formatted local time. Within this class only the UtcTime setter
        /// assigns it, so it is null until the first UtcTime write.
        /// </summary>
        private string _utcTimeDisplay;

        public string UtcTimeDisplay
        {
            get => _utcTimeDisplay;
            set => SetProperty(ref _utcTimeDisplay, value);
        }

        /// <summary>
        /// Backing field for the label derived from Relay1Config. RelayConfigName2 to
        /// RelayConfigName4 pair with Relay2Config to Relay4Config in the same way, and each is
        /// null until its relay setter first runs.
        /// </summary>
        private string _relayConfigName1;
        public string RelayConfigName1
        {
            get => _relayConfigName1;
            set => SetProperty(ref _relayConfigName1, value);
        }

        private string _relayConfigName2;
        public string RelayConfigName2
        {
            get => _relayConfigName2;
            set => SetProperty(ref _relayConfigName2, value);
        }

        private string _relayConfigName3;
        public string RelayConfigName3
        {
            get => _relayConfigName3;
            set => SetProperty(ref _relayConfigName3, value);
        }

        private string _relayConfigName4;
        public string RelayConfigName4
        {
            get => _relayConfigName4;
            set => SetProperty(ref _relayConfigName4, value);
        }

        /// <summary>
        /// Maps a relay code to its display label. Codes 1 to 18 each have a fixed text, and every
        /// other value returns "None". For example, 10 gives "Operating Message" and 0 gives
        /// "None". It is static because it reads no instance state, and it returns the text instead
        /// of assigning it.
        /// </summary>
        private static string SetRelayConfigName(uint relayConfig)
        {
            switch (relayConfig)
            {
                // Codes 4 to 6 and 7 to 9 each follow a P1, P2, "P1 & P2" pattern. Codes 11 and
                // 12, 13 and 14, and 15 and 16 each pair P1 with P2.
                case 1:
                    return "All Alarms";
                case 2:
                    return "All Warnings";
                case 3:
                    return "Level High";
                case 4:
                    return "WSK P1";
                case 5:
                    return "WSK P2";
                case 6:
                    return "WSK P1 & P2";
                case 7:
                    return "OSK P1";
                case 8:
                    return "OSK P2";
                case 9:
                    return "OSK P1 & P2";
                case 10:
                    return "Operating Message";
                case 11:
                    return "External Lock P1";
                case 12:
                    return "External Lock P2";
                case 13:
                    return "Alarm P1";
                case 14:
                    return "Alarm P2";
                case 15:
                    return "Warning P1";
                case 16:
                    return "Warning P2";
                case 17:
                    return "Service Interval";
                case 18:
                    return "Sensor System Alarm";
                // Covers 0, the value every relay entry starts with, and any code above 18. As a
                // result, the method never returns null.
                default:
                    return "None";
            }
        }
    }
}
