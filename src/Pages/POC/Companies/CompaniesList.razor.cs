/*
 * Renders an admin list of company applications for the status named in the route, after checking
 * that the current user meets the authorization policy mapped to that status. Initialization sets
 * the breadcrumbs, caches the authentication state and loads prerequisite data whose States fill
 * the state filter. Each parameter set then authorizes the user and calls GetAll, which fetches
 * companies through AdminClient using the shared Query object. While loading is true, the
 * hand-written render tree shows only a skeleton; otherwise it shows the server-side validator,
 * the state select and a MudTable that filters rows client-side by SearchString. Changing the
 * state filter or deleting a company runs GetAll again.
 */
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Providers;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.Application.Shared;
using Taltelor.Application.Shared.Common;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Taltelor.Application.Shared.Company;
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Taltelor.FrontendResources;
using System.Linq;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies
{
    /// <summary>
    /// The Status segment is required by this template. Its value picks the authorization policy
    /// and the fetch filter, and it is shown uppercased in the table title.
    /// </summary>
    [Route("/admin/applications/{Status}")]
    public class CompaniesList : ComponentBase
    {
        [Parameter] public string Status { get; set; }
        /// <summary>
        /// Cascaded authentication state task. It is awaited during initialization, parameter
        /// handling and GetAll to read the current user's claims and roles.
        /// </summary>
        [CascadingParameter] private Task<AuthenticationState> authenticationStateTask { get; set; }
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IJSRuntime Js { get; set; }
        [Inject] private IAdminClient AdminClient { get; set; }
        [Inject] private AuthStateProvider _authStateProvider { get; set; }
        [Inject] private IAuthorizationService AuthorizationService { get; set; }
        /// <summary>
        /// Maps the route status to a policy name without regard to case, e.g. "Approved" becomes
        /// "approved" and then "ApprovedPolicy". Both "approved" and "inprogress" map to the same
        /// policy. Any other value, including an empty string, yields "Unsupported", which
        /// OnParametersSetAsync treats as a redirect. A null status throws at ToLowerInvariant.
        /// </summary>
        private string GetPolicyForStatus(string status)
        {
            var statusName = status.ToLowerInvariant();
            return statusName switch
            {
                "awaiting" => "AwaitingPolicy",
                "confirmed" => "ConfirmedPolicy",
                "approved" => "ApprovedPolicy",
                "rejected" => "RejectedPolicy",
                "certified" => "CertifiedPolicy",
                "inprogress" => "ApprovedPolicy",
                _ => "Unsupported",
            };
        }
        /// <summary>
        /// Only used through the null-conditional call in GetPreRequisiteForCompanies, so a null
        /// value is simply skipped there.
        /// </summary>
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        /// <summary>
        /// Text typed into the table's search box. FilterFunc reads it, and so does the highlighter
        /// on company names. A null or whitespace value shows every row.
        /// </summary>
        private string SearchString { get; set; }
        /// <summary>
        /// Selected state filter, copied into Query.State before each fetch. onStateChange sets it
        /// and onClearFilter resets it to null.
        /// </summary>
        private string State { get; set; }
        public string AppStatus { get; set; }
        private MudTable<CompanyDto> Table { get; set; }
        /// <summary>
        /// Reference captured from the ServerSideValidator component in BuildRenderTree, which
        /// receives ExceptionResult values from failed client calls. It is only assigned once the
        /// non-loading tree has rendered.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        /// <summary>
        /// Prerequisite data from AdminClient. Its States list fills the options of the state
        /// select.
        /// </summary>
        private CreatePreRequisiteResponse PreRequisiteResponse { get; set; }
        /// <summary>
        /// Rows bound to the table's Items. Each successful GetAll replaces the whole list.
        /// </summary>
        private List<CompanyDto> GetAllResponse { get; set; }
        /// <summary>
        /// Authentication state cached in OnInitializedAsync. It is read while rendering rows to
        /// decide whether the delete button appears.
        /// </summary>
        private AuthenticationState authState { get; set; }
        /// <summary>
        /// When true, BuildRenderTree returns after drawing a skeleton placeholder, so the
        /// validator, the filter and the table are not rendered.
        /// </summary>
        public Boolean loading { get; set; } = false;

        /// <summary>
        /// Runs once per component instance. ComponentBase waits for this task before calling
        /// OnParametersSetAsync, so authState and PreRequisiteResponse are in place before the
        /// first list fetch.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>
            {
                new BreadcrumbItem(Resource.Dashboard, href: "/", disabled: false),
                new BreadcrumbItem("Applications", href: "#", disabled: true),
            });

            // Cached for the role check in BuildRenderTree. Later parameter changes do not refresh
            // it.
            authState = await authenticationStateTask;
            await GetPreRequisiteForCompanies();

        }
        /// <summary>
        /// Runs on first load and whenever the route's Status changes while this component stays
        /// mounted, e.g. when navigating between two status pages. It gates access by policy,
        /// normalizes Status and reloads the list, in that order.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {

            var policyName = GetPolicyForStatus(Status);
            // An unknown status sends the user to the login page without forcing a full reload,
            // and the method stops before any fetch.
            if (policyName == "Unsupported")
            {
                NavigationManager.NavigateTo("/account/login", false, false);
                return;
            }

            var authState = await authenticationStateTask;
            var user = authState.User;

            // Evaluates the named policy against the current user's claims. A failed result also
            // redirects to login and skips the fetch.
            var authResult = await AuthorizationService.AuthorizeAsync(user, policyName);

            if (!authResult.Succeeded)
            {
                NavigationManager.NavigateTo("/account/login", false, false);
                return;
            }
            // Only this exact casing is rewritten. The spaced form is what the column checks in
            // BuildRenderTree compare against, so for "IN PROGRESS" the C.E.O column is left out.
            if (Status == "InProgress") Status = "IN PROGRESS";
            Status = Status == "" ? "all" : Status;
            // Query is shared with GetAll, which copies these same values again before sending.
            Query.AppStatus = Status;
            Query.State = State;
            await GetAll();
        }
        /// <summary>
        /// Loads prerequisite data once per instance. On success it stores the typed result; on
        /// failure it passes the ExceptionResult to both validators.
        /// </summary>
        public async Task GetPreRequisiteForCompanies()
        {

            var result = await AdminClient.GetPreRequisiteForCompanies();
            if (result.Success)
            {
                // The cast expects a successful response to wrap a SuccessResult of the
                // prerequisite type.
                var queryResult = result.Response as SuccessResult<CreatePreRequisiteResponse>;
                PreRequisiteResponse = queryResult.Result;
            }
            else
            {
                var exceptionResult = result.Response as ExceptionResult;
                EditContextServerSideValidator?.Validate(exceptionResult);
                ServerSideValidator.Validate(exceptionResult);
            }
            return;
        }

        /// <summary>
        /// Fetches the company list for the current Status and State. Users in the Approver role
        /// get GetAllCompaniesByUser and everyone else gets GetAllCompanies; both branches handle
        /// the response the same way. loading is set first, so a render during the await shows the
        /// skeleton.
        /// </summary>
        private async Task GetAll()
        {
            loading = true;
            Query.AppStatus = Status;
            Query.State = State;
            var authenticationState = await authenticationStateTask;
            var user = authenticationState.User;
            // The role is read from a freshly awaited state, not from the cached authState field.
            if (user.IsInRole("Approver"))
            {
                var response = await AdminClient.GetAllCompaniesByUser(Query);
                if (response.Success)
                {
                    var queryResult = response.Response as SuccessResult<List<CompanyDto>>;
                    GetAllResponse = queryResult.Result;
                    loading = false;
                    // Explicit re-render so the new rows replace the skeleton.
                    StateHasChanged();
                }
                else
                {
                    var exceptionResult = response.Response as ExceptionResult;
                    // On failure GetAllResponse keeps its previous rows and only loading is reset.
                    ServerSideValidator.Validate(exceptionResult);
                    loading = false;
                }
                return;
            }
            else
            {
                var response = await AdminClient.GetAllCompanies(Query);
                if (response.Success)
                {
                    var queryResult = response.Response as SuccessResult<List<CompanyDto>>;
                    GetAllResponse = queryResult.Result;
                    loading = false;
                    StateHasChanged();
                }
                else
                {
                    var exceptionResult = response.Response as ExceptionResult;
                    ServerSideValidator.Validate(exceptionResult);
                    loading = false;
                }
                return;
            }
        }

        /// <summary>
        /// Request object reused across calls. AppStatus and State are overwritten before each
        /// fetch, and its other members keep their defaults.
        /// </summary>
        private GetAllRecordInput Query { get; set; } = new GetAllRecordInput();

        /// <summary>
        /// Delegate handed to the table's Filter. It runs for each row on every render against the
        /// current SearchString.
        /// </summary>
        private bool FilterFunc(CompanyDto item) => FilterFuncDetail(item, SearchString);

        /// <summary>
        /// Returns true when the search text is blank, or when any of five fields contains it
        /// ignoring case. The fields are checked in order and the check stops at the first hit: for
        /// search "acme", a CompanyName of "Acme Ltd" matches on the first test. Each field that is
        /// reached must be non-null, since Contains is called on it directly.
        /// </summary>
        private bool FilterFuncDetail(CompanyDto item, string searchString)
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return true;
            if (item.CompanyName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            if (item.Email.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;

            if (item.RCNo.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;

            if (item.State.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;

            if (item.ContactPerson.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// Handler for the select's ValueChanged. A null value is ignored, which leaves the current
        /// filter and list unchanged; otherwise the state is stored and the list is fetched again.
        /// </summary>
        public async Task onStateChange(string state)
        {
            if (state != null)
            {
                this.State = state;
                await GetAll();
            }
        }

        /// <summary>
        /// Handler for the select's clear button. It drops the state filter and fetches the list
        /// again.
        /// </summary>
        public async Task onClearFilter()
        {
            this.State = null;
            await GetAll();
        }
        /// <summary>
        /// Navigates by the string UId, not by the numeric Id that deletion uses.
        /// </summary>
        private void ViewCompany(string companyId)
        {
            NavigationManager.NavigateTo($"/admin/companies/view/" + companyId, false, false);
        }
        private void Certificates(int companyId)
        {
            NavigationManager.NavigateTo($"/admin/certificates/{companyId}", false, false);
        }

        /// <summary>
        /// Shows a confirmation DialogModal with the delete prompt, button label and error color.
        /// If the dialog is not canceled, it deletes by Id, shows the server's message as a success
        /// snackbar and reloads the list. Failures go to ServerSideValidator and the list stays as
        /// it is.
        /// </summary>
        private async Task DeleteCompany(int id)
        {

            var parameters = new DialogParameters();
            parameters.Add("ContentText", Resource.Do_you_really_want_to_delete_this_record);
            parameters.Add("ButtonText", Resource.Delete);
            parameters.Add("Color", Color.Error);

            var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
            var dialog = DialogService.Show<DialogModal>(Resource.Delete, parameters, options);
            var result = await dialog.Result;

            // Nothing is sent to the server unless the user confirms.
            if (!result.Canceled)
            {
                var response = await AdminClient.DeleteCompany(id);
                if (response.Success)
                {
                    var queryResult = response.Response as SuccessResult<string>;
                    Snackbar.Add(queryResult.Result, Severity.Success);
                    await GetAll();
                }
                else
                {
                    var exceptionResult = response.Response as ExceptionResult;
                    ServerSideValidator.Validate(exceptionResult);
                }
            }

        }

        /// <summary>
        /// Builds the UI in code instead of Razor markup. Sequence numbers must stay fixed per call
        /// site so the renderer's diff can match frames across renders, which is why each
        /// conditional branch keeps its own numbers. There are two layouts: a skeleton while
        /// loading, and the full page otherwise.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (loading)
            {
                // Skeleton: one full-width grid item holding a 150px paper with three placeholder
                // bars.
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
                            paper.OpenComponent<MudSkeleton>(17);
                            paper.AddAttribute(18, "Width", "100%");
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
                // Returning here skips the validator, the filter and the table for this render.
                return;
            }

            builder.OpenComponent<ServerSideValidator>(22);
            // Stores the component instance in ServerSideValidator once it is created, so later
            // failures can be reported through it.
            builder.AddComponentReferenceCapture(23, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();

            builder.OpenComponent<MudPaper>(25);
            builder.AddAttribute(26, "Class", "mb-2");
            builder.AddAttribute(27, "Elevation", 0);
            builder.AddAttribute(28, "Outlined", true);
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudGrid>(30);
                paper.AddAttribute(31, "Class", "px-3 py-2");
                paper.AddAttribute(32, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(33);
                    grid.AddAttribute(34, "md", 4);
                    grid.AddAttribute(35, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudSelect<string>>(36);
                        item.AddAttribute(37, "Label", "select state");
                        item.AddAttribute(38, "Value", State);
                        item.AddAttribute(39, "Variant", Variant.Outlined);
                        item.AddAttribute(40, "Margin", Margin.Dense);
                        // The select does not write State back itself. onStateChange assigns it
                        // and fetches again, and the next render feeds it back as Value.
                        item.AddAttribute(41, "ValueChanged", EventCallback.Factory.Create<string>(this, onStateChange));
                        item.AddAttribute(42, "Clearable", true);
                        item.AddAttribute(43, "OnClearButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClearFilter));
                        item.AddAttribute(44, "AnchorOrigin", Origin.BottomCenter);
                        item.AddAttribute(45, "Placeholder", "");
                        item.AddAttribute(46, "ChildContent", (RenderFragment)(select =>
                        {
                            // When PreRequisiteResponse is null, the lifted comparison of null
                            // with 0 is false, so the select renders with no options. Distinct
                            // drops duplicate entries by the element type's equality before each
                            // state name becomes an option.
                            if (PreRequisiteResponse?.States.Count > 0)
                            {
                                foreach (var state in PreRequisiteResponse.States.Distinct())
                                {
                                    // All options share one sequence number inside the loop, as
                                    // repeated frames from one call site do.
                                    select.OpenComponent<MudSelectItem<string>>(47);
                                    select.AddAttribute(48, "Value", state.Name);
                                    select.AddAttribute(49, "ChildContent", (RenderFragment)(option => option.AddContent(50, state.Name)));
                                    select.CloseComponent();
                                }
                            }
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                paper.CloseComponent();
            }));
            builder.CloseComponent();

            // Table over GetAllResponse with 50 rows per page. Paging and search filtering happen
            // client-side on the loaded list.
            builder.OpenComponent<MudTable<CompanyDto>>(51);
            builder.AddAttribute(52, "Hover", true);
            builder.AddAttribute(53, "Class", "table-head-bordered");
            builder.AddAttribute(54, "Elevation", 0);
            builder.AddAttribute(55, "RowsPerPage", 50);
            builder.AddAttribute(56, "Items", GetAllResponse);
            builder.AddAttribute(57, "Dense", true);
            builder.AddAttribute(58, "Striped", true);
            // Evaluated again after a search keystroke updates SearchString and the component
            // re-renders.
            builder.AddAttribute(59, "Filter", new Func<CompanyDto, bool>(FilterFunc));
            builder.AddAttribute(60, "ToolBarContent", (RenderFragment)(toolbar =>
            {
                toolbar.OpenComponent<MudText>(61);
                toolbar.AddAttribute(62, "Typo", Typo.h6);
                toolbar.AddAttribute(63, "ChildContent", (RenderFragment)(title =>
                {
                    title.AddContent(64, "Applications ");
                    title.OpenElement(65, "span");
                    title.AddAttribute(66, "class", "text-primary");
                    title.AddContent(67, "(");
                    // Shows the normalized Status, e.g. "approved" becomes "(APPROVED)" and
                    // "InProgress" becomes "(IN PROGRESS)". Status must be non-null here.
                    title.AddContent(68, Status.ToUpper());
                    title.AddContent(69, ")");
                    title.CloseElement();
                }));
                toolbar.CloseComponent();
                toolbar.OpenComponent<MudSpacer>(71);
                toolbar.CloseComponent();
                toolbar.OpenComponent<MudTextField<string>>(73);
                toolbar.AddAttribute(74, "Placeholder", "Search");
                toolbar.AddAttribute(75, "Adornment", Adornment.Start);
                toolbar.AddAttribute(76, "AdornmentIcon", Icons.Material.Filled.Search);
                toolbar.AddAttribute(77, "IconSize", Size.Medium);
                toolbar.AddAttribute(78, "Class", "mt-0");
                toolbar.AddAttribute(79, "Value", SearchString);
                // Only stores the text. Because the EventCallback is bound to this component, it
                // triggers the re-render that applies the filter again.
                toolbar.AddAttribute(80, "ValueChanged", EventCallback.Factory.Create<string>(this, value => SearchString = value));
                toolbar.CloseComponent();
            }));
            builder.AddAttribute(81, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<MudTh>(82);
                header.AddAttribute(83, "ChildContent", (RenderFragment)(cell => cell.AddContent(84, "Company")));
                header.CloseComponent();
                header.OpenComponent<MudTh>(86);
                header.AddAttribute(87, "ChildContent", (RenderFragment)(cell => cell.AddContent(88, "Contact Person")));
                header.CloseComponent();
                // This check must match the one in RowTemplate so that header and cell counts line
                // up.
                if (Status != "IN PROGRESS")
                {
                    header.OpenComponent<MudTh>(89);
                    header.AddAttribute(90, "ChildContent", (RenderFragment)(cell => cell.AddContent(91, "C.E.O")));
                    header.CloseComponent();
                }
                header.OpenComponent<MudTh>(92);
                header.AddAttribute(93, "ChildContent", (RenderFragment)(cell => cell.AddContent(94, "Address")));
                header.CloseComponent();
                header.OpenComponent<MudTh>(96);
                header.AddAttribute(97, "ChildContent", (RenderFragment)(cell => cell.AddContent(98, "Options")));
                header.CloseComponent();
            }));
            // One row per company: identity and status chip, contact person, CEO details except on
            // in-progress lists, location, and actions.
            builder.AddAttribute(99, "RowTemplate", (RenderFragment<CompanyDto>)(context => row =>
            {
                row.OpenComponent<MudTd>(100);
                row.AddAttribute(101, "DataLabel", "");
                row.AddAttribute(102, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudIcon>(103);
                    cell.AddAttribute(104, "Size", Size.Small);
                    cell.AddAttribute(105, "Icon", Icons.Material.Filled.AccountBox);
                    cell.AddAttribute(106, "Class", "mud-text-secondary");
                    cell.CloseComponent();
                    cell.OpenComponent<MudHighlighter>(108);
                    cell.AddAttribute(109, "Text", context.CompanyName);
                    cell.AddAttribute(110, "Class", "mud-primary-text");
                    cell.AddAttribute(111, "Style", "background-color:transparent;font-weight:bold");
                    // Marks the current search text inside the company name.
                    cell.AddAttribute(112, "HighlightedText", SearchString);
                    cell.CloseComponent();
                    cell.AddMarkupContent(113, " <br>");
                    cell.OpenComponent<MudIcon>(114);
                    cell.AddAttribute(115, "Icon", Icons.Material.Filled.Email);
                    cell.AddAttribute(116, "Class", "mud-text-secondary");
                    cell.CloseComponent();
                    cell.AddContent(117, "  ");
                    cell.AddContent(118, context.Email);
                    cell.AddMarkupContent(119, " <br>");
                    cell.OpenComponent<MudIcon>(120);
                    cell.AddAttribute(121, "Icon", Icons.Material.Filled.Phone);
                    cell.AddAttribute(122, "Class", "mud-text-secondary");
                    cell.CloseComponent();
                    cell.AddContent(123, " ");
                    cell.AddContent(124, context.TelephoneNo);
                    cell.AddMarkupContent(125, " <br>");
                    cell.OpenElement(126, "strong");
                    cell.OpenComponent<MudChip<string>>(127);
                    cell.AddAttribute(128, "Size", Size.Small);
                    cell.AddAttribute(129, "Variant", Variant.Outlined);
                    // EnumParser maps ActiveStatus to both the chip color and its label.
                    cell.AddAttribute(130, "Color", EnumParser.GetCompanyStatusColor(context.ActiveStatus));
                    cell.AddAttribute(131, "ChildContent", (RenderFragment)(chip => chip.AddContent(132, EnumParser.GetCompanyStatusString(context.ActiveStatus))));
                    cell.CloseComponent();
                    cell.CloseElement();
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(134);
                row.AddAttribute(135, "DataLabel", "");
                row.AddAttribute(136, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudIcon>(137);
                    cell.AddAttribute(138, "Icon", Icons.Material.Filled.Person);
                    cell.AddAttribute(139, "Class", "mud-text-secondary");
                    cell.CloseComponent();
                    cell.AddContent(140, " ");
                    cell.AddContent(141, context.ContactPerson);
                    cell.AddMarkupContent(142, " <br>");
                    cell.OpenComponent<MudIcon>(143);
                    cell.AddAttribute(144, "Icon", Icons.Material.Filled.PhoneAndroid);
                    cell.AddAttribute(145, "Class", "mud-text-secondary");
                    cell.CloseComponent();
                    cell.AddContent(146, "  ");
                    cell.AddContent(147, context.ContactMobileNo);
                }));
                row.CloseComponent();

                // Same condition as the header, so the CEO cell is dropped exactly when its column
                // is.
                if (Status != "IN PROGRESS")
                {
                    row.OpenComponent<MudTd>(148);
                    row.AddAttribute(149, "DataLabel", "");
                    row.AddAttribute(150, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.OpenComponent<MudIcon>(151);
                        cell.AddAttribute(152, "Icon", Icons.Material.Filled.Person);
                        cell.AddAttribute(153, "Class", "mud-text-secondary");
                        cell.CloseComponent();
                        cell.AddContent(154, " ");
                        cell.AddContent(155, context.CEOName);
                        cell.AddMarkupContent(156, " <br>");
                        cell.OpenComponent<MudIcon>(157);
                        cell.AddAttribute(158, "Icon", Icons.Material.Filled.Email);
                        cell.AddAttribute(159, "Class", "mud-text-secondary");
                        cell.CloseComponent();
                        cell.AddContent(160, "  ");
                        cell.AddContent(161, context.CEOEmail);
                        cell.AddMarkupContent(162, " <br>");
                        cell.OpenComponent<MudIcon>(163);
                        cell.AddAttribute(164, "Icon", Icons.Material.Filled.PhoneAndroid);
                        cell.AddAttribute(165, "Class", "mud-text-secondary");
                        cell.CloseComponent();
                        cell.AddContent(166, " ");
                        cell.AddContent(167, context.CEOMobileNo);
                    }));
                    row.CloseComponent();
                }

                row.OpenComponent<MudTd>(168);
                row.AddAttribute(169, "DataLabel", "");
                row.AddAttribute(170, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudIcon>(171);
                    cell.AddAttribute(172, "Icon", Icons.Material.Filled.LocationCity);
                    cell.AddAttribute(173, "Class", "mud-text-secondary");
                    cell.CloseComponent();
                    cell.AddContent(174, " ");
                    cell.AddContent(175, context.State);
                    cell.AddMarkupContent(176, " <br>");
                    cell.OpenComponent<MudIcon>(177);
                    cell.AddAttribute(178, "Icon", Icons.Material.Filled.Flag);
                    cell.AddAttribute(179, "Class", "mud-text-secondary");
                    cell.CloseComponent();
                    cell.AddContent(180, "  ");
                    cell.AddContent(181, context.ContactNationality);
                }));
                row.CloseComponent();

                row.OpenComponent<MudTd>(183);
                row.AddAttribute(184, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.OpenComponent<MudTooltip>(185);
                    cell.AddAttribute(186, "Text", "view detail");
                    cell.AddAttribute(187, "ChildContent", (RenderFragment)(tooltip =>
                    {
                        tooltip.OpenComponent<MudButton>(188);
                        // The lambda captures this row's context, so each button opens its own
                        // company.
                        tooltip.AddAttribute(189, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewCompany(context.UId)));
                        tooltip.AddAttribute(190, "Variant", Variant.Filled);
                        tooltip.AddAttribute(191, "Size", Size.Small);
                        tooltip.AddAttribute(192, "EndIcon", Icons.Material.Filled.KeyboardArrowRight);
                        tooltip.AddAttribute(193, "Class", "mx-2");
                        tooltip.AddAttribute(194, "ChildContent", (RenderFragment)(button => button.AddContent(195, "View")));
                        tooltip.CloseComponent();
                    }));
                    cell.CloseComponent();
                    // Delete appears only for Admin or Super-Admin, read from the authState cached
                    // at initialization.
                    if (authState.User.IsInRole("Admin") || authState.User.IsInRole("Super-Admin"))
                    {
                        cell.OpenComponent<MudTooltip>(196);
                        cell.AddAttribute(197, "Text", "Delete");
                        cell.AddAttribute(198, "ChildContent", (RenderFragment)(tooltip =>
                        {
                            tooltip.OpenComponent<MudIconButton>(199);
                            tooltip.AddAttribute(200, "Variant", Variant.Filled);
                            tooltip.AddAttribute(201, "Icon", Icons.Material.Filled.Delete);
                            tooltip.AddAttribute(202, "Size", Size.Small);
                            tooltip.AddAttribute(203, "Color", Color.Error);
                            // Captures the row's numeric Id for DeleteCompany.
                            tooltip.AddAttribute(204, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteCompany(context.Id)));
                            tooltip.CloseComponent();
                        }));
                        cell.CloseComponent();
                    }
                }));
                row.CloseComponent();
            }));
            // Content the table shows when no rows remain to display.
            builder.AddAttribute(205, "NoRecordsContent", (RenderFragment)(empty =>
            {
                empty.OpenComponent<MudText>(206);
                empty.AddAttribute(207, "ChildContent", (RenderFragment)(text => text.AddContent(208, "Not found")));
                empty.CloseComponent();
            }));
            // The pager pages the filtered rows by RowsPerPage.
            builder.AddAttribute(209, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(210);
                pager.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
