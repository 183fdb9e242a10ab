/*
 * Declares a string key-value preference store in which every call takes an optional sharedName
 * that defaults to null. Async and synchronous forms exist side by side, and both reads return a
 * nullable string.
 */
using Garlelio.DataObjects;

namespace Garlelio.Repositories.Interfaces;

public interface IPreferenceRepository : IRepository
{
    Task ClearAsync(string? sharedName = null);

    Task<bool> ContainsKeyAsync(string keyName, string? sharedName = null);

    Task<string?> GetAsync(string keyName, string? sharedName = null);

    Task SetAsync(string keyName, string value, string? sharedName = null);

    Task RemoveAsync(string keyName, string? sharedName = null);

    string? Get(string keyName, string? sharedName = null);

    void Set(string keyName, string value, string? sharedName = null);

    void Remove(string keyName, string? sharedName = null);
}
