/*
 * Shows notifications in a server-paged MudTable, with search, per-row delete and a
 * mark-all-as-read action, and marks one notification read when an Id arrives in the route. The
 * table fetches each page through ServerReload, which copies search text, page, page size and sort
 * from the table state into the shared Query object before calling the notification client.
 * Mark-read, mark-all and delete each call the client and then reload the table on success; on
 * failure the exception result goes to the ServerSideValidator component captured during render.
 * The render tree is built by hand, with toolbar, header, rows and pager as separate fragments
 * handed to the table.
 */
using Taltelor.Application.Shared.AppNotification;
using Taltelor.EnterpriseBlazor.Enums;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.AppNotification
{
    /// <summary>
    /// Both routes render the same page; with the second route, the page marks the given
    /// notification read while it initializes.
    /// </summary>
    [Authorize]
    [Route("/app/notifications")]
    [Route("/app/notifications/{Id}")]
    public class AppNotificationIndex : ComponentBase
    {
        /// <summary>
        /// One Query instance is reused for every reload; ServerReload overwrites its search, page,
        /// size and sort fields each time, so those never carry over from an earlier request.
        /// </summary>
        private Application.Shared.Common.GetAllRecordInput Query { get; set; } = new();
        /// <summary>
        /// Null on the bare route, which skips the mark-as-read step in OnInitializedAsync.
        /// </summary>
        [Parameter] public string Id { get; set; }
        [Inject] ISnackbar Snackbar { get; set; }
        [Inject] IDialogService DialogService { get; set; }
        [Inject] IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] IAppNotificationClient AppNotificationClient { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }
        [Inject] private IJSRuntime Js { get; set; }

        private string SearchString { get; set; }
        private MudTable<AppNotificationDto> Table { get; set; }
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it stays null until the first
        /// render; MarkAsRead uses a null-conditional call for that reason.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        private Models.PagedList<AppNotificationDto> GetAllResponse { get; set; }
        /// <summary>
        /// Serves both as the header checkbox value and as the switch that shows the toolbar's
        /// mark-all button; set by the checkbox and set true after a successful mark-all.
        /// </summary>
        public bool MarkAllAsRead { get; set; }
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem(Resource.Home, "/", false),
                new BreadcrumbItem("App Notifications", "#", true)
            });
            // This runs before the first render, so Table and ServerSideValidator are still null
            // here; MarkAsRead guards both, and the table's own first load fetches the updated
            // rows afterwards.
            if (Id != null)
            {
                await MarkAsRead(Id);
            }
        }

        private async Task<TableData<AppNotificationDto>> ServerReload(TableState state)
        {
            Query.SearchText = SearchString;
            // MudTable pages are zero-based, while the query is one-based: table page 0 becomes
            // PageNumber 1.
            Query.PageNumber = state.Page + 1;
            Query.RowsPerPage = state.PageSize;
            // A sorted column yields the label plus the enum name, e.g. label "CreateOn"
            // descending gives "CreateOn Descending"; an unsorted table sends an empty string.
            Query.SortBy = state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";
            var responseWrapper = await AppNotificationClient.GetAll(Query);
            // Returned unchanged when the call fails, so the table receives no new items from that
            // reload.
            TableData<AppNotificationDto> tableData = new();
            if (responseWrapper.Success)
            {
                // Assumes a successful response carries a paged list; the page is also kept in
                // GetAllResponse.
                var successResult = responseWrapper.Response as Models.SuccessResult<Models.PagedList<AppNotificationDto>>;
                GetAllResponse = successResult.Result;
                tableData = new()
                {
                    TotalItems = GetAllResponse.TotalRows,
                    Items = GetAllResponse.Items
                };
            }
            else
            {
                var exceptionResult = responseWrapper.Response as Models.ExceptionResult;
                // Failures are passed to the validator component rather than thrown, and the empty
                // table data is still returned.
                ServerSideValidator.Validate(exceptionResult);
            }

            return tableData;
        }

        private void Filter(string searchString)
        {
            SearchString = searchString;
            // ReloadServerData makes the table call ServerReload again, which reads the
            // SearchString stored just above.
            Table.ReloadServerData();
        }

        private async Task MarkAsRead(string id)
        {
            var responseWrapper = await AppNotificationClient.MarkAsRead(id);
            if (responseWrapper.Success)
            {
                var successResult = responseWrapper.Response as Models.SuccessResult<string>;
                // Table is null when this runs from OnInitializedAsync, so the reload is skipped
                // there and the table's first load shows the new state.
                if (Table != null)
                    await Table.ReloadServerData();
            }
            else
            {
                var exceptionResult = responseWrapper.Response as Models.ExceptionResult;
                ServerSideValidator?.Validate(exceptionResult);
            }
        }

        private async Task onMarkAllasReadClicked()
        {
            // A single client call covers every notification; no per-row ids are sent.
            var responseWrapper = await AppNotificationClient.MarkAllAsRead(true);
            if (responseWrapper.Success)
            {
                var successResult = responseWrapper.Response as Models.SuccessResult<string>;
                await Table.ReloadServerData();
                // Set after the reload, so the toolbar button and header checkbox stay in the
                // checked state once all are marked.
                MarkAllAsRead = true;
            }
            else
            {
                var exceptionResult = responseWrapper.Response as Models.ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }
        }

        /// <summary>
        /// Only updates the flag; the event callback created with this component as receiver
        /// re-renders it, which shows or hides the mark-all button.
        /// </summary>
        private async Task onCheckedAllClicked(bool IsCheckAll)
        {
            MarkAllAsRead = IsCheckAll;
            await Task.CompletedTask;
        }

        private async Task Delete(string id)
        {
            var parameters = new DialogParameters
            {
                { "ContentText", Resource.Do_you_really_want_to_delete_this_record },
                { "ButtonText", Resource.Delete },
                { "Color", Color.Error }
            };
            var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
            // The DialogModal receives the text, button label and color through these named
            // parameters.
            var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);
            var result = await dialog.Result;

            // Closing or cancelling the dialog leaves the record untouched and makes no client
            // call.
            if (!result.Canceled)
            {
                var responseWrapper = await AppNotificationClient.Delete(id);
                if (responseWrapper.Success)
                {
                    var successResult = responseWrapper.Response as Models.SuccessResult<string>;
                    // The message shown comes from the server's success result.
                    Snackbar.Add(successResult.Result, Severity.Success);
                    await Table.ReloadServerData();
                }
                else
                {
                    var exceptionResult = responseWrapper.Response as Models.ExceptionResult;
                    ServerSideValidator.Validate(exceptionResult);
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(0);
            // Sequence numbers must stay fixed per call site for Blazor's diffing; the captured
            // reference is what the handlers use as ServerSideValidator.
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            builder.OpenComponent<MudTable<AppNotificationDto>>(2);
            builder.AddAttribute(3, "Height", "500px");
            // MudTable expects a callback with a CancellationToken; the token is dropped and only
            // the state is passed to ServerReload.
            builder.AddAttribute(4, "ServerData", new Func<TableState, CancellationToken, Task<TableData<AppNotificationDto>>>((s, _) => ServerReload(s)));
            builder.AddAttribute(5, "Dense", true);
            builder.AddAttribute(6, "Hover", true);
            builder.AddAttribute(7, "Striped", true);
            builder.AddAttribute(8, "FixedHeader", true);
            builder.AddAttribute(9, "ToolBarContent", (RenderFragment)RenderToolBar);
            // Four column widths, one for each of the four header and row cells: checkbox,
            // notification text, creation time and options.
            builder.AddAttribute(10, "ColGroup", (RenderFragment)(colGroup => colGroup.AddMarkupContent(0,
                "<col style=\"width: 5%;\"><col style=\"width: 60%;\"><col style=\"width: 15%;\"><col style=\"width: 15%;\">")));
            builder.AddAttribute(11, "HeaderContent", (RenderFragment)RenderHeader);
            // Each row fragment closes over its own item, so the row's delete button acts on that
            // item's id.
            builder.AddAttribute(12, "RowTemplate", (RenderFragment<AppNotificationDto>)(item => row => RenderRow(row, item)));
            builder.AddAttribute(13, "PagerContent", (RenderFragment)RenderPager);
            builder.AddComponentReferenceCapture(14, value => Table = (MudTable<AppNotificationDto>)value);
            builder.CloseComponent();
        }

        private void RenderToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h5);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Notifications")));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(4);
            builder.CloseComponent();

            // The mark-all button is only rendered while MarkAllAsRead is true, i.e. after the
            // header checkbox is ticked or a mark-all succeeded.
            if (MarkAllAsRead)
            {
                builder.OpenComponent<MudButton>(5);
                builder.AddAttribute(6, "Variant", Variant.Filled);
                builder.AddAttribute(7, "StartIcon", Icons.Material.Filled.MarkChatRead);
                builder.AddAttribute(8, "Size", Size.Small);
                builder.AddAttribute(9, "Color", Color.Primary);
                builder.AddAttribute(10, "Class", "mr-2");
                builder.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onMarkAllasReadClicked));
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Mark as read all")));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudTextField<string>>(13);
            builder.AddAttribute(14, "Immediate", true);
            // Immediate makes ValueChanged fire while typing, so each change to the search text
            // triggers a server reload through Filter.
            builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<string>(this, Filter));
            builder.AddAttribute(16, "Placeholder", Resource.Search);
            builder.AddAttribute(17, "Adornment", Adornment.Start);
            builder.AddAttribute(18, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddAttribute(19, "IconSize", Size.Small);
            builder.AddAttribute(20, "Class", "mt-0");
            builder.CloseComponent();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudCheckBox<bool>>(0);
                // Bound one way through Value plus ValueChanged; the checkbox only reflects the
                // field and reports clicks to onCheckedAllClicked.
                cell.AddAttribute(1, "Value", MarkAllAsRead);
                cell.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<bool>(this, onCheckedAllClicked));
                cell.AddAttribute(3, "Color", Color.Primary);
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, "Notification")));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, "Creation Time")));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, Resource.Options)));
            builder.CloseComponent();
        }

        private void RenderRow(RenderTreeBuilder builder, AppNotificationDto item)
        {
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudCheckBox<int>>(0);
                // The row checkbox shows the numeric State and has no change handler here; it is
                // disabled once the state equals NotificationState.Read.
                cell.AddAttribute(1, "Value", item.State);
                cell.AddAttribute(2, "Disabled", item.State == (int)NotificationState.Read);
                cell.AddAttribute(3, "Color", Color.Primary);
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(2);
            builder.AddAttribute(3, "DataLabel", "Data");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, item.Data)));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(5);
            builder.AddAttribute(6, "DataLabel", "CreateOn");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<DateTimePreview>(0);
                cell.AddAttribute(1, "Date", item.CreateOn);
                cell.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(8);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudButtonGroup>(0);
                cell.AddAttribute(1, "Color", Color.Error);
                cell.AddAttribute(2, "Variant", Variant.Text);
                cell.AddAttribute(3, "ChildContent", (RenderFragment)(group =>
                {
                    group.OpenComponent<MudButton>(0);
                    group.AddAttribute(1, "Variant", Variant.Filled);
                    group.AddAttribute(2, "StartIcon", Icons.Material.Filled.Delete);
                    group.AddAttribute(3, "Size", Size.Small);
                    group.AddAttribute(4, "Color", Color.Error);
                    // The item's Id is converted to a string because the client's Delete takes a
                    // string id.
                    group.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(item.Id.ToString())));
                    group.AddAttribute(6, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Delete")));
                    group.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderPager(RenderTreeBuilder builder)
        {
            // Only the rows-per-page label is customised; paging itself is driven by the table,
            // which calls ServerReload on page changes.
            builder.OpenComponent<MudTablePager>(0);
            builder.AddAttribute(1, "RowsPerPageString", Resource.Rows_Per_Page);
            builder.CloseComponent();
        }
    }
}
