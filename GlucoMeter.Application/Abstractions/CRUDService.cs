/*
 * Gives each entity service one shared create, read, update and delete surface by passing every
 * call unchanged to the injected repository. Derived services only add their own queries. Results,
 * including nulls and failure flags, come straight from the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using GlucoMeter.Application.Interfaces;
using SQLite.Interfaces;

namespace GlucoMeter.Application.Abstractions
{
    public abstract class CRUDService<T> : ICRUDService<T>
    {
        /// <summary>
        /// Protected so that derived services can run repository queries beyond the shared ones.
        /// </summary>
        protected readonly IRepository<T> Repository;

        protected CRUDService(IRepository<T> repository)
        {
            Repository = repository;
        }

        public List<T> GetAll()
        {
            return Repository.GetAll();
        }

        public T GetById(int id)
        {
            return Repository.GetById(id);
        }

        public List<T> FindBy(Expression<Func<T, bool>> predicate)
        {
            return Repository.FindBy(predicate);
        }

        public bool Update(T item)
        {
            return Repository.Update(item);
        }

        /// <summary>
        /// Returns the int result of Insert as it is; only the method name differs.
        /// </summary>
        public int AddNew(T item)
        {
            return Repository.Insert(item);
        }

        public bool DeleteById(int id)
        {
            return Repository.Delete(id);
        }

        public bool DeleteById(T item)
        {
            return Repository.Delete(item);
        }
    }
}
