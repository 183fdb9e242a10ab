/*
 * Generic create, read, update and delete operations over data objects that implement
 * IDataObjectBase, with filters passed as expression trees. Nine members are asynchronous. Delete,
 * FirstOrDefault and InsertOrUpdate block, for callers that cannot await.
 */
using System.Linq.Expressions;
using Garlelio.DataObjects.Interfaces;

namespace Garlelio.Repositories.Interfaces;

/// <summary>
/// The MobileDatabase members the repositories call.
/// </summary>
public interface IMobileDatabase
{
    Task<int> CountAsync<T>(Expression<Func<T, bool>> expression) where T : class, IDataObjectBase, new();
    Task<int> DeleteAllAsync<T>() where T : IDataObjectBase, new();
    Task<int> DeleteAsync<T>(int id) where T : IDataObjectBase, new();
    Task<T> FirstOrDefaultAsync<T>(Expression<Func<T, bool>> expression) where T : class, IDataObjectBase, new();
    Task<List<T>> ToListAsync<T>() where T : class, IDataObjectBase, new();
    Task<List<T>> ToListAsync<T>(Expression<Func<T, bool>> expression) where T : class, IDataObjectBase, new();
    Task<int> InsertAsync<T>(T item) where T : class, IDataObjectBase, new();
    /// <summary>
    /// Unlike the other writes, this one requires neither a class nor a parameterless constructor.
    /// </summary>
    Task<int> UpdateAsync<T>(T item) where T : IDataObjectBase;
    Task<int> InsertOrUpdateAsync<T>(T item) where T : class, IDataObjectBase, new();
    /// <summary>
    /// Blocking form of DeleteAsync, with the same constraints.
    /// </summary>
    int Delete<T>(int id) where T : IDataObjectBase, new();
    T FirstOrDefault<T>(Expression<Func<T, bool>> expression) where T : class, IDataObjectBase, new();
    int InsertOrUpdate<T>(T item) where T : class, IDataObjectBase, new();
}
