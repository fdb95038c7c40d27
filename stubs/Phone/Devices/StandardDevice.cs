// Simulated device of the phone stand-in: base of the control unit and the ModulA / VariA-E pumps, which talk the
// standard service (bleService.json) with hand-encoded protobuf frames (layout: 004 ExternalFrameContracts.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AlvaNex.Common.Enum.External;
using Google.Protobuf;
using Plugin.BluetoothLE.Simulation;

namespace AlvaNex.Phone.Devices
{
    /// <summary>
    /// Once the app switches notifications on, the device sends the init frame, one frame per parameter and one per log
    /// entry, then keeps cycling through its parameters (FramesPerTick every Period), values it changed first; settings
    /// named in sentOnChange are left out of the cycle and sent only when they change.
    /// Writes (parameters_t) are applied by id; the device sends each written parameter back while it handles the write.
    /// </summary>
    public abstract class StandardDevice : SimulatedPeripheral
    {
        public static readonly Guid ServiceUuid = Guid.Parse("A1B20001-7C3D-4E5F-8A9B-0C1D2E3F4A5B");
        public static readonly Guid WriteUuid = Guid.Parse("A1B20002-7C3D-4E5F-8A9B-0C1D2E3F4A5B");
        public static readonly Guid NotificationUuid = Guid.Parse("A1B20003-7C3D-4E5F-8A9B-0C1D2E3F4A5B");
        private static readonly TimeSpan Period = TimeSpan.FromMilliseconds(100);
        private const int FramesPerTick = 2;
        private const int UserAccess = (int)ExternalAccessLevelValue.User;
        protected static readonly long Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        private readonly object _gate = new object();
        private readonly int _idField;
        private readonly ExternalComProfileValue _profile;
        private readonly List<ParameterSpec> _specs;
        private readonly List<ParameterSpec> _cycled;
        private readonly List<LogSpec> _logs;
        private readonly int _confirmAlarmId;
        private readonly int _alarmId;
        private readonly Dictionary<int, object> _values;
        private readonly List<int> _pending = new List<int>();
        private readonly SimulatedCharacteristic _notification;
        private Timer _timer;
        private bool _streaming;
        private int _cursor;

        /// <param name="idField">parameter_t id field: 1 controlUnit, 2 modulA, 3 variA.</param>
        /// <param name="confirmAlarmId">command id that, written non-zero, clears the current alarm (alarmId).</param>
        protected StandardDevice(string name, Guid uuid, int idField, ExternalComProfileValue profile, IEnumerable<ParameterSpec> parameters,
            IEnumerable<LogSpec> logs, int confirmAlarmId, int alarmId, IEnumerable<int> sentOnChange = null) : base(name, uuid)
        {
            _idField = idField;
            _profile = profile;
            _specs = parameters.ToList();
            _cycled = _specs.Where(s => sentOnChange?.Contains(s.Id) != true).ToList();
            _logs = logs.ToList();
            _confirmAlarmId = confirmAlarmId;
            _alarmId = alarmId;
            _values = _specs.ToDictionary(s => s.Id, s => s.Value);
            var service = AddService(ServiceUuid);
            service.Add(WriteUuid, CharacteristicProperties.Write);
            _notification = service.Add(NotificationUuid, CharacteristicProperties.Notify);
        }

        /// <summary>Current values by parameter id: string (text) or long (raw number of steps).</summary>
        public IReadOnlyDictionary<int, object> Values
        {
            get
            {
                lock (_gate)
                {
                    return new Dictionary<int, object>(_values);
                }
            }
        }

        /// <summary>Changes a value as the device itself would (e.g. a new level); it is sent with the next tick.</summary>
        public void SetValue(int id, object value)
        {
            lock (_gate)
            {
                _values[id] = value is string ? value : Convert.ToInt64(value);
                if (_specs.Any(s => s.Id == id) && !_pending.Contains(id))
                {
                    _pending.Add(id);
                }
            }
        }

        protected override void OnConnected()
        {
            lock (_gate)
            {
                _streaming = false;
            }
        }

        protected override void OnNotificationsEnabled(SimulatedCharacteristic characteristic)
        {
            lock (_gate)
            {
                Notify(characteristic, Message(o => WriteVarint(o, 3, (long)_profile, true)));
                foreach (var spec in _specs)
                {
                    Notify(characteristic, ParameterFrame(spec));
                }
                foreach (var log in _logs)
                {
                    Notify(characteristic, LogFrame(log));
                }
                _pending.Clear();
                _cursor = 0;
                _streaming = true;
                _timer ??= new Timer(_ => Stream(), null, Period, Period);
            }
        }

        protected override byte[] OnWrite(SimulatedCharacteristic characteristic, byte[] data)
        {
            var written = new List<int>();
            foreach (var parameter in Fields(data).Where(f => f.Number == 1))
            {
                int? id = null;
                object value = null;
                foreach (var field in Fields(parameter.Bytes))
                {
                    if (field.Number == _idField)
                    {
                        id = (int)field.Varint;
                    }
                    else if (field.Number == 4)
                    {
                        var content = Fields(field.Bytes).FirstOrDefault(f => f.Number == 1 || f.Number == 2);
                        value = content == null ? null : content.Number == 1 ? content.Bytes.ToStringUtf8() : content.Varint;
                    }
                }
                if (id != null && value != null)
                {
                    SetValue(id.Value, value);
                    written.Add(id.Value);
                    if (id == _confirmAlarmId && value is long pressed && pressed != 0)
                    {
                        SetValue(_alarmId, 0L);
                    }
                }
            }
            lock (_gate)
            {
                foreach (var spec in _specs.Where(s => written.Contains(s.Id)))
                {
                    _pending.Remove(spec.Id);
                    Notify(_notification, ParameterFrame(spec));
                }
            }
            return null;
        }

