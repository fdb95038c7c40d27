/*
 * Declares the protobuf contract variA_parameterId with one member, VariAtodo, at 0. It is
 * distinct from the 63-member VariA pump parameter enum.
 */
using ProtoBuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.DataContracts.Enums
{
    [ProtoContract(Name = @"variA_parameterId")]
    public enum ExternalVariAParameterIdEnumContract
    {
        [ProtoEnum(Name = @"variA_todo")]
        VariAtodo = 0,
    }
}
