/*
 * This company-only page lists app notifications in a MudTable that fetches each page from the
 * server through the notification client. ServerReload turns the table's page, size and sort, plus
 * the search text, into a query. Filter, MarkAsRead, mark-all and Delete each call the client and
 * then ask the table to reload, so the list shows the server's current state. When the route
 * carries an Id, that notification is marked read during initialization. Failures go as an
 * ExceptionResult to ServerSideValidator rather than to a snackbar.
 */
using Taltelor.Application.Shared.AppNotification;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.FrontendResources;

namespace Taltelor.EnterpriseBlazor.Pages.AppNotification
{
    [Authorize(Roles = "Company")] 

    [Route("/cs/notifications")]
    [Route("/cs/notifications/{Id}")]
    [Layout(typeof(CustomerLayout))]
    public partial class CompanyNotifications
    {
        [Parameter]
        public string Id { get; set; } 

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] private IAppNotificationClient AppNotificationClient { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IJSRuntime Js { get; set; }
        [Inject] private IAppStateManager AppStateManager { get; set; }

        private string SearchString { get; set; }
        private MudTable<Application.Shared.AppNotification.AppNotificationDto> Table { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }


        /// <summary>
        /// The same query object is reused across reloads, and each ServerReload overwrites its
        /// four fields before sending the request.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new();

        /// <summary>
        /// Holds the last page returned by a successful request. A failed reload leaves it
        /// unchanged.
        /// </summary>
        private PagedList<AppNotificationDto> GetAllResponse { get; set; }

        /// <summary>
        /// Holds the check-all state. It is set from the checkbox and forced to true after a
        /// successful mark-all request.
        /// </summary>
        public bool MarkAllAsRead { get; set; }

        protected override async void OnInitialized()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>()
            {
                new BreadcrumbItem(Resource.Home, "/"),
                new BreadcrumbItem("App Notifications", "#", true)
            });

            // Only the /cs/notifications/{Id} route supplies Id, so opening that route marks the
            // notification read as the page loads.
            if (Id is not null)
            {
                await MarkAsRead(Id);
            }
        }
        private async Task<TableData<AppNotificationDto>> ServerReload(TableState state)
        {
            Query.SearchText = SearchString;
            // MudTable pages start at zero and the query's pages start at one. For example, table
            // page 0 with size 10 becomes PageNumber 1 and RowsPerPage 10.
            Query.PageNumber = state.Page + 1;
            Query.RowsPerPage = state.PageSize;
            // With no sort, the server gets an empty string. Otherwise the label and direction are
            // joined with a space, so label "Title" with ascending order gives "Title Ascending".
            Query.SortBy = state.SortDirection == SortDirection.None
                ? string.Empty
                : $"{state.SortLabel} {state.SortDirection}";

            var responseWrapper = await AppNotificationClient.GetAll(Query);
            // Starts as an empty TableData, so a failed request still returns an object rather
            // than null.
            TableData<AppNotificationDto> data = new TableData<AppNotificationDto>();
            if (responseWrapper.Success)
            {
                var successResult =
                    responseWrapper.Response as
                        SuccessResult<PagedList<AppNotificationDto>>;

                GetAllResponse = successResult.Result;

                data = new TableData<AppNotificationDto>()
                {
                    TotalItems = GetAllResponse.TotalRows,
                    Items = GetAllResponse.Items
                };
            }
            else
            {
                var exceptionResult = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }

            return data;
        }

        private void Filter(string searchString)
        {
            SearchString = searchString;
            // ServerReload reads SearchString, so the search text has to be stored before the
            // reload starts.
            Table.ReloadServerData();
        }


        private async Task MarkAsRead(string id)
        {
            var response = await AppNotificationClient.MarkAsRead(id);
            if (response.Success)
            {
                var successResult =
                    response.Response as
                        SuccessResult<string>;

                // Sets the shared app state's Visible flag to true after a successful mark-read,
                // before the table reloads.
                AppStateManager.Visible = true;

                await Table.ReloadServerData();
            }
            else
            {
                var exceptionResult = response.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }
        }

        private async Task onCheckedAllClicked(bool IsCheckAll)
        {
            MarkAllAsRead = IsCheckAll;
            await Task.CompletedTask;
        }

        private async Task onMarkAllasReadClicked()
        {
            // Passes true to the client regardless of the checkbox state, then reloads the table
            // so the read markers refresh.
            var responseWrapper = await AppNotificationClient.MarkAllAsRead(true);
            if (responseWrapper.Success)
            {
                var successResult = responseWrapper.Response as SuccessResult<string>;
                await Table.ReloadServerData();
                MarkAllAsRead = true;
            }
            else
            {
                var exceptionResult = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }
        }

        private async Task Delete(string id)
        {
            var parameters = new DialogParameters();
            parameters.Add("ContentText",
                Resource.Do_you_really_want_to_delete_this_record);
            parameters.Add("ButtonText", Resource.Delete);
            parameters.Add("Color", Color.Error);
            var options = new DialogOptions()
                { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
            // Shows the confirmation text with an error-coloured Delete button. The deletion only
            // goes ahead if the dialog result is not canceled.
            var dialog = DialogService.Show<DialogModal>(Resource.Delete,
                parameters, options);
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                var responseWrapper = await AppNotificationClient.Delete(id);
                if (responseWrapper.Success)
                {
                    var successResult = responseWrapper.Response as SuccessResult<string>;
                    // Shows the server's success text, then reloads the table so the deleted row
                    // disappears and the total updates.
                    Snackbar.Add(successResult.Result, Severity.Success);
                    await Table.ReloadServerData();
                }
                else
                {
                    var exceptionResult = responseWrapper.Response as ExceptionResult;
                    ServerSideValidator.Validate(exceptionResult);
                }
            }
        }
    }
}
