/*
 * Tags which alternative of a value is set: None (0) means neither Text (1) nor Number (2). It
 * carries no protobuf contract attribute.
 */
using ProtoBuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.ObjectModel;

namespace AlvaNex.DataContracts.Enums
{
    public enum ExternalValueOneofCaseEnumContract
    {
        None = 0,
        Text = 1,
        Number = 2,
    }
}
