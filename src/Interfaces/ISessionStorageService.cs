/*
 * Async key-value session storage: typed set and get by key, removal of one key, and a full clear.
 */
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Interfaces
{
    public interface ISessionStorageService
    {
        Task SetItemAsync<T>(string key, T item);

        Task<T> GetItemAsync<T>(string key);

        Task RemoveItemAsync(string key);

        Task ClearAsync();
    }
}
