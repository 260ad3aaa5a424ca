/*
 * Reads values of the current address: its sub-domain (the tenant) and a query-string parameter
 * converted to the asked type.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using System;

namespace Taltelor.EnterpriseBlazor.Extensions
{
    public static class NavigationManagerExtensions
    {
        /// <summary>
        /// The first label of a host name of three or more labels ("acme" of acme.portal.gov.ng);
        /// empty for an IP address or a bare host such as localhost.
        /// </summary>
        public static string GetSubDomain(this NavigationManager navigationManager)
        {
            var host = new Uri(navigationManager.BaseUri).Host;
            var labels = host.Split('.');
            return Uri.CheckHostName(host) == UriHostNameType.Dns && labels.Length > 2 ? labels[0] : string.Empty;
        }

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
