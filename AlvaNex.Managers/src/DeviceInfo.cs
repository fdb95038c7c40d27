/*
 * Abstract base giving devices an overridable read-only name and UUID.
 */
namespace AlvaNex.Managers
{
    using System;

    public abstract class DeviceInfo
    {
        public virtual string Name { get; }
        public virtual Guid UUID { get; }
    }
}