        private void Stream()
        {
            lock (_gate)
            {
                if (!_streaming || !IsConnected || !_notification.IsNotifying)
                {
                    return;
                }
                var ids = _pending.ToList();
                _pending.Clear();
                for (var i = 0; i < FramesPerTick; i++, _cursor = (_cursor + 1) % _cycled.Count)
                {
                    ids.Add(_cycled[_cursor].Id);
                }
                foreach (var id in ids)
                {
                    Notify(_notification, ParameterFrame(_specs.First(s => s.Id == id)));
                }
            }
        }

        /// <summary>parameters_t with one parameter_t: exactly one id field, value, scaling, unit, read/write access user.</summary>
        private byte[] ParameterFrame(ParameterSpec spec)
        {
            var current = _values[spec.Id];
            var value = Message(o =>
            {
                if (current is string text)
                {
                    o.WriteTag(1, WireFormat.WireType.LengthDelimited);
                    o.WriteString(text);
                }
                else
                {
                    WriteVarint(o, 2, (long)current, true);
                }
            });
            var scaling = Message(o =>
            {
                WriteVarint(o, 1, spec.Max);
                WriteVarint(o, 2, spec.Min);
                o.WriteTag(3, WireFormat.WireType.Fixed64);
                o.WriteDouble(spec.Step);
            });
            var parameter = Message(o =>
            {
                o.WriteTag(_idField, WireFormat.WireType.Varint);
                o.WriteInt32(spec.Id);
                WriteBytes(o, 4, value);
                WriteBytes(o, 5, scaling);
                WriteVarint(o, 6, (long)spec.Unit);
                WriteVarint(o, 7, UserAccess);
                WriteVarint(o, 8, UserAccess);
            });
            return Message(o => WriteBytes(o, 1, parameter));
        }

        /// <summary>logEntries_t with one logEntry_t.</summary>
        private static byte[] LogFrame(LogSpec log) => Message(o => WriteBytes(o, 2, Message(e =>
        {
            e.WriteTag(1, WireFormat.WireType.Varint);
            e.WriteUInt32(log.LogId);
            e.WriteTag(2, WireFormat.WireType.Varint);
            e.WriteEnum((int)log.Type);
            WriteVarint(e, 3, log.TimeAppear);
            WriteVarint(e, 4, log.TimeDisappear);
        })));

        /// <summary>Writes a varint field; a 0 is left out (as proto3 does) unless always.</summary>
        private static void WriteVarint(CodedOutputStream output, int field, long value, bool always = false)
        {
            if (value != 0 || always)
            {
                output.WriteTag(field, WireFormat.WireType.Varint);
                output.WriteInt64(value);
            }
        }

        private static void WriteBytes(CodedOutputStream output, int field, byte[] bytes)
        {
            output.WriteTag(field, WireFormat.WireType.LengthDelimited);
            output.WriteBytes(ByteString.CopyFrom(bytes));
        }

        private static byte[] Message(Action<CodedOutputStream> write)
        {
            using var stream = new MemoryStream();
            var output = new CodedOutputStream(stream);
            write(output);
            output.Flush();
            return stream.ToArray();
        }

        private static IEnumerable<Field> Fields(ByteString data) => Fields(data.ToByteArray());

        private static List<Field> Fields(byte[] data)
        {
            var fields = new List<Field>();
            var input = new CodedInputStream(data);
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                var field = new Field { Number = WireFormat.GetTagFieldNumber(tag) };
                switch (WireFormat.GetTagWireType(tag))
                {
                    case WireFormat.WireType.Varint:
                        field.Varint = input.ReadInt64();
                        break;
                    case WireFormat.WireType.LengthDelimited:
                        field.Bytes = input.ReadBytes();
                        break;
                    default:
                        input.SkipLastField();
                        break;
                }
                fields.Add(field);
            }
            return fields;
        }

        private sealed class Field
        {
            public int Number;
            public long Varint;
            public ByteString Bytes;
        }

        protected static ParameterSpec Text(Enum id, string value) => new ParameterSpec(Convert.ToInt32(id), value, 0, 0, 1, ExternalUnitTValue.NoUnit);

        /// <summary>A number parameter: raw value, raw min/max (display value = raw × step), step and unit.</summary>
        protected static ParameterSpec Number(Enum id, long value, long min, long max, double step = 1, ExternalUnitTValue unit = ExternalUnitTValue.NoUnit) =>
            new ParameterSpec(Convert.ToInt32(id), value, min, max, step, unit);

        protected static LogSpec Log(uint logId, ExternalLogTypeValue type, long appearDaysAgo, long durationMinutes) =>
            new LogSpec(logId, type, Now - appearDaysAgo * 86400, durationMinutes == 0 ? 0 : Now - appearDaysAgo * 86400 + durationMinutes * 60);
    }

    public sealed record ParameterSpec(int Id, object Value, long Min, long Max, double Step, ExternalUnitTValue Unit);

    public sealed record LogSpec(uint LogId, ExternalLogTypeValue Type, long TimeAppear, long TimeDisappear);
}
