/*
 * Contract for objects identified by a 64-bit Id, which DataObjectBase implements.
 */
namespace AlvaNex.DataObjects.Base
{
    public interface IDataObjectBase
    {
        long Id { get; set; }

    }
}
