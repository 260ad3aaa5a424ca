/*
 * Loads the companies whose applications match the status passed in as a parameter and shows them
 * in a searchable, paged MudBlazor table, with skeleton bars while the request runs. On
 * initialisation the component awaits the cascaded authentication state and then calls GetAll,
 * which copies AppStatus into the reused query object, asks the admin client for the list, and
 * either stores it or passes the error to a ServerSideValidator captured from the render tree. The
 * render tree is built by hand: the table's filter reads SearchString, which the toolbar text
 * field writes, and each row's View button navigates to that company's page.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.DashboardIndex.Component
{
    /// <summary>
    /// A user in any one of the three listed roles may use the component.
    /// </summary>
    [Authorize(Roles = "Admin,Validator,Approver")]
    public class CompaniesForCertificate : ComponentBase
    {
        /// <summary>
        /// Awaited once in OnInitializedAsync before the first data load.
        /// </summary>
        [CascadingParameter] private Task<AuthenticationState> authenticationState { get; set; }
        /// <summary>
        /// Sent to the server as the query filter, and also compared in the row template against
        /// "awaiting", "confirmed" and "approved" to decide whether a row gets a View cell.
        /// </summary>
        [Parameter] public string AppStatus { get; set; }
        private AuthenticationState authState { get; set; }
        /// <summary>
        /// One query object is kept for the component's lifetime; GetAll overwrites its AppStatus
        /// before each request.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();
        [Inject] ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }
        [Inject] IJSRuntime Js { get; set; }
        [Inject] private IAdminClient AdminClient { get; set; }
        private string SearchString { get; set; }
        private MudTable<CompanyDto> Table { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }
        /// <summary>
        /// Bound to the table's Items; it is replaced only after a successful response.
        /// </summary>
        private List<CompanyDto> GetAllResponse { get; set; }
        public bool loading { get; set; } = false;

        /// <summary>
        /// The data request starts only after the authentication task has completed.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            authState = await authenticationState;
            await GetAll();
        }

        /// <summary>
        /// Sets loading so the next render shows the skeleton, and clears it in both the success
        /// and failure branches so the table comes back afterwards.
        /// </summary>
        private async Task GetAll()
        {
            loading = true;
            Query.AppStatus = AppStatus;
            var responseWrapper = await AdminClient.GetAllCompaniesForCertificate(Query);
            if (responseWrapper.Success)
            {
                // A successful wrapper is read as a list result, and that list becomes the table's
                // rows.
                var successResult = responseWrapper.Response as SuccessResult<List<CompanyDto>>;
                GetAllResponse = successResult.Result;
                loading = false;
            }
            else
            {
                // On failure the response is read as an exception result and shown through the
                // validator component rendered at the top of the tree.
                var exceptionResult = responseWrapper.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
                loading = false;
            }
        }


        /// <summary>
        /// Handed to MudTable as its Filter delegate, so it runs for each item whenever the table
        /// re-evaluates its rows, using the current search text.
        /// </summary>
        private bool FilterFunc(CompanyDto item) => FilterFuncDetail(item, SearchString);

        /// <summary>
        /// A blank or whitespace search keeps every row; otherwise a row matches when any listed
        /// field contains the text, ignoring case. For example, "acme" matches a CompanyName of
        /// "Acme Ltd". The `?.` with `== true` means a null field counts as no match and does not
        /// throw. State, website and telephone are searched even though the table has no column for
        /// them.
        /// </summary>
        private bool FilterFuncDetail(CompanyDto item, string searchString)
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return true;
            if (item.CompanyName?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.Email?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.RCNo?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.CEOName?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.State?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.ContactPerson?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.WebsiteAddress?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true)
                return true;
            
            if (item.TelephoneNo?.Contains(searchString, StringComparison.OrdinalIgnoreCase) == true)
                return true;
            return false;
        }

        /// <summary>
        /// Builds the route from the company's identifier, for example "/admin/companies/view/42".
        /// </summary>
        private void ViewCompany(string companyId)
        {
            NavigationManager.NavigateTo($"/admin/companies/view/{companyId}");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The validator is emitted before the loading check, so it is part of the tree and its
            // reference is captured on the loading render as well as on the table render.
            builder.OpenComponent<ServerSideValidator>(20);
            builder.AddComponentReferenceCapture(21, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            // While loading, only a grid with three full-width skeleton bars is rendered, and the
            // early return skips the table entirely.
            if (loading)
            {
                builder.OpenComponent<MudGrid>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(2);
                    grid.AddAttribute(3, "xs", 12);
                    grid.AddAttribute(4, "sm", 12);
                    grid.AddAttribute(5, "md", 12);
                    grid.AddAttribute(6, "lg", 12);
                    grid.AddAttribute(7, "Class", "px-2");
                    grid.AddAttribute(8, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudPaper>(9);
                        item.AddAttribute(10, "Elevation", 1);
                        item.AddAttribute(11, "Class", "rounded-0 pa-5");
                        item.AddAttribute(12, "Style", "height:150px");
                        item.AddAttribute(13, "ChildContent", (RenderFragment)(paper =>
                        {
                            paper.OpenComponent<MudSkeleton>(14);
                            paper.AddAttribute(15, "Width", "100%");
                            paper.CloseComponent();
                            paper.OpenComponent<MudSkeleton>(16);
                            paper.AddAttribute(17, "Width", "100%");
                            paper.CloseComponent();
                            paper.OpenComponent<MudSkeleton>(18);
                            paper.AddAttribute(19, "Width", "100%");
                            paper.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<MudPaper>(22);
            builder.AddAttribute(23, "Elevation", 1);
            builder.AddAttribute(24, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudTable<CompanyDto>>(25);
                paper.AddAttribute(26, "Hover", true);
                paper.AddAttribute(27, "Class", "table-head-bordered");
                paper.AddAttribute(28, "Elevation", 0);
                paper.AddAttribute(29, "RowsPerPage", 50);
                // Bound directly to the last successful response list.
                paper.AddAttribute(30, "Items", GetAllResponse);
                paper.AddAttribute(31, "Dense", true);
                paper.AddAttribute(32, "Striped", true);
                // Wrapped as a Func so MudTable receives the instance method as its Filter
                // parameter.
                paper.AddAttribute(33, "Filter", new Func<CompanyDto, bool>(FilterFunc));
                paper.AddAttribute(34, "ToolBarContent", (RenderFragment)(toolbar =>
                {
                    toolbar.OpenComponent<MudText>(35);
                    toolbar.AddAttribute(36, "Typo", Typo.h6);
                    toolbar.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, "Applications Pipeline")));
                    toolbar.CloseComponent();
                    toolbar.OpenComponent<MudSpacer>(40);
                    toolbar.CloseComponent();
                    toolbar.OpenComponent<MudTextField<string>>(42);
                    toolbar.AddAttribute(43, "Placeholder", "Search");
                    toolbar.AddAttribute(44, "Adornment", Adornment.Start);
                    toolbar.AddAttribute(45, "AdornmentIcon", Icons.Material.Filled.Search);
                    toolbar.AddAttribute(46, "IconSize", Size.Medium);
                    toolbar.AddAttribute(47, "Class", "mt-0");
                    toolbar.AddAttribute(48, "Value", SearchString);
                    // An EventCallback created with this component as its receiver re-renders the
                    // component after SearchString changes, which makes the table apply the filter
                    // again.
                    toolbar.AddAttribute(49, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SearchString = value));
                    toolbar.CloseComponent();
                }));
                paper.AddAttribute(50, "HeaderContent", (RenderFragment)(header =>
                {
                    // Header cells start four apart because AddHeaderCell uses its sequence number
                    // plus the next two.
                    AddHeaderCell(header, 51, "Company Name");
                    AddHeaderCell(header, 55, "Company Email");
                    AddHeaderCell(header, 59, "R.C No");
                    AddHeaderCell(header, 63, "Contact Person");
                    AddHeaderCell(header, 67, "C.E.O");
                    AddHeaderCell(header, 71, "Action");
                }));
                // The row template is a RenderFragment of CompanyDto, so each row's closure
                // receives that row's company as context.
                paper.AddAttribute(74, "RowTemplate", (RenderFragment<CompanyDto>)(context => row =>
                {
                    // Data cells start five apart because AddDataCell uses its sequence number
                    // through sequence + 3.
                    AddDataCell(row, 75, context.CompanyName);
                    AddDataCell(row, 80, context.Email);
                    AddDataCell(row, 85, context.RCNo);
                    AddDataCell(row, 90, context.ContactPerson);
                    AddDataCell(row, 95, context.CEOName);
                    // At most one of the three checks can match for a given AppStatus. Each gets
                    // its own 13-number block (99–111, 112–124, 125–137) because AddViewCell uses
                    // sequence through sequence + 12. Any other status leaves the Action column
                    // empty.
                    if (AppStatus == "awaiting")
                        AddViewCell(row, 99, context);
                    if (AppStatus == "confirmed")
                        AddViewCell(row, 112, context);
                    if (AppStatus == "approved")
                        AddViewCell(row, 125, context);
                }));
                // Shown by the table when the filtered item list is empty.
                paper.AddAttribute(138, "NoRecordsContent", (RenderFragment)(empty =>
                {
                    empty.OpenComponent<MudText>(139);
                    empty.AddAttribute(140, "ChildContent", (RenderFragment)(text => text.AddContent(141, "No Record")));
                    empty.CloseComponent();
                }));
                paper.AddAttribute(142, "PagerContent", (RenderFragment)(pager =>
                {
                    pager.OpenComponent<MudTablePager>(143);
                    pager.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses three sequence numbers: the MudTh itself, its ChildContent attribute, and the title
        /// text.
        /// </summary>
        private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string title)
        {
            builder.OpenComponent<MudTh>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 2, title)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses four sequence numbers, with an empty DataLabel on every cell.
        /// </summary>
        private static void AddDataCell(RenderTreeBuilder builder, int sequence, string value)
        {
            builder.OpenComponent<MudTd>(sequence);
            builder.AddAttribute(sequence + 1, "DataLabel", "");
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 3, value)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses thirteen sequence numbers (sequence through sequence + 12), so call sites must
        /// leave at least that gap before the next number.
        /// </summary>
        private void AddViewCell(RenderTreeBuilder builder, int sequence, CompanyDto context)
        {
            builder.OpenComponent<MudTd>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudTooltip>(sequence + 2);
                cell.AddAttribute(sequence + 3, "Text", "View Application");
                cell.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(tooltip =>
                {
                    tooltip.OpenComponent<MudButton>(sequence + 5);
                    // The lambda captures this row's CompanyDto, so the click navigates using that
                    // row's UId.
                    tooltip.AddAttribute(sequence + 6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewCompany(context.UId)));
                    tooltip.AddAttribute(sequence + 7, "Variant", Variant.Filled);
                    tooltip.AddAttribute(sequence + 8, "Size", Size.Small);
                    tooltip.AddAttribute(sequence + 9, "EndIcon", Icons.Material.Filled.KeyboardArrowRight);
                    tooltip.AddAttribute(sequence + 10, "Class", "mx-2");
                    tooltip.AddAttribute(sequence + 11, "ChildContent", (RenderFragment)(button => button.AddContent(sequence + 12, "View")));
                    tooltip.CloseComponent();
                }));
                cell.CloseComponent();
            }));
            builder.CloseComponent();
        }

    }
}
