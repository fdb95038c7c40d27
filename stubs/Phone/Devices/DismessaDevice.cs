// Simulated device of the phone stand-in: a Dismessa / eControl unit on the custom service
// (bleBratevelCustomService.json), answering MessageWrapper requests (006 generated messages).
using System;
using System.Collections.Generic;
using System.Linq;
using AlvaNex.Common.Enum.Dismessa;
using AlvaNex.Entities;
using Google.Protobuf;
using Plugin.BluetoothLE.Simulation;

namespace AlvaNex.Phone.Devices
{
    /// <summary>
    /// Each write is one MessageWrapper request; the answer becomes the Read characteristic's value and is notified
    /// (the radio does both for a non-null OnWrite result). Records keep the VariantType member the app reads for them.
    /// Log entries are indexed oldest = 0 within the requested list; their level is the LogRequest command number of
    /// the list they belong to (info 0, alarm 1, warning 2).
    /// </summary>
    public sealed class DismessaDevice : SimulatedPeripheral
    {
        public static readonly Guid ServiceUuid = Guid.Parse("A1B20101-7C3D-4E5F-8A9B-0C1D2E3F4A5B");
        public static readonly Guid ReadUuid = Guid.Parse("A1B20102-7C3D-4E5F-8A9B-0C1D2E3F4A5B");
        public static readonly Guid WriteUuid = Guid.Parse("A1B20103-7C3D-4E5F-8A9B-0C1D2E3F4A5B");
        public const uint Info = 0, Alarm = 1, Warning = 2;
        private const int PageSize = 10;

        private enum Kind
        {
            Ui8,
            Ui16,
            Ui32,
            Text
        }

        private static readonly (RecordId Id, Kind Kind, object Value)[] Seed =
        {
            (RecordId.ProtocolVersion, Kind.Ui8, 1u),
            (RecordId.ProductName, Kind.Text, "Dismessa eControl 2P"),
            (RecordId.ProductNumber, Kind.Text, "DM-2P-230"),
            (RecordId.FirmwareVersionHmi, Kind.Text, "2.3.1"),
            (RecordId.FirmwareVersionIo, Kind.Text, "1.8.0"),
            (RecordId.SerialNumber, Kind.Text, "DM2403-000417"),
            (RecordId.ProductionDate, Kind.Text, "2024-03-18"),
            (RecordId.PumpSupport, Kind.Ui8, 2u),
            (RecordId.Pump1AutoMode, Kind.Ui8, 1u),
            (RecordId.Pump2AutoMode, Kind.Ui8, 1u),
            (RecordId.Pump1DelayTime, Kind.Ui8, 10u),
            (RecordId.Pump2DelayTime, Kind.Ui8, 10u),
            (RecordId.ButtonLock, Kind.Ui8, 0u),
            (RecordId.UtcTime, Kind.Ui32, 0u),
            (RecordId.SensorType, Kind.Ui8, 2u),
            (RecordId.PressureSensorResolution, Kind.Ui16, 100u),
            (RecordId.SensorThresholdPositionLow, Kind.Ui16, 10u),
            (RecordId.SensorThresholdPosition1, Kind.Ui16, 30u),
            (RecordId.SensorThresholdPosition2, Kind.Ui16, 50u),
            (RecordId.SensorThresholdPositionHigh, Kind.Ui16, 80u),
            (RecordId.Relay1Config, Kind.Ui16, 1u),
            (RecordId.Relay2Config, Kind.Ui16, 2u),
            (RecordId.Relay3Config, Kind.Ui16, 3u),
            (RecordId.Relay4Config, Kind.Ui16, 10u),
            (RecordId.SystemStatus, Kind.Ui8, 0u),
            (RecordId.Pump1Status, Kind.Ui8, 0u),
            (RecordId.Pump2Status, Kind.Ui8, 0u),
            (RecordId.SystemPendingError, Kind.Ui8, 0u),
            (RecordId.Pump1PendingError, Kind.Ui8, 0u),
            (RecordId.Pump2PendingError, Kind.Ui8, 0u),
            (RecordId.WaterLevelRange, Kind.Ui8, 2u),
            (RecordId.WaterLevelPosition, Kind.Ui16, 35u),
            (RecordId.SwitchSensorOffStatus, Kind.Ui8, 1u),
            (RecordId.SwitchSensorLevel1Status, Kind.Ui8, 0u),
            (RecordId.SwitchSensorLevel2Status, Kind.Ui8, 0u),
            (RecordId.SwitchSensorHighStatus, Kind.Ui8, 0u),
            (RecordId.OperationTime, Kind.Ui32, 123456u),
            (RecordId.Pump1RunCount, Kind.Ui32, 842u),
            (RecordId.Pump2RunCount, Kind.Ui32, 790u),
        };

