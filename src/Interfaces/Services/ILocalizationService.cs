/*
 * Looks up a text of the app's resources by its key.
 */
namespace Taltelor.EnterpriseBlazor.Interfaces.Services
{
    public interface ILocalizationService
    {
        string GetString(string key);
    }
}
