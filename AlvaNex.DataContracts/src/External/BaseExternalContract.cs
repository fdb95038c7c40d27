namespace AlvaNex.DataContracts.External
{
    /// <summary>
    /// Common base of the device (protobuf-net) contracts. It carries no ProtoContract, so
    /// protobuf-net ignores it and each contract keeps its own field layout.
    /// </summary>
    public abstract class BaseExternalContract
    {
    }
}
