using System.Collections.Generic;
using ProtoBuf;

namespace AlvaNex.DataContracts.External
{
    // Device -> app notification frames. Each frame is one whole message; the first is decoded as
    // initCommunication_t, every later one both as parameters_t and as logEntries_t. The three
    // top-level messages therefore use disjoint field numbers, so each decoder skips the other
    // frames' fields as unknown and finds nothing in them (checked with protobuf-net 3.4.40):
    //   initCommunication_t  3 = profileId (comProfile_t, always written)   ModulA: 18 02
    //   parameters_t         1 = repeated parameter_t (as the write side)   0A 1A 08 37 22 02 ...
    //   logEntries_t         2 = repeated logEntry_t
    //     logEntry_t  1 = logId (uint32), 2 = type (logType_t), 3 = timeAppear, 4 = timeDisappear
    //     (Unix seconds, uint32; 0 = not written)  id 5, alarm: 12 0A 08 05 10 04 18 80 E2 CF AA 06

    [ProtoContract(Name = @"initCommunication_t")]
    public class InitCommunicationTExternalContract : BaseExternalContract
    {
        [ProtoMember(3, Name = @"profileId", IsRequired = true)]
        public Enums.ExternalComProfileEnumContract ProfileId { get; set; }
    }

    [ProtoContract(Name = @"parameters_t")]
    public class ParametersTExternalContract : BaseExternalContract
    {
        [ProtoMember(1, Name = @"parameter")]
        public List<ParameterTExternalContract> Parameters { get; set; } = new List<ParameterTExternalContract>();
    }

    [ProtoContract(Name = @"logEntries_t")]
    public class LogEntriesTExternalContract : BaseExternalContract
    {
        [ProtoMember(2, Name = @"logEntry")]
        public List<LogEntryTExternalContract> LogEntries { get; set; } = new List<LogEntryTExternalContract>();
    }

    [ProtoContract(Name = @"logEntry_t")]
    public class LogEntryTExternalContract : BaseExternalContract
    {
        [ProtoMember(1, Name = @"logId", IsRequired = true)]
        public uint LogId { get; set; }

        [ProtoMember(2, Name = @"type", IsRequired = true)]
        public Enums.ExternalLogTypeEnumContract Type { get; set; }

        [ProtoMember(3, Name = @"timeAppear")]
        public uint TimeAppear { get; set; }

        [ProtoMember(4, Name = @"timeDisappear")]
        public uint TimeDisappear { get; set; }
    }
}
