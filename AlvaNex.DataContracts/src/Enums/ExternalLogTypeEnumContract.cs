/*
 * Lists the log entry types of the protobuf contract logType_t. UnknownLogType and NoLogType take
 * 0 and 1, and Info through Failure take 2 to 5. Protobuf encodes these integers, so a renumbering
 * changes how stored or sent entries decode.
 */
using ProtoBuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.DataContracts.Enums
{
    [ProtoContract(Name = @"logType_t")]
    public enum ExternalLogTypeEnumContract
    {
        [ProtoEnum(Name = @"unknownLogType")]
        UnknownLogType = 0,
        [ProtoEnum(Name = @"noLogType")]
        NoLogType = 1,
        [ProtoEnum(Name = @"info")]
        Info = 2,
        [ProtoEnum(Name = @"warning")]
        Warning = 3,
        [ProtoEnum(Name = @"alarm")]
        Alarm = 4,
        [ProtoEnum(Name = @"failure")]
        Failure = 5,
    }
}
