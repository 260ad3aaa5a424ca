/*
 * Admin page that lists announcements in a server-paged, sortable and searchable MudTable, with
 * the render tree built by hand in C# instead of Razor markup. Whenever the table needs a page it
 * calls ServerReload. ServerReload copies the table's paging and sort state and the current search
 * text into the shared Query object, fetches through the announcement client, and returns either
 * the rows with a total count or an empty result after passing the error to the
 * ServerSideValidator. Typing in the search box stores the text and asks the table to reload. Row
 * buttons either open the detail page or confirm a delete, then reload. Table and
 * ServerSideValidator are filled by component reference capture during rendering, so handlers that
 * use them only work once the page has rendered.
 */
using Taltelor.Application.Shared.Announcement;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Announcements
{
    /// <summary>
    /// With a comma-separated Roles list, a user in any one of the listed roles is let in.
    /// </summary>
    [Route("/admin/announcements")]
    [Authorize(Roles = "Super-Admin,Admin")]
    public class AnnouncementIndex : ComponentBase
    {
        [Inject] ISnackbar Snackbar { get; set; }
        [Inject] IDialogService DialogService { get; set; }
        [Inject] IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] IAnnouncementClient AnnouncementClient { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }
        [Inject] IJSRuntime Js { get; set; }

        /// <summary>
        /// Starts as null, so the first load sends a null SearchText until the search box raises a
        /// change.
        /// </summary>
        private string SearchString { get; set; } = null!;
        /// <summary>
        /// One instance is reused for every reload. ServerReload overwrites each of the four fields
        /// it sets on every call, so paging and sort values never carry over from an earlier
        /// request.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();
        /// <summary>
        /// Assigned through AddComponentReferenceCapture in BuildRenderTree. It stays null until
        /// the first render completes.
        /// </summary>
        private MudTable<AnnouncementDto> Table { get; set; } = null!;
        private ServerSideValidator ServerSideValidator { get; set; } = null!;
        /// <summary>
        /// Holds the last successful page. A failed load does not clear it.
        /// </summary>
        PagedList<AnnouncementDto> GetAllResponse { get; set; }

        /// <summary>
        /// Sets the breadcrumb trail to a single disabled "Announcements" entry, because this page
        /// is the top of its own trail.
        /// </summary>
        protected override void OnInitialized()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem("Announcements", href: "#", disabled: true),
            });

        }

        /// <summary>
        /// MudTable passes a zero-based page index, while Query.PageNumber is one-based. For
        /// example, index 2 with page size 50 becomes PageNumber 3 and RowsPerPage 50. For the
        /// sort, a SortLabel of "StartAt" with a descending direction gives "StartAt Descending"
        /// from the enum name. With no direction set, SortBy becomes an empty string.
        /// </summary>
        private async Task <TableData<AnnouncementDto>> ServerReload(TableState state)
        {
            Query.SearchText = SearchString;
            Query.PageNumber = state.Page + 1;
            Query.RowsPerPage = state.PageSize;
            Query.SortBy = state.SortDirection == SortDirection.None
                ? string.Empty
                : $"{state.SortLabel} {state.SortDirection}";

            var responseWrapper = await AnnouncementClient.GetAll(Query);
            // Starts with TotalItems at its default of 0. If the call fails, this default is what
            // the table receives.
            TableData<AnnouncementDto> tableData = new();

            if (responseWrapper.Success)
            {
                // A successful wrapper carries its payload as a SuccessResult holding the paged
                // list. Its TotalRows drives the pager, and its Items fill the current page.
                var successResult = responseWrapper.Response as SuccessResult<PagedList<AnnouncementDto>>;

                GetAllResponse = successResult.Result;

                tableData = new TableData<AnnouncementDto>
                {
                    TotalItems = GetAllResponse.TotalRows,
                    Items = GetAllResponse.Items
                };
            }
            else
            {
                // On failure, the error result goes to the captured validator so it can be shown
                // on the page.
                var exceptionResult = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }

            return tableData;

        }

        /// <summary>
        /// Wired to the search field's ValueChanged. Because that field is Immediate, this runs as
        /// the user types rather than on blur. Each call sets the text that ServerReload will read,
        /// then asks the table to refetch.
        /// </summary>
        private void Filter(string searchString)
        {
            SearchString = searchString;
            Table.ReloadServerData();
        }

        /// <summary>
        /// Opens the detail page with no id, so the target page receives no record to load.
        /// </summary>
        private void Add()
        {
            NavigationManager.NavigateTo("/admin/announcement/detail");
        }

        /// <summary>
        /// Appends the announcement id to the detail route so that page can load that record.
        /// </summary>
        void Edit(int id)
        {
            NavigationManager.NavigateTo($"/admin/announcement/detail/{id}");
        }

        /// <summary>
        /// Shows a confirmation dialog first. The delete request is sent only when the dialog
        /// result is not canceled.
        /// </summary>
        private async Task Delete(int id)
        {
            var parameters = new DialogParameters();
            parameters.Add(nameof(DialogModal.ContentText), Resource.Do_you_really_want_to_delete_this_record);
            parameters.Add(nameof(DialogModal.ButtonText), Resource.Delete);
            parameters.Add(nameof(DialogModal.Color), Color.Error);
            var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
            var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);
            // Awaiting the dialog result suspends this handler until the user confirms or closes
            // the dialog.
            var result = await dialog.Result;
            if (!result.Canceled)
            {
                var responseWrapper = await AnnouncementClient.Delete(id);
                if (responseWrapper.Success)
                {
                    // On success, the server's message string is shown as a success snackbar. The
                    // table then reloads, so the removed row disappears and the total count
                    // updates.
                    var successResult = responseWrapper.Response as SuccessResult<string>;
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

        /// <summary>
        /// The sequence numbers are fixed literals so that Blazor's diffing matches the same
        /// elements across renders. A number must not be reused for a different element within the
        /// same builder scope.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(0);
            // Stores the rendered validator instance so that ServerReload and Delete can report
            // errors through it.
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            // Wraps BuildRow so the table can call it once per AnnouncementDto, passing that row's
            // item as context.
            RenderFragment<AnnouncementDto> rowTemplate = context => rowBuilder => BuildRow(rowBuilder, context);

            builder.OpenComponent<MudTable<AnnouncementDto>>(2);
            // Sets the initial page size, so the first ServerReload receives a PageSize of 50.
            builder.AddAttribute(3, "RowsPerPage", 50);
            // MudTable's ServerData expects a delegate that takes a CancellationToken. The token
            // is discarded here and only the TableState is passed on.
            builder.AddAttribute(4, "ServerData", new Func<TableState, CancellationToken, Task<TableData<AnnouncementDto>>>((s, _) => ServerReload(s)));
            builder.AddAttribute(5, "Dense", true);
            builder.AddAttribute(6, "Hover", true);
            builder.AddAttribute(7, "Bordered", true);
            builder.AddAttribute(8, "Striped", true);
            builder.AddAttribute(9, "ToolBarContent", (RenderFragment)BuildToolBar);
            builder.AddAttribute(10, "HeaderContent", (RenderFragment)BuildHeader);
            builder.AddAttribute(11, "RowTemplate", rowTemplate);
            builder.AddAttribute(12, "PagerContent", (RenderFragment)(pagerBuilder =>
            {
                pagerBuilder.OpenComponent<MudTablePager>(0);
                pagerBuilder.AddAttribute(1, "RowsPerPageString", Resource.Rows_Per_Page);
                pagerBuilder.CloseComponent();
            }));
            // Captures the table instance, which Filter and Delete later use to trigger
            // ReloadServerData.
            builder.AddComponentReferenceCapture(13, value => Table = (MudTable<AnnouncementDto>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out the title on the left, a MudSpacer that takes the free width, then the search
        /// field and the add button on the right.
        /// </summary>
        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h5);
            builder.AddAttribute(2, "Color", Color.Primary);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, "Announcements")));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(4);
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(5);
            builder.AddAttribute(6, "Immediate", true);
            // EventCallback.Factory ties the callback to this component, so Blazor re-renders the
            // page after Filter runs.
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, Filter));
            builder.AddAttribute(8, "Placeholder", Resource.Search);
            builder.AddAttribute(9, "Adornment", Adornment.Start);
            builder.AddAttribute(10, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddAttribute(11, "IconSize", Size.Small);
            builder.AddAttribute(12, "Class", "mt-0");
            builder.CloseComponent();

            // The tooltip wraps the small floating button that calls Add.
            builder.OpenComponent<MudTooltip>(13);
            builder.AddAttribute(14, "Text", "New Announcement");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(tooltipBuilder =>
            {
                tooltipBuilder.OpenComponent<MudFab>(0);
                tooltipBuilder.AddAttribute(1, "Style", "margin-left:20px;margin-top:10px");
                tooltipBuilder.AddAttribute(2, "Color", Color.Primary);
                tooltipBuilder.AddAttribute(3, "Size", Size.Small);
                tooltipBuilder.AddAttribute(4, "StartIcon", Icons.Material.Filled.Add);
                tooltipBuilder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Add));
                tooltipBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each sortable header's SortLabel becomes the first word of Query.SortBy. For example,
        /// clicking "Ends At" gives a value like "EndAt Ascending". The Status and Options columns
        /// have no sort label and cannot be sorted.
        /// </summary>
        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(thBuilder =>
            {
                thBuilder.OpenComponent<MudTableSortLabel<AnnouncementDto>>(0);
                thBuilder.AddAttribute(1, "SortLabel", "Title");
                thBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, "Title")));
                thBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(thBuilder =>
            {
                thBuilder.OpenComponent<MudTableSortLabel<AnnouncementDto>>(0);
                thBuilder.AddAttribute(1, "SortLabel", "StartAt");
                thBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, "Starts At")));
                thBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(thBuilder =>
            {
                thBuilder.OpenComponent<MudTableSortLabel<AnnouncementDto>>(0);
                thBuilder.AddAttribute(1, "SortLabel", "EndAt");
                thBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, "Ends At")));
                thBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(6);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(thBuilder => thBuilder.AddContent(0, "Status")));
            builder.CloseComponent();

            builder.OpenComponent<MudTh>(8);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(thBuilder => thBuilder.AddContent(0, Resource.Options)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Cells are emitted in the same order as the header columns. DataLabel supplies the
        /// caption MudBlazor shows beside each cell in its stacked small-screen layout.
        /// </summary>
        private void BuildRow(RenderTreeBuilder builder, AnnouncementDto context)
        {
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "DataLabel", "Title");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(tdBuilder =>
            {
                tdBuilder.OpenComponent<MudLink>(0);
                // The title links to the announcement's UriLink and opens it in a new tab.
                tdBuilder.AddAttribute(1, "Href", context.UriLink);
                tdBuilder.AddAttribute(2, "Target", "_blank");
                tdBuilder.AddAttribute(3, "Underline", Underline.None);
                tdBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(linkBuilder => linkBuilder.AddContent(0, context.Title)));
                tdBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(3);
            builder.AddAttribute(4, "DataLabel", "StartAt");
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(tdBuilder =>
            {
                tdBuilder.OpenComponent<DateTimePreview>(0);
                // Both date cells delegate formatting to DateTimePreview, so StartAt and EndAt are
                // displayed the same way.
                tdBuilder.AddAttribute(1, "Date", context.StartAt);
                tdBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(6);
            builder.AddAttribute(7, "DataLabel", "EndAt");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(tdBuilder =>
            {
                tdBuilder.OpenComponent<DateTimePreview>(0);
                tdBuilder.AddAttribute(1, "Date", context.EndAt);
                tdBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(9);
            builder.AddAttribute(10, "DataLabel", "IsActive");
            // Shows the IsActive flag as the text "Active" or "Inactive" instead of a raw boolean.
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(tdBuilder => tdBuilder.AddContent(0, context.IsActive ? "Active" : "Inactive")));
            builder.CloseComponent();

            builder.OpenComponent<MudTd>(12);
            builder.AddAttribute(13, "ChildContent", (RenderFragment)(tdBuilder =>
            {
                tdBuilder.OpenComponent<MudButtonGroup>(0);
                tdBuilder.AddAttribute(1, "Color", Color.Primary);
                tdBuilder.AddAttribute(2, "Variant", Variant.Text);
                tdBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(groupBuilder =>
                {
                    groupBuilder.OpenComponent<MudButton>(0);
                    groupBuilder.AddAttribute(1, "Variant", Variant.Filled);
                    groupBuilder.AddAttribute(2, "StartIcon", Icons.Material.Filled.Edit);
                    groupBuilder.AddAttribute(3, "Size", Size.Small);
                    groupBuilder.AddAttribute(4, "Color", Color.Success);
                    // The lambda captures this row's context, so each Edit button navigates with
                    // its own announcement Id.
                    groupBuilder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Edit(context.Id)));
                    groupBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Edit")));
                    groupBuilder.CloseComponent();

                    groupBuilder.OpenComponent<MudButton>(7);
                    groupBuilder.AddAttribute(8, "Variant", Variant.Filled);
                    groupBuilder.AddAttribute(9, "StartIcon", Icons.Material.Filled.Delete);
                    groupBuilder.AddAttribute(10, "Size", Size.Small);
                    groupBuilder.AddAttribute(11, "Color", Color.Error);
                    // Likewise captures the row's Id. Delete is async, and the factory overload
                    // awaits its Task before the component re-renders.
                    groupBuilder.AddAttribute(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(context.Id)));
                    groupBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Delete")));
                    groupBuilder.CloseComponent();
                }));
                tdBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
