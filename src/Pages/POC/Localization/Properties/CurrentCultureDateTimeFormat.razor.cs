/*
 * Component code-behind that sets the shared breadcrumb trail when initialized and keeps a tips
 * flag that TipsToggle flips.
 */
using Taltelor.EnterpriseBlazor.Services;
using Microsoft.AspNetCore.Components;
using Taltelor.FrontendResources;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Localization.Properties;

public partial class CurrentCultureDateTimeFormat : ComponentBase
{
    /// <summary>
    /// Blazor injects this before OnInitialized runs, which depends on it.
    /// </summary>
    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; }

    private bool IsTipsOpen { get; set; }

    private void TipsToggle()
    {
        // The flag starts false, and each call inverts it.
        IsTipsOpen = !IsTipsOpen;
    }

    /// <summary>
    /// Called when [initialized].
    /// </summary>
    protected override void OnInitialized()
    {
        // Only Home gets a real route; the other four entries point at "#" and are passed as
        // disabled.
        BreadcrumbService.SetBreadcrumbItems(new()
        { 
            new(Resource.Home, "/"),
            new(Resource.Proof_of_Concepts, href:"#", disabled:true),
            new(Resource.Localization, href: "#", disabled: true),
            new(Resource.Properties, href: "#", disabled: true),
            new(Resource.DateTime_Format, href: "#", disabled: true)
        });
    }
}
