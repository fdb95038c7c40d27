namespace AlvaNex.ProtocolServices.Abstractions
{
    /// <summary>
    /// Protocol buffer (protobuf-net) encoding of the device contracts.
    /// </summary>
    public interface IProtocolBufferService
    {
        /// <summary>
        /// Encodes the value by its runtime type, so Serialize&lt;object&gt; works for any contract.
        /// </summary>
        byte[] Serialize<T>(T value);

        T Deserialize<T>(byte[] data);
    }
}
