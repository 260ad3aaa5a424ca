/*
 * Shows the admin dashboard's company list as a searchable, paged MudBlazor table, built in code
 * in BuildRenderTree. On initialization the component awaits the cascaded authentication state.
 * GetAll then loads companies from IAdminClient into GetAllResponse, and the loading flag swaps
 * the table for a skeleton placeholder while that load runs. Failed calls are passed to the
 * ServerSideValidator child, whose reference is captured when the render tree is built. Assignment
 * and status changes each need a confirmation dialog before the client is called, and each success
 * shows the server's message in a snackbar.
 */
using Taltelor.Application.Shared.Common;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Enums;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.DashboardIndex.Component
{
    /// <summary>
    /// Only users in at least one of these four roles can reach the component; the View menu item
    /// below is further limited to Approver.
    /// </summary>
    [Authorize(Roles = "Admin,Approver,FPIs,Validator")]
    public class Companies : ComponentBase
    {
        /// <summary>
        /// Supplied by an ancestor that cascades the authentication state; awaited once in
        /// OnInitializedAsync and its result kept in authState.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> authenticationState { get; set; }
        private AuthenticationState authState { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IJSRuntime Js { get; set; }
        [Inject] private IAdminClient AdminClient { get; set; }
        private string SearchString { get; set; }
        public string AppStatus { get; set; }
        private MudTable<CompanyDto> Table { get; set; }
        /// <summary>
        /// Assigned by the component reference capture at the top of BuildRenderTree, so it stays
        /// null until the component has rendered at least once.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        /// <summary>
        /// Bound to the table's Items; replaced as a whole on each successful GetAll and left as it
        /// was when a load fails.
        /// </summary>
        private List<CompanyDto> GetAllResponse { get; set; }
        /// <summary>
        /// True while GetAll awaits the client; while it is set, BuildRenderTree shows the skeleton
        /// instead of the table.
        /// </summary>
        public bool loading { get; set; }
        /// <summary>
        /// One instance is reused across loads; GetAll sets ForAdminDashboard to 1 before every
        /// request.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();
        protected override async Task OnInitializedAsync()
        {
            // Stored so the action menu can check roles synchronously during rendering, where the
            // task cannot be awaited.
            authState = await authenticationState;
            await GetAll();
        }
        private async Task GetAll()
        {
            // Any render that happens during the awaited call shows the skeleton; the flag is
            // cleared again on both the success and failure paths.
            loading = true;
            Query.ForAdminDashboard = 1;

            var response = await AdminClient.GetAllCompanies(Query);

            if (response.Success)
            {
                // A successful response is expected to wrap the company list in a SuccessResult;
                // the as-cast yields null for any other type.
                SuccessResult<List<CompanyDto>> successResult = response.Response as SuccessResult<List<CompanyDto>>;

                GetAllResponse = successResult.Result;
            }
            else
            {
                // The failure is passed as an ExceptionResult for the validator child to show, and
                // GetAllResponse keeps its previous rows.
                ExceptionResult exceptionResult = response.Response as ExceptionResult;
                ServerSideValidator.Validate(exceptionResult);
            }
            loading = false;
        }
        /// <summary>
        /// Given to MudTable as its Filter; the table calls it for each item with the current
        /// SearchString.
        /// </summary>
        private bool FilterFunc(CompanyDto item) => FilterFuncDetail(item, SearchString);


        /// <summary>
        /// Matches when searchString is a case-insensitive substring of any of eight text fields,
        /// checked in order and stopping at the first hit. A null or whitespace search matches
        /// every item. A null field is skipped because ?. yields null and null == true is false.
        /// For example, searching "ltd" matches a company named "Acme LTD" at the first check.
        /// </summary>
        private bool FilterFuncDetail(CompanyDto item, string searchString)
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return true;
            if (item.CompanyName?.Contains(searchString, System.StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.Email?.Contains(searchString, System.StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.RCNo?.Contains(searchString, System.StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.CEOName?.Contains(searchString, System.StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.State?.Contains(searchString, System.StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.ContactPerson?.Contains(searchString, System.StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.WebsiteAddress?.Contains(searchString, System.StringComparison.OrdinalIgnoreCase) == true)
                return true;
            if (item.TelephoneNo?.Contains(searchString, System.StringComparison.OrdinalIgnoreCase) == true)
                return true;
            return false;
        }

        /// <summary>
        /// Navigates within the app, since forceLoad is false, to the certificates route for the
        /// numeric company id.
        /// </summary>
        private void Certificates(int companyId)
        {
            NavigationManager.NavigateTo($"/admin/certificates/{companyId}", false);
        }
        /// <summary>
        /// Puts the company's string UId, not a numeric id, into the view route; the View menu item
        /// calls it.
        /// </summary>
        private void ViewCompany(string companyId)
        {
            NavigationManager.NavigateTo("/admin/companies/view/" + companyId, false);
        }
        /// <summary>
        /// Asks for confirmation, and only if the dialog is not canceled asks the server to assign
        /// the record with this id. On success the server's message is shown and the list is
        /// reloaded through GetAll, so the table reflects the change.
        /// </summary>
        private async Task AssignApplication(int id)
        {
            // MudBlazor matches these keys by name to DialogModal's parameters, so they must keep
            // the same names as those parameters.
            var parameters = new DialogParameters();
            parameters.Add("ContentText", "Are you sure you want to assign this record?");
            parameters.Add("ButtonText", "Assign");
            parameters.Add("Color", Color.Primary);


            var options = new DialogOptions()
            {
                CloseButton = true,
                MaxWidth = MaxWidth.ExtraSmall
            };

            var dialog = DialogService.Show<DialogModal>("Assign Application", parameters, options);
            var result = await dialog.Result;

            // A dismissed or canceled dialog sends nothing to the server.
            if (!result.Canceled)
            {
                var response = await AdminClient.AssignApplication(id);
                if (response.Success)
                {
                    SuccessResult<string> successResult = response.Response as SuccessResult<string>;
                    Snackbar.Add(successResult.Result, Severity.Success);
                    await GetAll();
                }
                else
                {
                    ExceptionResult exceptionResult = response.Response as ExceptionResult;
                    ServerSideValidator.Validate(exceptionResult);
                }

            }
        }
        /// <summary>
        /// Confirms, then sends activeStatus for companyId with an empty string as the third
        /// argument. On success it navigates to /dashboard rather than reloading this list.
        /// </summary>
        private async Task UpdateActiveStatus(int activeStatus, int companyId)
        {
            var _status = "";
            // The verb is "reject" only when activeStatus equals CompanyStatus.Rejected, giving
            // "Are you sure you want to reject this record ?"; every other value reads "approve".
            if (activeStatus == (int)CompanyStatus.Rejected)
            {
                _status = "reject";
            }
            else
            {
                _status = "approve";
            }
            var parameters = new DialogParameters();
            parameters.Add("ContentText", "Are you sure you want to " + _status.ToString() + " this record ?");
            parameters.Add("ButtonText", "Submit");
            parameters.Add("Color", Color.Primary);

            var options = new DialogOptions()
            {
                CloseButton = true,
                MaxWidth = MaxWidth.ExtraSmall
            };

            var dialog = DialogService.Show<DialogModal>("Update Application", parameters, options);
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                var response = await AdminClient.UpdateActiveStatus(activeStatus, companyId, "");
                if (response.Success)
                {
                    SuccessResult<string> successResult = response.Response as SuccessResult<string>;
                    Snackbar.Add(successResult.Result, Severity.Success);
                    NavigationManager.NavigateTo("/dashboard", false);
                }
                else
                {
                    ExceptionResult exceptionResult = response.Response as ExceptionResult;
                    ServerSideValidator.Validate(exceptionResult);
                }
            }
        }

        /// <summary>
        /// Sequence numbers are fixed per source position so the renderer can diff consistently
        /// between renders. AddHeader and AddCell take a base sequence and use the numbers that
        /// follow it, so the gaps between their base values must be kept when columns are added.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Rendered in both states so the validator reference stays captured while the loading
            // flag toggles.
            builder.OpenComponent<ServerSideValidator>(0);
            builder.AddComponentReferenceCapture(1, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            if (loading)
            {
                // Loading placeholder: one grid item spanning 12 columns at every breakpoint,
                // holding a 150px paper with three full-width skeleton bars.
                builder.OpenComponent<MudGrid>(2);
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(4);
                    grid.AddAttribute(5, "xs", 12);
                    grid.AddAttribute(6, "sm", 12);
                    grid.AddAttribute(7, "md", 12);
                    grid.AddAttribute(8, "lg", 12);
                    grid.AddAttribute(9, "Class", "px-2");
                    grid.AddAttribute(10, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudPaper>(11);
                        item.AddAttribute(12, "Elevation", 1);
                        item.AddAttribute(13, "Class", "rounded-0 pa-5");
                        item.AddAttribute(14, "Style", "height:150px");
                        item.AddAttribute(15, "ChildContent", (RenderFragment)(paper =>
                        {
                            paper.OpenComponent<MudSkeleton>(16);
                            paper.AddAttribute(17, "Width", "100%");
                            paper.CloseComponent();
                            paper.OpenComponent<MudSkeleton>(18);
                            paper.AddAttribute(19, "Width", "100%");
                            paper.CloseComponent();
                            paper.OpenComponent<MudSkeleton>(20);
                            paper.AddAttribute(21, "Width", "100%");
                            paper.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudPaper>(22);
                builder.AddAttribute(23, "Elevation", 1);
                builder.AddAttribute(24, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudTable<CompanyDto>>(25);
                    paper.AddAttribute(26, "Hover", true);
                    paper.AddAttribute(27, "Class", "table-head-bordered");
                    paper.AddAttribute(28, "Elevation", 0);
                    // Filtering and paging run in the table over the whole GetAllResponse list, 50
                    // rows to a page.
                    paper.AddAttribute(29, "RowsPerPage", 50);
                    paper.AddAttribute(30, "Items", GetAllResponse);
                    paper.AddAttribute(31, "Dense", true);
                    paper.AddAttribute(32, "Bordered", true);
                    paper.AddAttribute(33, "Filter", new Func<CompanyDto, bool>(FilterFunc));
                    paper.AddAttribute(34, "ToolBarContent", (RenderFragment)(toolbar =>
                    {
                        toolbar.OpenComponent<MudText>(35);
                        toolbar.AddAttribute(36, "Typo", Typo.h6);
                        toolbar.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, "Applications Pipeline")));
                        toolbar.CloseComponent();
                        toolbar.OpenComponent<MudSpacer>(39);
                        toolbar.CloseComponent();
                        toolbar.OpenComponent<MudTextField<string>>(40);
                        toolbar.AddAttribute(41, "Placeholder", "Search");
                        toolbar.AddAttribute(42, "Adornment", Adornment.Start);
                        toolbar.AddAttribute(43, "AdornmentIcon", Icons.Material.Filled.Search);
                        toolbar.AddAttribute(44, "IconSize", Size.Medium);
                        toolbar.AddAttribute(45, "Class", "mt-0");
                        // Binding done by hand: typing sets SearchString through the callback. The
                        // re-render that follows passes the new value back to the field, and the
                        // table runs FilterFunc again.
                        toolbar.AddAttribute(46, "Value", SearchString);
                        toolbar.AddAttribute(47, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SearchString = value));
                        toolbar.CloseComponent();
                    }));
                    paper.AddAttribute(48, "HeaderContent", (RenderFragment)(header =>
                    {
                        // Each AddHeader call uses three sequence numbers, hence steps of 3 from
                        // 49; the last header uses 67 to 69, and RowTemplate starts at 70.
                        AddHeader(header, 49, "Company Name");
                        AddHeader(header, 52, "Company Email");
                        AddHeader(header, 55, "R.C No");
                        AddHeader(header, 58, "Contact Person");
                        AddHeader(header, 61, "C.E.O");
                        AddHeader(header, 64, "Status");
                        AddHeader(header, 67, "Action");
                    }));
                    // The table invokes this template once per visible row, passing that row's
                    // company.
                    paper.AddAttribute(70, "RowTemplate", (RenderFragment<CompanyDto>)(company => row =>
                    {
                        // Each AddCell call uses four sequence numbers, so the bases step by 4
                        // from 71; the last cell uses 87 to 90, and the status cell starts at 91.
                        AddCell(row, 71, company.CompanyName);
                        AddCell(row, 75, company.Email);
                        AddCell(row, 79, company.RCNo);
                        AddCell(row, 83, company.ContactPerson);
                        AddCell(row, 87, company.CEOName);

                        row.OpenComponent<MudTd>(91);
                        row.AddAttribute(92, "DataLabel", "");
                        row.AddAttribute(93, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenElement(94, "strong");
                            cell.OpenComponent<MudChip<string>>(95);
                            cell.AddAttribute(96, "Size", Size.Small);
                            cell.AddAttribute(97, "Variant", Variant.Outlined);
                            // Chip color and label both come from EnumParser, mapped from the
                            // company's ActiveStatus.
                            cell.AddAttribute(98, "Color", EnumParser.GetCompanyStatusColor(company.ActiveStatus));
                            cell.AddAttribute(99, "ChildContent", (RenderFragment)(chip => chip.AddContent(100, EnumParser.GetCompanyStatusString(company.ActiveStatus))));
                            cell.CloseComponent();
                            cell.CloseElement();
                        }));
                        row.CloseComponent();

                        row.OpenComponent<MudTd>(101);
                        row.AddAttribute(102, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenComponent<MudMenu>(103);
                            cell.AddAttribute(104, "Icon", Icons.Material.Filled.MoreVert);
                            cell.AddAttribute(105, "Dense", true);
                            cell.AddAttribute(106, "AnchorOrigin", Origin.BottomCenter);
                            cell.AddAttribute(107, "ChildContent", (RenderFragment)(menu =>
                            {
                                // Only Approvers get the View item; for other roles the menu opens
                                // empty.
                                if (authState.User.IsInRole("Approver"))
                                {
                                    menu.OpenComponent<MudMenuItem>(108);
                                    // The lambda captures this row's company, so each item
                                    // navigates with its own UId.
                                    menu.AddAttribute(109, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewCompany(company.UId)));
                                    menu.AddAttribute(110, "Icon", Icons.Material.Filled.DonutLarge);
                                    menu.AddAttribute(111, "ChildContent", (RenderFragment)(menuItem => menuItem.AddContent(112, "View")));
                                    menu.CloseComponent();
                                }
                            }));
                            cell.CloseComponent();
                        }));
                        row.CloseComponent();
                    }));
                    // The pager takes its paging state from the enclosing table, so it needs no
                    // attributes here.
                    paper.AddAttribute(113, "PagerContent", (RenderFragment)(pager =>
                    {
                        pager.OpenComponent<MudTablePager>(114);
                        pager.CloseComponent();
                    }));
                    paper.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Emits one header cell showing title, using sequence, sequence + 1 and sequence + 2.
        /// </summary>
        private static void AddHeader(RenderTreeBuilder builder, int sequence, string title)
        {
            builder.OpenComponent<MudTh>(sequence);
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(header => header.AddContent(sequence + 2, title)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits one body cell with an empty DataLabel that shows value as text, using sequence
        /// through sequence + 3.
        /// </summary>
        private static void AddCell(RenderTreeBuilder builder, int sequence, string value)
        {
            builder.OpenComponent<MudTd>(sequence);
            builder.AddAttribute(sequence + 1, "DataLabel", "");
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(cell => cell.AddContent(sequence + 3, value)));
            builder.CloseComponent();
        }
    }
}