        /// <summary>One day of the device's log, repeated: codes in the order they happened.</summary>
        private static readonly LogJournalCode[] LogPattern =
        {
            LogJournalCode.INFO_SYSTEM_BOOT, LogJournalCode.INFO_PUMP1_ON, LogJournalCode.INFO_PUMP1_OFF, LogJournalCode.INFO_PUMP2_ON,
            LogJournalCode.INFO_PUMP2_OFF, LogJournalCode.WARNING_SERVICE, LogJournalCode.INFO_BLE_CONNECTED, LogJournalCode.INFO_BLE_DISCONNECTED,
            LogJournalCode.ALARM_LEVEL_HIGH, LogJournalCode.INFO_PUMP1_ON, LogJournalCode.INFO_PUMP2_ON, LogJournalCode.INFO_PUMP1_OFF,
            LogJournalCode.INFO_PUMP2_OFF, LogJournalCode.WARNING_PUMP1_OIL, LogJournalCode.INFO_KEY_LOCK_ON, LogJournalCode.INFO_KEY_LOCK_OFF,
            LogJournalCode.ALARM_PUMP2_WSK, LogJournalCode.INFO_FOLLOW_UP_TIME_UPDATED, LogJournalCode.INFO_RELAY1_CONFIG_CHANGED,
            LogJournalCode.WARNING_PUMP2_EXT_LOCK,
        };

        private readonly object _gate = new object();
        private readonly Dictionary<RecordId, Kind> _kinds = Seed.ToDictionary(s => s.Id, s => s.Kind);
        private readonly Dictionary<RecordId, object> _records = Seed.ToDictionary(s => s.Id, s => s.Value);
        private readonly List<LogEntry> _logs = new List<LogEntry>();
        private long _clockOffset;

        public DismessaDevice(string name = "DISMESSA 04", string uuid = "5A1B0C00-0000-4000-8000-000000000004") : base(name, Guid.Parse(uuid))
        {
            MaxMtu = 256;
            var service = AddService(ServiceUuid);
            service.Add(ReadUuid, CharacteristicProperties.Read | CharacteristicProperties.Notify);
            service.Add(WriteUuid, CharacteristicProperties.Write);
            var start = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 40 * 86400;
            for (var i = 0; i < 40; i++)
            {
                AddLog(LogPattern[i % LogPattern.Length], start + i * 86400 + i % 7 * 3600);
            }
        }

        /// <summary>Record values by id: uint, or string for the text records; UtcTime is the device clock.</summary>
        public IReadOnlyDictionary<RecordId, object> Records
        {
            get
            {
                lock (_gate)
                {
                    return _records.Keys.ToDictionary(id => id, Value);
                }
            }
        }

        /// <summary>The log, oldest first.</summary>
        public IReadOnlyList<LogEntry> Logs
        {
            get
            {
                lock (_gate)
                {
                    return _logs.Select(l => l.Clone()).ToList();
                }
            }
        }

        /// <summary>Changes a record as the device itself would (e.g. a new water level).</summary>
        public void SetRecord(RecordId id, object value)
        {
            lock (_gate)
            {
                if (id == RecordId.UtcTime)
                {
                    _clockOffset = Convert.ToInt64(value) - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                }
                else
                {
                    _records[id] = _kinds[id] == Kind.Text ? value.ToString() : Convert.ToUInt32(value);
                }
            }
        }

