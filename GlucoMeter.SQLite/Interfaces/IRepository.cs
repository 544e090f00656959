using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace SQLite.Interfaces
{
    /// <summary>
    /// Data access for one table. The bools say whether a row changed.
    /// </summary>
    public interface IRepository<T>
    {
        DbContext Context { get; }
        List<T> GetAll();
        /// <summary>
        /// Null when there is no row with this id.
        /// </summary>
        T GetById(int id);
        List<T> FindBy(Expression<Func<T, bool>> predicate);
        /// <summary>
        /// Returns the new row's id.
        /// </summary>
        int Insert(T item);
        bool Update(T item);
        bool Delete(int id);
        bool Delete(T item);
    }
}
