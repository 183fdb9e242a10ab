/*
 * Wraps one SQLite file in generic helpers used by the repositories, with an async and a sync form
 * of each call. Reads return whole rows of the mapped type, and deletes go by the Id passed in.
 * Insert and update stamp the item's Created or Updated time in UTC before touching the table.
 * InsertOrUpdate chooses between insert and update by whether the item's Id is still 0.
 */
using Garlelio.DataObjects.Interfaces;
using Garlelio.Repositories.Interfaces;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Garlelio.Repositories.Database
{
    public class MobileDatabase : IMobileDatabase
    {
        private readonly string _dbName;
        /// <summary>
        /// Two connections are opened on the same file: the async methods use DBAsync, while the
        /// sync methods and the table setup in derived classes use DB.
        /// </summary>
        protected readonly SQLiteAsyncConnection DBAsync;
        protected readonly SQLiteConnection DB;

        public MobileDatabase(string dbName)
        {
            _dbName = dbName;

            // The local application data folder is created if it is missing, so the database file
            // always has a parent directory.
            var dbStr = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            var dbPath = Path.Combine(dbStr, _dbName);
            var flags = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache;
            // The last argument makes sqlite-net store DateTime values as ticks, which applies to
            // the Created and Updated stamps set below.
            DBAsync = new SQLiteAsyncConnection(dbPath, flags, true);
            DB = new SQLiteConnection(dbPath, flags, true);
        }

        #region Async
        
        /// <summary>
        /// Passing typeof(T) makes the rows map to T's table rather than to each element's runtime
        /// type.
        /// </summary>
        public Task InsertAllAsync<T>(IEnumerable<T> list) where T : class, IDataObjectBase, new()
        {
            return DBAsync.InsertAllAsync(list, typeof(T));
        }

        public Task<int> CountAsync<T>() where T : class, IDataObjectBase, new()
        {
            return DBAsync.Table<T>().CountAsync();
        }

        public Task<int> CountAsync<T>(Expression<Func<T, bool>> expression) where T : class, IDataObjectBase, new()
        {
            return DBAsync.Table<T>().CountAsync(expression);
        }

        public Task<int> DeleteAllAsync<T>() where T : IDataObjectBase, new()
        {
            return DBAsync.DeleteAllAsync<T>();
        }

        public Task<int> DeleteAsync<T>(int id) where T : IDataObjectBase, new()
        {
            return DBAsync.DeleteAsync<T>(id);
        }

        /// <summary>
        /// Yields null when no row matches, since T is a class.
        /// </summary>
        public async Task<T> FirstOrDefaultAsync<T>(Expression<Func<T, bool>> expression)  where T : class, IDataObjectBase, new()
        {
            return await DBAsync.Table<T>().FirstOrDefaultAsync(expression);
        }

        public Task<List<T>> ToListAsync<T>()  where T : class, IDataObjectBase, new()
        {
            return DBAsync.Table<T>().ToListAsync();
        }

        public Task<List<T>> ToListAsync<T>(Expression<Func<T, bool>> expression)  where T : class, IDataObjectBase, new()
        {
            return DBAsync.Table<T>().Where(expression).ToListAsync();
        }

        /// <summary>
        /// Created is set on the caller's object before the insert, so the object keeps that stamp
        /// even if the insert fails.
        /// </summary>
        public async Task<int> InsertAsync<T>(T item)  where T : class, IDataObjectBase, new()
        {
            item.Created = DateTime.UtcNow;
            return await DBAsync.InsertAsync(item);
        }

        public async Task<int> UpdateAsync<T>(T item)  where T : IDataObjectBase
        {
            item.Updated = DateTime.UtcNow;
            return await DBAsync.UpdateAsync(item);
        }

        /// <summary>
        /// Id 0 marks an item not yet stored. For example, an item with Id 0 is inserted with a
        /// fresh Created stamp, while one with Id 5 is updated with a fresh Updated stamp, and the
        /// returned count is 0 when no row 5 exists.
        /// </summary>
        public async Task<int> InsertOrUpdateAsync<T>(T item)  where T : class, IDataObjectBase, new()
        {
            if (item.Id != 0)
            {
                return await UpdateAsync(item);
            }
            else
            {
                return await InsertAsync(item);
            }
        }

        #endregion

        #region Sync

        /// <summary>
        /// The sync region mirrors the async one over the blocking connection, with the same
        /// stamping and Id rules.
        /// </summary>
        public void InsertAll<T>(IEnumerable<T> list) where T : class, IDataObjectBase, new()
        {
            DB.InsertAll(list, typeof(T));
        }

        public int Count<T>() where T : class, IDataObjectBase, new()
        {
            return DB.Table<T>().Count();
        }

        public int Count<T>(Expression<Func<T, bool>> expression) where T : class, IDataObjectBase, new()
        {
            return DB.Table<T>().Count(expression);
        }

        public int DeleteAll<T>() where T : IDataObjectBase, new()
        {
            return DB.DeleteAll<T>();
        }

        public int Delete<T>(int id) where T : IDataObjectBase, new()
        {
            return DB.Delete<T>(id);
        }

        public T FirstOrDefault<T>(Expression<Func<T, bool>> expression) where T : class, IDataObjectBase, new()
        {
            return DB.Table<T>().FirstOrDefault(expression);
        }

        public List<T> ToList<T>() where T : class, IDataObjectBase, new()
        {
            return DB.Table<T>().ToList();
        }

        public List<T> ToList<T>(Expression<Func<T, bool>> expression) where T : class, IDataObjectBase, new()
        {
            return DB.Table<T>().Where(expression).ToList();
        }

        public int Insert<T>(T item) where T : class, IDataObjectBase, new()
        {
            item.Created = DateTime.UtcNow;
            return DB.Insert(item);
        }

        public int Update<T>(T item) where T : IDataObjectBase
        {
            item.Updated = DateTime.UtcNow;
            return DB.Update(item);
        }

        public int InsertOrUpdate<T>(T item) where T : class, IDataObjectBase, new()
        {
            if (item.Id != 0)
            {
                return Update(item);
            }
            else
            {
                return Insert(item);
            }
        }

        #endregion
    }
}