        /// <summary>Adds an event to the log, now unless a Unix time is given.</summary>
        public void AddLog(LogJournalCode code, long? timestamp = null)
        {
            var number = (uint)code;
            var level = number >= 300 ? Info : number >= 100 ? Warning : Alarm;
            lock (_gate)
            {
                _logs.Add(new LogEntry { Timestamp = (uint)(timestamp ?? DateTimeOffset.UtcNow.ToUnixTimeSeconds()), Level = level, Code = number });
            }
        }

        protected override byte[] OnWrite(SimulatedCharacteristic characteristic, byte[] data)
        {
            var request = MessageWrapper.Parser.ParseFrom(data);
            var answer = new MessageWrapper();
            lock (_gate)
            {
                switch (request.MessageCase)
                {
                    case MessageWrapper.MessageOneofCase.GetRecord:
                        answer.RecordResponse = Answer(request.GetRecord.RecordIds);
                        break;
                    case MessageWrapper.MessageOneofCase.SetRecord:
                        foreach (var record in request.SetRecord.Records.Where(r => _kinds.ContainsKey((RecordId)r.RecordId)))
                        {
                            SetRecord((RecordId)record.RecordId, Content(record.RecordValue));
                        }
                        answer.RecordResponse = Answer(request.SetRecord.Records.Select(r => r.RecordId));
                        break;
                    case MessageWrapper.MessageOneofCase.LogRequest:
                        answer.LogResponse = Page(request.LogRequest);
                        break;
                }
            }
            return answer.ToByteArray();
        }

        private object Value(RecordId id) =>
            id == RecordId.UtcTime ? (object)(uint)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _clockOffset) : _records[id];

        /// <summary>One record per known id, in the member the app reads for it.</summary>
        private RecordResponse Answer(IEnumerable<uint> ids)
        {
            var response = new RecordResponse();
            foreach (var id in ids.Select(i => (RecordId)i).Where(_kinds.ContainsKey))
            {
                var value = Value(id);
                var variant = _kinds[id] switch
                {
                    Kind.Ui8 => new VariantType { Ui8 = (uint)value },
                    Kind.Ui16 => new VariantType { Ui16 = (uint)value },
                    Kind.Ui32 => new VariantType { Ui32 = (uint)value },
                    _ => new VariantType { AsString = (string)value },
                };
                response.Records.Add(new Record { RecordId = (uint)id, RecordValue = variant });
            }
            return response;
        }

        private static object Content(VariantType value) => value.ValueCase switch
        {
            VariantType.ValueOneofCase.Ui8 => value.Ui8,
            VariantType.ValueOneofCase.Ui16 => value.Ui16,
            VariantType.ValueOneofCase.Ui32 => value.Ui32,
            VariantType.ValueOneofCase.Ui64 => value.Ui64,
            VariantType.ValueOneofCase.I8 => value.I8,
            VariantType.ValueOneofCase.I16 => value.I16,
            VariantType.ValueOneofCase.I32 => value.I32,
            VariantType.ValueOneofCase.I64 => value.I64,
            VariantType.ValueOneofCase.AsBool => value.AsBool,
            VariantType.ValueOneofCase.AsString => value.AsString,
            _ => 0u,
        };

        /// <summary>Page of up to 10 entries, newest first: from = its newest index (the list's newest without LogIndex), to = its oldest.</summary>
        private LogResponse Page(LogRequest request)
        {
            var list = request.Command == LogRequest.Types.Command.All ? _logs : _logs.Where(l => l.Level == (uint)request.Command).ToList();
            var response = new LogResponse { TotalLogCount = (uint)list.Count };
            var from = request.HasLogIndex ? (int)request.LogIndex : list.Count - 1;
            if (list.Count == 0 || from >= list.Count)
            {
                response.ResponseCode = list.Count == 0 ? LogResponse.Types.ResponseCode.NoLogs : LogResponse.Types.ResponseCode.OutOfBounds;
                return response;
            }
            var to = Math.Max(0, from - PageSize + 1);
            response.FromLogIndex = (uint)from;
            response.ToLogIndex = (uint)to;
            for (var i = from; i >= to; i--)
            {
                response.Logs.Add(list[i].Clone());
            }
            return response;
        }
    }
}
