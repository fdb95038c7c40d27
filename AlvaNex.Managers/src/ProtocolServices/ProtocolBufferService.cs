/*
 * Turns values into protobuf-net byte arrays and back through an in-memory stream; Serialize uses
 * RuntimeTypeModel.Default and Deserialize the static Serializer, which reads with that same
 * default model.
 */
using System.IO;
using AlvaNex.ProtocolServices.Abstractions;
using ProtoBuf;
using ProtoBuf.Meta;

namespace AlvaNex.ProtocolServices
{
    public class ProtocolBufferService : IProtocolBufferService
    {
        public byte[] Serialize<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                RuntimeTypeModel.Default.Serialize(stream, value);
                return stream.ToArray();
            }
        }

        public T Deserialize<T>(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }
    }
}
