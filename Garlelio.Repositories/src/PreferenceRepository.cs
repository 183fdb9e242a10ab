/*
 * Keeps string preferences as rows keyed by a key name plus an optional shared name, so the same
 * key can hold separate values under different shared names. Setting looks up an existing row
 * first and reuses it, so a key stays in one row; getting returns the stored value or null.
 */
using Garlelio.DataObjects;
using Garlelio.Repositories.Base;
using Garlelio.Repositories.Interfaces;
using System.Linq;
using System.Threading.Tasks;

namespace Garlelio.Repositories
{
    public class PreferenceRepository : RepositoryBase, IPreferenceRepository
    {
        public PreferenceRepository(IAppDatabase db) : base(db)
        {
        }

        public async Task ClearAsync(string sharedName = null)
        {
            // A null or empty shared name wipes every preference; the method then still runs the
            // shared-name query, which finds nothing left to delete.
            if (string.IsNullOrEmpty(sharedName))
            {
                await DB.DeleteAllAsync<PreferenceDto>();
            }

            var items = await DB.ToListAsync<PreferenceDto>(x => x.SharedName == sharedName);
            foreach (var item in items)
            {
                await DB.DeleteAsync<PreferenceDto>(item.Id);
            }
        }

        public async Task<bool> ContainsKeyAsync(string keyName, string sharedName = null)
        {
            // True when at least one row holds this key under this shared name.
            return await DB.CountAsync<PreferenceDto>(x => (x.KeyName == keyName && x.SharedName == sharedName)) > 0;
        }

        public async Task<string> GetAsync(string keyName, string sharedName = null)
        {
            var item = await DB.FirstOrDefaultAsync<PreferenceDto>(x => x.KeyName == keyName && x.SharedName == sharedName);
            // Null is returned both when the key is missing and when it was stored with a null
            // value.
            return item != null ? item.Value : null;
        }

        public async Task SetAsync(string keyName, string value, string sharedName = null)
        {
            // Reusing the found row keeps its Id, so InsertOrUpdateAsync updates it instead of
            // adding a second row; a new item has Id 0 and is inserted. For example, setting a key
            // twice leaves one row holding the second value.
            var item = await DB.FirstOrDefaultAsync <PreferenceDto>(x => x.KeyName == keyName && x.SharedName == sharedName);
            if (item == null)
            {
                item = new PreferenceDto
                {
                    KeyName = keyName,
                    SharedName = sharedName
                };
            }
            
            item.Value = value;
            await DB.InsertOrUpdateAsync(item);
        }

        public async Task RemoveAsync(string keyName, string sharedName = null)
        {
            // Removing a key that is not stored does nothing.
            var item = await DB.FirstOrDefaultAsync<PreferenceDto>(x => x.KeyName == keyName && x.SharedName == sharedName);
            if (item != null)
            {
                await DB.DeleteAsync<PreferenceDto>(item.Id);
            }
        }

        #region Sync

        /// <summary>
        /// The sync methods follow the same lookup and upsert rules as their async forms.
        /// </summary>
        public string Get(string keyName, string sharedName = null)
        {
            var item = DB.FirstOrDefault<PreferenceDto>(x => x.KeyName == keyName && x.SharedName == sharedName);
            if (item == null)
            {
                return null;
            }

            return item.Value;
        }

        public void Set(string keyName, string value, string sharedName = null)
        {
            var item = DB.FirstOrDefault<PreferenceDto>(x => x.KeyName == keyName && x.SharedName == sharedName);
            if (item == null)
            {
                item = new PreferenceDto
                {
                    KeyName = keyName,
                    SharedName = sharedName
                };
            }

            item.Value = value;
            DB.InsertOrUpdate(item);
        }

        public void Remove(string keyName, string sharedName = null)
        {
            var item = DB.FirstOrDefault<PreferenceDto>(x => x.KeyName == keyName && x.SharedName == sharedName);
            if (item != null)
            {
                DB.Delete<PreferenceDto>(item.Id);
            }
        }

        #endregion
    }
}
