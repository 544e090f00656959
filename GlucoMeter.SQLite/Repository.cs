/*
 * Each call goes straight to the context's shared connection with no caching. Reads build a table
 * query, and writes report whether any row was affected.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using SQLite.Interfaces;

namespace SQLite
{
    /// <summary>
    /// The repository of one table over the context's sqlite-net connection.
    /// </summary>
    public class Repository<T> : IRepository<T> where T : new()
    {
        public DbContext Context { get; }

        public Repository(DbContext context)
        {
            Context = context;
        }

        public List<T> GetAll()
        {
            return Context.Connection.Table<T>().ToList();
        }

        public T GetById(int id)
        {
            return Context.Connection.Find<T>(id);
        }

        public List<T> FindBy(Expression<Func<T, bool>> predicate)
        {
            // sqlite-net turns the predicate into SQL, so it may use only what the library can
            // translate.
            return Context.Connection.Table<T>().Where(predicate).ToList();
        }

        public int Insert(T item)
        {
            // The cast expects an int key, which every table created in DbContext has.
            Context.Connection.Insert(item);
            // sqlite-net writes the auto-increment key back into the item.
            return (int)Context.Connection.GetMapping<T>().PK.GetValue(item);
        }

        public bool Update(T item)
        {
            return Context.Connection.Update(item) > 0;
        }

        public bool Delete(int id)
        {
            // Deletes by primary key, so an id with no row gives false rather than an error.
            return Context.Connection.Delete<T>(id) > 0;
        }

        public bool Delete(T item)
        {
            // The row is matched by the item's primary key alone, so its other field values play
            // no part.
            return Context.Connection.Delete(item) > 0;
        }
    }
}
