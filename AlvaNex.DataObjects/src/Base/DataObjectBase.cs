/*
 * Base for SQLite-mapped records, giving each one an auto-incrementing primary key.
 */
using SQLite;

namespace AlvaNex.DataObjects.Base
{
    public abstract class DataObjectBase : IDataObjectBase
    {
        [PrimaryKey]
        [AutoIncrement]
        public virtual long Id { get; set; }
    }
}
