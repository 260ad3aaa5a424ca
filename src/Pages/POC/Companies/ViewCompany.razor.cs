/*
 * Loads one company's application by the route id and renders a two-column admin view: a profile
 * card with role-gated workflow buttons on the left, and the tab chosen from that card on the
 * right. OnInitializedAsync sets the breadcrumb trail, fetches the company through AdminClient,
 * then reads the roles and claims the render code depends on. Until the fetch returns,
 * BuildRenderTree draws a skeleton placeholder. After that it draws the loaded view. Confirm,
 * approve and reject each open a MudBlazor dialog, send the new status to the server, and navigate
 * to the matching applications list on success. Server errors go to the captured
 * ServerSideValidator component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Enums;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.Application.Shared.Company;
using Taltelor.EnterpriseBlazor.Pages.POC.Companies.Componenets;
using Taltelor.EnterpriseBlazor.Pages.POC.Remarks;
using Taltelor.EnterpriseBlazor.Pages.POC.Remarks.Component;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Companies
{
    /// <summary>
    /// Only users in at least one of these four roles can reach the page; which buttons they see is
    /// narrowed further by the IsInRole checks in RenderCompanyActions.
    /// </summary>
    [Microsoft.AspNetCore.Authorization.Authorize(Roles = "Admin,Approver,Validator,FPIs")]
    [Route("/admin/companies/view/{companyId}")]
    public class ViewCompany : ComponentBase
    {
        #region Dependenies

        /// <summary>
        /// Route value from the "{companyId}" segment, kept as a string and passed as-is to
        /// AdminClient.GetCompanyForView; the workflow methods take their own int companyId
        /// parameter, which shadows this property inside them.
        /// </summary>
        [Parameter] public string companyId { get; set; }

        /// <summary>
        /// Cascaded from an authentication state provider higher in the tree; it is awaited several
        /// times in OnInitializedAsync, and awaiting an already completed task just returns the
        /// same state.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        /// <summary>
        /// Resolved copy of the authentication state, kept so the synchronous render methods can
        /// call IsInRole without awaiting.
        /// </summary>
        private AuthenticationState authStateForRole { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IAdminClient AdminClient { get; set; }

        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }
        #endregion

        #region Properties     
        /// <summary>
        /// Set from the "AvatarUri" claim of the signed-in user; the company card's avatar comes
        /// from CompanyDto.AvatarUri instead.
        /// </summary>
        public string? avatarUri { get; set; }
        /// <summary>
        /// Starts as an empty instance and is replaced by the server result; the render methods
        /// dereference CompanyDto on it only once loading is false.
        /// </summary>
        private CompanyViewDto CompanyViewDto { get; set; } = new();
        /// <summary>
        /// Filled by the component reference capture in BuildRenderTree, so it has a value only
        /// after the first render has run.
        /// </summary>
        private ServerSideValidator ServerSideValidator { get; set; }
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        /// <summary>
        /// Chooses between the skeleton and the company view in BuildRenderTree; GetCompanyForView
        /// clears it on both success and failure, and it stays true when companyId is null because
        /// no fetch is made.
        /// </summary>
        public bool loading = true;
        /// <summary>
        /// Raised while a status request is in flight: it disables the workflow buttons and shows
        /// the indeterminate progress bar under them.
        /// </summary>
        private bool SubmitButtonDisabled { get; set; }
        /// <summary>
        /// Taken from the standard name-identifier claim of the signed-in user.
        /// </summary>
        public string currentUserId;
        /// <summary>
        /// Highlight state of the tab list, typed object because MudList&lt;object&gt; binds
        /// SelectedValue as object; it starts at 1 to match selectedSection, so "Profile" is both
        /// highlighted and shown on first load.
        /// </summary>
        private object selectedTab = 1;
        #endregion

        #region ComponentLifecycleMethods
        /// <summary>
        /// Blazor renders once when this method first yields, which shows the skeleton because
        /// loading is still true, and again when it completes. By then authStateForRole is
        /// assigned, so the IsInRole calls in the loaded view have a state to read. Keep the role
        /// assignment inside this method for that reason.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // The last item is passed true as its third argument and points at "#", so the current
            // page appears as an inactive final crumb. Both earlier crumbs lead to the
            // all-applications list.
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>(){
                new BreadcrumbItem("Applications", href: "/admin/applications/all"),
                new BreadcrumbItem("Back", href: "/admin/applications/all"),
                new BreadcrumbItem("View", href: "#", true)
            });
            // With no id there is nothing to fetch, so loading is never cleared and only the
            // skeleton renders.
            if (companyId != null)
            {
                await GetCompanyForView();
            }
            authStateForRole = await AuthenticationState;

            // The same cascaded task is awaited again; the avatar and user id claims are read from
            // this one state.
            var authState = await AuthenticationState;
            avatarUri = authState.User.Claims.FirstOrDefault(c => c.Type == "AvatarUri").Value;
            currentUserId = (await AuthenticationState).User.Claims.FirstOrDefault(c => c.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier").Value;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Calls the admin API and unwraps its envelope: on Success, Response is cast to
        /// SuccessResult&lt;CompanyViewDto&gt; and its Result becomes the page model. Otherwise
        /// Response is cast to ExceptionResult and handed to the validator component for display.
        /// Either way loading is cleared.
        /// </summary>
        private async Task GetCompanyForView()
        {
            var result = await AdminClient.GetCompanyForView(companyId);
            if (result.Success)
            {
                // The "as" cast yields null when Response has a different runtime type, and the
                // "?." then leaves CompanyViewDto null rather than throwing here.
                var data = result.Response as SuccessResult<CompanyViewDto>;
                CompanyViewDto = data?.Result;
                loading = false;
            }
            else
            {
                var data = result.Response as ExceptionResult;
                ServerSideValidator.Validate(data);
                loading = false;
            }
        }
        /// <summary>
        /// Runs for an Admin while the company is Awaiting, after a confirmation dialog; cancelling
        /// does nothing. Confirming sends CompanyStatus.Confirmed for the given id and, on success,
        /// shows the server's message and moves to the confirmed-applications list.
        /// </summary>
        private async Task ConfirmCompanyByAdmin(int companyId)
        {
            var parameters = new DialogParameters();
            parameters.Add("ContentText", "Are you sure you want to confirm this record ?");
            parameters.Add("ButtonText", "Submit");
            parameters.Add("Color", Color.Primary);
            // Same compact dialog settings as the approve and reject prompts: a close button and
            // extra-small maximum width.
            var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
            var dialog = DialogService.Show<DialogModal>("Confirm Application", parameters, options);
            // Suspends until the user closes the dialog; the close button counts as a cancel.
            var result = await dialog.Result;
            if (!result.Canceled)
            {
                // StateHasChanged forces a render before the server call is awaited, so the
                // buttons show as disabled and the progress bar appears during the request rather
                // than after it.
                SubmitButtonDisabled = true;
                StateHasChanged();
                // The status is sent as the enum's integer value, and the id comes from the method
                // parameter, not from the route string.
                var resultCompany = await AdminClient.ConfirmCompanyByAdmin((int)CompanyStatus.Confirmed, companyId);
                if (resultCompany.Success)
                {
                    var data = resultCompany.Response as SuccessResult<string>;
                    Snackbar.Add(data.Result, Severity.Success);
                    // The second argument false means a client-side navigation without forcing a
                    // full page reload.
                    NavigationManager.NavigateTo("/admin/applications/confirmed", false);
                }
                else
                {
                    var data = resultCompany.Response as ExceptionResult;
                    ServerSideValidator.Validate(data);
                }
                // Reset on both outcomes; after a successful navigation the value matters only if
                // this component instance is still showing.
                SubmitButtonDisabled = false;
            }
        }

        /// <summary>
        /// Builds a certificates route from the company name and id, escaping the name so spaces or
        /// slashes cannot break the path; for example "A &amp; B" with id 7 becomes
        /// "/admin/A%20%26%20B/certificates/7".
        /// </summary>
        private void ViewCertificates(int companyId, string companyName)
        {
            NavigationManager.NavigateTo($"/admin/{Uri.EscapeDataString(companyName)}/certificates/{companyId}", false);
        }
        //this menthod using for two status 2 is reject and 4 is approve
        private async Task UpdateActiveStatus(int activeStatus, int companyId)
        {

            // The Reject button passes the literal 2 to select this branch, and the value sent to
            // the server is then replaced with CompanyStatus.Rejected.
            if (activeStatus == 2)
            {
                CompanyStatus _status = (CompanyStatus)activeStatus;
                var parameters = new DialogParameters();
                parameters.Add("ContentText", "Are you sure you want to reject?");
                parameters.Add("ButtonText", "Reject");
                parameters.Add("Color", Color.Primary);
                // The remark dialog receives the company id in addition to the usual text, button
                // and colour parameters.
                parameters.Add("companyId", companyId);
                var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
                // DialogModelForRemark is used instead of the plain DialogModal, so the dialog
                // result carries data that becomes the rejection remark.
                var dialog = DialogService.Show<DialogModelForRemark>("Reject", parameters, options);
                var result = await dialog.Result;
                if (!result.Canceled)
                {
                    SubmitButtonDisabled = true;
                    StateHasChanged();
                    activeStatus = (int)CompanyStatus.Rejected;
                    // result.Data holds the remark entered in the dialog; ToString() turns it into
                    // the text argument of the status update.
                    var resultCompany = await AdminClient.UpdateActiveStatus(activeStatus, companyId, result.Data.ToString());
                    if (resultCompany.Success)
                    {
                        var data = resultCompany.Response as SuccessResult<string>;
                        Snackbar.Add(data.Result, Severity.Success);
                        // On success the user lands on the rejected-applications list; on failure
                        // the page stays put and the error goes through the validator.
                        NavigationManager.NavigateTo("/admin/applications/rejected", false);
                        SubmitButtonDisabled = false;
                    }
                    else
                    {
                        var data = resultCompany.Response as ExceptionResult;
                        ServerSideValidator.Validate(data);
                        SubmitButtonDisabled = false;
                    }
                }
            }
            // This check reads activeStatus after the reject branch may have reassigned it, so the
            // approve dialog opens only when the caller passed CompanyStatus.Approved.
            if (activeStatus == (int)CompanyStatus.Approved)
            {
                CompanyStatus _status = (CompanyStatus)activeStatus;
                var parameters = new DialogParameters();
                parameters.Add("ContentText", "Are you sure you want to approve?");
                parameters.Add("ButtonText", "Approve");
                parameters.Add("Color", Color.Primary);
                var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.ExtraSmall };
                // Approval uses the plain confirmation dialog, so no remark is collected.
                var dialog = DialogService.Show<DialogModal>("Approve", parameters, options);
                var result = await dialog.Result;
                if (!result.Canceled)
                {
                    SubmitButtonDisabled = true;
                    StateHasChanged();
                    // An empty string goes in the remark slot, because only rejection collects a
                    // remark.
                    var resultCompany = await AdminClient.UpdateActiveStatus(activeStatus, companyId, "");

                    if (resultCompany.Success)
                    {
                        var data = resultCompany.Response as SuccessResult<string>;
                        Snackbar.Add(data.Result, Severity.Success);
                        NavigationManager.NavigateTo("/admin/applications/approved", false);
                        SubmitButtonDisabled = false;
                    }
                    else
                    {
                        var data = resultCompany.Response as ExceptionResult;
                        ServerSideValidator.Validate(data);
                        SubmitButtonDisabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Chooses which detail component RenderSelectedSection shows. It is changed only by clicks
        /// on tab items, separately from selectedTab, which drives the list highlight.
        /// </summary>
        public int selectedSection { get; set; } = 1;
        /// <summary>
        /// Assigning inside an EventCallback created with this component as receiver is enough:
        /// Blazor re-renders the component after the callback, so the right column switches without
        /// an explicit StateHasChanged.
        /// </summary>
        private void SelectSection(int section)
        {
            selectedSection = section;
        }

        #endregion

        #region Rendering
        /// <summary>
        /// The validator is always rendered first, whatever the loading state, so its reference
        /// capture fills the ServerSideValidator property for the methods that report errors. The
        /// two MudGrid branches use distinct sequence numbers (2 and 82), so when loading flips the
        /// diff treats them as different frames and replaces the skeleton rather than patching it.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ServerSideValidator>(0);
            // The capture callback runs when the component instance is created and stores it for
            // later Validate calls.
            builder.AddComponentReferenceCapture(1, reference => ServerSideValidator = (ServerSideValidator)reference);
            builder.CloseComponent();
            if (loading)
            {
                builder.OpenComponent<MudGrid>(2);
                builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderLoadingSkeleton);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<MudGrid>(82);
                builder.AddAttribute(83, "ChildContent", (RenderFragment)RenderCompanyView);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Mirrors the loaded layout's proportions, a 3-column card and a 9-column panel from md
        /// up, and full width on xs and sm. The page keeps roughly the same shape when the real
        /// content replaces the placeholder.
        /// </summary>
        private void RenderLoadingSkeleton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(4);
            builder.AddAttribute(5, "xs", 12);
            builder.AddAttribute(6, "sm", 12);
            builder.AddAttribute(7, "md", 3);
            builder.AddAttribute(8, "lg", 3);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudPaper>(10);
                item.AddAttribute(11, "Elevation", 1);
                item.AddAttribute(12, "Class", "rounded-0 pa-5 text-center");
                item.AddAttribute(13, "Style", "height:600px");
                item.AddAttribute(14, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenElement(15, "div");
                    paper.AddAttribute(16, "class", "d-flex justify-center align-content-center ");
                    paper.OpenComponent<MudSkeleton>(17);
                    paper.AddAttribute(18, "SkeletonType", SkeletonType.Circle);
                    paper.AddAttribute(19, "Class", "my-2");
                    paper.AddAttribute(20, "Width", "100px");
                    paper.AddAttribute(21, "Height", "100px");
                    paper.CloseComponent();
                    paper.CloseElement();
                    // A list of four skeleton rows stands in for the tab list of the loaded card.
                    paper.OpenComponent<MudList<int>>(23);
                    paper.AddAttribute(24, "ChildContent", (RenderFragment)(list =>
                    {
                        // Each call writes the same sequence numbers, like iterations of a loop,
                        // which Blazor diffs by position; the int value only labels the list item.
                        RenderSkeletonListItem(list, 1);
                        RenderSkeletonListItem(list, 2);
                        RenderSkeletonListItem(list, 3);
                        RenderSkeletonListItem(list, 4);
                    }));
                    paper.CloseComponent();
                }));
                item.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(61);
            builder.AddAttribute(62, "xs", 12);
            builder.AddAttribute(63, "sm", 12);
            builder.AddAttribute(64, "md", 9);
            builder.AddAttribute(65, "lg", 9);
            builder.AddAttribute(66, "Class", "px-2");
            builder.AddAttribute(67, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudPaper>(68);
                item.AddAttribute(69, "Elevation", 1);
                item.AddAttribute(70, "Class", "rounded-0 pa-5");
                // The same fixed 600px height as the left placeholder keeps both placeholder
                // columns level.
                item.AddAttribute(71, "Style", "height:600px");
                item.AddAttribute(72, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudSkeleton>(73);
                    paper.AddAttribute(74, "Width", "100%");
                    paper.AddAttribute(75, "Height", "42px;");
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(77);
                    paper.AddAttribute(78, "Width", "100%");
                    paper.CloseComponent();
                    paper.OpenComponent<MudSkeleton>(80);
                    paper.AddAttribute(81, "Width", "100%");
                    paper.CloseComponent();
                }));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Static because it uses only its arguments; its sequence numbers start at 0 since it
        /// writes into the list's child-content fragment, which the list renders with its own
        /// builder.
        /// </summary>
        private static void RenderSkeletonListItem(RenderTreeBuilder builder, int value)
        {
            builder.OpenComponent<MudListItem<int>>(0);
            builder.AddAttribute(1, "Value", value);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(listItem =>
            {
                listItem.OpenComponent<MudSkeleton>(3);
                listItem.AddAttribute(4, "SkeletonType", SkeletonType.Rectangle);
                listItem.AddAttribute(5, "Class", "my-1");
                listItem.AddAttribute(6, "Width", "100%");
                listItem.AddAttribute(7, "Height", "50");
                listItem.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The loaded counterpart of RenderLoadingSkeleton with the same column spans: the company
        /// card on the left and whichever section is selected on the right.
        /// </summary>
        private void RenderCompanyView(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(84);
            builder.AddAttribute(85, "xs", 12);
            builder.AddAttribute(86, "sm", 12);
            builder.AddAttribute(87, "md", 3);
            builder.AddAttribute(88, "lg", 3);
            builder.AddAttribute(89, "ChildContent", (RenderFragment)RenderCompanyCard);
            builder.CloseComponent();

            builder.OpenComponent<MudItem>(281);
            builder.AddAttribute(282, "xs", 12);
            builder.AddAttribute(283, "sm", 12);
            builder.AddAttribute(284, "md", 9);
            builder.AddAttribute(285, "lg", 9);
            builder.AddAttribute(286, "Class", "px-2");
            builder.AddAttribute(287, "ChildContent", (RenderFragment)RenderSelectedSection);
            builder.CloseComponent();
        }

        /// <summary>
        /// A flat outlined card whose header holds identity details and whose content holds the tab
        /// list, status chip and workflow buttons.
        /// </summary>
        private void RenderCompanyCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(90);
            builder.AddAttribute(91, "Elevation", 0);
            builder.AddAttribute(92, "Outlined", true);
            builder.AddAttribute(93, "Class", "");
            builder.AddAttribute(94, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(95);
                card.AddAttribute(96, "CardHeaderContent", (RenderFragment)RenderCompanyHeader);
                card.CloseComponent();
                card.OpenComponent<MudCardContent>(129);
                card.AddAttribute(130, "Class", "px-0 py-0");
                card.AddAttribute(131, "ChildContent", (RenderFragment)RenderCompanyActions);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Shows avatar, name, business line and email centred in the card header.
        /// </summary>
        private void RenderCompanyHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(97);
            builder.AddAttribute(98, "Typo", Typo.h6);
            builder.AddAttribute(99, "Align", Align.Center);
            builder.AddAttribute(100, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<MudAvatar>(101);
                // A company without an avatar URI falls back to the bundled placeholder logo.
                text.AddAttribute(102, "ChildContent", (RenderFragment)(a => { a.OpenComponent<MudImage>(0); a.AddAttribute(1, "Src", CompanyViewDto.CompanyDto.AvatarUri ?? "/images/logo-placeholder.jpg"); a.CloseComponent(); }));
                text.AddAttribute(103, "Style", "height:130px; width:130px;");
                text.AddAttribute(104, "Color", Color.Default);
                text.AddAttribute(105, "Variant", Variant.Filled);
                text.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(107);
            builder.AddAttribute(108, "Class", "mt-2");
            builder.AddAttribute(109, "Typo", Typo.subtitle2);
            builder.AddAttribute(110, "Align", Align.Center);
            builder.AddAttribute(111, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenElement(112, "b");
                text.AddContent(113, CompanyViewDto.CompanyDto.CompanyName);
                text.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(115);
            builder.AddAttribute(116, "Class", "mt-1");
            builder.AddAttribute(117, "Typo", Typo.subtitle2);
            builder.AddAttribute(118, "Align", Align.Center);
            builder.AddAttribute(119, "ChildContent", (RenderFragment)(text =>
            {
                // The comparison lower-cases BusinessType, so "Others", "OTHERS" and "others" all
                // show the free-text OtherService value instead of the category name.
                if (CompanyViewDto.CompanyDto.BusinessType.ToLower() == "others")
                {
                    text.AddContent(120, CompanyViewDto.CompanyDto.OtherService);
                }
                else
                {
                    text.AddContent(121, CompanyViewDto.CompanyDto.BusinessType);
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(123);
            builder.AddAttribute(124, "Typo", Typo.body1);
            builder.AddAttribute(125, "Align", Align.Center);
            builder.AddAttribute(126, "ChildContent", (RenderFragment)(text => text.AddContent(127, CompanyViewDto.CompanyDto.Email)));
            builder.CloseComponent();
        }

        /// <summary>
        /// The tab list comes first, then a status chip, then at most one workflow button group,
        /// chosen by the viewer's role and the company's current status.
        /// </summary>
        private void RenderCompanyActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudList<object>>(132);
            builder.AddAttribute(136, "SelectedValue", selectedTab);
            // The callback only stores the new highlight; switching the displayed section is done
            // by each item's OnClick through SelectSection.
            builder.AddAttribute(137, "SelectedValueChanged", EventCallback.Factory.Create<object>(this, value => { selectedTab = value; }));
            builder.AddAttribute(138, "ChildContent", (RenderFragment)(list =>
            {
                RenderTabListItem(list, 1, "Profile");
                RenderTabListItem(list, 2, "Shareholders");
                RenderTabListItem(list, 3, "Teams");
                RenderTabListItem(list, 4, "Job History");
                RenderTabListItem(list, 5, "Documents");
                RenderTabListItem(list, 6, "Remarks");
                RenderTabListItem(list, 7, "Audit Trail");
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudGrid>(181);
            builder.AddAttribute(182, "Class", "mt-0 mb-4");
            builder.AddAttribute(183, "Spacing", 1);
            builder.AddAttribute(184, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(185);
                grid.AddAttribute(186, "md", 12);
                grid.AddAttribute(187, "Style", "text-align:center");
                grid.AddAttribute(188, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenElement(189, "strong");
                    item.OpenComponent<MudChip<string>>(190);
                    item.AddAttribute(191, "Size", Size.Small);
                    item.AddAttribute(192, "Variant", Variant.Outlined);
                    // EnumParser maps the numeric ActiveStatus both to the chip colour and to its
                    // label, so the two always describe the same status.
                    item.AddAttribute(193, "Color", EnumParser.GetCompanyStatusColor(CompanyViewDto.CompanyDto.ActiveStatus));
                    item.AddAttribute(194, "ChildContent", (RenderFragment)(chip => chip.AddContent(195, EnumParser.GetCompanyStatusString(CompanyViewDto.CompanyDto.ActiveStatus))));
                    item.CloseComponent();
                    item.CloseElement();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();

            // Confirm is offered only to Admins and only while the company is Awaiting; once
            // confirmed, the group below takes over.
            if (authStateForRole.User.IsInRole("Admin") && CompanyViewDto.CompanyDto.ActiveStatus == (int)CompanyStatus.Awaiting)
            {
                builder.OpenComponent<MudGrid>(196);
                builder.AddAttribute(197, "Class", "mt-0 mb-4");
                builder.AddAttribute(198, "Spacing", 1);
                builder.AddAttribute(199, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(200);
                    grid.AddAttribute(201, "md", 12);
                    grid.AddAttribute(202, "Style", "text-align:center");
                    grid.AddAttribute(203, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudButton>(204);
                        item.AddAttribute(205, "ButtonType", ButtonType.Button);
                        // The id is read from the loaded company when clicked, not from the route
                        // string.
                        item.AddAttribute(206, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmCompanyByAdmin(CompanyViewDto.CompanyDto.Id)));
                        item.AddAttribute(207, "Variant", Variant.Outlined);
                        item.AddAttribute(208, "StartIcon", Icons.Material.Filled.CheckCircle);
                        item.AddAttribute(209, "Style", "width:150px");
                        item.AddAttribute(210, "Class", "ml-auto");
                        item.AddAttribute(211, "Color", Color.Success);
                        item.AddAttribute(212, "ChildContent", (RenderFragment)(button => button.AddContent(213, "Confirm")));
                        // Bound to SubmitButtonDisabled, so the render forced in
                        // ConfirmCompanyByAdmin greys the button out while the request is pending.
                        item.AddAttribute(213, "Disabled", SubmitButtonDisabled);
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                    // The progress bar exists only while a request is in flight and vanishes on
                    // the next render after the flag is cleared.
                    if (SubmitButtonDisabled)
                    {
                        grid.OpenComponent<MudItem>(214);
                        grid.AddAttribute(215, "md", 12);
                        grid.AddAttribute(216, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudProgressLinear>(217);
                            item.AddAttribute(218, "Color", Color.Secondary);
                            item.AddAttribute(219, "Indeterminate", true);
                            item.AddAttribute(220, "Class", "my-7");
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }

            // Approvers and Admins get both Approve and Reject for a Confirmed company; both share
            // SubmitButtonDisabled, so either request locks both buttons.
            if ((authStateForRole.User.IsInRole("Approver") || authStateForRole.User.IsInRole("Admin")) && CompanyViewDto.CompanyDto.ActiveStatus == (int)CompanyStatus.Confirmed)
            {
                builder.OpenComponent<MudGrid>(221);
                builder.AddAttribute(222, "Class", "mt-0 mb-4");
                builder.AddAttribute(223, "Spacing", 1);
                builder.AddAttribute(224, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(225);
                    grid.AddAttribute(226, "md", 12);
                    grid.AddAttribute(227, "Style", "text-align:center");
                    grid.AddAttribute(228, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudButton>(229);
                        item.AddAttribute(230, "ButtonType", ButtonType.Button);
                        item.AddAttribute(231, "Variant", Variant.Filled);
                        item.AddAttribute(232, "Color", Color.Success);
                        item.AddAttribute(233, "Style", "width:150px");
                        // Passing CompanyStatus.Approved skips the reject branch of
                        // UpdateActiveStatus and opens the approval dialog.
                        item.AddAttribute(234, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateActiveStatus((int)CompanyStatus.Approved, CompanyViewDto.CompanyDto.Id)));
                        item.AddAttribute(235, "Class", "ml-auto");
                        item.AddAttribute(236, "ChildContent", (RenderFragment)(button => button.AddContent(237, "Approve")));
                        item.AddAttribute(238, "Disabled", SubmitButtonDisabled);
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                    grid.OpenComponent<MudItem>(239);
                    grid.AddAttribute(240, "md", 12);
                    grid.AddAttribute(241, "Style", "text-align:center");
                    grid.AddAttribute(242, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudButton>(243);
                        item.AddAttribute(244, "ButtonType", ButtonType.Button);
                        item.AddAttribute(245, "Variant", Variant.Outlined);
                        item.AddAttribute(246, "Color", Color.Error);
                        item.AddAttribute(247, "Style", "width:150px");
                        // The literal 2 is what selects the reject branch in UpdateActiveStatus.
                        item.AddAttribute(248, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UpdateActiveStatus(2, CompanyViewDto.CompanyDto.Id)));
                        item.AddAttribute(249, "Class", "ml-auto");
                        item.AddAttribute(250, "ChildContent", (RenderFragment)(button => button.AddContent(251, "Reject")));
                        item.AddAttribute(252, "Disabled", SubmitButtonDisabled);
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                    if (SubmitButtonDisabled)
                    {
                        grid.OpenComponent<MudItem>(252);
                        grid.AddAttribute(253, "md", 12);
                        grid.AddAttribute(254, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<MudProgressLinear>(255);
                            item.AddAttribute(256, "Color", Color.Secondary);
                            item.AddAttribute(257, "Indeterminate", true);
                            item.AddAttribute(258, "Class", "my-7");
                            item.CloseComponent();
                        }));
                        grid.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }

            // Validators see a Certificate button once the company is Approved; it navigates to
            // the certificates page and changes no status.
            if (authStateForRole.User.IsInRole("Validator") && CompanyViewDto.CompanyDto.ActiveStatus == (int)CompanyStatus.Approved)
            {
                builder.OpenComponent<MudGrid>(259);
                builder.AddAttribute(260, "Class", "mt-0 mb-4");
                builder.AddAttribute(261, "Spacing", 1);
                builder.AddAttribute(262, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(263);
                    grid.AddAttribute(264, "md", 12);
                    grid.AddAttribute(265, "Style", "text-align:center");
                    grid.AddAttribute(266, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudTooltip>(267);
                        item.AddAttribute(268, "Text", "Generate Certificate");
                        item.AddAttribute(269, "ChildContent", (RenderFragment)(tooltip =>
                        {
                            tooltip.OpenComponent<MudButton>(270);
                            tooltip.AddAttribute(271, "ButtonType", ButtonType.Button);
                            tooltip.AddAttribute(272, "Variant", Variant.Filled);
                            tooltip.AddAttribute(273, "Color", Color.Success);
                            tooltip.AddAttribute(274, "Style", "width:150px");
                            tooltip.AddAttribute(275, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewCertificates(CompanyViewDto.CompanyDto.Id, CompanyViewDto.CompanyDto.CompanyName)));
                            tooltip.AddAttribute(276, "Class", "ml-auto");
                            tooltip.AddAttribute(277, "StartIcon", Icons.Material.Filled.CardMembership);
                            tooltip.AddAttribute(278, "ChildContent", (RenderFragment)(button => button.AddContent(279, "Certificate")));
                            tooltip.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Each tab item carries its number twice: as Value for the list's highlight binding and in
        /// the OnClick closure that sets selectedSection. The closure captures tab, so each item
        /// selects its own section.
        /// </summary>
        private void RenderTabListItem(RenderTreeBuilder builder, int tab, string title)
        {
            builder.OpenComponent<MudListItem<object>>(0);
            builder.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectSection(tab)));
            builder.AddAttribute(2, "Value", tab);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(listItem => listItem.AddContent(4, title)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Maps selectedSection 1 to 7 onto the detail components in the same order as the tab
        /// titles in RenderCompanyActions. Any other value leaves the right column empty. Sections
        /// 1 to 4 receive data already loaded in CompanyViewDto. Sections 5 to 7 receive only the
        /// company id.
        /// </summary>
        private void RenderSelectedSection(RenderTreeBuilder builder)
        {
            if (selectedSection == 1)
            {
                builder.OpenComponent<ViewGeneralDetail>(288);
                builder.AddAttribute(289, "CompanyDetail", CompanyViewDto.CompanyDto);
                builder.CloseComponent();
            }
            else if (selectedSection == 2)
            {
                builder.OpenComponent<ViewShareholders>(290);
                builder.AddAttribute(291, "ShareHoldersDetail", CompanyViewDto.ShareHolders);
                builder.CloseComponent();
            }
            else if (selectedSection == 3)
            {
                builder.OpenComponent<ViewTeams>(292);
                builder.AddAttribute(293, "TeamsDetail", CompanyViewDto.Teams);
                builder.CloseComponent();
            }
            else if (selectedSection == 4)
            {
                builder.OpenComponent<ViewJobHistory>(294);
                builder.AddAttribute(295, "JobsHistoryDetail", CompanyViewDto.JobHistories);
                // Job history is the one section given two parameters: its own list plus the
                // company details.
                builder.AddAttribute(296, "CompanyDetail", CompanyViewDto.CompanyDto);
                builder.CloseComponent();
            }
            else if (selectedSection == 5)
            {
                builder.OpenComponent<ViewAttachments>(297);
                builder.AddAttribute(298, "CompanyId", CompanyViewDto.CompanyDto.Id);
                builder.CloseComponent();
            }
            else if (selectedSection == 6)
            {
                builder.OpenComponent<RemarksList>(299);
                builder.AddAttribute(300, "CompanyId", CompanyViewDto.CompanyDto.Id);
                builder.CloseComponent();
            }
            else if (selectedSection == 7)
            {
                builder.OpenComponent<AuditTrail>(301);
                builder.AddAttribute(302, "CompanyId", CompanyViewDto.CompanyDto.Id);
                builder.CloseComponent();
            }
        }
        #endregion
    }
}
