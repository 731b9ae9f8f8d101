/*
 * Declares generic async add, update and delete operations that report success as a bool, a get by
 * string id, and a get-all whose forceRefresh flag defaults to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LORRIFEN.Services
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
