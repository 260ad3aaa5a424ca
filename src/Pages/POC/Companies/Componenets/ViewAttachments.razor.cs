/*
 * Shows one company's attachments in a server-paged table where the user can search and verify
 * individual attachments. Each table reload rebuilds the shared Query object from the search text,
 * CompanyId and the table's paging and sort state, then asks the admin client for that page.
 * Filter sets the search text before starting a reload. Verify asks for confirmation in a dialog,
 * calls the verify endpoint and reloads the table on success. Server errors from either call are
 * passed to the server-side validator.
 */
using Taltelor.Application.Shared.Attachments;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Providers;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System.Security.Claims;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets;

public partial class ViewAttachments : ComponentBase
{
    /// <summary>
    /// Copied into Query on every reload, so a changed value takes effect from the next reload.
    /// </summary>
    [Parameter] public int CompanyId { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
    [Inject] private IAdminClient AdminClient { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime Js { get; set; }
    [Inject] private AuthStateProvider AuthStateProvider { get; set; }
    private AuthenticationState authState;
    private string SearchString { get; set; }
    private MudTable<AttachmentDto> Table { get; set; }
    private ServerSideValidator ServerSideValidator { get; set; }
    /// <summary>
    /// Reused across calls; ServerReload overwrites its search, company, paging and sort fields
    /// each time before sending it.
    /// </summary>
    private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();
    private PagedList<AttachmentDto> GetAllResponse { get; set; }

    protected override async Task OnInitializedAsync()
    {

        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
        {
            new BreadcrumbItem(Resource.Home, "/"),
            new BreadcrumbItem("Technical Skills", "#", disabled:true),
        });

        await GetUserClaims();
    }

    private async Task<TableData<AttachmentDto>> ServerReload(TableState state)
    {
        Query.SearchText = SearchString;
        Query.CompanyId = CompanyId;
        // The table counts pages from zero while the request counts from one, so table page 0 is
        // sent as PageNumber 1.
        Query.PageNumber = state.Page + 1;
        Query.RowsPerPage = state.PageSize;
        // For example, label "Name" with ascending order gives "Name Ascending", and no sort
        // direction sends an empty string.
        Query.SortBy = state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";
        var responseWrapper = await AdminClient.GetAllAttachmentsByCompany(Query);
        var data = new TableData<AttachmentDto>();
        // On failure the TableData created above is returned without items, and the error goes to
        // the validator.
        if (responseWrapper.Success)
        {
            var response = responseWrapper.Response as SuccessResult<PagedList<AttachmentDto>>;
            GetAllResponse = response.Result;
            data = new TableData<AttachmentDto>() { TotalItems = GetAllResponse.TotalRows, Items = GetAllResponse.Items };

        }
        else
        {
            var errorResponse = responseWrapper.Response as ExceptionResult;
            ServerSideValidator.Validate(errorResponse);
        }
        return data;

    }
    /// <summary>
    /// The search text must be stored before the reload starts, because ServerReload reads
    /// SearchString; the reload is not awaited.
    /// </summary>
    private void Filter(string searchString)
    {
        SearchString = searchString;
        Table.ReloadServerData();
    }

    private async Task Verify(string id)
    {
        var parameters = new DialogParameters();
        parameters.Add("ContentText", "Do you really want to verify this record");
        parameters.Add("ButtonText", "Verify");
        parameters.Add("Color", Color.Primary);

        var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
        var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);
        var result = await dialog.Result;
        // The verify call runs only when the dialog is confirmed, and the table is reloaded only
        // after a successful verify.
        if (!result.Canceled)
        {
            var response = await AdminClient.VerifyAttachment(id);
            if (response.Success)
            {
                var successResult = response.Response as SuccessResult<string>;
                Snackbar.Add(successResult.Result, Severity.Success);
                await Table.ReloadServerData();
            }
            else
            {
                var errorResponse = response.Response as ExceptionResult;
                ServerSideValidator.Validate(errorResponse);
            }
        }
    }

    /// <summary>
    /// Stores the current authentication state in authState.
    /// </summary>
    private async Task GetUserClaims()
    {
        authState = await AuthStateProvider.GetAuthenticationStateAsync();

    }
}
