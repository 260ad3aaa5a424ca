/*
 * Shows a company's logo in a 200-pixel avatar, using CompanyDetail.AvatarUri or a placeholder
 * image when that is null; CompanyDetail must be set, as the markup reads it directly.
 */
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets
{
    [Authorize(Roles = "Company")]
    public partial class ViewCompanyLogo : ComponentBase
    {
        [Parameter]
        public CompanyDto CompanyDetail { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }
    }
}
