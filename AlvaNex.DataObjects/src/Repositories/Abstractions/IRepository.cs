using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AlvaNex.DataObjects.Base;

namespace AlvaNex.Repositories.Abstractions
{
    /// <summary>
    /// Table access for one data object type.
    /// </summary>
    public interface IRepository<T> where T : DataObjectBase, new()
    {
        List<T> GetAll();

        T FirstOrDefault(Expression<Func<T, bool>> predicate = null);

        List<T> Where(Expression<Func<T, bool>> predicate);

        void DeleteAll();

        /// <summary>
        /// Inserts a new row (Id 0) or updates the row with the object's Id.
        /// </summary>
        void Save(T item);

        void SaveList(IEnumerable<T> items);
    }
}
