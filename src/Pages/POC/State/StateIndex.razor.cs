/*
 * An admin-only page lists states in a server-paged MudBlazor table and opens dialogs to add, edit
 * or delete them. The table calls ServerReload whenever it needs rows; that method copies the
 * search text, page and sort into the shared Query object and asks StateClient for one page.
 * Filter, Add, Edit and a successful Delete end by telling the table to reload, which runs
 * ServerReload again. Failed calls pass the server's ExceptionResult to ServerSideValidator
 * instead of filling rows.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.State;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.POC.State.Component;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.State;

[Authorize(Roles = "Admin")]
[Route("/admin/states")]
public partial class StateIndex : ComponentBase
{
    #region Inject
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IBreadcrumbService BreadcrumbService { get; set; } = null!;

    [Inject]
    private IStateClient StateClient { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    [Inject] private IJSRuntime Js { get; set; } = null!;
    #endregion

    private string SearchString { get; set; } = null!;
    private MudTable<StateDto> Table { get; set; } = null!;
    /// <summary>
    /// Query is reused across reloads; each ServerReload overwrites its search, page, size and sort
    /// fields before the request.
    /// </summary>
    private GetAllRecordInput Query { get; set; } = new();
    private ServerSideValidator ServerSideValidator { get; set; } = null!;
    /// <summary>
    /// Holds the last successfully loaded page; a failed reload does not clear it.
    /// </summary>
    private PagedList<StateDto> GetAllResponse { get; set; } = null!;

    protected override void OnInitialized()
    {
        BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>()
        {
            new(Resource.Home, "/"),
            new("States", "#", true)
        });
    }

    private async Task<TableData<StateDto>> ServerReload(TableState state)
    {
        Query.SearchText = SearchString;
        // MudTable pages count from zero while the query counts from one, so the first page
        // (state.Page 0) is sent as PageNumber 1.
        Query.PageNumber = state.Page + 1;
        Query.RowsPerPage = state.PageSize;
        // For example, sorting ascending on a column labelled "Name" sends "Name Ascending"; with
        // no sort direction an empty string is sent.
        Query.SortBy = state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";
        HttpResponseWrapper<object> responseWrapper = await this.StateClient.GetAll(Query);
        // Starts empty so that a failed request leaves the table with no rows and a total of zero.
        var tableData = new TableData<StateDto>();
        if (responseWrapper.Success)
        {
            var successResult = responseWrapper.Response as SuccessResult<PagedList<StateDto>>;
            GetAllResponse = successResult.Result;
            // TotalRows drives the pager's item count, while Items are only the rows of the
            // current page.
            tableData = new TableData<StateDto>() { TotalItems = GetAllResponse.TotalRows, Items = GetAllResponse.Items };
        }
        else
        {
            var failedResponse = responseWrapper.Response as ExceptionResult;
            ServerSideValidator.Validate(failedResponse);
        }
        return tableData;
    }

    private void Filter(string searchString)
    {
        SearchString = searchString;
        // ServerReload reads SearchString, so it has to be set before the reload is triggered.
        Table.ReloadServerData();
    }

    private async Task Add()
    {
        var options = new DialogOptions()
        {
            CloseOnEscapeKey = true,
            CloseButton = true,
            MaxWidth = MaxWidth.Small,
            Position = DialogPosition.TopCenter,
        };
        var dialog = DialogService.Show<CreateOrEditState>("Add New", options);
        DialogResult result = await dialog.Result;
        // Only a dialog that was not cancelled triggers a refetch; closing it with Escape or the
        // close button leaves the table as it is.
        if (!result.Canceled)
        {
            await Table.ReloadServerData();
        }
    }

    private async Task Edit(int id)
    {
        // MudBlazor matches dialog parameters to component parameters by name, so this key must
        // match the id parameter on CreateOrEditState.
        var parameters = new DialogParameters
        {
            ["stateId"] = id
        };
        var options = new DialogOptions()
        {
            CloseOnEscapeKey = true,
            CloseButton = true,
            MaxWidth = MaxWidth.Small,
            Position = DialogPosition.TopCenter,
        };
        var dialog = DialogService.Show<CreateOrEditState>("Edit State", parameters, options);
        DialogResult result = await dialog.Result;
        if (!result.Canceled)
        {
            await Table.ReloadServerData();
        }
    }

    private async Task Delete(int id)
    {
        DialogParameters parameters = new()
        {
            { "ContentText", Resource.Do_you_really_want_to_delete_this_record },
            { "ButtonText", Resource.Delete },
            { "Color", Color.Error }
        };

        var options = new DialogOptions()
        {
            CloseButton = true,
            MaxWidth = MaxWidth.ExtraSmall
        };
        var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);

        DialogResult result = await dialog.Result;
        // The record is deleted only after the user confirms in the modal.
        if (!result.Canceled)
        {
            HttpResponseWrapper<object> responseWrapper = await StateClient.Delete(id);

            if (responseWrapper.Success)
            {
                var response = responseWrapper.Response as SuccessResult<string>;
                // The message text returned by the server is shown unchanged.
                Snackbar.Add(response.Result, Severity.Success);

                await Table.ReloadServerData();
            }
            else
            {
                var errors = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(errors);
            }
        }
    }
}
