/*
 * Gives every data object type the same small set of operations over one SQLiteConnection: read
 * all rows, query by expression, delete all, and insert-or-update. Each operation locks the
 * connection object itself. Repositories built from the same IDatabaseConnection therefore exclude
 * each other, not just calls on one repository.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AlvaNex.DataObjects.Base;
using AlvaNex.Repositories.Abstractions;
using SQLite;

namespace AlvaNex.Repositories
{
    /// <summary>
    /// Generic table access over the shared connection; the table is created on first use.
    /// Calls are serialized on the connection.
    /// </summary>
    public abstract class RepositoryBase<T> : IRepository<T> where T : DataObjectBase, new()
    {
        /// <summary>
        /// Taken once from the database wrapper; the lock below relies on it being the very object
        /// other repositories hold.
        /// </summary>
        private readonly SQLiteConnection _connection;

        protected RepositoryBase(IDatabaseConnection database)
        {
            _connection = database.Connection;
            // Locked even here, since another repository may be using the connection while this
            // one is being built.
            lock (_connection)
                _connection.CreateTable<T>();
        }

        public List<T> GetAll()
        {
            lock (_connection)
                return _connection.Table<T>().ToList();
        }

        /// <summary>
        /// With no predicate, this returns the first row of the table; on an empty table it gives
        /// null.
        /// </summary>
        public T FirstOrDefault(Expression<Func<T, bool>> predicate = null)
        {
            lock (_connection)
                return predicate == null ? _connection.Table<T>().FirstOrDefault() : _connection.Table<T>().FirstOrDefault(predicate);
        }

        public List<T> Where(Expression<Func<T, bool>> predicate)
        {
            // The expression is handed to the sqlite-net query, and ToList runs it inside the
            // lock, so no lazy query escapes.
            lock (_connection)
                return _connection.Table<T>().Where(predicate).ToList();
        }

        public void DeleteAll()
        {
            lock (_connection)
                _connection.DeleteAll<T>();
        }

        public void Save(T item)
        {
            lock (_connection)
            {
                // Id 0 decides the case. For example, an object read from the table has its stored
                // Id and is updated, while a newly built one with Id 0 is inserted.
                if (item.Id == 0)
                    _connection.Insert(item);
                else
                    _connection.Update(item);
            }
        }

        public void SaveList(IEnumerable<T> items)
        {
            // RunInTransaction makes the whole list one transaction, so if any insert or update
            // throws, none of the list is kept.
            lock (_connection)
                _connection.RunInTransaction(() =>
                {
                    // The sequence is enumerated inside the lock and the transaction, so a lazy
                    // sequence is evaluated there. A mixed list, say one Id 0 and one Id 5, gives
                    // one insert and one update.
                    foreach (var item in items)
                    {
                        if (item.Id == 0)
                            _connection.Insert(item);
                        else
                            _connection.Update(item);
                    }
                });
        }
    }
}
