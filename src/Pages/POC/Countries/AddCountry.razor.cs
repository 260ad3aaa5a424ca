/*
 * Blazor page that creates a country and is open only to the Super-Admin and Admin roles. On
 * initialization it sets the breadcrumb trail. On submit it sends the held command through the
 * country client. Success shows the server's message and navigates to the country list, while
 * failure hands the exception result to two validators.
 */
using Taltelor.EnterpriseBlazor.Features.POC.Countries.Commands.CreateCountry;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using static MudBlazor.Colors;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Countries
{
    [Authorize(Roles = "Super-Admin,Admin")]
    [Route("/poc/Countries/AddCountry")]
    public partial class AddCountry
    {
        [Inject] NavigationManager NavigationManager { get; set; }
        [Inject] ISnackbar Snackbar { get; set; }
        [Inject] ICountryClient CountryClient { get; set; }
        [Inject] IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] IAppStateManager AppStateManager { get; set; }
        /// <summary>
        /// Created with the page, so SubmitForm never sends a null command.
        /// </summary>
        CreateCountryCommand CreateCountryCommand { get; set; } = new CreateCountryCommand();
        ServerSideValidator ServerSideValidator { get; set; }
        EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        bool IsTipsOpen { get; set; } = false;
        protected override void OnInitialized()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem(Resource.Home, href: "/", false),
                new BreadcrumbItem("Countries", href: "/admin/Countries", false),
                new BreadcrumbItem("Add Country", href: "#", true),

            });
        }

        private async Task SubmitForm()
        {
            var result = await CountryClient.CreateCountry(CreateCountryCommand);
            if (result.Success)
            {
                // The as-cast expects a SuccessResult<CreateCountryResponse> and gives null for
                // any other response type.
                var resultWraper = (result.Response as SuccessResult<CreateCountryResponse>).Result;
                Snackbar.Add(resultWraper.SuccessMessage, MudBlazor.Severity.Success);
                NavigationManager.NavigateTo("/admin/countries");
            }
            else
            {
                // Both validators get the same ExceptionResult and are read only here, so they
                // must be assigned before a failed submit.
                var resultWraper = result.Response as ExceptionResult;
                EditContextServerSideValidator.Validate(resultWraper);
                ServerSideValidator.Validate(resultWraper);
            }
        }
    }
}
