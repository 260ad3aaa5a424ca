/*
 * Reads values of the current address: a query-string parameter converted to the asked type.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using System;

namespace Taltelor.EnterpriseBlazor.Extensions
{
    public static class NavigationManagerExtensions
    {
        public static bool TryGetQueryString<T>(this NavigationManager navigationManager, string key, out T value)
        {
            var uri = navigationManager.ToAbsoluteUri(navigationManager.Uri);
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue(key, out var text))
            {
                value = (T)Convert.ChangeType(text.ToString(), typeof(T));
                return true;
            }
            value = default;
            return false;
        }
    }
}
