/*
 * Sets the page's breadcrumb trail on initialization and holds the two search strings that the
 * markup binds to its search fields and highlighters.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Extensions;
using Taltelor.FrontendResources;
using System.Security.Claims;
using System.Collections.Generic;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Authorization
{
    public partial class TokenInfo
    {
        [Inject] IBreadcrumbService BreadcrumbService { get; set; }

        /// <summary>
        /// Highlighted within the type and value of every claim that is not a permission claim.
        /// </summary>
        string SearchClaim { get; set; }

        /// <summary>
        /// Highlighted within each permission split out of the permission claims.
        /// </summary>
        string SearchPermissions { get; set; }

        protected override void OnInitialized()
        {
            // Only Home links anywhere; the other three items pass true, which marks them
            // disabled.
            BreadcrumbService.SetBreadcrumbItems(
                 new System.Collections.Generic.List<BreadcrumbItem>() {
                    new BreadcrumbItem(@Resource.Home, "/"),
                            new BreadcrumbItem(@Resource.Proof_of_Concepts, "#", true),
                    new BreadcrumbItem(@Resource.Authorization, "#", true),
                    new BreadcrumbItem(@Resource.Token_Info, "#", true)
                 });
        }
    }
}
