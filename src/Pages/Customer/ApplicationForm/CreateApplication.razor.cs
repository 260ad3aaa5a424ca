/*
 * Page for company users that loads the company's general application details and tracks which
 * step of a tabbed form is open. Initialization sets the breadcrumbs, then fetches the details and
 * sets CurrentOpen from their FormStatus. An optional tabIndex route value can set the open step
 * and select a tab. Child content reports progress back through EnableTabs and SetCurrentOpen.
 */
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using MudBlazor;


namespace Taltelor.EnterpriseBlazor.Pages.Customer.ApplicationForm;

[Authorize(Roles = "Company")]
[Layout(typeof(CustomerLayout))]
[Route("/cs/application/create")]
[Route("/cs/application/create/{tabIndex:int}")]
public partial class CreateApplication
{
    [Inject]
    ICompanyClient CompanyClient { get; set; }
    [Inject]
    NavigationManager NavigationManager { get; set; }
    [Parameter]
    public int? tabIndex { get; set; }
    public CreateCompanyDto CreateCompanyDto { get; set; } = new CreateCompanyDto();
    public int FormStatus { get; set; } = 0;
    public int activeIndex = 0;

    public MudTabs MudTabMaster;
    [Inject]
    IBreadcrumbService BreadcrumbService { get; set; }
    ServerSideValidator ServerSideValidator { get; set; }
    EditContextServerSideValidator EditContextServerSideValidator { get; set; }
    public bool _loading { get; set; } = false;
    public int CurrentOpen { get; set; }
    protected async override Task OnInitializedAsync()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>() { 
            new BreadcrumbItem(Resource.Home, "/"),
            new BreadcrumbItem("Application Form", "#", true) 
        });
        await GetGeneralDetail();
    }
    /// <summary>
    /// Runs after every render. When tabIndex came in the URL, it is copied into CurrentOpen and
    /// the browser is sent to the address without the index. The tab panel is activated only on the
    /// first render, and the null check skips it if MudTabMaster is still unset.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        if (tabIndex.HasValue)
        {
                CurrentOpen = tabIndex.Value;
                NavigationManager.NavigateTo("/cs/application/create");
        }
        if (firstRender)
        {
            if (tabIndex.HasValue)
                MudTabMaster?.ActivatePanel(tabIndex.Value, true);
        }
    }

    public async Task GetGeneralDetail()
    {
        _loading = true;
        var response = await CompanyClient.GetGeneralDetail();
        if (response.Success)
        {
            var successResult = response.Response as SuccessResult<CreateCompanyDto>;
            CreateCompanyDto = successResult.Result;
            CurrentOpen = CreateCompanyDto.FormStatus.Value;
        }
        else
        {
            // On failure the error result goes to whichever validators are attached; either may be
            // null, hence the null-conditional calls.
            var error = response.Response as ExceptionResult;
            EditContextServerSideValidator?.Validate(error);
            ServerSideValidator?.Validate(error);
        }
        _loading = false;
    }


    public Task EnableTabs(int value)
    {
        FormStatus = value;
        return Task.CompletedTask;
    }
    public Task SetCurrentOpen(int value)
    {
        CurrentOpen = value;
        // Forces a re-render so the newly opened step shows at once.
        StateHasChanged();
        return Task.CompletedTask;
    }
}
