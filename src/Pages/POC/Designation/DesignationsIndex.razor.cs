/*
 * Admin-only page that lists designations in a server-paged MudTable and lets the user add, edit
 * and delete them through dialogs. The table calls ServerReload for each page, sort or search
 * change, and that method fills one shared query object from the table state and the stored search
 * text before calling the designation client. Add, Edit and Delete reload the table only when the
 * dialog was confirmed. Failed client calls are routed to the server-side validator rather than
 * thrown.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Designation;

using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.POC.Designation.Component;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

using MudBlazor;
using Microsoft.JSInterop;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Designation {
    [Authorize(Roles = "Admin")]
    [Route("/admin/designations")]
    public partial class DesignationsIndex : ComponentBase {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        [Inject]
        private IDesignationClient DesignationClient { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IJSRuntime Js { get; set; }

        private string SearchString { get; set; }

        private MudTable<DesignationDto> Table { get; set; }

        private ServerSideValidator ServerSideValidator { get; set; }

        /// <summary>
        /// One instance is reused and overwritten on every reload, so no filter value from an
        /// earlier request survives unless ServerReload sets it again.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();

        private PagedList<DesignationDto> GetAllResponse { get; set; }

        protected override void OnInitialized() {
            // The last crumb is disabled, marking it as the current page rather than a link.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>() {
                new BreadcrumbItem(Resource.Home, href: "/", disabled: false),
                new BreadcrumbItem("Designations", href: "#", disabled: true)
            });
        }

        /// <summary>
        /// The table supplies a zero-based page index while the query expects a one-based page
        /// number, so the first table page (0) is requested as page 1.
        /// </summary>
        private async Task<TableData<DesignationDto>> ServerReload(TableState state) {
            Query.SearchText = SearchString;
            Query.PageNumber = state.Page + 1;
            Query.RowsPerPage = state.PageSize;
            // The sort is sent as "label direction", e.g. a label Name with ascending order gives
            // "Name Ascending"; with no sort direction an empty string is sent.
            Query.SortBy = state.SortDirection == SortDirection.None
            ? string.Empty : $"{state.SortLabel} {state.SortDirection}";
            var responseWrapper = await DesignationClient.GetAll(Query);

            var tableData = new TableData<DesignationDto>();

            // On failure the method still returns an empty TableData, so the table renders without
            // rows instead of failing.
            if (responseWrapper.Success) {
                var successResult = responseWrapper.Response as SuccessResult<PagedList<DesignationDto>>;
                GetAllResponse = successResult.Result;

                tableData = new TableData<DesignationDto>() {
                    TotalItems = GetAllResponse.TotalRows,
                    Items = GetAllResponse.Items
                };
            }
            else {
                var exceptionResult = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }

            return tableData;
        }

        /// <summary>
        /// ServerReload reads SearchString, so it must be stored before the reload is requested.
        /// </summary>
        private void Filter(string searchString) {
            SearchString = searchString;
            Table.ReloadServerData();
        }

        private async Task Add() {
            DialogOptions options = new() { CloseOnEscapeKey = true, CloseButton=true,MaxWidth = MaxWidth.Small, Position = DialogPosition.TopCenter };
            var dialog = DialogService.Show<CreateDesignation>("Add New",options);

            DialogResult result = await dialog.Result;

            // A cancelled dialog leaves the table as it is, avoiding a needless server round trip.
            if (!result.Canceled) {
                await Table.ReloadServerData();
            }
        }

        private async Task Edit(int id) {
            // The key must match the parameter name declared by CreateDesignation, or the id never
            // reaches the dialog.
            var parameters = new DialogParameters {
                { "designationId", id }
            };

            DialogOptions options = new() { CloseOnEscapeKey = true, CloseButton = true, MaxWidth = MaxWidth.Small, Position = DialogPosition.TopCenter };

            var dialog = DialogService.Show<CreateDesignation>("Edit Designation", parameters, options);

            DialogResult result = await dialog.Result;

            if (!result.Canceled) {
                await Table.ReloadServerData();
            }
        }

        private async Task Delete(int id) {

            var parameters = new DialogParameters();
            // These keys are the parameter names DialogModal reads to build the confirmation text,
            // button label and colour.
            parameters.Add("ContentText", Resource.Do_you_really_want_to_delete_this_record);
            parameters.Add("ButtonText", Resource.Delete);
            parameters.Add("Color", Color.Error);

            var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };

            var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);

            DialogResult result = await dialog.Result;

            // The record is deleted only after the user confirms; the success text shown in the
            // snackbar comes from the server response.
            if (!result.Canceled) {
                var responseWrapper = await DesignationClient.Delete(id);
                if (responseWrapper.Success) {
                    var successResult = responseWrapper.Response as SuccessResult<string>;
                    Snackbar.Add(successResult.Result, Severity.Success);
                    await Table.ReloadServerData();
                }
                else {
                    var exceptionResult = responseWrapper.Response as ExceptionResult;
                    ServerSideValidator.Validate(exceptionResult);
                }
            }
        }
    }
}
