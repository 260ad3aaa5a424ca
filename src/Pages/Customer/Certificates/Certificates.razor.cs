/*
 * Shows a company user's certificates in a server-paged MudBlazor table whose render tree is built
 * by hand instead of from markup. Whenever the table needs rows it calls ServerReload, which
 * copies the search text, page, page size and sort into the shared Query and asks
 * CertificateClient for that one page. Typing in the toolbar search box goes through Filter, which
 * stores the text and tells the captured Table to reload, so the next ServerReload sends it.
 * Failed calls are handed to the ServerSideValidator captured during rendering, and the table
 * receives an empty page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;

using Taltelor.Application.Shared.Certificate;
using Taltelor.Application.Shared.Common;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Enums;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.Certificates
{
    [Authorize(Roles = "Company")]
    [Layout(typeof(CustomerLayout))]
    [Route("/cs/certificates")]
    public class Certificates : ComponentBase
    {
        #region Dependency Injection

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }

        [Inject]
        private ICertificateClient CertificateClient { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IJSRuntime Js { get; set; }

        #endregion

        #region Properties and Methods

        /// <summary>
        /// Last text typed in the search box; null until the user types, and sent unchanged as
        /// SearchText on every reload.
        /// </summary>
        private string SearchString { get; set; }

        /// <summary>
        /// One query object reused for every reload; each ServerReload overwrites its search,
        /// paging and sort fields before sending it.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();

        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is null until the table has
        /// rendered once; Filter depends on it.
        /// </summary>
        private MudTable<CertificateDto> Table { get; set; }

        /// <summary>
        /// Also assigned by a reference capture during rendering; ServerReload uses it only when a
        /// call fails.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }

        /// <summary>
        /// Holds the last page that loaded successfully; a failed call leaves the earlier value in
        /// place.
        /// </summary>
        private PagedList<CertificateDto> GetAllResponse { get; set; }

        #endregion

        #region Life cycle methods

        protected override void OnInitialized()
        {
            // Replaces the breadcrumb trail with one disabled entry for this page.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem("Certificates", href: "#", disabled: true),
            });
        }

        private async Task<TableData<CertificateDto>> ServerReload(TableState state)
        {
            Query.SearchText = SearchString;
            // TableState.Page counts from zero while the query counts from one, so the first page,
            // 0, is sent as PageNumber 1 and page 2 as 3.
            Query.PageNumber = state.Page + 1;
            Query.RowsPerPage = state.PageSize;
            // Label and direction are joined with a space, for example label "IssueDate" with
            // Descending gives "IssueDate Descending"; an unsorted table sends an empty string.
            Query.SortBy = state.SortDirection == SortDirection.None ? string.Empty : $"{state.SortLabel} {state.SortDirection}";

            var responseWrapper = await CertificateClient.GetAllCertificatesByCompany(Query);

            // Stays empty when the call fails, so the table gets no items and a total of zero.
            var tableData = new TableData<CertificateDto>();

            if (responseWrapper.Success)
            {
                // On success the response is read as a SuccessResult wrapping one page of
                // certificates.
                var successResult = responseWrapper.Response as SuccessResult<PagedList<CertificateDto>>;

                GetAllResponse = successResult.Result;

                // TotalRows is the count across all pages, which the pager uses for its page
                // count, while Items holds only the current page.
                tableData = new TableData<CertificateDto>
                {
                    TotalItems = GetAllResponse.TotalRows,
                    Items = GetAllResponse.Items
                };
            }
            else
            {
                var exceptionResult = responseWrapper.Response as ExceptionResult;
                // The error goes to the validator for display; the empty tableData created above
                // is still returned.
                ServerSideValidator.Validate(exceptionResult);
            }

            return tableData;
        }

        private void Filter(string searchString)
        {
            this.SearchString = searchString;
            // Makes the table call ServerReload again with its current page and sort, which now
            // picks up the new SearchString.
            Table.ReloadServerData();
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Sequence numbers are fixed and increase through the tree; gaps are left for the helpers,
        /// which take consecutive offsets from a base number, so changing any number means keeping
        /// the whole sequence consistent.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The validator is rendered before the table so its reference is captured alongside
            // the table's.
            builder.OpenComponent<ServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n");

            builder.OpenComponent<MudTable<CertificateDto>>(3);
            // Initial page size; the pager can change it, and ServerReload reads it back from
            // TableState.PageSize.
            builder.AddAttribute(4, "RowsPerPage", 50);
            // Wraps ServerReload in the two-argument delegate MudTable expects for ServerData,
            // discarding the token.
            builder.AddAttribute(5, "ServerData", new Func<TableState, CancellationToken, Task<TableData<CertificateDto>>>((s, _) => ServerReload(s)));
            builder.AddAttribute(6, "Dense", true);
            builder.AddAttribute(7, "Hover", true);
            builder.AddAttribute(8, "Bordered", true);
            builder.AddAttribute(9, "Striped", true);
            builder.AddAttribute(10, "ToolBarContent", (RenderFragment)BuildToolBar);
            builder.AddAttribute(27, "ColGroup", (RenderFragment)(colGroup =>
            {
                // Five columns, matching the five header cells and the five cells in each row.
                colGroup.AddMarkupContent(28, "<col>\r\n        <col>\r\n        <col>\r\n        <col>\r\n        <col>");
            }));
            builder.AddAttribute(29, "HeaderContent", (RenderFragment)BuildHeader);
            // For each CertificateDto the table supplies, this returns a fragment that renders the
            // row through BuildRow.
            builder.AddAttribute(49, "RowTemplate", (RenderFragment<CertificateDto>)(context => row => BuildRow(row, context)));
            builder.AddAttribute(89, "NoRecordsContent", (RenderFragment)BuildNoRecords);
            builder.AddAttribute(100, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(101);
                pager.AddAttribute(102, "RowsPerPageString", Resource.Rows_Per_Page);
                pager.CloseComponent();
            }));
            // Captures the table so Filter can call ReloadServerData on it.
            builder.AddComponentReferenceCapture(103, value => Table = (MudTable<CertificateDto>)value);
            builder.CloseComponent();
        }

        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(11);
            builder.AddAttribute(12, "Typo", Typo.h5);
            builder.AddAttribute(13, "Color", Color.Primary);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(15, "Certificates")));
            builder.CloseComponent();
            builder.AddMarkupContent(16, "\r\n        ");
            builder.OpenComponent<MudSpacer>(17);
            builder.CloseComponent();
            builder.AddMarkupContent(18, "\r\n        ");
            builder.OpenComponent<MudTextField<string>>(19);
            builder.AddAttribute(20, "Immediate", true);
            // Immediate makes the value change fire while typing, so each keystroke calls Filter
            // and triggers a server reload.
            builder.AddAttribute(21, "ValueChanged", EventCallback.Factory.Create<string>(this, Filter));
            builder.AddAttribute(22, "Placeholder", Resource.Search);
            builder.AddAttribute(23, "Adornment", Adornment.Start);
            builder.AddAttribute(24, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddAttribute(25, "IconSize", Size.Small);
            builder.AddAttribute(26, "Class", "mt-0");
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            // Each header cell uses its base number plus the next two, so separators sit at 33,
            // 37, 41 and 45 and the next cell starts one number later.
            AddHeaderCell(builder, 30, "Certificate No");
            builder.AddMarkupContent(33, "\r\n        ");
            AddHeaderCell(builder, 34, "Created Date");
            builder.AddMarkupContent(37, "\r\n        ");
            AddHeaderCell(builder, 38, "Issue Date");
            builder.AddMarkupContent(41, "\r\n        ");
            AddHeaderCell(builder, 42, "Expiry Date");
            builder.AddMarkupContent(45, "\r\n        ");
            AddHeaderCell(builder, 46, Resource.Downloads);
        }

        /// <summary>
        /// Renders a MudTh containing plain text, using sequence, sequence + 1 and sequence + 2.
        /// </summary>
        private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenComponent<MudTh>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 2, text)));
            builder.CloseComponent();
        }

        private void BuildRow(RenderTreeBuilder builder, CertificateDto context)
        {
            builder.OpenComponent<MudTd>(50);
            builder.AddAttribute(51, "DataLabel", "DocumentId");
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(53, "b");
                // The document id is shown in bold in the first column.
                cell.AddContent(54, context.DocumentId);
                cell.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(55, "\r\n        ");

            // Each date cell uses seven numbers, from its base to base + 6, so the separators fall
            // at 63, 71 and 79 and the next cells start at 64 and 72.
            AddDateCell(builder, 56, "CreatedDate", "text-primary", context.CreatedDate);
            builder.AddMarkupContent(63, "\r\n        ");
            AddDateCell(builder, 64, "IssueDate", "text-primary", context.IssueDate);
            builder.AddMarkupContent(71, "\r\n        ");
            // The expiry date uses the text-danger class while the other two dates use
            // text-primary.
            AddDateCell(builder, 72, "ExpiryDate", "text-danger", context.ExpiryDate);
            builder.AddMarkupContent(79, "\r\n        ");

            builder.OpenComponent<MudTd>(80);
            builder.AddAttribute(81, "DataLabel", "FileUri");
            builder.AddAttribute(82, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudLink>(83);
                cell.AddAttribute(84, "Href", context.FileUri);
                cell.AddAttribute(85, "Target", "_blank");
                // Status is stored as an int, so the enum is cast for the comparison; the download
                // link is disabled for every status other than Active.
                cell.AddAttribute(86, "Disabled", !(context.Status == (int)CertificateStatus.Active));
                cell.AddAttribute(87, "ChildContent", (RenderFragment)(link => link.AddContent(88, Resource.Download)));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps a DateTimePreview inside a bold element within a MudTd, passing the nullable date
        /// through unchanged.
        /// </summary>
        private static void AddDateCell(RenderTreeBuilder builder, int sequence, string dataLabel, string cssClass, DateTime? date)
        {
            builder.OpenComponent<MudTd>(sequence);
            builder.AddAttribute(sequence + 1, "DataLabel", dataLabel);
            builder.AddAttribute(sequence + 2, "Class", cssClass);
            builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenElement(sequence + 4, "b");
                cell.OpenComponent<DateTimePreview>(sequence + 5);
                cell.AddAttribute(sequence + 6, "Date", date);
                cell.CloseComponent();
                cell.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void BuildNoRecords(RenderTreeBuilder builder)
        {
            // Shown by the table when a page has no items, which includes the empty result
            // returned after a failed call.
            builder.OpenComponent<MudPaper>(90);
            builder.AddAttribute(91, "Elevation", 0);
            builder.AddAttribute(92, "Style", "padding:20px;text-align:center;font-weight:400;");
            builder.AddAttribute(93, "ChildContent", (RenderFragment)(paper =>
            {
                paper.AddMarkupContent(94, "<img src=\"/images/icons/files.png\" style=\"width:48px\">\r\n            ");
                paper.OpenComponent<MudText>(95);
                paper.AddAttribute(96, "Typo", Typo.body1);
                paper.AddAttribute(97, "Class", "my-2");
                paper.AddAttribute(98, "ChildContent", (RenderFragment)(text => text.AddContent(99, "No Certificates")));
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #endregion
    }
}
