/*
 * Pairs a sensor type's display label with the numeric value stored on the device item.
 */
namespace AlvaNex.ViewModels.Dismessa
{
    public class DismessaSensorType
    {
        public string Name { get; set; }

        public uint Value { get; set; }
    }
}
